/*
 * Fills one reward cell: icon from Resources at ITEM_IMG_PATH plus the id, count as "x" plus the
 * number, and an id label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItem :MonoBehaviour {

    public Image icon;
    public Text countTxt;
    public Text itemIdTxt; 
            
    public void SetData(ItemClaim itemClaim)
    {
        //set icon 
        icon.overrideSprite = Resources.Load<Sprite>(ConstGameData.ITEM_IMG_PATH + itemClaim.itemId);
        //set count
        countTxt.text = "x" + itemClaim.count;
        //set itemid desc
        itemIdTxt.text = "编号:"+  itemClaim.itemId;
    }

    /// <summary>
    /// Resets only the icon override; both texts keep their values.
    /// </summary>
    public void Clear()
    {
        icon.overrideSprite =null;
    }
}
