using UnityEngine;

public class NoPause : MonoBehaviour
{
    private void Start()
    {
        // Make sure the game runs at normal speed
        Time.timeScale = 1f;
    }

    private void Update()
    {
    }
}
