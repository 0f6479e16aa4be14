// Stand-in for UnityEngine.RectTransform (Unity can't run here): a Transform that also holds a UI
// rectangle's offsets and size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Vector2 sizeDelta { get; set; }
    }
}
