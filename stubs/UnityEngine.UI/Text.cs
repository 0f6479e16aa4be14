// Stand-in for UnityEngine.UI.Text (Unity can't run here): holds its text and colour and draws nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }
}
