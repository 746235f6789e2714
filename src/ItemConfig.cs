/*
 * Serializable item entry read from XML; itemType derives coin or diamond from the reserved ids,
 * and any other id is ITEM.
 */
using UnityEngine;

[System.Serializable]
public class ItemConfig
{
    public int itemId;
    public string itemName;
    public ItemType itemType{
        get{
            if(itemId == ConstGameData.COIN_ITEM_ID)
                return ItemType.COIN;
            if(itemId == ConstGameData.DIAMOND_ITEM_ID)
                return ItemType.DIAMOND;
            return ItemType.ITEM;
        }
    }
}
