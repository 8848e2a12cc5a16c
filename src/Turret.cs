/*
 * Fires bulletPrefab from shootingPoint at a fixed interval while a Player-tagged object is within
 * detectionRange. If no player existed at Start, Update keeps looking one up until one appears.
 * Each bullet is sent along shootingPoint's right axis through whichever of the two bullet
 * movement components it carries.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform shootingPoint;
    public float shootInterval = 1f;
    public float detectionRange = 10f;

    private float timeSinceLastShot;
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
        if (player == null && GameObject.FindGameObjectWithTag("Player") != null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        if (player != null && Vector3.Distance(transform.position, player.position) <= detectionRange)
        {
            // The timer advances only while the player is in range. Leaving the range pauses it,
            // and returning resumes it from where it stopped.
            timeSinceLastShot += Time.deltaTime;

            if (timeSinceLastShot >= shootInterval)
            {
                Shoot();
                timeSinceLastShot = 0f;
            }
        }
    }

    void Shoot()
    {
        GameObject bullet = Instantiate(bulletPrefab, shootingPoint.position, shootingPoint.rotation);

        // BulletMovement takes priority: the early return means a bullet with both components has
        // only that one set.
        if (bullet.GetComponent<BulletMovement>() != null)
        {
            bullet.GetComponent<BulletMovement>().SetBulletDirection(shootingPoint.right);
            return;
        }
        if (bullet.GetComponent<BulletMovementPurple>() != null)
        {
            bullet.GetComponent<BulletMovementPurple>().SetBulletDirection(shootingPoint.right);
        }

    }
}
