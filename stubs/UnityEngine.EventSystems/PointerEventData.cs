// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity can't run here): what a pointer event
// hit.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast { get; set; }
    }
}
