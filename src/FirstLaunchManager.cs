using UnityEngine;
using UnityEngine.SceneManagement;

public class FirstLaunchManager : MonoBehaviour
{
    void Start()
    {
        // Проверяем, показывали ли мы сцены ранее
        if (PlayerPrefs.GetInt("ScenesShown", 0) == 0)
        {
            // Первый запуск - показываем сцены
            PlayerPrefs.SetInt("ScenesShown", 1);
            // Saved to disk now so the flag holds even if the app quits during the intro.
            PlayerPrefs.Save();
            SceneManager.LoadScene(0); // Grey Screen
        }
        else
        {
            // Не первый запуск - сразу в меню
            SceneManager.LoadScene("MainMenu");
        }
    }
}
