/*
 * Four values numbered 0 to 3; GuardingNonHostile is the default.
 */
namespace BrireLor
{
    public enum AIHostility
    {
        GuardingNonHostile,
        SearchingNotHostile,
        SearchingHostile,
        Hostile
    }
}
