using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
    public GameObject player;
    private GameObject spawnedPlayer;
    bool moved = false;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(!moved){
        spawnedPlayer = Instantiate(player, gameObject.transform);
        spawnedPlayer.transform.position = gameObject.transform.position;
        moved = true;
        }
    }
}
