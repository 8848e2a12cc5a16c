/*
 * Sets a shield's durability to the player's Shield item count at Start and lowers it through
 * LowerDurability. It destroys the DestroyWhat object once durability reaches zero or below.
 */
using UnityEngine;

public class ShieldDestroy : MonoBehaviour
{
    private GameObject player;
    private int shieldDurability;
    public GameObject DestroyWhat;


    void Start()
    {
        shieldDurability = ItemManager.Instance.GetItemCount("Shield");
    }

    public void LowerDurability(int amount)
    {
        shieldDurability = shieldDurability - amount;
    }

    void Update()
    {
        if (shieldDurability <= 0)
        {
            Destroy(DestroyWhat);
        }
    }
}
