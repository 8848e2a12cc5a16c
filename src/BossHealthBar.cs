/*
 * Shows boss health by scaling a pivot object's width to the health fraction, and hides or shows
 * itself by toggling its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;


public class BossHealthBar : MonoBehaviour
{
    public Slider slider;
    public GameObject pivotPoint; 

    void Start()
{
    // Disable the health bar initially
    SetHealthBarVisible(false);

    // Set the scale to 1 to show the whole health at the beginning
    pivotPoint.transform.localScale = new Vector3(1f, 1f, 1f);
}

    public void SetHealth(float health, float maxHealth)
    {
        // For example, 25 of 100 gives a width of 0.25, and negative health clamps to 0.
        float healthValue = Mathf.Clamp(health / maxHealth, 0f, 1f);
        pivotPoint.transform.localScale = new Vector3(healthValue, 1f, 1f);
    }

    public void SetHealthBarVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }
}
