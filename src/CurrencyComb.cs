/// <summary>
/// Pairs an ItemType with a float amount, so amounts may hold fractions.
/// </summary>
public class CurrencyComb
{
    public ItemType currencyType;
    public float currencyNum;
}
