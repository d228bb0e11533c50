/*
 * Shows a dialogue as an array of lines that a TextWriter types one at a time, pausing game time
 * and raising a click blocker while it runs. A leading "#f "-style tag sets the speaker's color
 * and talking sound, and a leading "<> " fires the next queued action. ClickLower (also bound to
 * Space) completes a line still being typed, otherwise advances; after the last line everything is
 * cleared, time resumes and the completion callback runs. Static methods reach the instance stored
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    public Text textbox;
    [SerializeField] TextWriter textWriter;
    string[] messageArray;
    int messageIndex;
    System.Action effect;
    System.Action[] actionSequence;
    int actionIndex;
    float typeSpeed;
    const float defaultTypeSpeed = 0.03f;
    string message;
    /// <summary>
    /// Color from the most recent speaker tag; it persists across lines and across dialogues, so an
    /// untagged line keeps the previous speaker's color.
    /// </summary>
    Color colorpass;
    [SerializeField] GameObject continuePrompt;
    [SerializeField] GameObject clickBlocker;
    [SerializeField] Color fisherman, mayor, customers, son, meta, officer, death;
    [SerializeField] AudioSource talkingSound;
    [SerializeField] AudioClip fishermanTalk, sonTalk, customerTalk, mayorTalk, metaTalk, officerTalk, deathTalk;
    [SerializeField] GameCursor cursor;
    static Dialogue instance;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // The continue prompt shows only while a dialogue is open and the writer no longer holds a
        // text target.
        continuePrompt.SetActive(textWriter.uiText == null && messageArray != null);
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ClickLower();
        }
    }

    public static void NewMessage(string[] messageArrayPass, System.Action effect = null, float typeSpeed = defaultTypeSpeed)
    {
        instance.Say(messageArrayPass, effect, typeSpeed);
        GameTime.PauseTime();
    }
    /// <summary>
    /// Actions are consumed in order, one per "&lt;&gt; " line, restarting from index 0 each time a
    /// new sequence is set.
    /// </summary>
    public static void NewActionSequence(System.Action[] actions)
    {
        instance.actionIndex = 0;
        instance.actionSequence = actions;
    }
    void Say(string[] messageArrayPass, System.Action effect, float typeSpeed)
    {
        clickBlocker.SetActive(true);
        messageArray = messageArrayPass;
        messageIndex = 0;
        this.effect = effect;
        this.typeSpeed = typeSpeed;
        message = ParseMessage();
        TextWriter.AddWriter_Static(textbox, message, typeSpeed, colorpass);
    }

    public void ClickLower()
    {
        if (messageArray != null)
        {
            if (textWriter.IsTyping())
            {
                textWriter.FinishNow();
            }
            else
            {
                messageIndex++;
                // Past the last line, state is cleared before effect runs, so an effect may open a
                // new dialogue (Mayor.KnockDay4 does this) without the reset overwriting it.
                if (messageIndex == messageArray.Length)
                {
                    textbox.text = null;
                    messageArray = null;
                    clickBlocker.SetActive(false);
                    GameTime.UnpauseTime();
                    cursor.OnExitMove();
                    effect?.Invoke();
                    return;
                }
                message = ParseMessage();
                TextWriter.AddWriter_Static(textbox, message, typeSpeed, colorpass);
            }
        }
    }

    public static void StaticStopAllNow()
    {
        instance.StopAllNow();
    }
    /// <summary>
    /// Aborts the dialogue without running its completion callback or the cursor's OnExitMove,
    /// unlike finishing it through ClickLower.
    /// </summary>
    public void StopAllNow()
    {
        textbox.text = null;
        messageArray = null;
        clickBlocker.SetActive(false);
        textWriter.uiText = null;
        GameTime.UnpauseTime();
    }

    string ParseMessage()
    {
        // Example: "#c 'Hello there!'" sets the customers color and clip and returns "'Hello
        // there!'". Any line starting with '#' loses its first three characters, even with an
        // unlisted tag, which then keeps the previous color; such lines need at least three
        // characters for the slice.
        if (messageArray[messageIndex].StartsWith('#')){
            switch (messageArray[messageIndex][..3]){
                case "#f ":
                    colorpass = fisherman;
                    talkingSound.clip = fishermanTalk;
                    break;
                case "#m ":
                    colorpass = mayor;
                    talkingSound.clip = mayorTalk;
                    break;
                case "#c ":
                    colorpass = customers;
                    talkingSound.clip = customerTalk;
                    break;
                case "#s ":
                    colorpass = son;
                    talkingSound.clip = sonTalk;
                    break;
                case "#o ":
                    colorpass = officer;
                    talkingSound.clip = officerTalk;
                    break;
                case "#d ":
                    colorpass = death;
                    talkingSound.clip = deathTalk;
                    break;
                case "#x ":
                    colorpass = meta;
                    talkingSound.clip = metaTalk;
                    break;
            }
            return messageArray[messageIndex][3..];
        }
        else if (messageArray[messageIndex].StartsWith("<> ")){
            actionSequence[actionIndex].Invoke();
            actionIndex++;
            messageArray[messageIndex] = messageArray[messageIndex][3..];
            return ParseMessage();
        }
        else return messageArray[messageIndex];
    }
}
