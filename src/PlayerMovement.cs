/*
 * Moves a first-person character each frame. Input moves it horizontally at speed, while a
 * separate vertical velocity builds up from gravity and is applied in a second Move call. A sphere
 * check at groundCheck decides grounding, which both pins the vertical speed and gates footsteps.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 12f;
    public float gravity = -9.81f;
    public float groundDistance = 0.4f;

    public CharacterController controller;
    public Transform groundCheck;
    public LayerMask groundMask;

    [SerializeField] private float footstepInterval = 0.7f;

    private Vector3 velocity;
    private bool isGrounded;
    private float timer;

    [SerializeField] private Transform startPos;
    [SerializeField] private Transform startPos2;
    
    void Update()
    {
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);
        
        if (isGrounded && velocity.y < 0f)
        {
            // Landing resets the built-up fall speed to -2, so gravity does not keep adding to it
            // while grounded.
            velocity.y = -2f;
        }
        
        var x = Input.GetAxis("Horizontal");
        var z = Input.GetAxis("Vertical");

        var move = transform.right * x + transform.forward * z;
        
        controller.Move(move * speed * Time.deltaTime);

        velocity.y += gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);

        //footsteps
        if (move.magnitude > 0f && isGrounded)
        {
            // The timer counts down real time, so a step plays every footstepInterval seconds.
            timer -= Time.deltaTime;
            // The timer starts at 0, so the first grounded step sounds at once, then one plays
            // every 0.7 s with the default interval.
            if (timer <= 0)
            {
                timer = footstepInterval;
                AudioManager.PlayOneShot("footstep");
            }
        }
    }

    public void ResetVelocity()
    {
        // Only the vertical speed is cleared, since horizontal motion comes from input each frame.
        velocity.y = 0f;
    }

    public void ResetPosition()
    {
        gameObject.transform.SetLocalPositionAndRotation(startPos.localPosition, startPos.rotation);
    }

    public void ResetDream4Position()
    {
        gameObject.transform.SetLocalPositionAndRotation(startPos2.localPosition, startPos.rotation);
    }
}
