// Stand-in for UnityEngine.CapsuleCollider (Unity can't run here): taken as the box around the capsule.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2;

        internal override Vector3 LocalExtents
        {
            get { return new Vector3(radius, System.Math.Max(height / 2, radius), radius); }
        }
    }
}
