/*
 * The cursed shrine's menu: hands each curse button, in turn, one curseable item that the player
 * holds, and hides the buttons left over.
 */
using UnityEngine;

public class CursedUIScript : MonoBehaviour
{
    public CurseButton[] curseButtons; // the buttons that curse an item
    public string[] curseableItems; // the items that can be cursed
    public Sprite[] itemSprites; // the picture of each curseable item

    public void UpdateButtons()
    {
        int button = 0;
        for (int i = 0; i < curseableItems.Length && button < curseButtons.Length; i++)
        {
            if (ItemManager.Instance.GetItemCount(curseableItems[i]) > 0)
            {
                curseButtons[button].gameObject.SetActive(true);
                curseButtons[button].assignSprite(itemSprites[i], curseableItems[i]);
                button++;
            }
        }
        for (; button < curseButtons.Length; button++)
        {
            curseButtons[button].gameObject.SetActive(false);
        }
    }
}
