/*
 * Turns a text command into a reflective call on an object found by its scene path: Invoke runs a
 * public instance method and Set assigns a public instance field. Both start with Parse, which
 * resolves the object and splits off the member name and the raw values. Convert then turns each
 * value string into the type the parameter or field needs. Errors from conversion or from the
 * called code come back as message text instead of propagating, and so does a bad command.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace BrireLor.Example
{
    /// <summary>
    /// Calls a public method on a scene object's component, as a UI button or an event wired in a
    /// scene would: "OBJECT.METHOD" or "OBJECT.METHOD=VALUE,VALUE"; or sets a public field, as
    /// Unity's inspector would: "OBJECT.FIELD=VALUE". A value may be a number, true or false, an enum
    /// member, text, a vector written x;y;z, or the path of an object.
    /// </summary>
    public static class PublicCall
    {
        /// <summary>
        /// Returns null when the call was made, else what went wrong.
        /// </summary>
        public static string Invoke(string call)
        {
            string failure = Parse(call, out GameObject gameObject, out string methodName, out string[] values);
            if (failure != null)
            {
                return failure;
            }
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                foreach (MethodInfo method in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    // Takes the first method in component order, then reflection order, whose name
                    // matches and whose parameters fit the values. Any parameters past the given
                    // values must be optional. For example, "Menu.Open=3" fits Open(int a, bool b
                    // = false), because parameter 1 is optional, but not Open(int a, bool b).
                    if (method.Name != methodName || values.Length > parameters.Length || (values.Length < parameters.Length && !parameters[values.Length].IsOptional))
                    {
                        continue;
                    }
                    object[] arguments = new object[parameters.Length];
                    try
                    {
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            // Trailing parameters with no value get their declared default values.
                            arguments[i] = i < values.Length ? Convert(values[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
                        }
                        method.Invoke(component, arguments);
                    }
                    catch (TargetInvocationException e)
                    {
                        // Reports the exception thrown inside the called method rather than the
                        // reflection wrapper around it.
                        return e.InnerException.GetType().Name + ": " + e.InnerException.Message;
                    }
                    catch (Exception e)
                    {
                        return e.GetType().Name + ": " + e.Message;
                    }
                    // The first fitting method ends the search, so if its conversion fails, later
                    // overloads are not tried.
                    return null;
                }
            }
            return "no public " + methodName + " taking " + values.Length + " values on " + ScenePath.Of(gameObject);
        }

        /// <summary>
        /// Sets a public field; returns null when it was set, else what went wrong.
        /// </summary>
        public static string Set(string call)
        {
            string failure = Parse(call, out GameObject gameObject, out string fieldName, out string[] values);
            if (failure != null)
            {
                return failure;
            }
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                FieldInfo field = component.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);
                // Needs exactly one value. "Obj.Field" with no '=' gives zero values and falls
                // through to the message below.
                if (field != null && values.Length == 1)
                {
                    try
                    {
                        field.SetValue(component, Convert(values[0], field.FieldType));
                    }
                    catch (Exception e)
                    {
                        return e.GetType().Name + ": " + e.Message;
                    }
                    return null;
                }
            }
            return "no public field " + fieldName + " taking one value on " + ScenePath.Of(gameObject);
        }

        private static string Parse(string call, out GameObject gameObject, out string member, out string[] values)
        {
            // The first '=' splits the target from the values, so a value can't be cut into a
            // comma-free piece. Text containing commas arrives as several values.
            int equals = call.IndexOf('=');
            string target = equals < 0 ? call : call.Substring(0, equals);
            // "Obj.M" gives zero values, but "Obj.M=" gives one empty value.
            values = equals < 0 ? new string[0] : call.Substring(equals + 1).Split(',');
            // The last dot splits off the member, so the path may itself hold dots:
            // "Menu.Panel.Open" gives the path "Menu.Panel" and the member "Open".
            int dot = target.LastIndexOf('.');
            gameObject = dot < 0 ? null : ScenePath.Find(target.Substring(0, dot));
            member = target.Substring(dot + 1);
            if (dot < 0)
            {
                return "write it as OBJECT.MEMBER";
            }
            return gameObject == null ? "no object at " + target.Substring(0, dot) : null;
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            // An empty value for a nullable number still throws in the inner conversion rather
            // than giving null.
            if (Nullable.GetUnderlyingType(type) != null)
            {
                return Convert(value, Nullable.GetUnderlyingType(type));
            }
            if (type.IsEnum)
            {
                // Member names match case-insensitively, and Enum.Parse also accepts a numeric
                // string.
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(Vector3))
            {
                // Parsed in the invariant culture, so "1;2.5;0" gives (1, 2.5, 0) whatever the
                // machine's locale is.
                string[] parts = value.Split(';');
                if (parts.Length != 3)
                {
                    throw new FormatException("a vector is written x;y;z");
                }
                return new Vector3(Number(parts[0]), Number(parts[1]), Number(parts[2]));
            }
            if (type == typeof(GameObject))
            {
                // A path that matches no object passes null.
                return ScenePath.Find(value);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = ScenePath.Find(value);
                // Gives the first component on that object that is of the type or derives from it,
                // and null if there is none.
                return holder == null ? null : Array.Find(holder.GetComponents<Component>(), type.IsInstanceOfType);
            }
            // Everything else goes through ChangeType: "true" gives a bool and "3" gives an int,
            // while "1.5" for an int throws FormatException.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static float Number(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
