// Part of the stand-in engine (Unity can't run here): what Unity's serializer gives a new component,
// and which of its fields and settings a copy takes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// A null public string becomes "", a null array an empty one, a null List an empty list and a
        /// null UnityEvent a new one.
        /// </summary>
        internal static void FillDefaults(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    field.SetValue(component, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (IsList(type) || typeof(UnityEvent).IsAssignableFrom(type))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                bool dictionary = field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>);
                if (!field.IsInitOnly && !dictionary)
                {
                    yield return field;
                }
            }
        }

        /// <summary>
        /// The engine-side settings of a component: public properties that the stand-in's own types
        /// declare, other than the object's name and tag.
        /// </summary>
        internal static IEnumerable<PropertyInfo> SerializedSettings(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                Type owner = property.DeclaringType;
                if (owner.Assembly == typeof(Object).Assembly && owner != typeof(Object) && owner != typeof(Component)
                    && property.CanWrite && property.SetMethod.IsPublic && property.GetIndexParameters().Length == 0)
                {
                    yield return property;
                }
            }
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
