using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class UIManager : MonoBehaviour
{
    private PlayerHealth playerHealth;
    private List<Image> heartImages = new List<Image>(); // List of UI hearts in the HUD
    public Image heartPrefab;                           // Prefab for the heart UI element
    public Transform heartsContainer;                   // Parent container for heart UI elements
    private float heartSpacing = 70f;                   // Amount of space between each heart

    public Sprite fullHeartSprite;
    public Sprite halfHeartSprite;
    public Sprite emptyHeartSprite;

    void Start()
    {
        
    }

    private void InitializeHearts()
    {
        int maxHearts = playerHealth.GetMaxHealth() / 2;

        // Clear existing hearts if any
        foreach (Image heart in heartImages)
        {
            Destroy(heart.gameObject);
        }
        heartImages.Clear();

        // Create the hearts dynamically
        for (int i = 0; i < maxHearts; i++)
        {
            // Instantiate a new heart prefab
            Image newHeart = Instantiate(heartPrefab, heartsContainer);
            heartImages.Add(newHeart);

            // To space them out, set the position based on the index
            float xPosition = i * heartSpacing; // X-position based on the index and spacing
            newHeart.rectTransform.anchoredPosition = new Vector2(xPosition, 0); // Set position of the heart in the container
        }

        // Initially update hearts to reflect the current state
        UpdateHearts();
    }

    private void UpdateHearts()
    {
        int currentHealth = playerHealth.GetCurrentHealth();

        for (int i = 0; i < heartImages.Count; i++)
        {
            // If the current health is greater than or equal to 2, show full heart
            if (currentHealth >= 2)
            {
                heartImages[i].sprite = fullHeartSprite;
                currentHealth -= 2; // Decrease health by 2 for full heart
            }
            // If the current health is 1, show half heart
            else if (currentHealth == 1)
            {
                heartImages[i].sprite = halfHeartSprite;
                currentHealth -= 1; // Decrease health by 1 for half heart
            }
            // Otherwise, show empty heart
            else
            {
                heartImages[i].sprite = emptyHeartSprite;
            }
        }
    }

    public void UpdateMaxHealth()
    {
        InitializeHearts();
    }

     void Update()
    {
        playerHealth = FindObjectOfType<PlayerHealth>();
        if (playerHealth == null) return;
        UpdateHearts();
        InitializeHearts();
    }
}
