// Stand-in for UnityEngine.Collider (Unity can't run here): an axis-aligned box at its object's
// position, which the physics queries and collision messages use.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Vector3 center { get; set; }

        internal abstract Vector3 LocalExtents { get; }

        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 extents = Vector3.Scale(LocalExtents, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z)));
            Vector3 middle = transform.TransformPoint(center);
            min = middle - extents;
            max = middle + extents;
        }
    }
}
