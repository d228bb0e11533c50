/*
 * Moves an object sideways in 16-unit jumps, with a 0.25 s pause between jumps, while a flag set
 * by the Enter methods and cleared by the Exit methods is held.
 */
using UnityEngine;

public class BedPeer : MonoBehaviour
{
    [SerializeField] private float leftMax;

    [SerializeField] private float rightMax;

    private bool goingLeft;
    private bool goingRight;

    private float cooldown;

    private void Update()
    {
        // Cooldown is clamped to exactly 0 below, so this equality test fires on the first frame
        // after the pause runs out.
        if (cooldown == 0)
        {
            if (goingLeft && transform.position.x < rightMax)
            {
                transform.position += new Vector3(16, 0, 0);
                cooldown = 0.25f;

                // The bound is tested before moving, so a jump can pass it by up to 16. Every jump
                // that ends with x above -36 reports to Difficulty.
                if (transform.position.x > -36f)
                {
                    Difficulty.OpenedEyes();
                }
            }
            
            if (goingRight && transform.position.x > leftMax)
            {
                transform.position += new Vector3(-16, 0, 0);
                cooldown = 0.25f;
            }
        }
        else
        {
            cooldown -= Time.deltaTime;

            if (cooldown < 0)
            {
                cooldown = 0;
            }
        }
    }

    public void EnterLeft()
    {
        goingLeft = true;
    }
    
    public void ExitLeft()
    {
        goingLeft = false;
    }
    
    public void EnterRight()
    {
        goingRight = true;
    }
    
    public void ExitRight()
    {
        goingRight = false;
    }
}
