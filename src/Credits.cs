/*
 * Shows a fixed series of credit lines in one Text element, waiting 5, 5, 7 and 5 seconds between
 * them, and leaves the last line on screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour
{
    [SerializeField] private Text creditText;

    public void StartCredits()
    {
        StartCoroutine(CreditRoutine());
    }

    private IEnumerator CreditRoutine()
    {
        creditText.text = "pleonexia";
        yield return new WaitForSeconds(5);
        creditText.text = "a game by welvevia";
        yield return new WaitForSeconds(5);
        creditText.text = "image references and SFX used can be found in the game folder";
        yield return new WaitForSeconds(7);
        creditText.text = "thank you for playing!";
        yield return new WaitForSeconds(5);
        creditText.text = "press Escape to quit";
    }
}
