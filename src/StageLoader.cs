using UnityEngine;
using UnityEngine.SceneManagement;

public class StageLoader : MonoBehaviour
{
    public string stageToLoad; // The name of the scene to load when triggered

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Ensure that the object that triggers is the player
        if (other.CompareTag("Player"))
        {
            LoadStage();

            SplashText.ResetSplashQueue();
        }
    }

    public void LoadStage()
    {
        SceneManager.LoadScene(stageToLoad);
    }
}
