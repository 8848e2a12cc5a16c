using UnityEngine;
using UnityEngine.SceneManagement; // Required for scene management

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseCanvas; // Reference to the pause menu canvas
    public GameObject CurseUI; // Reference to the curse UI

    private void Start()
    {
        // Ensure the pause menu is hidden at the start
        if (pauseCanvas != null)
        {
            pauseCanvas.SetActive(false);
        }
    }

    private void Update()
    {
        // Check for the Escape key press
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePauseMenu();
        }
        PlayerDash playerDash = FindObjectOfType<PlayerDash>();
        
        if (playerDash == null){
            return;
        }

        if(isPaused()){
            playerDash.enabled = false;
        } else { 
            playerDash.enabled = true;
        }

        SwordControl swordControl = FindObjectOfType<SwordControl>();

        if(isPaused()){
            swordControl.enabled = false;
        } else { 
            swordControl.enabled = true;
        }
    }

    public void TogglePauseMenu()
    {
        if (pauseCanvas != null)
        {
            MapToggle mapToggle = FindObjectOfType<MapToggle>();
            if(!mapToggle.isMainOn()){
                mapToggle.SwitchCameras();
            }

            pauseCanvas.SetActive(!pauseCanvas.activeSelf); // Toggle visibility
            CurseUI.SetActive(false);
            CurseUI.GetComponent<CursedUIScript>().UpdateButtons();

            // Pause or resume the game
            Time.timeScale = pauseCanvas.activeSelf ? 0f : 1f;
        }
        else
        {
            Debug.LogError("Pause canvas not assigned!");
        }
    }

    public bool isPaused(){
        return pauseCanvas.activeSelf;
    }

}
