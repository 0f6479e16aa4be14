// Stand-in for UnityEngine.BoxCollider (Unity can't run here).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalExtents
        {
            get { return size / 2; }
        }
    }
}
