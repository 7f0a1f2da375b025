/*
 * Sets the volume of every active AudioSource to zero, then loads the scene named in sceneToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneButton : MonoBehaviour
{
    public string sceneToLoad;

    public void ChangeScene()
    {
        AudioSource[] allAudio = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in allAudio)
        {
            audio.volume = 0;
        }

        SceneManager.LoadScene(sceneToLoad);
    }
}
