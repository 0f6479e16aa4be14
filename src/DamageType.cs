/*
 * Declares no named values; a default DamageType is just 0.
 */
namespace BrireLor
{
    public enum DamageType
    {
    }
}
