/// <summary>
/// Three plain values: OK = 0, MAX_LEVLE = 1 and CURRENCY_NOT_ENOUGH = 2.
/// </summary>
public enum BuildingUpgradeSate
{
    OK,
    MAX_LEVLE,
    CURRENCY_NOT_ENOUGH
}
