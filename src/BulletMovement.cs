/*
 * Moves a boss bullet at a speed raised by the player's Homework items and removes it after the
 * time needed to cover maxRange. On trigger contact it damages the player, cancels against a force
 * field, breaks on walls or wears down a shield, and it destroys itself in every one of these
 * cases.
 */
using UnityEngine;

public class BulletMovement : MonoBehaviour
{
    public float bulletSpeed = 10f;
    public float maxRange = 10f; // Maximum range the bullet can travel before being destroyed

    private float bulletSpeedReal;
    private float distanceTraveled = 0f; // Track the distance traveled by the bullet

    void Start()
    {
        string itemName = "Homework";
        int itemCount = ItemManager.Instance.GetItemCount(itemName);
        // Each Homework adds 1.25: with 2 items, 10 becomes 12.5, and the lifetime below is then
        // 10 / 12.5 = 0.8 seconds.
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

            PlayerHealth player = other.GetComponent<PlayerHealth>();
            // A Player-tagged collider without PlayerHealth leaves the bullet alive and still
            // flying.
            if (player != null)
            {
                player.TakeDamage(1);
                Destroy(gameObject);
                return;
            }
        }
        else if (other.CompareTag("ForceField"))
        {
            // Destroys both the force field object and the bullet, so one force field absorbs
            // exactly one bullet.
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
        // Scales by bulletSpeedReal, which Start computes. If this runs before Start, the velocity
        // is zero and Start's own assignment then replaces it.
        GetComponent<Rigidbody2D>().velocity = direction * bulletSpeedReal;
    }
}
