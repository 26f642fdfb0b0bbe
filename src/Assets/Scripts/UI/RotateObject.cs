/*
 * Lets the player spin the object by dragging with the left mouse button. The object turns in
 * world space in proportion to how far the cursor's world position moved since the last frame.
 * Input is ignored while the DiceRoller is rolling or the game is paused.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    private bool isRotating = false;
    /// <summary>
    /// Cursor world position from the previous frame, so each Rotate applies only the newest
    /// movement.
    /// </summary>
    private Vector3 startMousePosition;

    public void Update()
    {
        if (GetComponent<DiceRoller>().isRolling || GameManager.instance.isPaused)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            StartRotation();
        }
        else if (Input.GetMouseButton(0))
        {
            if (isRotating)
            {
                Rotate();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            EndRotation();
        }
    }

    public void StartRotation()
    {
        isRotating = true;
        startMousePosition = GetMousePositionOnScreen();
    }

    public void Rotate()
    {
        Vector3 currentMousePosition = GetMousePositionOnScreen();
        Vector3 mouseMovement = currentMousePosition - startMousePosition;
        float sensitivity = -60.0f;

        // Horizontal movement spins about world Y and vertical movement about X. The -60 factor
        // scales and flips the turn: a 0.1 unit move right gives -6 degrees around Y.
        Vector3 rotation = new Vector3(-mouseMovement.y, mouseMovement.x, 0) * sensitivity;
        transform.Rotate(rotation, Space.World);

        startMousePosition = currentMousePosition;
    }

    public void EndRotation()
    {
        isRotating = false;
    }

    public Vector3 GetMousePositionOnScreen()
    {
        Vector3 mousePosition = Input.mousePosition;
        // ScreenToWorldPoint uses z as the distance from the camera, so a fixed depth of 10 keeps
        // the conversion well defined.
        mousePosition.z = 10f;
        return Camera.main.ScreenToWorldPoint(mousePosition);
    }
}
