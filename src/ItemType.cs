/*
 * Five values numbered 0 to 4, with Equipable as the default.
 */
namespace BrireLor
{
    public enum ItemType
    {
        Equipable,
        Readable,
        Consumable,
        Useable,
        Material
    }
}
