// Stand-in for UnityEngine.Collision (Unity can't run here): what a collision message says of the
// other object.
namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject { get; internal set; }

        public Vector3 relativeVelocity { get; internal set; }
    }
}
