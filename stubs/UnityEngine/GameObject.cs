// Stand-in for UnityEngine.GameObject (Unity can't run here): a named, tagged object that always has
// a Transform and holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool inScene;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            EngineHost.Register(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeSelfFlag; }
            set { SetActive(value); }
        }

        /// <summary>
        /// Only the flag changes and no OnEnable or OnDisable is sent, while Unity sends them when
        /// the object's active state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfFlag = value;
        }

        public bool CompareTag(string otherTag)
        {
            return tag == otherTag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            if (component is Transform newTransform)
            {
                transform.MoveTo(newTransform);
                components[components.IndexOf(transform)] = newTransform;
                newTransform.gameObject = this;
                transform = newTransform;
                return newTransform;
            }
            // The new component gets no Awake or OnEnable here; Unity sends both during
            // AddComponent on an active object.
            Serializer.FillDefaults(component);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match && !component.destroyed)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A name that no script on the object has a method for is skipped silently, whereas
        /// Unity's SendMessage logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Messages.Send(behaviour, methodName, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in EngineHost.Objects)
            {
                if (gameObject.activeInHierarchy && (gameObject.name == name || Transform.PathOf(gameObject.transform).EndsWith("/" + name.TrimStart('/'))))
                {
                    return gameObject;
                }
            }
            return null;
        }
    }
}
