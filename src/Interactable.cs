/*
 * Something the player reaches with E. A pickup gives its item to ItemManager, shows its name,
 * description and sprite as splash text and removes itself. The cursed shrine (tag "Cursed shrine")
 * instead opens the cursed UI and stops time, until it has cursed one item.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public Item item; // the item a pickup gives
    public string displayName;
    public string description;
    public Sprite displaySprite;
    public GameObject splashTextPrefab;
    private bool hasCursed = false; // a shrine curses only once

    public void Interact()
    {
        if (CompareTag("Cursed shrine"))
        {
            if (!hasCursed)
            {
                GameObject mainCamera = GameObject.Find("Main Camera"); // the Main camera contains the Cursed Extra Options UI
                GameObject curseUi = mainCamera.transform.Find("CursedUI").gameObject;
                curseUi.SetActive(true);
                curseUi.GetComponent<CursedUIScript>().UpdateButtons();
                Time.timeScale = 0f; // stops the game until a button is clicked
            }
            return;
        }

        ItemManager.Instance.PickUpItem(item);
        Instantiate(splashTextPrefab, transform.position, Quaternion.identity);
        SplashText.EnqueueSplashText(displayName, description, displaySprite);
        Destroy(gameObject);
    }

    /// <summary>
    /// Gives the player one of the cursed item that stands beside itemName in PlayerHealth.
    /// </summary>
    public void CreateCurse(string itemName)
    {
        PlayerHealth player = FindObjectOfType<PlayerHealth>();
        for (int i = 0; i < player.CurseableItems.Length; i++)
        {
            if (player.CurseableItems[i] == itemName)
            {
                ItemManager.Instance.IncreaseItemCount(player.CursedItems[i], 1);
            }
        }
    }

    public void DidCurse()
    {
        hasCursed = true;
    }
}
