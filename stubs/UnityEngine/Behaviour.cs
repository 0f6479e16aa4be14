// Stand-in for UnityEngine.Behaviour (Unity can't run here): a component that can be switched off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}
