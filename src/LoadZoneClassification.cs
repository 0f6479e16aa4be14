/*
 * Three values numbered 0 to 2 in order; Area is default.
 */
namespace BrireLor
{
    public enum LoadZoneClassification
    {
        Area,
        Locale,
        Region
    }
}
