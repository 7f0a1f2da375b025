/*
 * Keeps a running score and a saved best score across scene loads through one persistent instance.
 * Awake loads the record from PlayerPrefs and hooks scene loading. After each load it re-finds the
 * score texts, then either starts counting for game scenes or hides the score and shows only the
 * record. While counting, Update adds points in fixed ticks and saves a new record as soon as the
 * score passes it. Other scripts use Instance to stop counting, refresh the texts or read both
 * scores.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ScoreManager : MonoBehaviour
{
    [Header("UI Elements")]
    public TMP_Text scoreText;
    public TMP_Text highScoreText;

    [Header("Score Settings")]
    public int scorePerSecond = 5;

    private int currentScore;
    private int highScore;
    private float scoreTimer;
    private bool isGameRunning;
    private bool uiElementsFound;

    public static ScoreManager Instance;

    /// <summary>
    /// The first instance becomes Instance, survives scene changes and is the only one subscribed
    /// to sceneLoaded; any later copy, such as one placed in a reloaded scene, destroys its own
    /// object.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;

            highScore = PlayerPrefs.GetInt("HighScore", 0);
            Debug.Log("Загружен рекорд: " + highScore);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        FindUIElements();
        UpdateHighScoreDisplay();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Загружена сцена: " + scene.name);

        uiElementsFound = false;
        // uiElementsFound stays false until DelayedUISetup re-runs the lookup and picks the mode
        // 0.1 seconds after the load.
        Invoke("DelayedUISetup", 0.1f);
    }

    private void DelayedUISetup()
    {
        FindUIElements();

        if (IsGameScene())
        {
            StartGame();
        }
        else
        {
            ShowHighScore();
        }
    }

    /// <summary>
    /// Clears both references, then matches TMP texts by object name, with a later match replacing
    /// an earlier one; tag lookup is tried only for a text still missing, and uiElementsFound
    /// reflects the record text alone.
    /// </summary>
    private void FindUIElements()
    {
        scoreText = null;
        highScoreText = null;

        TMP_Text[] allTexts = FindObjectsOfType<TMP_Text>();
        foreach (TMP_Text text in allTexts)
        {
            if (text.gameObject.name == "ScoreText")
            {
                scoreText = text;
            }
            else if (text.gameObject.name == "HighScoreText")
            {
                highScoreText = text;
            }
        }

        if (scoreText == null)
        {
            GameObject scoreObj = GameObject.FindGameObjectWithTag("ScoreText");
            if (scoreObj != null)
            {
                scoreText = scoreObj.GetComponent<TMP_Text>();
            }
        }

        if (highScoreText == null)
        {
            GameObject highScoreObj = GameObject.FindGameObjectWithTag("HighScoreText");
            if (highScoreObj != null)
            {
                highScoreText = highScoreObj.GetComponent<TMP_Text>();
            }
        }

        uiElementsFound = (highScoreText != null);
        Debug.Log("UI элементы найдены: " + uiElementsFound);
    }

    private bool IsGameScene()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        string[] gameScenes = { "Game", "Level1", "MainGame", "Play" };

        foreach (string gameScene in gameScenes)
        {
            // Matching is by substring, so a scene named "GameOver" or "Level12" also counts as a
            // game scene.
            if (sceneName.Contains(gameScene))
                return true;
        }
        return false;
    }

    private void StartGame()
    {
        isGameRunning = true;
        currentScore = 0;
        scoreTimer = 0f;

        if (scoreText != null)
        {
            scoreText.gameObject.SetActive(true);
            scoreText.text = "0";
        }

        UpdateHighScoreDisplay();
        Debug.Log("Начата новая игра. Рекорд: " + highScore);
    }

    private void ShowHighScore()
    {
        isGameRunning = false;

        if (scoreText != null)
        {
            scoreText.gameObject.SetActive(false);
        }

        UpdateHighScoreDisplay();
        Debug.Log("Показ рекорда в меню: " + highScore);
    }

    void Update()
    {
        if (!isGameRunning) return;

        scoreTimer += Time.deltaTime;

        // Each time the timer reaches 0.1 seconds, scorePerSecond is added once and the timer
        // restarts from zero, dropping the overshoot; with 5, about ten ticks a second give
        // roughly 50 points.
        if (scoreTimer >= 0.1f)
        {
            currentScore += scorePerSecond;

            if (currentScore > highScore)
            {
                highScore = currentScore;
                // Once the record is beaten it is written and saved on every tick, so the stored
                // value follows the score.
                PlayerPrefs.SetInt("HighScore", highScore);
                PlayerPrefs.Save();
                UpdateHighScoreDisplay();
            }

            if (scoreText != null)
            {
                scoreText.text = currentScore.ToString();
            }

            scoreTimer = 0f;
        }
    }

    private void UpdateHighScoreDisplay()
    {
        if (highScoreText != null)
        {
            highScoreText.text = highScore.ToString();
            Debug.Log("Обновлен текст рекорда: " + highScoreText.text);
        }
        else
        {
            Debug.LogWarning("HighScoreText не найден!");
        }
    }

    public void StopGame()
    {
        isGameRunning = false;
        PlayerPrefs.Save();
    }

    public void RefreshUI()
    {
        FindUIElements();
        UpdateHighScoreDisplay();
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.Save();
    }

    public int GetCurrentScore()
    {
        return currentScore;
    }

    public int GetHighScore()
    {
        return highScore;
    }
}
