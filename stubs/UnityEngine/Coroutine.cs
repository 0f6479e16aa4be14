// Stand-in for UnityEngine.Coroutine (Unity can't run here): a running iterator that the frame step
// advances.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }
}
