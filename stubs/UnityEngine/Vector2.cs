// Stand-in for UnityEngine.Vector2 (Unity can't run here): a 2D point, used for UI rectangles.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
