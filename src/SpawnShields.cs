using UnityEngine;

public class SpawnShields : MonoBehaviour
{
    public GameObject shield;
    public GameObject Spawner;
    public int ShieldCount = 3; // Change this value as desired
    public float ShieldDuration = 7f;

    public void SpawnShieldsFunction()
    {
        int totalShields = ItemManager.Instance.GetItemCount("Shield");

        if (totalShields > 0)
        {
            for (int i = 0; i < ShieldCount; i++)
            {
                float rotationAngle = i * (360f / ShieldCount); // Calculate rotation angle

                GameObject spawnedObject = Instantiate(shield, Spawner.transform.position, Quaternion.Euler(0, 0, rotationAngle));
                spawnedObject.transform.parent = Spawner.transform; // Parent the spawned object to this object

                Destroy(spawnedObject, ShieldDuration); // Destroy the spawned object after the specified time
            }
        }

    }
}
