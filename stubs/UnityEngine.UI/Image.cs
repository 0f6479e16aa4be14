// Stand-in for UnityEngine.UI.Image (Unity can't run here): holds its colour and sprite and draws nothing.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }
    }
}
