/*
 * Tracks a boss's health and mirrors it each frame on a separately spawned health bar, which shows
 * only while the player is within detectionDistance. On defeat the boss raises OnDefeated and
 * spawns an explosion or a Glyph if the player holds Bomb or Landmine items. It then removes the
 * bar and itself.
 */
using UnityEngine;

public class BossEnemy : MonoBehaviour
{
    public float maxHealth = 100f;
    private float currentHealth;
    public float detectionDistance = 10f;
    public GameObject healthBarPrefab;
    public event System.Action OnDefeated;

    private BossHealthBar healthBarInstance;
    private GameObject healthbar;
    private bool isDefeated = false; // Destroy waits for the frame's end: a later hit must not defeat the boss again

    public GameObject explosion;
    public GameObject Glyph;

    void Start()
    {
        currentHealth = maxHealth;
        // The bar is spawned unparented at the boss's position, so it does not move with the boss
        // and must be destroyed explicitly on defeat.
        healthbar = Instantiate(healthBarPrefab, transform.position, Quaternion.identity);
        healthBarInstance = healthbar.GetComponent<BossHealthBar>();
        healthBarInstance.SetHealth(currentHealth, maxHealth);
    }

    void Update()
    {
        // Reads the player through the static control.instance, which must already be set.
        bool isPlayerNearby = Vector2.Distance(transform.position, control.instance.transform.position) <= detectionDistance;
        healthBarInstance.SetHealthBarVisible(isPlayerNearby);
        healthBarInstance.SetHealth(currentHealth, maxHealth);
    }

    public void TakeDamage(float damage)
    {
        currentHealth -= damage;
        // Any hit that takes health to zero or below defeats the boss, e.g. two 50-point hits on
        // 100 health.
        if (currentHealth <= 0)
        {
            DefeatBoss();
        }
    }

    void DefeatBoss()
    {
        if (isDefeated)
        {
            return;
        }
        isDefeated = true;
        if (OnDefeated != null)
        {
            OnDefeated(); 
        }
        string bombName = "Bomb";

        if (ItemManager.Instance.GetItemCount(bombName) != 0)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
        }
        string landmineName = "Landmine";

        if (ItemManager.Instance.GetItemCount(landmineName) != 0)
        {
            Instantiate(Glyph, transform.position, Quaternion.identity);
        }
        Destroy(healthBarInstance.gameObject);
        Destroy(gameObject);
    }
}
