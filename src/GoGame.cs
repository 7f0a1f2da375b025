using UnityEngine;
using UnityEngine.SceneManagement;

public class GoGame : MonoBehaviour
{
    public void OnMouseDown()
    {
        // Resets the time scale so a game left paused at 0 runs in the loaded scene.
        SceneManager.LoadScene(4); // ID 4 = PlaySence в Build Settings
        Time.timeScale = 1f;
    }

    public void Quit()
    {
        Application.Quit();
        Debug.Log("выход из игры");
    }
    
    // Переход на сцену с историей
    public void ShowHistory()
    {
        SceneManager.LoadScene("ScenaryScene");
    }
}
