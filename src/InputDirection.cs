/*
 * Nine named values numbered 0 to 8 in declared order; TopLeft is 0.
 */
namespace BrireLor
{
    public enum InputDirection
    {
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft,
        TopMid,
        BottomMid,
        MidLeft,
        MidRight,
        MidMid
    }
}
