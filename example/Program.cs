/*
 * Drives the game from the console in place of a Unity player. It registers the build scenes, asks
 * for Launch, runs half a second of frames and prints one line describing the screen. After that,
 * each line of standard input is split into words and handled as one command, followed by a fresh
 * screen line, until input ends or a frame stops the engine.
 */
using System;
using System.Globalization;
using System.Text;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

// Играет роль плеера Unity: объявляет сцены сборки, начинает со сцены Launch, крутит кадры
// и берёт клавиши и клики игрока из стандартного ввода, по команде в строке
public static class Program
{
    public static void Main(string[] args)
    {
        // Debug mode is on only when some argument is exactly "debug", and it adds the reset
        // object to the main menu.
        Scenes.Declare(Array.IndexOf(args, "debug") >= 0);
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== Сцена " + scene.buildIndex + ": " + scene.name);
        // The request is only recorded here; Launch is built at the end of the first frame of the
        // Run below.
        SceneManager.LoadScene("Launch");
        // Half a second at 0.02 s a frame is 25 frames.
        Engine.Run(0.5f);
        Console.WriteLine(Screen());
        string line;
        while (Engine.running && (line = Console.ReadLine()) != null)
        {
            Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Console.WriteLine(Screen());
        }
        if (Engine.running)
        {
            // Reached only when standard input ends first; if a frame already quit, running is
            // false and a second Quit is avoided.
            Engine.Quit();
        }
    }

    static void Command(string[] words)
    {
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        // Invariant culture makes "wait 1.5" parse the same on any locale, giving 75 frames, and
        // wait returns without the single frame that the other commands add.
        if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Run(seconds);
            return;
        }
        if (Enum.TryParse(command, out KeyCode key)) Input.Press(key);
        else if (command == "Left") Input.horizontal = -1f;
        else if (command == "Right") Input.horizontal = 1f;
        else if (command == "Release") Input.horizontal = 0f;
        else if (command == "click") Click(argument);
        else Console.WriteLine("Неизвестная команда: " + string.Join(" ", words));
        // Every other command, unknown ones too, advances exactly one frame; a key pressed above
        // becomes this frame's key-down state as the frame starts.
        Engine.Frame();
    }

    // Как кнопка UI или клик по коллайдеру: метод Method у активного объекта NAME
    static void Click(string target)
    {
        // The target is "Object.Method" split at the first dot; no dot or a leading dot gives a
        // null object and the error line.
        int dot = target.IndexOf('.');
        GameObject clicked = dot > 0 ? GameObject.Find(target.Substring(0, dot)) : null;
        if (clicked == null) Console.WriteLine("Нет такого объекта: " + target);
        else clicked.SendMessage(target.Substring(dot + 1));
    }

    // Одна строка того, что было бы на экране
    static string Screen()
    {
        StringBuilder screen = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]");
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
        {
            screen.Append(" " + text.gameObject.name + ": \"" + text.text + "\"");
        }
        foreach (Image bar in Object.FindObjectsOfType<Image>())
        {
            screen.Append(" здоровье " + bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        foreach (string shown in new[] { "Button", "NextButton", "PausePanel", "GameOverPanel" })
        {
            if (GameObject.Find(shown) != null) screen.Append(" [" + shown + "]");
        }
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            screen.Append(" игрок " + player.transform.position);
            if (player.GetComponent<Animator>().GetBool("IsJumping")) screen.Append(" в прыжке");
            if (player.GetComponent<Rigidbody2D>().gravityScale == 0f) screen.Append(" висит на метеорите");
            screen.Append(" | метеоритов " + (Object.FindObjectsOfType<MovingObjectLeft>().Length + Object.FindObjectsOfType<MovingObjectRight>().Length));
            screen.Append(", камней " + Object.FindObjectsOfType<AdvancedObjectSpawner>().Length + ", аптечек");
            foreach (HealthPotion kit in Object.FindObjectsOfType<HealthPotion>()) screen.Append(" " + kit.transform.position);
        }
        return screen.ToString();
    }
}
