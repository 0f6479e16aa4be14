/*
 * Empty enum: no named materials, and its default is plain 0.
 */
namespace BrireLor
{
    public enum PhysicalMaterial
    {
    }
}
