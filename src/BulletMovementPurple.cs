/*
 * Uses the same Homework-scaled speed, range lifetime and collision rules as the red bullet. The
 * one difference is that a player whose PlayerDash.CheckDash returns true is not hit, and the
 * bullet keeps flying.
 */
using UnityEngine;

public class BulletMovementPurple : MonoBehaviour
{
    public float bulletSpeed = 10f;
    public float maxRange = 10f; // Maximum range the bullet can travel before being destroyed

    private float bulletSpeedReal;
    private float distanceTraveled = 0f; // Track the distance traveled by the bullet

    void Start()
    {
        string itemName = "Homework";
        int itemCount = ItemManager.Instance.GetItemCount(itemName);
        // For example, 1 Homework gives 11.25, and the lifetime below is then 10 / 11.25, about
        // 0.89 seconds.
        bulletSpeedReal = bulletSpeed + 1.25f * itemCount;
        GetComponent<Rigidbody2D>().velocity = transform.right * bulletSpeedReal; // Shoot towards the direction of the object's game rotation
        Destroy(gameObject, maxRange / bulletSpeedReal); // Destroy the bullet after traveling the maximum range
    }

    private void Update()
    {
        distanceTraveled += bulletSpeedReal * Time.deltaTime; // Update the distance traveled
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.CompareTag("Player"))
        {
            // Requires a PlayerDash on every Player-tagged object. While CheckDash returns true
            // this contact is ignored, and no damage is dealt for it.
            if (other.GetComponent<PlayerDash>().CheckDash() == true)
            {
                return;
            }
            PlayerHealth player = other.GetComponent<PlayerHealth>();
            if (player != null)
            {
                player.TakeDamage(1);
                Destroy(gameObject);
                return;
            }
        }
        else if (other.CompareTag("ForceField"))
        {
            // Removes the force field along with the bullet, so each force field stops a single
            // bullet.
            Destroy(other.gameObject);
            Destroy(gameObject);
            return;
        }
        else if (other.CompareTag("Wall"))
        {
            Destroy(gameObject);
            return;
        }
        else if (other.CompareTag("Shield"))
        {
            // Shield-tagged objects must carry ShieldDestroy; each bullet costs one point of
            // durability.
            other.GetComponent<ShieldDestroy>().LowerDurability(1);
            Destroy(gameObject);
        }
    }

    private void CheckMaxRange()
    {
        if (distanceTraveled >= maxRange)
        {
            Destroy(gameObject); // Destroy the bullet if it has traveled the maximum range
        }
    }

    public void SetBulletDirection(Vector2 direction)
    {
        // Depends on bulletSpeedReal from Start. Before Start has run the product is zero, and
        // Start's velocity then applies instead.
        GetComponent<Rigidbody2D>().velocity = direction * bulletSpeedReal;
    }
}
