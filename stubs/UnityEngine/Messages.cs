// Part of the stand-in engine (Unity can't run here): finds a script's message method by name,
// private ones included, and logs what it throws, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour target, string name, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Only one line with the type, the message and the throwing method goes through Debug.Log;
        /// Unity logs the exception as an error with its full stack trace.
        /// </summary>
        internal static void LogException(Exception e)
        {
            MethodBase site = e.TargetSite;
            Debug.Log(e.GetType().Name + ": " + e.Message + (site == null ? "" : " (at " + site.DeclaringType?.Name + "." + site.Name + ")"));
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1)
                    {
                        found = method;
                        break;
                    }
                }
            }
            cache[(type, name)] = found;
            return found;
        }
    }
}
