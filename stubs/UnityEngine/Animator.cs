// Stand-in for UnityEngine.Animator (Unity can't run here): keeps the parameters set on it, and the
// triggers set, for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public readonly List<string> Triggers = new List<string>();

        public void SetFloat(string name, float value)
        {
            Parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            Parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }
    }
}
