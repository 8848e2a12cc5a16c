using UnityEngine;
using UnityEngine.SceneManagement; // For scene management

public class ResetStage : MonoBehaviour
{
    public float resetHoldTime = 5f; // Time in seconds to hold the key before resetting the stage
    private float currentHoldTime = 0f;

    void Update()
    {
        // Check if the player is holding the R key
        if (Input.GetKey(KeyCode.R))
        {
            currentHoldTime += Time.deltaTime;

            // If the player holds the key for the required amount of time, reset the stage
            if (currentHoldTime >= resetHoldTime)
            {
                ResetStageAction();
            }
        }
        else
        {
            // Reset the hold time if the player releases the key before the timer completes
            currentHoldTime = 0f;
        }
    }

    void ResetStageAction()
    {
        // Reload the current stage
        SplashText.ResetSplashQueue();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
