// Stand-in for UnityEngine.RaycastHit (Unity can't run here).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; internal set; }

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }
    }
}
