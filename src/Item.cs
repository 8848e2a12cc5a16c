/*
 * One item as the scripts hand it around: ItemManager counts it under its itemName.
 */
[System.Serializable]
public class Item
{
    public string itemName;
}
