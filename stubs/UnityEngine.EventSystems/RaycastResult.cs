// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity can't run here).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
