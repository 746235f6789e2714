/*
 * Serializable row tying a level id to an item id, with UniName labels.
 */
using System;

[Serializable]
public class LevelDropConfig
{
    [UniName("关卡")]
    public int levelId;
    [UniName("道具编号")]
    public int itemId;
}
