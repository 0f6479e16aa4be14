/*
 * Four values numbered 0 to 3 in order; Peers is default.
 */
namespace BrireLor
{
    public enum FactionRelationship
    {
        Peers,
        Combatants,
        Rivals,
        Enemies
    }
}
