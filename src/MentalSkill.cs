/*
 * No named values are declared; a default MentalSkill equals 0.
 */
namespace BrireLor
{
    public enum MentalSkill
    {
    }
}
