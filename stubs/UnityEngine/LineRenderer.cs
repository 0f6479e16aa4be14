// Stand-in for UnityEngine.LineRenderer (Unity can't run here): holds what is set on it and draws
// nothing.
namespace UnityEngine
{
    public class LineRenderer : Component
    {
        public readonly Vector3[] Positions = new Vector3[2];

        public Material material { get; set; }

        public float startWidth { get; private set; }

        public float endWidth { get; private set; }

        public Color startColor { get; private set; }

        public Color endColor { get; private set; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            Positions[index] = position;
        }
    }
}
