// Stand-in for UnityEngine.UI.Slider (Unity can't run here): holds its value and draws nothing.
namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value { get; set; }
    }
}
