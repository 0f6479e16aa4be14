// The stand-in engine's side for the host program (Unity can't run here): scene registration and
// loading, the input held in each frame, and the frame step that sends the scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static readonly List<string> Log = new List<string>();

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static string pendingScene;

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        public static string SceneName { get; private set; }

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Replaces the current scene with the one registered under the name, at once.
        /// </summary>
        public static void LoadScene(string name)
        {
            ClearScene();
            SceneName = name;
            scenes[name]();
        }

        internal static void RequestScene(string name)
        {
            if (scenes.ContainsKey(name))
            {
                pendingScene = name;
            }
            else
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            }
        }

        /// <summary>
        /// Takes an object tree out of the scene, as a prefab asset that Instantiate copies into it.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.inScene = false;
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        /// <summary>
        /// Says what is held in the next frame: keys by Unity's names, buttons, axes and the left mouse button.
        /// </summary>
        public static void SetInput(IEnumerable<string> keys, IEnumerable<string> buttons, IDictionary<string, float> axes, bool mouse0, Vector3 mousePosition)
        {
            Input.keys = new HashSet<string>(keys);
            Input.buttons = new HashSet<string>(buttons);
            Input.axes = new Dictionary<string, float>(axes);
            Input.mouseHeld = mouse0;
            Input.mousePosition = mousePosition;
        }

        /// <summary>
        /// Forgets every scene, object, input and setting, as a fresh start of the program does.
        /// </summary>
        public static void Reset()
        {
            ClearScene();
            scenes.Clear();
            SceneName = null;
            QuitRequested = false;
            Log.Clear();
            Time.timeScale = 1;
            SetInput(new string[0], new string[0], new Dictionary<string, float>(), false, new Vector3(Camera.ScreenWidth / 2, Camera.ScreenHeight / 2, 0));
            Input.previousKeys = new HashSet<string>();
            Input.previousMouseHeld = false;
        }

        /// <summary>
        /// One frame: Start, Update, coroutines, LateUpdate, collision messages, destroys, then a scene
        /// load asked for during the frame.
        /// </summary>
        public static void Step(float seconds = 1f / 60f)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;

            // FixedUpdate is never sent by this step, while Unity calls it at fixed time steps
            // ahead of Update.
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Messages.Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Live(behaviour))
                {
                    Messages.Send(behaviour, "Update");
                }
            }
            // A routine started during this frame's Start or Update is already in this list, so it
            // resumes in the same frame; Unity resumes it only on the next frame.
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                AdvanceCoroutine(coroutine, seconds);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Live(behaviour))
                {
                    Messages.Send(behaviour, "LateUpdate");
                }
            }
            // Collision messages come here, after LateUpdate, while Unity sends them from its
            // physics step before Update.
            SendCollisions();
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                DestroyNow(pendingDestroy[i]);
            }
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
            Input.previousKeys = new HashSet<string>(Input.keys);
            Input.previousMouseHeld = Input.mouseHeld;
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
            gameObject.inScene = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj)
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (routine.MoveNext())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject gameObject in objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Collider collider in gameObject.GetComponents<Collider>())
                    {
                        if (collider.enabled)
                        {
                            colliders.Add(collider);
                        }
                    }
                }
            }
            return colliders;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
            {
                behaviours.AddRange(gameObject.GetComponents<MonoBehaviour>());
            }
            return behaviours;
        }

        private static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.inScene && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        private static void AdvanceCoroutine(Coroutine coroutine, float seconds)
        {
            // A routine stops here only when its owner is destroyed or its object leaves the
            // scene, so deactivating the object leaves it running, unlike Unity, which stops it.
            if (!coroutine.owner || !coroutine.owner.gameObject.inScene)
            {
                coroutines.Remove(coroutine);
                return;
            }
            // Any other yielded value, such as another Coroutine, resumes the routine on the next
            // frame, whereas Unity waits for a yielded Coroutine to finish.
            if (coroutine.routine.Current is WaitForSecondsRealtime wait)
            {
                wait.elapsed += seconds;
                if (wait.elapsed < wait.waitTime)
                {
                    return;
                }
            }
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            catch (Exception e)
            {
                coroutines.Remove(coroutine);
                Messages.LogException(e);
            }
        }

        private static void SendCollisions()
        {
            List<Collider> colliders = ActiveColliders();
            int count = colliders.Count;
            Vector3[] min = new Vector3[count];
            Vector3[] max = new Vector3[count];
            Rigidbody[] bodies = new Rigidbody[count];
            for (int i = 0; i < count; i++)
            {
                colliders[i].GetBox(out min[i], out max[i]);
                bodies[i] = colliders[i].GetComponentInParent<Rigidbody>();
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])))
                    {
                        continue;
                    }
                    if (min[i].x < max[j].x && max[i].x > min[j].x && min[i].y < max[j].y && max[i].y > min[j].y && min[i].z < max[j].z && max[i].z > min[j].z)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                bool stays = touching.Contains((a, b)) || touching.Contains((b, a));
                Collide(stays ? "OnCollisionStay" : "OnCollisionEnter", a, b);
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && a && b)
                {
                    Collide("OnCollisionExit", a, b);
                }
            }
            touching = now;
        }

        private static void Collide(string message, Collider a, Collider b)
        {
            Vector3 velocityA = Velocity(a);
            Vector3 velocityB = Velocity(b);
            SendToAll(a.gameObject, message, new Collision { gameObject = b.gameObject, relativeVelocity = velocityA - velocityB });
            SendToAll(b.gameObject, message, new Collision { gameObject = a.gameObject, relativeVelocity = velocityB - velocityA });
        }

        private static Vector3 Velocity(Collider collider)
        {
            Rigidbody body = collider.GetComponentInParent<Rigidbody>();
            return body == null ? Vector3.zero : body.velocity;
        }

        private static void SendToAll(GameObject gameObject, string message, Collision collision)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Messages.Send(behaviour, message, collision);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent when an object or component is destroyed here
        /// or cleared with its scene; Unity sends both.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParentLocal(null);
                MarkDestroyed(gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void ClearScene()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                MarkDestroyed(gameObject);
            }
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            touching.Clear();
            pendingScene = null;
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in gameObject.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
