/*
 * Acts as a short-lived hazard that removes itself six seconds after Start. For an enemy inside
 * its trigger, a coroutine deals damageAmount to that enemy's EnemyHealth every damageInterval
 * seconds. The coroutine ends once the two colliders stop touching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CactusDamage : MonoBehaviour
{
    public int damageAmount = 1; // Amount of damage per tick
    public float damageInterval = 1f; // Time interval between damage ticks
    private Dictionary<GameObject, Coroutine> damageCoroutines = new Dictionary<GameObject, Coroutine>(); // The running damage of each enemy inside

    private void Start()
    {
        StartCoroutine(deleteIn6Seconds());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {

            damageCoroutines[other.gameObject] = StartCoroutine(DamageOverTime(other.gameObject));
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            Coroutine damage;
            if (damageCoroutines.TryGetValue(other.gameObject, out damage))
            {
                StopCoroutine(damage);
            }
        }
    }

    IEnumerator DamageOverTime(GameObject enemy)
    {
        while (true)
        {
            // The wait comes first, so an enemy takes its first damage one damageInterval after
            // contact, and only if it is still touching then.
            yield return new WaitForSeconds(damageInterval);

            // Check if the enemy is still in contact with the cactus
            if (!IsEnemyInContact(enemy))
            {
                yield break; // Exit the coroutine if the enemy is no longer in contact with the cactus
            }

            // Check if the enemy has a health component and deal damage
            DealDamage(enemy);
        }
    }

    bool IsEnemyInContact(GameObject enemy)
    {
        // Check if the enemy's collider is still touching the cactus collider
        return GetComponent<Collider2D>().IsTouching(enemy.GetComponent<Collider2D>());
    }

    void DealDamage(GameObject enemy)
    {
        EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();
        // Enemies without EnemyHealth can touch the cactus but are never damaged.
        if (enemyHealth != null)
        {
            enemyHealth.TakeDamage(damageAmount);
        }
    }

    IEnumerator deleteIn6Seconds()
    {
        // The lifetime is fixed here, independent of damageInterval.
        yield return new WaitForSeconds(6f);
        Destroy(this.gameObject);
        yield return null;
    }
}
