/*
 * Waits 0.2 seconds after Start, then asks the ScoreManager instance to refresh its UI, doing
 * nothing if no instance exists.
 */
using UnityEngine;

public class MenuScoreRefresher : MonoBehaviour
{
    void Start()
    {
        Invoke("RefreshScore", 0.2f);
    }

    void RefreshScore()
    {
        if (ScoreManager.Instance != null)
        {
            ScoreManager.Instance.RefreshUI();
        }
    }
}
