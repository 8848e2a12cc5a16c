using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretShotgun : MonoBehaviour
{
    public GameObject redBulletPrefab; // Red bullet prefab
    public GameObject purpleBulletPrefab; // Purple bullet prefab
    public Transform shootingPoint; // The origin of the bullets
    public int shotsPerWave = 5; // Number of bullets per wave for each attack
    public float shootInterval = 1f; // Time interval between each bullet
    public float breakDuration = 2f; // Break time between attack cycles

    [Range(1f, 360f)]
    public float arcAngle = 30f; // Total angle of the bullet arc

    [Range(1f, 30f)]
    public float degreesPerBullet = 5f; // Degrees apart between bullets

    public float detectionRange = 10f; // Range to detect the player
    private bool isShooting = false;
    private Transform player;

    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    void Update()
    {
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject == null) return;
        player = playerObject.transform;
        if (!isShooting && Vector3.Distance(transform.position, player.position) <= detectionRange)
        {
            StartCoroutine(ShotgunAttack());
        }
    }



    IEnumerator ShotgunAttack()
    {
        isShooting = true;

        // Start by firing the red bullets in an arc
        Debug.Log("Executing ShotgunAttack");

        for (int i = 0; i < shotsPerWave; i++)
        {
            
            yield return new WaitForSeconds(shootInterval); // Wait for the specified interval
            ShootArc(redBulletPrefab, arcAngle, degreesPerBullet); // Shoot red bullets in an arc
        }

        // Then fire the purple bullets in an arc
        for (int i = 0; i < shotsPerWave; i++)
        {
            
            yield return new WaitForSeconds(shootInterval); // Wait for the specified interval
            ShootArc(purpleBulletPrefab, arcAngle, degreesPerBullet); // Shoot purple bullets in an arc
        }

        // Take a break before the next attack cycle
        yield return new WaitForSeconds(breakDuration);

        isShooting = false; // Allow shooting again
        yield return null;
    }

    void ShootArc(GameObject bulletPrefab, float arcAngle, float degreesPerBullet)
    {
        Vector2 direction = shootingPoint.right; // Direction towards the front of the enemy

        // Loop to create bullets in a dynamic arc pattern
        for (float angle = -arcAngle / 2; angle <= arcAngle / 2; angle += degreesPerBullet)
        {
            // Calculate the rotation for each bullet, adding in the angle offset
            Quaternion rotation = shootingPoint.rotation * Quaternion.Euler(0, 0, angle);

            // Instantiate the bullet at the shooting point with the correct rotation
            GameObject bullet = Instantiate(bulletPrefab, shootingPoint.position, rotation);

            // Set bullet direction based on the bullet type
            BulletMovement bulletMovement = bullet.GetComponent<BulletMovement>();
            if (bulletMovement != null)
            {
                bulletMovement.SetBulletDirection(direction.normalized);
            }
            else
            {
                BulletMovementPurple bulletMovementPurple = bullet.GetComponent<BulletMovementPurple>();
                if (bulletMovementPurple != null)
                {
                    bulletMovementPurple.SetBulletDirection(direction.normalized);
                }
            }
        }
    }
}
