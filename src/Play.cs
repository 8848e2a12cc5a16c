/*
 * Starts the named stage and resets run state: items are cleared, saved health is set to 6 and the
 * splash queue is emptied.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Play : MonoBehaviour
{
        public string stageToLoad;

        public void PlayGame(){


             SceneManager.LoadScene(stageToLoad);
             ItemManager.Instance.ClearAllItems();
                    SavedStats.Instance.SetPlayerHealth(6);
             SplashText.ResetSplashQueue();
         
        }
}
