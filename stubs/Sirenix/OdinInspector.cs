// Stand-in for Odin Inspector: only `using` names it.
namespace Sirenix.OdinInspector
{
}
