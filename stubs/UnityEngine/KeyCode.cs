// Stand-in for UnityEngine.KeyCode (Unity can't run here): the key codes the scripts name.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32
    }
}
