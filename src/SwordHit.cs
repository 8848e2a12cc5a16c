/*
 * Deals damage and knockback to enemies and bosses that touch the sword, and destroys "Red bullet"
 * objects on contact. Damage is recomputed on each hit from the current item counts plus a rage
 * bonus. The rage flag is turned on from PlayerHealth's rage value, in Start and in every Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwordHit : MonoBehaviour
{
    public float BaseSwordDamage = 3f;
    private float SwordDamage;
    public float rageDamage = 2f;
    public float knockbackForce = 5f;
    public float knockbackDuration = 0.2f;

    private PlayerHealth playerHealth;

    private bool isRage = false;

    void Start()
    {
        playerHealth = FindObjectOfType<PlayerHealth>();
        // Caches the PlayerHealth found in the scene; Update reads rage from it every frame.
        isRage = playerHealth.GetRage() != 0f;
    }


    void Update()
    {
        // This only ever turns the flag on, so once rage is seen it stays on for this component.
        if (playerHealth.GetRage() != 0f)
        {
            isRage = true;
        }
    }

 
    void OnTriggerEnter2D(Collider2D other)
    {
        EnemyHealth enemy = other.GetComponent<EnemyHealth>();
        BossEnemy boss = other.GetComponent<BossEnemy>();


        string objectNameDamage = "DamageUp";
        int totalItemsDamage = ItemManager.Instance.GetItemCount(objectNameDamage);

        string objectNameCursedDamage = "CursedDamage";
        int totalItemsCursedDamage = ItemManager.Instance.GetItemCount(objectNameCursedDamage);

        string objectNameNukeJuice = "NukeJuice";
        int totalItemsNukeJuice = ItemManager.Instance.GetItemCount(objectNameNukeJuice);



        // Example: base 3, 2 DamageUp, 1 CursedDamage and 4 NukeJuice give 3 + 2 + 2 - 4 = 3, or 5
        // with the rage bonus of 2.
        if (isRage)
        {
            SwordDamage = BaseSwordDamage + totalItemsDamage + rageDamage + (totalItemsCursedDamage * 2) - (totalItemsNukeJuice * 1);
        }
        else
        {
            SwordDamage = BaseSwordDamage + totalItemsDamage + (totalItemsCursedDamage * 2) - (totalItemsNukeJuice * 1);
        }


        // Large NukeJuice counts can push the sum down, so damage is held at a minimum of 1.
        if (SwordDamage < 1)
        {
            SwordDamage = 1f;
        }


        if (other.CompareTag("Red bullet"))
        {
            Destroy(other.gameObject);
            
        }

        if (other.CompareTag("Enemy"))
        {
            enemy.TakeDamage(SwordDamage);

            
            Rigidbody2D enemyRigidbody = other.GetComponent<Rigidbody2D>();
            if (enemyRigidbody != null)
            {
                Vector2 knockbackDirection = ((Vector2)other.transform.position - (Vector2)transform.position).normalized;
                // Velocity is zeroed before the impulse, so the knockback always has the same
                // strength whatever the enemy was doing.
                enemyRigidbody.velocity = Vector2.zero;
                enemyRigidbody.AddForce(knockbackDirection * knockbackForce, ForceMode2D.Impulse);
                // The coroutine runs on the enemy's component, so it keeps running even if this
                // sword object is destroyed first.
                enemy.StartCoroutine(StopKnockback(enemyRigidbody));
            }
            
        }

        if (other.CompareTag("Boss"))
        {
            Rigidbody2D bossRigidbody = other.GetComponent<Rigidbody2D>();
            boss.TakeDamage(SwordDamage);
            // Bosses get no impulse; their velocity is zeroed straight away.
            StartCoroutine(StopKnockbackInstant(bossRigidbody));
        }
    }
    
    /// <summary>
    /// After knockbackDuration, zeroes the enemy's velocity, unless the Rigidbody2D has been
    /// destroyed by then.
    /// </summary>
    IEnumerator StopKnockback(Rigidbody2D enemy)
    {
        yield return new WaitForSeconds(knockbackDuration);

        // Check if the enemy still exists before stopping the knockback
        if (enemy != null)
        {
            enemy.velocity = Vector2.zero;
        }

        yield return null;
    }
    
    /// <summary>
    /// Zeroes velocity at once; the null check skips a missing Rigidbody2D.
    /// </summary>
    IEnumerator StopKnockbackInstant(Rigidbody2D enemy)
    {
        // Check if the enemy still exists before stopping the knockback
        if (enemy != null)
        {
            enemy.velocity = Vector2.zero;
        
        }

        yield return null;
    }
}
