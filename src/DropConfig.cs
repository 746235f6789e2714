/*
 * Serializable row: an item id and its drop chance, with UniName labels.
 */
using System;

[Serializable]
public class DropConfig
{
    [UniName("道具编号")]
    public int itemId;
    [UniName("掉落概率,0-100")]
    public int prob;
}
