/*
 * Checks the intro: the Launch scene branches on whether the intro was already shown, the story
 * types itself out with NextButton appearing at the end, Space skips and then advances, the scene
 * button mutes music, and debug mode clears the flag.
 */
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsTheIntroAndLaterLaunchesGoToTheMenu()
    {
        Load("Launch");
        Engine.Run(0.1f);
        Assert.Equal("GreyScreen", Active());
        // The relaunch keeps the same prefs file, so the second Launch scene must go to MainMenu
        // instead.
        Launch(false);
        Load("Launch");
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Active());
    }

    [Fact]
    public void StoryTypesItselfWithASoundForEachLetter()
    {
        Load("ScenaryScene");
        Engine.Run(1.5f);
        string typed = Find<ScenaryScript>().uiText.text;
        // After 1.5 s the story is 12 to 16 letters in; comparing the sound count with the length
        // minus spaces means spaces play no sound.
        Assert.InRange(typed.Length, 12, 16);
        Assert.StartsWith(typed, Scenes.story);
        Assert.Equal(typed.Replace(" ", "").Length, Find<AudioSource>().shotsPlayed);
        Assert.Null(GameObject.Find("NextButton"));
        Engine.Run(7f);
        Assert.Equal(Scenes.story, Find<ScenaryScript>().uiText.text);
        Assert.NotNull(GameObject.Find("NextButton"));
    }

    [Fact]
    public void SpaceShowsTheWholeStoryThenGoesOn()
    {
        Load("ScenaryScene");
        Engine.Run(0.3f);
        Input.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(Scenes.story, Find<ScenaryScript>().uiText.text);
        Assert.NotNull(GameObject.Find("NextButton"));
        Input.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal("LastIntroScene", Active());
    }

    [Fact]
    public void SceneButtonSilencesAudioAndLoadsTheStory()
    {
        Load("GreyScreen");
        AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
        Click("Button", "ChangeScene");
        Assert.Equal(0f, music.volume);
        Assert.Equal("ScenaryScene", Active());
    }

    [Fact]
    public void LastIntroSceneGoesToTheMenu()
    {
        Load("LastIntroScene");
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Active());
    }

    [Fact]
    public void DebugResetForgetsTheIntroOnStartAndOnR()
    {
        // The flag is set first so the debug start has something to clear; after R it must be gone
        // again, shown by a plain launch returning to GreyScreen.
        PlayerPrefs.SetInt("ScenesShown", 1);
        Launch(true);
        Load("MainMenu");
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("ScenesShown"));
        PlayerPrefs.SetInt("ScenesShown", 1);
        Input.Press(KeyCode.R);
        Engine.Frame();
        Launch(false);
        Load("Launch");
        Engine.Run(0.1f);
        Assert.Equal("GreyScreen", Active());
    }
}
