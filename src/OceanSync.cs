/*
 * Passes each NextFrame call straight to the static Fishing.NextFrame.
 */
using UnityEngine;

public class OceanSync : MonoBehaviour
{
    public void NextFrame()
    {
        Fishing.NextFrame();
    }
}
