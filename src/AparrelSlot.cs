/*
 * One named value, Belt, which is 0 and the default.
 */
namespace BrireLor
{
    public enum AparrelSlot
    {
        Belt
    }
}
