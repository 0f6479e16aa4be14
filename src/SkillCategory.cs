/*
 * Declares no named categories; its default value is simply 0.
 */
namespace BrireLor
{
    public enum SkillCategory
    {
    }
}
