// Stand-in for I2 Localization: only `using` names it.
namespace I2.Loc
{
}
