/*
 * Tracks an enemy's health. The hit that takes it to zero or below defeats the enemy once: it raises
 * OnDefeated, tells the player's Blades and SpawnShields of the kill and removes the enemy.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public float maxHealth = 10f;
    private float currentHealth;
    private bool isDefeated = false;
    public event System.Action OnDefeated;

    // Awake rather than Start, so a hit in the enemy's first frame counts against full health.
    void Awake()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(float damage)
    {
        if (isDefeated)
        {
            return;
        }
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            Defeat();
        }
    }

    void Defeat()
    {
        isDefeated = true;
        if (OnDefeated != null)
        {
            OnDefeated();
        }

        Blades blades = FindObjectOfType<Blades>();
        if (blades != null)
        {
            blades.OnEnemyKill();
        }
        SpawnShields shields = FindObjectOfType<SpawnShields>();
        if (shields != null)
        {
            shields.SpawnShieldsFunction();
        }
        Destroy(gameObject);
    }
}
