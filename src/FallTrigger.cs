/*
 * Acts on colliders entering its trigger according to triggerType. Type 1 resets the player's fall
 * speed, position and camera pitch, plays a splash and ends the dream. Type 2 starts the hook
 * animation. Other values do nothing.
 */
using UnityEngine;

public class FallTrigger : MonoBehaviour
{
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private PlayerCamera playerCamera;
    [SerializeField] private int triggerType;
    [SerializeField] private Animator hookAnimator;

    private void OnTriggerEnter(Collider other)
    {
        if (triggerType == 1)
        {
            playerMovement.ResetVelocity();
            playerMovement.ResetPosition();
            playerCamera.ResetCameraPosition();
            AudioManager.Play("dreamSplash");
            Sleep.EndDreamStatic();
        }
        else if (triggerType == 2)
        {
            hookAnimator.SetTrigger("StartHook");
        }
    }
}
