/// <summary>
/// Three item kinds: COIN = 0, DIAMOND = 1 and ITEM = 2.
/// </summary>
public enum ItemType
{
    COIN,
    DIAMOND,
    ITEM
}
