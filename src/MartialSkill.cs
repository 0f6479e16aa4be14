/*
 * Declares no members, so only the unnamed value 0 is default.
 */
namespace BrireLor
{
    public enum MartialSkill
    {
    }
}
