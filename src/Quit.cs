using UnityEngine;

/// <summary>
/// Quits the application from the title's Quit button, or on Escape, which the credits end on.
/// </summary>
public class Quit : MonoBehaviour
{
    public static void StaticQuit()
    {
        Application.Quit();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StaticQuit();
        }
    }
}
