/*
 * Tracks the player's health, invincibility and rage, and mirrors current health into SavedStats
 * so it carries across scenes. Each frame Update recomputes the maximum from held items, clamps
 * health to it and handles death. TakeDamage applies hits, fires the on-hit item effects and tries
 * the HammerTime and GlassHeart revivals before dying. Rage is a countdown in seconds that hits
 * raise and a coroutine started in Start drains, and it picks the sprite color. Death clears items
 * and reloads the active scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; // Required for List

public class PlayerHealth : MonoBehaviour
{
    public int maxHealth = 6; // Maximum health of the player
    public float invincibilityDuration = 1.5f; // Invincibility time in seconds

    public float cactusSizeMultiplier = 1f; // Multiplier for cactus spawn size
    public Item itemBroken;
    public Sprite displaySpriteBroken;
    public string displayNameBroken;
    public string descriptionBroken;
    public GameObject splashTextPrefab;

    private int currentHealth;
    private bool isInvincible = false;
    private float invincibilityTimer = 0f;
    private float rage;
    public GameObject cactusPrefab;
    public Color defaultColor;
    public Color angryColor;
    public SpriteRenderer spriteRenderer; // Reference to the SpriteRenderer component
    public AudioClip hitSound; // Sound effect to play when the player is hit
    private AudioSource audioSource; // AudioSource component to play the sound effect
    public GameObject meteoritePrefab;
    public GameObject mindShieldPrefab;
    public Transform PlayerObject;

    /// <summary>
    /// Parallel arrays: an item named CurseableItems[i] becomes CursedItems[i] in CurseAll, so
    /// CursedItems needs at least as many entries.
    /// </summary>
    public string[] CurseableItems;
    public string[] CursedItems;
    private bool isCursed = false;

    void Start()
    {
        // Set the current health to the saved health
        currentHealth = SavedStats.Instance.GetPlayerHealth();
        audioSource = GetComponent<AudioSource>(); // Get the AudioSource component attached to the player
        StartCoroutine(RageTimer());
    }

    void Update()
    {
        // Update invincibility timer
        if (isInvincible)
        {
            // Uses scaled time, so the invincibility window stretches while a dash slows time and
            // halts while the pause menu sets time scale to 0.
            invincibilityTimer += Time.deltaTime;
            if (invincibilityTimer >= invincibilityDuration)
            {
                isInvincible = false;
                invincibilityTimer = 0f;
            }
        }

        string HealthUp = "HealthUp";
        int HealthUpCount=ItemManager.Instance.GetItemCount(HealthUp);

        string CursedHealthDown = "CursedDamage";
        int CursedHealthDownCount= ItemManager.Instance.GetItemCount(CursedHealthDown);

        string CursedHP = "CursedHP";
        int CursedHPCount= ItemManager.Instance.GetItemCount(CursedHP);

        // Recomputed every frame from item counts: for example, one HealthUp, one CursedDamage and
        // one CursedHP give 6 + 2 - 2 + 4 = 10.
        maxHealth = 6+HealthUpCount*2-CursedHealthDownCount*2+CursedHPCount*4;

        if (rage != 0){
            SetColor(spriteRenderer, angryColor);
        } else{
            SetColor(spriteRenderer, defaultColor);
        }

        // Ensure current health doesn't exceed the maximum health
        if (currentHealth > maxHealth)
        {
            // A lowered maximum, or a large saved value such as the one Die stores, is clamped
            // here and written back to SavedStats.
            currentHealth = maxHealth;
            SavedStats.Instance.SetPlayerHealth(currentHealth);
        }

        // Check if the player has died
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    public void TakeDamage(int damage)
    {
        // Hits during the invincibility window are ignored entirely, including their item effects.
        if (!isInvincible)
        {
            // Play the hit sound effect
            if (hitSound != null)
            {
                audioSource.PlayOneShot(hitSound);
            }

            // Subtract damage from current health
            currentHealth -= damage;
            SavedStats.Instance.SetPlayerHealth(currentHealth);

            string RageKey = "Rage";
            int RageCount=ItemManager.Instance.GetItemCount(RageKey);
            // The first hit with Rage items starts the countdown, and each later hit while it runs
            // extends it.
            if(RageCount != 0){
                if (rage == 0){
                StartRage();
                } else {
                    AddRage();
                }
            }

            // These on-hit effects run on every accepted hit before the death check, so a lethal
            // hit also triggers them.
            Cactus();
            Meteorite();
            MindShield();

            // Start invincibility period
            isInvincible = true;
            
            // Check if the player has died
            if (currentHealth <= 0)
            {
                // HammerTime is tried before GlassHeart. It heals by the full maximum from the
                // current value: health -1 with a maximum of 6 becomes 5. It uses one HammerTime
                // and curses all curseable items.
                if (ItemManager.Instance.GetItemCount("HammerTime") > 0)
                 {
                    Heal(maxHealth);
                    ItemManager.Instance.RemoveItems("HammerTime", 1);
                    CurseAll();
                }
                else if (ItemManager.Instance.GetItemCount("GlassHeart") > 0)
                {
                    string GlassHeartKey = "GlassHeart";
                    int GlassHeartCount=ItemManager.Instance.GetItemCount(GlassHeartKey);
                    if(GlassHeartCount != 0){
                        // Heals one point per glass heart, then swaps all the hearts for one
                        // broken item plus count minus one HalfHealthUp. For example, health 0
                        // with three hearts becomes 3 and two HalfHealthUp are added. If health is
                        // still zero or below, Update's death check handles it on the next frame.
                        Heal(GlassHeartCount);
                        ItemManager.Instance.RemoveItems("GlassHeart", GlassHeartCount);
                        ItemManager.Instance.PickUpItem(itemBroken);
                        ItemManager.Instance.IncreaseItemCount("HalfHealthUp", GlassHeartCount-1);
                        for(int i = 0; i < GlassHeartCount; i++){
                            TriggerSplashText();
                        }
                        if (currentHealth > maxHealth)
                        {
                            currentHealth = maxHealth;
                        }
                    }
                }
                else
                {
                    Die();
                }
            }
        }
    }

    public bool CheckHealth(){

        // True only when health equals the current maximum.
        return currentHealth == maxHealth ? true : false;
    }

    public void HealToMax()
    {
        currentHealth = maxHealth;
        SavedStats.Instance.SetPlayerHealth(currentHealth); // Save the current health to SavedStats

    }

    public void Heal(int healedHealth)
    {
        // Heal has no cap; Update clamps anything above the maximum on the next frame.
        currentHealth = currentHealth + healedHealth;
        SavedStats.Instance.SetPlayerHealth(currentHealth); // Save the current health to SavedStats

    }

    private void CurseAll(){
        // The loop works on its own dictionary built from the item table, while it removes and
        // adds items in ItemManager.
        Dictionary<string, int> itemsCopy = new Dictionary<string, int>(ItemManager.Instance.GetAllItems());
        foreach (KeyValuePair<string, int> item in itemsCopy)
        {
            string itemName = item.Key;
            int itemCount = item.Value;
            isCursed = false;
            for (int i = 0; i < CurseableItems.Length; i++){
                if (itemName == CurseableItems[i]){
                    // Every unit of a listed item moves to its cursed counterpart, and unlisted
                    // items stay as they are.
                    ItemManager.Instance.RemoveItems(itemName, itemCount);
                    ItemManager.Instance.IncreaseItemCount(CursedItems[i], itemCount);
                    isCursed = true;
                    break;
                }
            }
        }
    }

    void Die()
    {   
        ItemManager.Instance.ClearAllItems();
        // Handle player death here (e.g., disable control, show game over screen, reset the scene, etc.)
        Debug.Log("Player has died!");
        // The oversized saved value makes the reloaded player start at full health, because Update
        // clamps it to the maximum.
        SavedStats.Instance.SetPlayerHealth(999999999);

        ReloadScene();

    }

    public int GetCurrentHealth()
    {
        return currentHealth;
    }

    void ReloadScene()
    {
        // Reload the current scene
        SplashText.ResetSplashQueue();
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    public int GetMaxHealth()
    {
        return maxHealth;
    }

    public void StartRage(){

        string RageKey = "Rage";
        int RageCount=ItemManager.Instance.GetItemCount(RageKey);
        // Example: two Rage items start a countdown of 5, and each later hit adds 2.
        rage = 3+RageCount;
    }

    public float GetRage(){
        return rage;
    }

    public void AddRage()
    {
        string RageKey = "Rage";
        int RageCount=ItemManager.Instance.GetItemCount(RageKey);
        rage += RageCount;
    }

    IEnumerator RageTimer(){
        while(true){
        // WaitForSeconds uses scaled time, so the drain stops at time scale 0, and the value is
        // clamped at zero after each step.
        yield return new WaitForSeconds(1.0f);
        rage -= 1f;
        if (rage < 0){
            rage = 0;
            }
        } 
    }

    void Cactus()
    {
        string LEGOKey = "LEGO";
        int LEGOCount=ItemManager.Instance.GetItemCount(LEGOKey);

        if(LEGOCount != 0){
            // Example: three LEGO items spawn a cactus scaled by 1.3.
            cactusSizeMultiplier = 1f+0.1f*LEGOCount;
            GameObject cactusInstance = Instantiate(cactusPrefab, transform.position, Quaternion.identity);
            cactusInstance.transform.localScale *= cactusSizeMultiplier; // Adjust size based on multiplier  
        }  
    }

    void SetColor(SpriteRenderer graphic, Color newColor)
    {
        graphic.color = newColor;
    }
    void TriggerSplashText()
    {
        //Instantiate the SplashText prefab and queue the broken item's name and description
        Instantiate(splashTextPrefab, transform.position, Quaternion.identity);
        // Called once per glass heart consumed, so several hearts add several entries.
        SplashText.EnqueueSplashText(displayNameBroken, descriptionBroken, displaySpriteBroken);
    }

    void Meteorite()
    {   
        string MeteoriteKey = "Meteorite";
        int MeteoriteCount=ItemManager.Instance.GetItemCount(MeteoriteKey);
        if(MeteoriteCount != 0){
            for(int i = 0; i < MeteoriteCount;i++){
                // Spawns one meteorite per Meteorite item, each offset up to 5 units on x and y
                // from the player.
                Vector3 randomLocation = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), 0f);
                Instantiate(meteoritePrefab, transform.position+randomLocation, Quaternion.identity);
            }
        }  

    }

    void MindShield(){

        string PeaceKey = "Peace";
        int PeaceCount = ItemManager.Instance.GetItemCount(PeaceKey);

        string RageKey = "Rage";
        int RageCount=ItemManager.Instance.GetItemCount(RageKey);


        
        if(PeaceCount != 0){

            // Any Rage item suppresses the shield, whatever the Peace count.
            if(RageCount >= 1){
            return;
            }

            Instantiate(mindShieldPrefab, PlayerObject.position, PlayerObject.rotation);

        }
    }

}
