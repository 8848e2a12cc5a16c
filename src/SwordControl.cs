/*
 * Spawns a sword prefab on left click, aimed at the mouse, parented to spawnTransform and
 * destroyed after a short delay. Coffee items shorten both the cooldown and the lifetime, and
 * Baguette items enlarge the sword. Both values are recomputed from the current item counts, every
 * frame for the timing and at each spawn for the size.
 */
using UnityEngine;

public class SwordControl : MonoBehaviour
{
    public GameObject prefabToSpawn;
    public Transform spawnTransform;
    public Animator animationControler;
    public float destroyDelay = 5f; // Delay before destroying the spawned prefab
    public float spawnCooldown = 2f; // Cooldown time between spawns
    public float swordSizeMultiplier = 1f;

    private float lastSpawnTime = 0f;

    private void Update()
    {
        string objectName = "Coffee";
        int totalItems = ItemManager.Instance.GetItemCount(objectName);
        // Each Coffee item cuts about 0.05 s from both values: 4 items give about 0.1. At 6 or
        // more, the results drop to 0 or below and are clamped to 0.05 s for the cooldown and 0.1
        // s for the lifetime.
        spawnCooldown = 0.3f - 0.05f * totalItems;
        destroyDelay = 0.3f - 0.05f * totalItems;

        if (spawnCooldown < 0.05f)
        {
            spawnCooldown = 0.05f;
        }
        if (destroyDelay < 0.1f)
        {
            destroyDelay = 0.1f;
        }


        // A click is ignored until spawnCooldown seconds have passed since the last spawn.
        if (Input.GetMouseButtonDown(0) && Time.time - lastSpawnTime >= spawnCooldown)
        {
            SpawnPrefab();
            lastSpawnTime = Time.time;
        }

    }

    private void SpawnPrefab()
    {
        if (prefabToSpawn != null && spawnTransform != null)
        {

            // Atan2 gives the angle of the cursor direction from +x. Subtracting 90 points the
            // object's local up axis at the cursor, so a cursor straight above gives a rotation of
            // 0.
            Vector3 lookAtPoint = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - spawnTransform.position).normalized;

            float angle = Mathf.Atan2(lookAtPoint.y, lookAtPoint.x) * Mathf.Rad2Deg;
            angle = angle - 90;
            spawnTransform.rotation = Quaternion.Euler(0f, 0f, angle);
            // Spawn a new instance of the prefab
            GameObject newObject = Instantiate(prefabToSpawn, spawnTransform.position, spawnTransform.rotation);

            string objectName = "Baguette";
            int totalItems = ItemManager.Instance.GetItemCount(objectName);
            // Each Baguette adds 10% to the scale: 3 items give 1.3.
            swordSizeMultiplier = 1f + 0.1f * totalItems;

            // Make the new object a child of the spawnTransform
            newObject.transform.parent = spawnTransform;
            // Scaling happens after parenting, so the factor multiplies the prefab's local scale
            // under spawnTransform.
            newObject.transform.localScale *= swordSizeMultiplier;
            newObject.SetActive(true);

            // Destroy the spawned prefab after a delay
            Destroy(newObject, destroyDelay);

           
        }
        else
        {
            Debug.LogError("Prefab or spawn transform not assigned to the ObjectSpawner script!");
        }
    }
}
