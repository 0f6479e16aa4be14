// Stand-in for UnityEngine.AudioClip (Unity can't run here): a sound with no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
