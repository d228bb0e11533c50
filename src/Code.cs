/*
 * Reads a four-digit code from the number keys and, on a match, opens a vault through StoryLine
 * and TitleFlicker. Update collects digits while entry is allowed and not paused. The fourth digit
 * pauses entry and starts a routine that checks the guess, plays a sound and clears the guess,
 * then resumes entry one second later. Holding N, O, T and E together shows a symbol object.
 */
using System.Collections;
using UnityEngine;

public class Code : MonoBehaviour
{
    private string guess = "";
    public bool allowedToEnterCode = true;
    private bool unlocked;
    private bool paused;
    [SerializeField] private StoryLine storyLineScript;
    [SerializeField] private TitleFlicker titleFlickerScript;
    [SerializeField] private GameObject symbol;

    private bool pressingNOTE;
   
    void Update()
    {
        if (!unlocked && allowedToEnterCode)
        {
            if (Input.GetKey(KeyCode.N) && Input.GetKey(KeyCode.O) && Input.GetKey(KeyCode.T) && Input.GetKey(KeyCode.E))
            {
                // The latch makes the symbol appear once per hold, and releasing any of the four
                // keys resets it.
                if (!pressingNOTE)
                {
                    pressingNOTE = true;
                    symbol.SetActive(true);
                }
            }
            else
            {
                pressingNOTE = false;
            }
            
            if (!paused)
            {
                if (Input.GetKeyDown(KeyCode.Alpha1)) AddNumber('1');
                if (Input.GetKeyDown(KeyCode.Alpha2)) AddNumber('2');
                if (Input.GetKeyDown(KeyCode.Alpha3)) AddNumber('3');
                if (Input.GetKeyDown(KeyCode.Alpha4)) AddNumber('4');
                if (Input.GetKeyDown(KeyCode.Alpha5)) AddNumber('5');
                if (Input.GetKeyDown(KeyCode.Alpha6)) AddNumber('6');
                if (Input.GetKeyDown(KeyCode.Alpha7)) AddNumber('7');
                if (Input.GetKeyDown(KeyCode.Alpha8)) AddNumber('8');
                if (Input.GetKeyDown(KeyCode.Alpha9)) AddNumber('9');
                if (Input.GetKeyDown(KeyCode.Alpha0)) AddNumber('0');
            }
        }
    }

    private void AddNumber(char number)
    {
        if (paused) return; //a digit pressed in the same frame as the fourth one is not taken
        AudioManager.Play("beep");
        guess += number;

        if (guess.Length == 4)
        {
            paused = true;
            StartCoroutine(TryGuessRoutine());
        }
    }

    private IEnumerator TryGuessRoutine()
    {
        // After the 0.3 s wait the guess is judged. For example, 1-2-3-4 gives "1234", which does
        // not match, so the wrong beep plays at 1.5 times volume and the guess is emptied.
        yield return new WaitForSeconds(0.3f);
        
        if (guess == "2204")
        {
            AudioManager.Play("beepRight");
            guess = "";
            // Setting unlocked stops Update from reading any more keys, so the vault opens only
            // once.
            unlocked = true;
            OpenVault();
        }
        else
        {
            AudioManager.PlayOneShot("beepWrong", 1.5f);
            guess = "";
        }
        
        yield return new WaitForSeconds(1);
        
        paused = false;
    }

    private void OpenVault()
    {
        symbol.SetActive(false);
        storyLineScript.OpenVault();
        titleFlickerScript.OpenVault();
    }
}
