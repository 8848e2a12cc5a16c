/*
 * Applies a fixed BaseBladeDamage to Enemy- or Boss-tagged colliders, through their EnemyHealth or
 * BossEnemy component, when they enter this trigger.
 */
using UnityEngine;

public class SmolBladeDamage : MonoBehaviour
{
    public float BaseBladeDamage = 3f;


    void OnTriggerEnter2D(Collider2D other)
    {
        EnemyHealth enemy = other.GetComponent<EnemyHealth>();
        BossEnemy boss = other.GetComponent<BossEnemy>();




        if (other.CompareTag("Enemy"))
        {
            enemy.TakeDamage(BaseBladeDamage);
        }
        if (other.CompareTag("Boss"))
        {
            boss.TakeDamage(BaseBladeDamage);
        }
    }


}
