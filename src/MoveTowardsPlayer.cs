using UnityEngine;

public class MoveTowardsPlayer : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float FollowRadius = 10f; // The range within which the enemy starts following the player
    public float distanceToKeep = 5.0f; // Distance to maintain from the player
    private GameObject player;
    private float moveSpeedReal;
    public Turret turret;


    void Start()
    {
        // Find the player using their tag
        player = GameObject.FindGameObjectWithTag("Player");

    }

    void Update()
    {
        
        player = GameObject.FindGameObjectWithTag("Player");

        moveSpeedReal = moveSpeed;
        
        string homeworkKey = "Homework";
        int homeworkCount=ItemManager.Instance.GetItemCount(homeworkKey);
        for(int i = 0; i < homeworkCount; i ++){
            moveSpeedReal *= 0.75f;
        }
        if(moveSpeedReal < 1){
            moveSpeedReal = 1;
        }
        
        // Check if the player is within the follow radius
       if (Vector3.Distance(transform.position, player.transform.position) <= FollowRadius)
        {
            Debug.Log("Player is within the follow radius.");
             Move();
        }

        // Check the distance between this enemy and the player
        if (Vector3.Distance(transform.position, player.transform.position) < distanceToKeep-0.1f)
        {
            // If the player is too close, stop the turret shooting
            if (turret != null)
            {
                turret.enabled = false;
            }
        }
        else if (turret != null){

            // Otherwise, enable the turret shooting
            turret.enabled = true;

        }
    }

    void Move()
    {
        // Get the positions of the player and the enemy
        Vector3 playerPos = player.transform.position;
        Vector3 enemyPos = transform.position;

        // Calculate the direction from this enemy to the player
        Vector3 direction = playerPos - enemyPos;
        direction.Normalize(); // Normalize the vector to maintain consistent movement speed

        // Calculate the new position to maintain a certain distance from the player
        Vector3 newPosition = playerPos - direction * distanceToKeep;

        // If the new position is too close to the player, adjust it to move around the side
        if (Vector3.Distance(enemyPos, newPosition) <= 0.1f)
        {
            // Calculate the perpendicular direction (left or right of the enemy)
            Vector3 perpendicularDirection = transform.right;

            // Adjust the new position to move around the side of the player
            newPosition += perpendicularDirection * distanceToKeep * 0.5f;
        }

        // Move the enemy towards the new position
        transform.position = Vector3.MoveTowards(transform.position, newPosition, moveSpeedReal * Time.deltaTime);
        Debug.Log("Moving towards the player.");
    }
}
