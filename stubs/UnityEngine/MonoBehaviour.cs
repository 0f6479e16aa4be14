// Stand-in for UnityEngine.MonoBehaviour (Unity can't run here): a script that the frame step sends
// Start, Update, LateUpdate and collision messages to.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }
    }
}
