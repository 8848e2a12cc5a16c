/*
 * Serves as one button of the cursed shrine menu, and assignSprite gives it an item and a picture.
 * Clicking closes the menu, resumes time and removes one of that item. The shrine then creates a
 * curse for the item and marks the curse as used, and the menu's buttons are refreshed.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class CurseButton : MonoBehaviour
{
    private string AssignedItemName; // Name of the item that the current button should curse
    public Image spriteToSet; // image that shows the assigned item
    private ItemManager itemManager;
    private GameObject CurseUi; //the UI that contains the 3 buttons (1 for let go and 2 for curse)
    private GameObject cursedShrine; //the cursed shrine the player activated 

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Start");
        GameObject mainCamera = GameObject.Find("Main Camera"); //find the Main camera. It contains the Cursed Extra Options UI
        // Reaches CursedUI through the camera's transform, because Transform.Find also finds
        // inactive children, which GameObject.Find would not.
        CurseUi = mainCamera.transform.Find("CursedUI").gameObject; // store the Cursed Extra Options UI
        // If several objects carry this tag, only one of them is used.
        cursedShrine = GameObject.FindGameObjectWithTag("Cursed shrine"); //find the cursed shrine
        itemManager = ItemManager.Instance; //store the ItemManager
    }

    /// <summary>
    /// Called when the button is clicked; curses the relevant item
    /// </summary>
    public void CurseClick()
    {
        Debug.Log("Clicked!");
        CurseUi.SetActive(false); // close the Cursed Extra Options UI
        Time.timeScale = 1.0f; //continues the game

        // AssignedItemName must have been set by assignSprite before the first click.
        itemManager.RemoveItems(AssignedItemName, 1); // Remove the item assigned to this button from the item count
        cursedShrine.GetComponent<Interactable>().CreateCurse(AssignedItemName); // Create and assigne a new curse to the shrine
        cursedShrine.GetComponent<Interactable>().DidCurse(); // Tell the shrine that you have cursed something and you don't need to do it again
        CurseUi.GetComponent<CursedUIScript>().UpdateButtons(); //Update the buttons
    }

    public void assignSprite(Sprite sprite, string itemName) // set the shown sprite and AssignedItemName
    {
        spriteToSet.sprite = sprite;
        AssignedItemName = itemName;
    }
}
