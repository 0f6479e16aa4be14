// Stand-in for UnityEngine.CharacterJoint (Unity can't run here): holds its mass scale.
namespace UnityEngine
{
    public class CharacterJoint : Component
    {
        public float massScale { get; set; } = 1;
    }
}
