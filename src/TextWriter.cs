/*
 * Typewriter effect: it reveals a string one character at a time into a UI Text and plays a
 * randomly pitched blip for each character. A single scene instance stores itself in Awake, and
 * AddWriter_Static reaches it through that reference. Update advances only while uiText is set and
 * clears uiText on the last character. IsTyping reports that state, and FinishNow jumps straight
 * to the full text.
 */
using UnityEngine.UI;
using UnityEngine;

public class TextWriter : MonoBehaviour
{
    private static TextWriter instance;
    private void Awake()
    {
        instance = this;
    }
    [SerializeField] private AudioSource talkingSound;
    public static void AddWriter_Static(UnityEngine.UI.Text uiText, string textToWrite, float timePerCharacter, Color colorOfText)
    {
        instance.AddWriter(uiText, textToWrite, timePerCharacter, colorOfText);
    }
    private string textToWrite;
    private int characterIndex;
    private float timePerCharacter;
    private float timer;
    private Color colorOfText;
    /// <summary>
    /// The timer is not reset here, so time left over from the previous message shifts when the
    /// first character appears.
    /// </summary>
    private void AddWriter(UnityEngine.UI.Text uiText, string textToWrite, float timePerCharacter, Color colorOfText)
    {
        this.uiText = uiText;
        this.textToWrite = textToWrite;
        this.timePerCharacter = timePerCharacter;
        this.colorOfText = colorOfText;
        characterIndex = 0;

    }
    public Text uiText;
    void Update()
    {
        if (uiText != null) {
            timer -= Time.deltaTime;
            // A loop rather than an if, so several characters can appear in one frame. For
            // example, a timer at 0 with a 0.1 s frame and 0.03 per character runs four times:
            // -0.1, -0.07, -0.04, -0.01, then 0.02.
            while (timer <= 0f)
            {
                //Display next character
                timer += timePerCharacter;
                characterIndex++;

                // The colour is applied once, together with the first visible character.
                if (characterIndex == 1) {uiText.color = colorOfText;}

                // A pitch between 0.8 and 1.2 varies each blip. PlayOneShot lets blips overlap
                // rather than cut each other off.
                talkingSound.pitch = Random.Range(0.8f,1.2f);
                talkingSound.PlayOneShot(talkingSound.clip);


                uiText.text = textToWrite.Substring(0, characterIndex);
                if (characterIndex >= textToWrite.Length)
                {
                    uiText = null;
                    return;
                }
            }
        }
    }
    public bool IsTyping()
    {
        return uiText != null;
    }
    /// <summary>
    /// Needs a writer in progress: uiText must not be null, which IsTyping can check first.
    /// </summary>
    public void FinishNow()
    {
        uiText.text = textToWrite;
        characterIndex = textToWrite.Length;
        uiText = null;
    }
}
