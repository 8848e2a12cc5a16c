/*
 * Lets a UI button close the pause menu by toggling the scene's PauseMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToGame : MonoBehaviour
{

    public void ClosePauseMenu()
    {
        FindObjectOfType<PauseMenu>().TogglePauseMenu();
    }

}
