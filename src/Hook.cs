/*
 * Public methods forward to AudioManager sounds or to Sleep.Day4WakeUp; keeps no state.
 */
using UnityEngine;

public class Hook : MonoBehaviour
{
    public void PlayHookWoosh()
    {
        AudioManager.Play("whoosh");
    }
    public void PlayBlood()
    {
        AudioManager.Play("bloodExplosion");
    }
    public void End()
    {
        Sleep.Day4WakeUp();
    }
}
