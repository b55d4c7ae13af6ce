/*
 * Free-flight camera. Mouse movement turns it, and the Move axes of InputBindingManager's
 * CameraToolsActionSet slide it along its own forward and right directions, scaled by speed and
 * frame time. Holding Shift multiplies speed by fastMoveFactor and Control by slowMoveFactor. If
 * both are held, Shift wins.
 */
using UnityEngine;
using InControl;

public class ExtendedFlyCam : MonoBehaviour
{

    /// <summary>
    /// Accumulated yaw and pitch in degrees. The rotation is rebuilt from these each frame rather
    /// than applied step by step.
    /// </summary>
    float rotationX = 0.0f;
    float rotationY = 0.0f;

    public float cameraSensitivity = 90;
    public float climbSpeed = 4;
    public float normalMoveSpeed = 10;
    public float slowMoveFactor = 0.25f;
    public float fastMoveFactor = 3;

    void Update()
    {
        rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
        rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
        // Clamping pitch to ±90 stops the view from flipping over the top or bottom.
        rotationY = Mathf.Clamp(rotationY, -90, 90);

        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        // Yaw about world up is applied first, then pitch about the local left axis, so the view
        // never rolls. Moving the mouse up tilts the camera up.
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            // With the default values, full input moves the camera at 10*3 = 30 units/s with
            // Shift, 10*0.25 = 2.5 with Control, and 10 otherwise. Time.deltaTime shrinks under a
            // reduced time scale, so bullet time also slows the camera.
            transform.position += transform.forward * (normalMoveSpeed * fastMoveFactor) * InputBindingManager.Instance.CameraToolsActionSet.Move.Y * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * fastMoveFactor) * InputBindingManager.Instance.CameraToolsActionSet.Move.X * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            transform.position += transform.forward * (normalMoveSpeed * slowMoveFactor) * InputBindingManager.Instance.CameraToolsActionSet.Move.Y * Time.deltaTime;
            transform.position += transform.right * (normalMoveSpeed * slowMoveFactor) * InputBindingManager.Instance.CameraToolsActionSet.Move.X * Time.deltaTime;
        }
        else
        {
            transform.position += transform.forward * normalMoveSpeed * InputBindingManager.Instance.CameraToolsActionSet.Move.Y * Time.deltaTime;
            transform.position += transform.right * normalMoveSpeed * InputBindingManager.Instance.CameraToolsActionSet.Move.X * Time.deltaTime;
        }
    }
}
