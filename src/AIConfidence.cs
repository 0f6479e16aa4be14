/*
 * Five named values numbered 0 to 4; Panicked is 0.
 */
namespace BrireLor
{
    public enum AIConfidence
    {
        Panicked,
        Nervous,
        Calm,
        Confident,
        Reckless
    }
}
