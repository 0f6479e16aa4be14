/*
 * One named value, Aparrel, equal to 0 and the default.
 */
namespace BrireLor
{
    public enum EquipableType
    {
        Aparrel
    }
}
