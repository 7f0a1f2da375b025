/*
 * Checks the menu buttons, the saved high score on the menu, and how the score counts during play
 * and replaces the stored high score only when beaten.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuPlaysShowsHistoryAndQuits()
    {
        Load("MainMenu");
        // Time scale is zeroed first so the assertion proves that starting play sets it back to 1.
        Time.timeScale = 0f;
        Click("Menu", "OnMouseDown");
        Assert.Equal("PlayScene", Active());
        Assert.Equal(1f, Time.timeScale);
        Load("MainMenu");
        Click("Menu", "ShowHistory");
        Assert.Equal("ScenaryScene", Active());
        Load("MainMenu");
        Click("Menu", "Quit");
        Assert.False(Engine.running);
    }

    [Fact]
    public void MenuShowsTheSavedHighScoreAndHidesTheScore()
    {
        PlayerPrefs.SetInt("HighScore", 120);
        Load("MainMenu");
        Engine.Run(0.3f);
        Assert.Equal("120", Text("HighScoreText"));
        Assert.Null(GameObject.Find("ScoreText"));
    }

    [Fact]
    public void ScoreGrowsWhilePlayingAndABeatenHighScoreIsSaved()
    {
        Load("MainMenu");
        Click("Menu", "OnMouseDown");
        Off("Falling");
        Engine.Run(1f);
        int score = ScoreManager.Instance.GetCurrentScore();
        // Points come in steps of 5, so any positive score after one second must be a multiple of
        // 5.
        Assert.True(score > 0 && score % 5 == 0);
        Assert.Equal(score.ToString(), Text("ScoreText"));
        Assert.Equal(score.ToString(), Text("HighScoreText"));
        Assert.Single(Object.FindObjectsOfType<ScoreManager>());
        // The score must not change after StopGame; the relaunch then reads HighScore from the
        // same prefs file.
        ScoreManager.Instance.StopGame();
        Engine.Run(0.5f);
        Assert.Equal(score, ScoreManager.Instance.GetCurrentScore());
        Launch(false);
        Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void HighScoreIsOnlySavedWhenBeaten()
    {
        PlayerPrefs.SetInt("HighScore", 100000);
        Load("MainMenu");
        Click("Menu", "OnMouseDown");
        Off("Falling");
        Engine.Run(1f);
        Assert.True(ScoreManager.Instance.GetCurrentScore() > 0);
        Assert.Equal("100000", Text("HighScoreText"));
        Assert.Equal(100000, PlayerPrefs.GetInt("HighScore"));
    }
}
