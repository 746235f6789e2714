/// <summary>
/// Three kinds a building can be: Building, Ornament or Buff.
/// </summary>
public enum BuildingType
{
    Building,
    Ornament,
    Buff
}
