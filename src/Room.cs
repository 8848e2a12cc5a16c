/*
 * Runs one combat room. The first time the player enters its trigger, it toggles every door,
 * spawns a fixed number of random enemies at random spawn points over time, and counts their
 * defeats through their OnDefeated events. When the count reaches the spawn total, the doors are
 * toggled back, and a key appears at the room's center, plus a map pillar when a Pillar item is
 * held. It also exposes a cached path point and a square of corners around the room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour
{
    public GameObject[] doors;
    public GameObject[] enemyPrefabs;
    public int numberOfEnemiesToSpawn = 3;
    public Transform[] spawnPoints;
    public GameObject keyPrefab;
    public float spawnDelay = 1f; // Delay between each enemy spawn
    private bool enemiesSpawned = false;
    private int enemiesDefeated;

    [SerializeField] private float radiuss = 30f;
    private Vector3 pathPoint = Vector3.zero;

    public GameObject pillarPrefab; // Assign the map pillar prefab in the Inspector


    /// <summary>
    /// Runs on every render pass: it fills the path point cache and gives each door the Door tag.
    /// </summary>
    void OnRenderObject()
    {
        readPathPoint();

        foreach (GameObject door in doors)
        {
            if (door.tag != "Door"){
                door.tag = "Door";
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !enemiesSpawned)
        {
            foreach (GameObject door in doors)
            {
                DoorController doorController = door.GetComponent<DoorController>();
                if (doorController != null)
                {
                    doorController.ToggleDoorState();
                }
            }
            StartCoroutine(SpawnEnemiesWithDelay());
            // Once set, later entries by the player do nothing, even after the room is cleared.
            enemiesSpawned = true; // Mark the room as visited
        }
    }

    IEnumerator SpawnEnemiesWithDelay()
    {
        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {
            // Random.Range with integer bounds excludes the upper bound, so any element can be
            // picked, and repeats are allowed.
            GameObject enemyPrefab = enemyPrefabs[Random.Range(0, enemyPrefabs.Length)];
            Transform spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Length)];

            // Instantiate the enemy at the chosen spawn point
            GameObject newEnemy = Instantiate(enemyPrefab, spawnPoint.position, Quaternion.identity);

            // Subscribe to the enemy's defeat event
            EnemyHealth enemyHealth = newEnemy.GetComponent<EnemyHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.OnDefeated += OnEnemyDefeated;
            }

            BossEnemy bossEnemy = newEnemy.GetComponent<BossEnemy>();
            if (bossEnemy != null)
            {
                bossEnemy.OnDefeated += OnEnemyDefeated;
            }

            // Wait for the specified delay before spawning the next enemy
            yield return new WaitForSeconds(spawnDelay);
        }
    }

    void OnEnemyDefeated()
    {
        enemiesDefeated++;

        // With 3 enemies to spawn, the third defeat toggles the doors back and spawns the rewards.
        if (AreAllEnemiesDefeated())
        {
            OpenDoors();
            SpawnKey();
            SpawnPillar();
        }
    }

    void SpawnPillar()
    {
        string key = "Pillar";
        if(ItemManager.Instance.GetItemCount(key) != 0){
        // Spawn the map pillar in the room
        Instantiate(pillarPrefab, transform.position, Quaternion.identity);
        
        }
        Debug.Log("Pillar spawned at: " + transform.position);
    }

    bool AreAllEnemiesDefeated()
    {
        // Check if the number of defeated enemies matches the number spawned
        return enemiesDefeated == numberOfEnemiesToSpawn;
    }

    void OpenDoors()
    {
        foreach (GameObject door in doors)
        {
            DoorController doorController = door.GetComponent<DoorController>();
            if (doorController != null)
            {
                doorController.ToggleDoorState();
            }
        }
    }

    void SpawnKey()
    {
        if (keyPrefab != null)
        {
            // Spawn the key at the room's center
            Instantiate(keyPrefab, transform.position, Quaternion.identity);
        }
    }
    public float getRadius()
    {
        return radiuss;
    }

    public Vector3 readPathPoint()
    {   
        // Vector3.zero marks the cache as empty, so a Path child exactly at the origin is looked
        // up again on each call.
        if (pathPoint != Vector3.zero){
            return pathPoint;
        }
        
        Transform point = transform.Find("Path");
        if(point == null){
            // Without a Path child, the fallback is 25 units below the room's position, and it is
            // not cached.
            return transform.position-new Vector3(0, 25, 0);
        }
            pathPoint = point.position;
            return point.position;
    }

    public Vector3[] getRoomCorners()
    {
       // Example: a RoomTrigger at (100, 0) gives corners (75, -25) and (125, 25), a 50 by 50
       // square. Without a RoomTrigger, the room's own position is the center.
       Vector3[] corners = new Vector3[2]; // Array with 2 corners (2D)
        
        Transform roomTrigger = transform.Find("RoomTrigger");
        if (roomTrigger != null)
        {
            // Calculate the two corners based on the RoomTrigger's center
            corners[0] = roomTrigger.position - new Vector3(25, 25, 0); // Bottom-left
            corners[1] = roomTrigger.position + new Vector3(25, 25, 0);  // Top-right
            return corners;
        } 
        corners[0] = transform.position - new Vector3(25, 25, 0); // Bottom-left
            corners[1] = transform.position + new Vector3(25, 25, 0);  // Top-right
        return corners;
    }
}
