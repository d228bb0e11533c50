/*
 * Mouse Y pitches the camera, clamped between -90 and 90 degrees, while mouse X turns the player
 * body. ResetCameraPosition zeroes the pitch, and the next Update applies it.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public float mouseSensitivity;
    public Transform playerBody;

    private float xRotation;

    private void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * Time.deltaTime * mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * Time.deltaTime * mouseSensitivity;

        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        playerBody.Rotate(Vector3.up * mouseX);
    }

    public void ResetCameraPosition()
    {
        xRotation = 0;
    }
}
