/*
 * Counts how many of each item the player holds, keyed by item name, in one instance kept across
 * scene loads. Awake makes the first ItemManager the shared Instance and destroys later copies.
 * The other methods read and change the name-to-count dictionary, where an absent name counts as
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public static ItemManager Instance;

    private Dictionary<string, int> itemCounts = new Dictionary<string, int>(); // how many of each item the player holds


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

    public int GetItemCount(string itemName)
    {
        int count;
        return itemCounts.TryGetValue(itemName, out count) ? count : 0;
    }

    public void IncreaseItemCount(string itemName, int amount)
    {
        itemCounts[itemName] = GetItemCount(itemName) + amount;
    }

    public void RemoveItems(string itemName, int amount)
    {
        // never below 0
        itemCounts[itemName] = Mathf.Max(GetItemCount(itemName) - amount, 0);
    }

    public void PickUpItem(Item item)
    {
        IncreaseItemCount(item.itemName, 1);
    }

    public Dictionary<string, int> GetAllItems()
    {
        // Returns the live dictionary itself, so a caller's changes show up here.
        return itemCounts;
    }

    public void ClearAllItems()
    {
        itemCounts.Clear();
    }
}
