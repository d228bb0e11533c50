/// <summary>
/// Keeps the window scale across scene loads. It starts at 1, one of the three values that
/// Resolution's F11 cycle knows.
/// </summary>
public class GlobalData
{
    private static float scale = 1f;

    public static float GetScale(bool calledFromAwake)
    {
        return scale;
    }

    public static void SetScale(float newScale)
    {
        scale = newScale;
    }
}
