/*
 * Drives the play scene through the player, its health, the kits and the three spawners. Play
 * keeps the meteor, rock and kit prefabs, switches every spawner off and runs a frame, so each
 * test places hazards itself at known spots; Falling keeps only the rock spawner with fixed
 * timing. Most checks run the engine for some seconds and then compare positions, counts or log
 * text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
    GameObject meteor, rock, kit;

    // Сцена игры без падающих камней и метеоритов, чтобы игрока ничего не задело случайно
    PlayerController Play()
    {
        Time.timeScale = 1f;
        Load("PlayScene");
        // Prefabs are read before Off because Find only returns components on active objects.
        meteor = Find<ObjectSpawnerLeft>().objectPrefabs[0];
        rock = Find<MovingObject>().objectPrefabs[0];
        kit = Find<MovingObject>().healthKitPrefab;
        Off("Falling", "MeteorsLeft", "MeteorsRight");
        Engine.Frame();
        return Find<PlayerController>();
    }

    [Fact]
    public void ArrowsMoveAndTurnThePlayer()
    {
        Transform player = Play().transform;
        Input.horizontal = -1f;
        Engine.Run(0.4f);
        // Starting at x 0, 0.4 s of full left input should land near -2, about 5 units a second; a
        // negative x scale means the player now faces left.
        Assert.InRange(player.position.x, -2.1f, -1.9f);
        Assert.True(player.localScale.x < 0f);
    }

    [Fact]
    public void JumpsAtMostTwiceUntilLanding()
    {
        Transform player = Play().transform;
        Animator animator = Find<Animator>();
        for (int i = 0; i < 3; i++)
        {
            Input.Press(KeyCode.Space);
            Engine.Run(0.3f);
        }
        // Three presses 0.3 s apart must log "Jump!" only twice, counted by splitting the log
        // text.
        Assert.Equal(2, log.ToString().Split("Jump!").Length - 1);
        Assert.True(animator.GetBool("IsJumping"));
        Engine.Run(5f);
        Assert.False(animator.GetBool("IsJumping"));
        // After 5 s the player stands at y -3.5, and the next jump reports count 1 and grounded,
        // so landing reset the counter.
        Assert.Equal(-3.5f, player.position.y, 2);
        Input.Press(KeyCode.Space);
        Engine.Frame();
        Assert.EndsWith("Jump! Count: 1, Grounded: True", log.ToString().Trim());
    }

    [Fact]
    public void TouchingAMeteorAtTheFeetHangsOnIt()
    {
        Transform player = Play().transform;
        player.position = new Vector3(0f, 2f);
        // The meteor sits just below and right of the player so they touch at the feet; hanging
        // shows as zero gravity scale and a height held between 1.1 and 1.2.
        Object.Instantiate(meteor, new Vector3(0.6f, 1f), Quaternion.identity);
        Engine.Run(0.5f);
        Assert.Equal(0f, Find<Rigidbody2D>().gravityScale);
        Assert.InRange(player.position.y, 1.1f, 1.2f);
    }

    [Fact]
    public void EscapePausesAndNextGameResumes()
    {
        Transform player = Play().transform;
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Input.horizontal = 1f;
        // Input during the pause must not move the player; after NextGame the same input carries
        // it past x 2 in half a second.
        Engine.Run(0.5f);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PausePanel"));
        Assert.Equal(0f, player.position.x);
        Click("Player", "NextGame");
        Assert.Null(GameObject.Find("PausePanel"));
        Engine.Run(0.5f);
        Assert.True(player.position.x > 2f);
    }

    [Fact]
    public void HealthDrainsOnTheBar()
    {
        Play();
        Engine.Run(1f);
        PlayerHealth health = Find<PlayerHealth>();
        // One second of drain leaves about 98 health; the bar's fill must equal the health
        // fraction to 4 places.
        Assert.InRange(health.currentHealth, 97.8f, 98.1f);
        Assert.Equal(health.currentHealth / health.maxHealth, Find<Image>().fillAmount, 4);
    }

    [Fact]
    public void DyingStopsTheGameThenRestartOrQuitLeaveIt()
    {
        PlayerController controller = Play();
        Object.Instantiate(rock, controller.transform.position + Vector3.up, Quaternion.identity);
        Engine.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("GameOverPanel"));
        Assert.False(controller.enabled || Find<Animator>().enabled || Find<Collider2D>().enabled);
        Click("Player", "RestartGame");
        Engine.Frame();
        Assert.Equal("PlayScene", Active());
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("GameOverPanel"));
        Click("Player", "QuitGame");
        Assert.Equal("MainMenu", Active());
    }

    [Fact]
    public void DeathByLayerOrAnyCollisionButNotByAHarmlessTouch()
    {
        // DiesTouching reloads the scene for each rule, so rules never carry over; a meteor touch
        // with no rule must leave the game running.
        Assert.True(DiesTouching(health => health.deathLayer = 1 << Scenes.meteorLayer));
        Assert.True(DiesTouching(health => health.dieOnAnyCollision = true));
        Assert.False(DiesTouching(health => { }));
    }

    bool DiesTouching(Action<PlayerHealth> rule)
    {
        Transform player = Play().transform;
        rule(Find<PlayerHealth>());
        Object.Instantiate(meteor, player.position + Vector3.up, Quaternion.identity);
        Engine.Frame();
        return Time.timeScale == 0f;
    }

    [Fact]
    public void HealAndDamageStayWithinBoundsAndStopOnceDead()
    {
        Play();
        PlayerHealth health = Find<PlayerHealth>();
        // Drain is off so only the calls change health: healing caps at 100, damage stops at 0,
        // and after death healing does nothing.
        health.healthDecreaseRate = 0f;
        health.Heal(500f);
        Assert.Equal(100f, health.currentHealth);
        health.TakeDamage(30f);
        Assert.Equal(70f, health.currentHealth);
        health.TakeDamage(500f);
        Assert.Equal(0f, health.currentHealth);
        Assert.Equal(0f, Time.timeScale);
        health.Heal(50f);
        Assert.Equal(0f, health.currentHealth);
    }

    [Fact]
    public void WalkingIntoAKitHealsAndRemovesIt()
    {
        Transform player = Play().transform;
        PlayerHealth health = Find<PlayerHealth>();
        health.currentHealth = 20f;
        // With fullHeal off the first kit lifts health from 20 to about 70; the second keeps
        // fullHeal and fills to about 100.
        Object.Instantiate(kit, player.position + new Vector3(2f, 0f), Quaternion.identity).GetComponent<HealthPotion>().fullHeal = false;
        Input.horizontal = 1f;
        Engine.Run(0.3f);
        Assert.InRange(health.currentHealth, 69f, 70f);
        Assert.Empty(Object.FindObjectsOfType<HealthPotion>());
        Assert.Contains("Sound Heal", log.ToString());
        Object.Instantiate(kit, player.position + new Vector3(2f, 0f), Quaternion.identity);
        Engine.Run(0.5f);
        Assert.InRange(health.currentHealth, 99f, 100f);
    }

    [Fact]
    public void SideMeteorsFlyAcrossFromAGrowingPool()
    {
        Load("PlayScene");
        Off("Player", "Falling");
        ObjectSpawnerLeft left = Find<ObjectSpawnerLeft>();
        ObjectSpawnerRight right = Find<ObjectSpawnerRight>();
        left.randomizeSpawnRate = right.randomizeSpawnRate = false;
        left.spawnRate = right.spawnRate = 0.2f;
        // With the right spawner's pool set to one, at least four MovingObjectRight must still
        // exist after 1.1 s, so that pool grows.
        right.poolSize = 1;
        Engine.Run(1.1f);
        Transform fromRight = Find<MovingObjectLeft>().transform;
        Transform fromLeft = Find<MovingObjectRight>().transform;
        float x1 = fromRight.position.x, x2 = fromLeft.position.x, y1 = fromRight.position.y, y2 = fromLeft.position.y;
        // Over one frame each meteor keeps its height and moves at least 0.05 toward x 0 from its
        // own side.
        Engine.Frame();
        Assert.Equal(y1, fromRight.position.y);
        Assert.Equal(y2, fromLeft.position.y);
        Assert.InRange(fromRight.position.x, 0f, x1 - 0.05f);
        Assert.InRange(fromLeft.position.x, x2 + 0.05f, 0f);
        Assert.InRange(fromLeft.position.y, -3f, 3f);
        Assert.True(Object.FindObjectsOfType<MovingObjectRight>().Length >= 4);
        right.StopSpawning();
        // After stopping, 11.5 s lets every MovingObjectRight leave and be removed or switched
        // off; restarting gives exactly one within 0.3 s.
        Engine.Run(11.5f);
        Assert.Empty(Object.FindObjectsOfType<MovingObjectRight>());
        right.StartSpawning();
        Engine.Run(0.3f);
        Assert.Single(Object.FindObjectsOfType<MovingObjectRight>());
    }

    // Камни каждые 0.5 с, каждый с аптечкой; игрока и метеоритов нет
    MovingObject Falling()
    {
        Load("PlayScene");
        Off("Player", "MeteorsLeft", "MeteorsRight");
        MovingObject falling = Find<MovingObject>();
        falling.randomizeSpawnRate = false;
        falling.spawnRate = 0.5f;
        falling.healthKitSpawnChance = 1f;
        return falling;
    }

    [Fact]
    public void FallingObjectsCarryKitsByChanceAndForSure()
    {
        MovingObject falling = Falling();
        Engine.Run(0.6f);
        Transform first = Find<AdvancedObjectSpawner>().transform;
        Assert.InRange(first.position.y, 9f, 10f);
        // The first rock starts between y 9 and 10 with its kit 1.5 to its right.
        Assert.Equal(first.position.x + 1.5f, Find<HealthPotion>().transform.position.x, 3);
        falling.healthKitSpawnChance = 0f;
        Engine.Run(1f);
        // With chance 0, one more second at 0.5 s brings three rocks but no new kit; an interval
        // of 1 s then forces a kit on the very next frame.
        Assert.Equal(3, Object.FindObjectsOfType<AdvancedObjectSpawner>().Length);
        Assert.Single(Object.FindObjectsOfType<HealthPotion>());
        falling.healthKitSpawnInterval = 1f;
        Engine.Frame();
        Assert.Equal(2, Object.FindObjectsOfType<HealthPotion>().Length);
        Assert.Contains("Гарантированная аптечка", log.ToString());
        falling.healthKitSpawnInterval = 100f;
        Engine.Run(4.5f);
        Assert.Empty(Object.FindObjectsOfType<HealthPotion>());
        Off("Falling");
        Engine.Run(5f);
        Assert.Empty(Object.FindObjectsOfType<AdvancedObjectSpawner>());
        Assert.Empty(Object.FindObjectsOfType<HealthPotion>());
    }

    [Fact]
    public void ObjectsWithoutAScriptFallAndTakeOneKitAboveThem()
    {
        MovingObject falling = Falling();
        // A prefab with no script still gets an AdvancedObjectSpawner, and its kit sits 1.5 above
        // it; later direct calls leave two kits, one 1 above the object.
        falling.objectPrefabs = new[] { Engine.Prefab(new GameObject("Bare")) };
        Engine.Run(1f);
        AdvancedObjectSpawner bare = Find<AdvancedObjectSpawner>();
        Assert.InRange(bare.transform.position.y, 7f, 9.9f);
        Assert.Equal(bare.transform.position.y + 1.5f, Find<HealthPotion>().transform.position.y, 3);
        Off("Falling");
        bare.SpawnHealthKit(falling.healthKitPrefab);
        bare.SpawnHealthKit(falling.healthKitPrefab);
        Assert.Equal(2, Object.FindObjectsOfType<HealthPotion>().Length);
        Assert.Contains(Object.FindObjectsOfType<HealthPotion>(), k => Math.Abs(k.transform.position.y - bare.transform.position.y - 1f) < 0.001f);
    }

    [Fact]
    public void BackgroundScrollsDownAndWraps()
    {
        Load("PlayScene");
        Off("Player", "Falling", "MeteorsLeft", "MeteorsRight");
        Engine.Run(1f);
        // Ending near y 9 after one second of scrolling down means the background has wrapped.
        Assert.InRange(GameObject.Find("Background").transform.position.y, 8.9f, 9.1f);
    }
}
