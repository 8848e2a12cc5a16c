/*
 * Hides the assigned UI, restores normal time and refreshes the buttons through the CursedUIScript
 * on that same object.
 */
using UnityEngine;

public class CloseUI : MonoBehaviour
{
    public GameObject UI;  // the UI is the object that needs to be closed (set when summoning the UI)

    public void CloseUI_NOW()
    {
        UI.SetActive(false);  // close the UI
        Time.timeScale = 1.0f;  // the game went back to its normal speed
        UI.GetComponent<CursedUIScript>().UpdateButtons(); //Update the buttons
    }
}
