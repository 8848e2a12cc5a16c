/*
 * Eases the camera toward the player's position plus offset. It finds the player by tag and keeps
 * searching every frame until one is found.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Transform target; // The player's transform
    public Vector3 offset; // Offset between the camera and the player
    public float smoothSpeed = 0.125f; // Smoothness factor for camera movement

    private Vector3 velocity = Vector3.zero;
    private bool found = false;

    void Start()
    {
        // Find the player object at startup
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the camera follows the position the player reached
    /// this frame.
    /// </summary>
    void LateUpdate()
    {
        if (found == false)
        {
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                target = GameObject.FindGameObjectWithTag("Player").transform;
                found = true;
            }
            else
            {
                // Logs once per frame for as long as no Player-tagged object exists.
                Debug.LogError("No player found in scene");
            }
        }

        if (target != null)
        {
            // Calculate the desired position for the camera
            Vector3 desiredPosition = target.position + offset;
            // Smoothly move the camera towards the desired position
            Vector3 smoothedPosition = Vector3.SmoothDamp(transform.position, desiredPosition, ref velocity, smoothSpeed);
            // Apply the smoothed position to the camera
            transform.position = smoothedPosition;
        }
    }
}
