/*
 * Base for the game's tests: helpers load a scene and run one frame, find objects and label texts,
 * switch objects off, and send a button message followed by a frame. Launch resets the engine,
 * clears the ScoreManager singleton and declares the scenes but keeps PlayerPrefs.path, so calling
 * it again inside a test acts as a restart on the same prefs file.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Каждый тест - новый запуск игры со своим файлом PlayerPrefs и сценами примера; вывод скриптов пишется в log
public abstract class GameTest
{
    protected StringWriter log = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Launch(false);
        Console.SetOut(log);
    }

    protected static void Launch(bool debug)
    {
        Engine.Reset();
        ScoreManager.Instance = null;
        Scenes.Declare(debug);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    protected static string Active()
    {
        return SceneManager.GetActiveScene().name;
    }

    protected static T Find<T>() where T : Object
    {
        // Indexing the result throws when no active object of that type exists, so a missing
        // object fails the test here.
        return Object.FindObjectsOfType<T>()[0];
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TMP_Text>().text;
    }

    protected static void Off(params string[] names)
    {
        foreach (string name in names) GameObject.Find(name).SetActive(false);
    }

    protected static void Click(string name, string method)
    {
        GameObject.Find(name).SendMessage(method);
        Engine.Frame();
    }
}
