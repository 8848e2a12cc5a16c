/*
 * Drives a boss's attacks through a looping coroutine. It waits timeBetweenAttacks, then starts
 * one of three patterns at random if none is marked as running. The patterns spawn red or purple
 * bullet prefabs at shootingPoint and hand them a direction. They share only isAttacking, which
 * stops the loop from starting a second shotgun or fast-shot pattern while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossShooting : MonoBehaviour
{
    public GameObject redBulletPrefab; // Red bullet prefab (bounces off walls)
    public GameObject purpleBulletPrefab; // Purple bullet prefab (gets destroyed upon hitting a wall)

    public Transform shootingPoint;

    private bool isAttacking = false;


    public float detectionRange = 10f;
    public float bulletSpeed = 10f;
    public int shotsPerWave = 5;
    public int shotsPerFastWave = 20;
    public float shootInterval = 1f;
    public float breakDuration = 2f;
    public float timeBetweenAttacks = 10f;
    public float fastShotInterval = 0.2f;
    /// <summary>
    /// Together these set the fan size: 30 degrees at 5 per bullet gives angles from -15 to 15,
    /// which is seven bullets per volley.
    /// </summary>
    [Range(1f, 360f)]
    public float arcAngle = 30f;
    [Range(1f, 30f)]
    public float degreesPerBullet = 5f;

    private Transform player;
    private float timeSinceLastShot = 0f;

    private void Start()
    {
        // Find the player object
        player = GameObject.FindGameObjectWithTag("Player").transform;

        // Runs one endless loop per boss, which ends only when this object is destroyed or
        // deactivated.
        StartCoroutine(BossAttackRoutine());
    }

    private IEnumerator BossAttackRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeBetweenAttacks);

            if (!isAttacking)
            {
                // Determine the attack type randomly
                int attackType = Random.Range(1, 4); // 1, 2, or 3

                // Based on the attack type, perform the corresponding attack
                switch (attackType)
                {
                    case 1:
                        // With the defaults, a shotgun pattern lasts 5 + 2 + 5 + 2 = 14 seconds,
                        // which is longer than the 10-second tick, so the next tick finds
                        // isAttacking set and skips.
                        StartCoroutine(ShotgunAttack());
                        break;
                    case 2:
                        StartCoroutine(FastShotAttack());
                        break;
                    case 3:
                        StartCoroutine(RingAttack());
                        break;
                }
            }
        }
    }

    private IEnumerator FastShotAttack()
    {
        // MoveTowardsPlayer must be on the same object, since it is disabled without a null check;
        // with the defaults the boss stands still for about 20 x 0.2 = 4 seconds.
        MoveTowardsPlayer movement = GetComponent<MoveTowardsPlayer>();
        isAttacking = true;
        movement.enabled = false;
        for (int i = 0; i < shotsPerFastWave; i++)
        {
            Debug.Log("Executing FastShotAttack");
            // Shoot a bullet from the shooting point
            GameObject newBullet = Instantiate(redBulletPrefab, shootingPoint.position, shootingPoint.rotation);
            // Set the bullet's movement direction to the shooting point's right direction
            newBullet.GetComponent<BulletMovement>().SetBulletDirection(shootingPoint.right);
            yield return new WaitForSeconds(fastShotInterval);
        }
        isAttacking = false;
        movement.enabled = true;
        yield return null;
    }

    private IEnumerator ShotgunAttack()
    {
        isAttacking = true;
        Debug.Log("Executing ShotgunAttack");

        for (int i = 0; i < shotsPerWave; i++)
        {

            ShootBullets(redBulletPrefab, arcAngle, degreesPerBullet);
            yield return new WaitForSeconds(shootInterval);
        }

        // Add a break between waves
        yield return new WaitForSeconds(breakDuration);

        // Start new arc with different parameters
        for (int i = 0; i < shotsPerWave; i++)
        {

            ShootBullets(purpleBulletPrefab, arcAngle, degreesPerBullet);
            yield return new WaitForSeconds(shootInterval);
        }

        // Add a break after second wave
        yield return new WaitForSeconds(breakDuration);

        isAttacking = false;
        yield return null;

    }

    /// <summary>
    /// Fires one volley in a fan from -arcAngle/2 to +arcAngle/2 in steps of degreesPerBullet. The
    /// last angle appears only when the step divides the arc evenly: 30 at 7 gives -15, -8, -1, 6
    /// and 13.
    /// </summary>
    private void ShootBullets(GameObject bulletPrefab, float arcAngle, float degreesPerBullet)
    {
        Vector2 direction = shootingPoint.right; // Get the boss's forward direction
                                                 // Instantiate bullets in an arc
        for (float angle = -arcAngle / 2; angle <= arcAngle / 2; angle += degreesPerBullet)
        {
            // Offsetting the spawn rotation by the angle is what spreads the fan, since each
            // bullet's Start sends it along its own rotated right axis.
            Quaternion bulletRotation = shootingPoint.rotation * Quaternion.Euler(0, 0, angle);
            GameObject newBullet = Instantiate(bulletPrefab, shootingPoint.position, bulletRotation);


            // Check if the bullet has a BulletMovement component and set its direction
            if (newBullet.GetComponent<BulletMovement>() != null)
            {
                newBullet.GetComponent<BulletMovement>().SetBulletDirection(direction.normalized);
            }
            // Check if the bullet has a BulletMovementPurple component and set its direction
            else if (newBullet.GetComponent<BulletMovementPurple>() != null)
            {
                newBullet.GetComponent<BulletMovementPurple>().SetBulletDirection(direction.normalized);
            }
        }
    }

    private IEnumerator RingAttack()
    {
        isAttacking = true;
        

        // Instantiate bullets in all directions around the boss
        for (float angle = 0; angle < 360; angle += 5)
        {
            //Assign color
            GameObject bulletPrefab = purpleBulletPrefab;
            Debug.Log("Executing RingAttack");
            Quaternion bulletRotation = Quaternion.Euler(0, 0, angle);
            // Direction of the bullet calculated based on the angle of rotation
            Vector2 direction = (bulletRotation * Vector2.right); // Convert rotation angle to a direction vector
            GameObject newBullet = Instantiate(bulletPrefab, shootingPoint.position, bulletRotation);
            if (newBullet.GetComponent<BulletMovement>() != null)
            {
                newBullet.GetComponent<BulletMovement>().SetBulletDirection(direction.normalized);
            }
            // Check if the bullet has a BulletMovementPurple component and set its direction
            else if (newBullet.GetComponent<BulletMovementPurple>() != null)
            {
                newBullet.GetComponent<BulletMovementPurple>().SetBulletDirection(direction.normalized);
            }
        }

        // Every bullet already exists at this point, so the flag clears in the same frame in which
        // it was set.
        isAttacking = false;

        yield return null;
    }


}
