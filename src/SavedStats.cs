/*
 * Keeps one persistent instance across scene loads, holding player health (starting at 6). Any
 * later duplicate destroys its own GameObject in Awake.
 */
using UnityEngine;

public class SavedStats : MonoBehaviour
{
    public static SavedStats Instance;

    private int playerHealth = 6;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public int GetPlayerHealth()
    {
        return playerHealth;
    }

    public void SetPlayerHealth(int health)
    {
        playerHealth = health;
    }


}
