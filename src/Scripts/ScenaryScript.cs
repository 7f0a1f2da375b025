/*
 * Types out text already placed in a TMP field one character at a time, playing an optional sound
 * for each non-space character, then shows a next button. Space jumps to the full text, and a
 * second press loads the next scene in build order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;

public class ScenaryScript : MonoBehaviour
{
    public TMP_Text uiText;
    public GameObject nextButton;
    public float typingSpeed = 0.1f;

    [Header("Sound Settings")]
    public AudioClip typeSound;   // Звук печати
    public AudioSource audioSource;

    private string fullText;
    private bool isTyping;
    private bool isCoroutineStopped = false;

    void Start()
    {
        // The text set in the scene becomes the script, and the field is emptied before typing
        // begins.
        fullText = uiText.text;
        uiText.text = "";
        isTyping = true;

        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        StartCoroutine(TypeText());
    }

    IEnumerator TypeText()
    {
        for (int i = 0; i < fullText.Length && !isCoroutineStopped; i++)
        {
            uiText.text += fullText[i];

            if (fullText[i] != ' ' && typeSound != null && audioSource != null)
            {
                audioSource.PlayOneShot(typeSound);
            }

            yield return new WaitForSeconds(typingSpeed);
        }

        isTyping = false;
        nextButton.SetActive(true);

        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (isTyping)
            {
                // The flag ends the typing loop at its next check, while the full text and button
                // are set here directly.
                isCoroutineStopped = true;
                StopCoroutine(TypeText());

                uiText.text = fullText;
                isTyping = false;
                nextButton.SetActive(true);

                if (audioSource != null)
                {
                    audioSource.Stop();
                }
            }
            else
            {
                // Loads the scene whose build index is one above the current one.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
    }
}
