/*
 * Shared constants: Resources path prefixes to which callers append an id, plus the item ids
 * reserved for coin and diamond.
 */
using UnityEngine;

public class ConstGameData
{
    public static string BUILDING_PATH = "city/Buildings/Building_"; //建筑路径
    /// <summary>
    /// 如果在加载的时候遇到问题，将这个静态参数改为实际的图片位置
    /// </summary>
    public static string BUILDING_IMG_PATH = "city/Buildings/Images/Building_sp_";

    public static string ORNAMENT_PATH = "city/Ornaments/Ornament_";
    public static string ORNAMENT_IMG_PATH = "city/Ornaments/Images/Ornament_sp_"; //装饰路径

    public static string BUFF_PATH = "city/Buffs/Buff_";
    public static string BUFF_IMG_PATH = "city/Buffs/Images/Buff_sp_"; //Buff路径

    public static string ITEM_PATH = "items/Item_";
    public static string ITEM_IMG_PATH = "items/Images/Item_sp_"; //道具路径

    /// <summary>
    /// GuideManager.ShowGuide appends the guide's numeric value, so index 3 loads tutorial/Guide_3.
    /// </summary>
    public static string GUIDE_ITEM_PATH = "tutorial/Guide_"; //引导元素路径
    /// <summary>
    /// ItemConfig.itemType maps these ids to ItemType.COIN and ItemType.DIAMOND.
    /// </summary>
    public const int COIN_ITEM_ID = 1; //金币ID
    public const int DIAMOND_ITEM_ID = 2; //钻石ID
}
