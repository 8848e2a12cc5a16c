using UnityEngine;

public class PlayerTrackingTurret : MonoBehaviour
{
    private Transform player;
    public float rotationSpeed = 5f;
    public float trackingRange = 10f; // Tracking range is the distance within which the turret tracks the player

    void Start()
    {
        if(GameObject.FindGameObjectWithTag("Player") != null){
        // Find the player object with the tag "Player"
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    void LateUpdate()
    {
        if (player == null){
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject != null){
                player = playerObject.transform;
            }
        }
        // Check if the player exists and is within the tracking range
        if (player != null && Vector3.Distance(transform.position, player.position) <= trackingRange)
        {
            // Calculate the direction to the player
            Vector3 direction = player.position - transform.position;

            // Only calculate the angle on the Z axis (2D rotation)
            Quaternion toRotation = Quaternion.LookRotation(Vector3.forward, direction);

            // Smoothly rotate towards the player (only Z-axis rotation)
            transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, rotationSpeed * Time.deltaTime);
        }
    }
}
