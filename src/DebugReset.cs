/*
 * Clears the "ScenesShown" PlayerPrefs key when the scene starts and again on each press of R,
 * saving at once so FirstLaunchManager treats the next check as a first launch.
 */
using UnityEngine;

public class DebugReset : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.DeleteKey("ScenesShown");
        PlayerPrefs.Save();
        Debug.Log("Сброшен прогресс предыстории для тестирования");
    }
    
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteKey("ScenesShown");
            PlayerPrefs.Save();
            Debug.Log("Ручной сброс предыстории");
        }
    }
}
