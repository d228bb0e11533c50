using UnityEngine;

public class ShortMessage : MonoBehaviour
{
    [TextArea(3, 10)]
    [SerializeField] string[] message; //short messages are short, so no need to use the greetings

    public void SayMessage()
    {
        // Prints at 0.03 per character, the same rate as most other dialogue.
        Dialogue.NewMessage(message, null, 0.03f);
    }
}
