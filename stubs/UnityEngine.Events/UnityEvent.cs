// Stand-in for UnityEngine.Events.UnityEvent (Unity can't run here): the calls wired to an event, run
// in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }

        internal UnityEvent Copy()
        {
            UnityEvent copy = new UnityEvent();
            copy.calls.AddRange(calls);
            return copy;
        }
    }
}
