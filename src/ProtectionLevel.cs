/*
 * Three values, 0 to 2, from Unprotected through Partial to Full.
 */
namespace BrireLor
{
    public enum ProtectionLevel
    {
        Unprotected,
        Partial,
        Full
    }
}
