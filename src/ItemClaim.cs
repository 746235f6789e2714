/*
 * Serializable item id and count, shown by UIRewardItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ItemClaim
{
    public int itemId;                                                         
    public int count;
}
