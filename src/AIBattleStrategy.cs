/*
 * Four named values, numbered 0 to 3 in declared order.
 */
namespace BrireLor
{
    public enum AIBattleStrategy
    {
        DistanceToRecoup,
        DistanceToRanged,
        LureIntoCounter,
        ChargeToAttack
    }
}
