/*
 * Reacts to an enemy kill by spawning a ring of spinning blades, but only while the player holds
 * at least one FrostRelic. The blades are parented here so they follow this object. Each one spins
 * through its BladeSpeen and is destroyed after bladeLifetime seconds.
 */
using UnityEngine;

public class Blades : MonoBehaviour
{
    public int bladesPerKill = 3; // Amount of blades that instantiate
    public float bladeLifetime = 7f; // Lifetime of each blade
    public float bladeDistance = 2f; // Distance between the current pos. and the blade
    public GameObject spinningBladePrefab;

    // Function that gets called when enemy dies
    public void OnEnemyKill()
    {
        if (HasSpinningBladesItem())
        {
            SpawnSpinningBlades();
        }
    }

    private bool HasSpinningBladesItem()
    {
        string itemName = "FrostRelic";
        return ItemManager.Instance.GetItemCount(itemName) > 0;
    }

    private void SpawnSpinningBlades()
    {

        string itemName = "FrostRelic";
        int itemCount = ItemManager.Instance.GetItemCount(itemName);
        // Adds one extra blade per FrostRelic beyond the first, so 1 relic gives 3 blades and 3
        // give 5; this replaces the inspector value on every kill.
        bladesPerKill = 3 + (itemCount - 1);



        for (int i = 0; i < bladesPerKill; i++)
        {
            // Spreads the blades evenly, e.g. 5 blades sit at 0, 72, 144, 216 and 288 degrees.
            float angle = i * 360f / bladesPerKill;

            Vector3 spawnPosition = transform.position;

            GameObject spinningBlade = Instantiate(spinningBladePrefab, spawnPosition, Quaternion.identity);

            spinningBlade.transform.parent = transform;

            spinningBlade.transform.Rotate(Vector3.forward, angle);

            spinningBlade.GetComponent<BladeSpeen>().StartRotating();
            Destroy(spinningBlade, bladeLifetime);
        }
    }








}
