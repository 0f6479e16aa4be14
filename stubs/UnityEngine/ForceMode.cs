// Stand-in for UnityEngine.ForceMode (Unity can't run here): how a force is applied to a Rigidbody.
namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }
}
