/*
 * Three values numbered 0 to 2; Left is the default.
 */
namespace BrireLor
{
    public enum EquipableArea
    {
        Left,
        Ability,
        Right
    }
}
