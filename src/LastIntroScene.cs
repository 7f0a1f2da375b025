/*
 * Loads the MainMenu scene through Invoke with no delay; GoToMenu must keep its name because
 * Invoke looks it up by string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LastIntroScene : MonoBehaviour
{
    void Start()
    {
        Invoke("GoToMenu", 0f);
    }

    void GoToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
