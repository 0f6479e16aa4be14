/*
 * No named members, so a default DamageWeight holds only 0.
 */
namespace BrireLor
{
    public enum DamageWeight
    {
    }
}
