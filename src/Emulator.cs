/*
 * Shows a logo, then swaps it for a text screen, and on Return runs a short animated loading
 * message before loading scene build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static AudioManager;

public class Emulator : MonoBehaviour
{
    [SerializeField] private AudioSource emulatorSound;
    [SerializeField] private GameObject emulatorLogo;
    [SerializeField] private GameObject emulatorInfo;
    [SerializeField] private Text emulatorText;
    [TextArea(10, 30)]
    [SerializeField] private string message;

    /// <summary>
    /// Set by SwitchToText; it gates the Return key so loading cannot begin before the text is
    /// shown.
    /// </summary>
    private bool canStart = false;

    public void PlayEmulatorAudio()
    {
        emulatorSound.Play();
    }

    public void SwitchToText()
    {
        emulatorLogo.SetActive(false);
        emulatorInfo.SetActive(true);

        emulatorText.text = message;
        canStart = true;
    }

    private void Update()
    {
        if(canStart && Input.GetKeyDown(KeyCode.Return))
        {
            // Cleared first so further Return presses don't start a second loading coroutine.
            canStart = false;
            StartCoroutine(LoadingRoutine());
        }
    }

    private IEnumerator LoadingRoutine()
    {
        // Cycles one to three dots after the message for about 2.1 seconds (four 0.5 s waits plus
        // 0.1 s) before the scene loads.
        emulatorText.text = message + "Loading.";
        yield return new WaitForSeconds(0.5f);
        emulatorText.text = message + "Loading..";
        yield return new WaitForSeconds(0.5f);
        emulatorText.text = message + "Loading...";
        yield return new WaitForSeconds(0.5f);
        emulatorText.text = message + "Loading.";
        yield return new WaitForSeconds(0.5f);
        emulatorText.text = message + "Loading..";
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(1);
    }
}
