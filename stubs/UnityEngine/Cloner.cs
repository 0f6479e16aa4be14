// Part of the stand-in engine (Unity can't run here): Instantiate's copy of an object tree. Each
// component is made anew and takes the original's serialized fields; arrays and lists are copied,
// dictionaries are not, and references into the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject source = original is Component component ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopySettings(from, (Component)pair.Value, map);
                }
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelfFlag = source.activeSelfFlag;
            if (source.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            copy.transform.SetParentLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform) && !component.destroyed)
                {
                    Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(made);
                    map[component] = made;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void CopySettings(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Serializer.SerializedFields(from.GetType()))
            {
                field.SetValue(to, Remap(field.GetValue(from), map));
            }
            foreach (PropertyInfo property in Serializer.SerializedSettings(from.GetType()))
            {
                if (!(from is Transform) || from is RectTransform && property.DeclaringType == typeof(RectTransform))
                {
                    property.SetValue(to, Remap(property.GetValue(from), map));
                }
            }
            Serializer.FillDefaults(to);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array)
            {
                Array copied = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copied.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copied;
            }
            if (value != null && Serializer.IsList(value.GetType()))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            if (value is UnityEvent unityEvent)
            {
                // Carries over every listener, including ones added by AddListener. In Unity a
                // clone keeps only the listeners wired in the editor, since runtime listeners are
                // not serialized.
                return unityEvent.Copy();
            }
            // Any other value, including an instance of a plain class, is passed as it is, so the
            // clone shares that object with the original. In Unity the clone gets its own copy of
            // a serializable class field.
            return value;
        }
    }
}
