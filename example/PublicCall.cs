using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace BrireLor.Example
{
    /// <summary>
    /// Calls a public method on a scene object's component, as a UI button or an event wired in a
    /// scene would: "OBJECT.METHOD" or "OBJECT.METHOD=VALUE,VALUE". A value may be a number, true or
    /// false, an enum member, text, or the path of an object.
    /// </summary>
    public static class PublicCall
    {
        /// <summary>
        /// Returns null when the call was made, else what went wrong.
        /// </summary>
        public static string Invoke(string call)
        {
            int equals = call.IndexOf('=');
            string target = equals < 0 ? call : call.Substring(0, equals);
            string[] values = equals < 0 ? new string[0] : call.Substring(equals + 1).Split(',');
            int dot = target.LastIndexOf('.');
            if (dot < 0)
            {
                return "write it as OBJECT.METHOD";
            }
            GameObject gameObject = ScenePath.Find(target.Substring(0, dot));
            if (gameObject == null)
            {
                return "no object at " + target.Substring(0, dot);
            }
            string methodName = target.Substring(dot + 1);
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != methodName || values.Length > parameters.Length || (values.Length < parameters.Length && !parameters[values.Length].IsOptional))
                    {
                        continue;
                    }
                    object[] arguments = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        arguments[i] = i < values.Length ? Convert(values[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
                    }
                    try
                    {
                        method.Invoke(component, arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        return e.InnerException.GetType().Name + ": " + e.InnerException.Message;
                    }
                    return null;
                }
            }
            return "no public " + methodName + " taking " + values.Length + " values on " + target.Substring(0, dot);
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(GameObject))
            {
                return ScenePath.Find(value);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = ScenePath.Find(value);
                return holder == null ? null : Array.Find(holder.GetComponents<Component>(), type.IsInstanceOfType);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
