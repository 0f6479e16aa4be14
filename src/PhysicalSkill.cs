/*
 * Holds no named members; any PhysicalSkill defaults to the number 0.
 */
namespace BrireLor
{
    public enum PhysicalSkill
    {
    }
}
