/*
 * Registers the game's six scenes with the scene manager, each as a delegate that builds its
 * objects in code when the scene loads. The registration order fixes the build indexes, and the
 * play scene wires the player, ground, meteor spawners and falling rocks together through fields,
 * layers and tags. Templates for meteors, rocks, kits and sparkles go through Engine.Prefab so
 * they stay out of the running scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

// Список сцен сборки (Build Settings): каждая сцена собирается в коде из скриптов src/ с минимумом объектов, графики нет
public static class Scenes
{
    public const int groundLayer = 8;
    public const int meteorLayer = 9;
    public const string story = "Метеориты летят с обеих сторон. Держись и не падай!";

    /// <summary>
    /// Order matters: GreyScreen gets build index 0, ScenaryScene 1, LastIntroScene 2, MainMenu 3,
    /// PlayScene 4 and Launch 5, which is what loading by index resolves to.
    /// </summary>
    public static void Declare(bool debug)
    {
        SceneManager.AddToBuild("GreyScreen", GreyScreen);
        SceneManager.AddToBuild("ScenaryScene", ScenaryScene);
        SceneManager.AddToBuild("LastIntroScene", () => new GameObject("LastIntro").AddComponent<LastIntroScene>());
        SceneManager.AddToBuild("MainMenu", () => MainMenu(debug));
        SceneManager.AddToBuild("PlayScene", PlayScene);
        SceneManager.AddToBuild("Launch", () => new GameObject("Launch").AddComponent<FirstLaunchManager>());
    }

    static void GreyScreen()
    {
        new GameObject("Button").AddComponent<SceneButton>().sceneToLoad = "ScenaryScene";
    }

    static void ScenaryScene()
    {
        GameObject storyObject = new GameObject("Story");
        ScenaryScript script = storyObject.AddComponent<ScenaryScript>();
        storyObject.AddComponent<AudioSource>();
        script.uiText = Text("StoryText", story);
        script.typeSound = new AudioClip { name = "Type" };
        script.nextButton = new GameObject("NextButton");
        script.nextButton.SetActive(false);
    }

    static void MainMenu(bool debug)
    {
        GameObject menu = new GameObject("Menu");
        menu.AddComponent<GoGame>();
        menu.AddComponent<MenuScoreRefresher>();
        new GameObject("ScoreManager").AddComponent<ScoreManager>();
        Text("ScoreText", "0");
        Text("HighScoreText", "0");
        if (debug)
        {
            new GameObject("DebugReset").AddComponent<DebugReset>();
        }
    }

    static void PlayScene()
    {
        // A player centre at y −3.5 with height 1 puts its bottom at −4, exactly the top of the
        // ground built below (−4.5 + 1/2).
        GameObject player = Box("Player", new Vector3(0f, -3.5f), new Vector2(1f, 1f));
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        GameObject groundCheck = new GameObject("GroundCheck");
        groundCheck.transform.SetParent(player.transform);
        // GroundCheck sits at the player's foot level, y −4, on the ground's top edge.
        groundCheck.transform.position = new Vector3(0f, -4f);

        PlayerController controller = player.AddComponent<PlayerController>();
        controller.groundCheck = groundCheck.transform;
        // Masks are bit values: layer 8 gives 256 and layer 9 gives 512.
        controller.groundLayer = 1 << groundLayer;
        controller.meteorLayer = 1 << meteorLayer;
        controller.PausePanel = new GameObject("PausePanel");

        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.healthBar = new GameObject("HealthBar").AddComponent<Image>();
        health.gameOverPanel = new GameObject("GameOverPanel");

        Box("Ground", new Vector3(0f, -4.5f), new Vector2(40f, 1f)).layer = groundLayer;

        GameObject background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().bounds.size = new Vector3(20f, 10f);
        background.AddComponent<RepeatingBackground>();

        GameObject meteor = Box("Meteor", Vector2.zero, new Vector2(1f, 1f));
        meteor.layer = meteorLayer;
        // Taken out of the scene as a template; both spawners share this same meteor.
        Engine.Prefab(meteor);
        new GameObject("MeteorsLeft").AddComponent<ObjectSpawnerLeft>().objectPrefabs = new[] { meteor };
        new GameObject("MeteorsRight").AddComponent<ObjectSpawnerRight>().objectPrefabs = new[] { meteor };

        // Аптечка сбоку от камня, чтобы её можно было поймать, не задев камень
        GameObject rock = Box("Rock", Vector2.zero, new Vector2(1f, 1f));
        rock.tag = "Death";
        rock.AddComponent<AdvancedObjectSpawner>();
        new GameObject("HealthKitSpawnPoint").transform.SetParent(rock.transform);
        // With the rock at the origin, the kit centre is at x 1.5, so the 0.6-wide kit spans 1.2
        // to 1.8 while the rock spans −0.5 to 0.5.
        rock.transform.Find("HealthKitSpawnPoint").position = new Vector3(1.5f, 0f);
        Engine.Prefab(rock);

        GameObject kit = Box("Kit", Vector2.zero, new Vector2(0.6f, 0.6f));
        // As a trigger, the kit sends OnTriggerEnter2D instead of a collision message, and nothing
        // lands on it.
        kit.GetComponent<Collider2D>().isTrigger = true;
        HealthPotion potion = kit.AddComponent<HealthPotion>();
        potion.collectSound = new AudioClip { name = "Heal" };
        potion.collectEffect = Engine.Prefab(new GameObject("Sparkles")).AddComponent<ParticleSystem>();
        Engine.Prefab(kit);

        // This object stays in the scene and holds the rock and kit templates.
        MovingObject falling = new GameObject("Falling").AddComponent<MovingObject>();
        falling.objectPrefabs = new[] { rock };
        falling.healthKitPrefab = kit;

        Text("ScoreText", "0");
        Text("HighScoreText", "0");
    }

    /// <summary>
    /// Makes a named object at the position with a Collider2D of the given size; shapes are plain
    /// rectangles around the position.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector2 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<Collider2D>().size = size;
        return box;
    }

    static TMP_Text Text(string name, string text)
    {
        TMP_Text label = new GameObject(name).AddComponent<TMP_Text>();
        label.text = text;
        return label;
    }
}
