using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
    public GameObject player;
    private GameObject palyer;
    bool moved = false;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(!moved){
        palyer = Instantiate(player, gameObject.transform);
        palyer.transform.position = gameObject.transform.position;
        moved = true;
        }
    }
}
