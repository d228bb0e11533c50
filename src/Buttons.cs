/*
 * Shows up to two on-screen buttons, each with a title and callback set through a static call on
 * one scene instance. The UI invokes PerformButton1 or PerformButton2. That runs the callback and
 * then clears both buttons, unless the pressed button was marked persistent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
    private static Buttons instance;

    [SerializeField] private GameObject button1;
    [SerializeField] private GameObject button2;
    
    [SerializeField] private Text button1Text;
    [SerializeField] private Text button2Text;

    private System.Action button1Callback;
    private System.Action button2Callback;

    private bool persistButton1;
    private bool persistButton2;

    [SerializeField] private GameCursor followMouse;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A later call replaces this button's title and callback. persist decides whether pressing the
    /// button leaves it up.
    /// </summary>
    public static void NewButton1(string buttonTitle, System.Action callback, bool persist = false)
    {
        instance.persistButton1 = persist;
        instance.button1.SetActive(true);
        instance.button1Text.text = buttonTitle;
        instance.button1Callback = callback;
    }

    public static void NewButton2(string buttonTitle, System.Action callback, bool persist = false)
    {
        instance.persistButton2 = persist;
        instance.button2.SetActive(true);
        instance.button2Text.text = buttonTitle;
        instance.button2Callback = callback;
    }

    public void PerformButton1()
    {
        // The callback runs before Clear, so any buttons it sets up are wiped again unless this
        // button was persistent. Pressing a non-persistent button also hides the other button.
        button1Callback.Invoke();

        if (!persistButton1)
        {
            Clear();
        }
    }

    public void PerformButton2()
    {
        button2Callback.Invoke();
        
        if (!persistButton2)
        {
            Clear();
        }
    }

    public static void Clear()
    {
        instance.persistButton1 = false;
        instance.persistButton2 = false;
        
        instance.button1.SetActive(false);
        instance.button2.SetActive(false);
        instance.button1Text.text = null;
        instance.button2Text.text = null;
        instance.button1Callback = null;
        instance.button2Callback = null;
        instance.followMouse.OnExitMove();
    }
}
