// Stand-in for the Unity engine's player loop: scene loading through builders that the host
// registers, fixed frames, Awake/Start/Update/LateUpdate, Invoke, coroutines, Destroy and copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        const double Margin = 1e-6;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        static bool loading;
        static string pendingScene;
        static int frame;

        internal static double Now;

        public static string SceneName { get; private set; }

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
            public int frame;
        }

        public static void Register(string scene, Action build)
        {
            builders[scene] = build;
        }

        public static void Load(string scene)
        {
            if (!builders.ContainsKey(scene))
            {
                Debug.Log("No scene named " + scene);
                return;
            }
            // No OnEnable, OnDisable or OnDestroy is called in this stub, here or on SetActive,
            // Destroy or AddComponent, unlike Unity, which sends these messages as objects are
            // loaded, unloaded, activated or destroyed.
            Roots.ToList().ForEach(DestroyNow);
            timers.Clear();
            doomed.Clear();
            SceneName = scene;
            loading = true;
            builders[scene]();
            loading = false;
            Roots.ToList().ForEach(Wake);
        }

        internal static void LoadAtEndOfFrame(string scene)
        {
            pendingScene = scene;
        }

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static void Asset(GameObject prefab)
        {
            Roots.Remove(prefab);
            prefab.isAsset = true;
        }

        public static IEnumerable<GameObject> Objects()
        {
            return Roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        public static void Frame()
        {
            frame++;
            Down.Clear();
            Down.UnionWith(pressed);
            pressed.Clear();
            // Each frame advances time by a fixed 0.02 seconds times timeScale in this stub,
            // unlike Unity, where deltaTime is the measured length of the previous frame.
            Time.deltaTime = Step * Time.timeScale;
            Now += Time.deltaTime;
            List<MonoBehaviour> behaviours = Objects().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (behaviour.isActiveAndEnabled && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(behaviour, routine);
                    }
                }
            }
            Each(behaviours, "Update");
            foreach (Timer timer in timers.Where(t => t.due <= Now + Margin && t.frame < frame).ToList())
            {
                if (timers.Remove(timer))
                {
                    if (timer.routine == null)
                    {
                        Call(timer.owner, timer.method);
                    }
                    else
                    {
                        Advance(timer);
                    }
                }
            }
            Each(behaviours, "LateUpdate");
            foreach (KeyValuePair<Object, double> entry in doomed.Where(d => d.Value <= Now + Margin).ToList())
            {
                doomed.Remove(entry);
                DestroyNow(entry.Key);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static void Each(List<MonoBehaviour> behaviours, string method)
        {
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && b.isActiveAndEnabled && !b.destroyed))
            {
                Call(behaviour, method);
            }
        }

        public static MethodInfo Method(object target, string name)
        {
            return target.GetType().GetMethod(name, Members);
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = Method(target, name);
            if (method == null)
            {
                return null;
            }
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void Wake(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            gameObject.transform.children.ToList().ForEach(c => Wake(c.gameObject));
        }

        internal static void Sleep()
        {
            timers.RemoveAll(t => t.routine != null && !t.owner.gameObject.activeInHierarchy);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float seconds)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Now + seconds });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == owner && t.method == method);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Advance(new Timer { owner = owner, routine = routine });
        }

        static void Advance(Timer timer)
        {
            if (timer.routine.MoveNext())
            {
                // Any yielded value other than WaitForSeconds, a nested coroutine or IEnumerator
                // included, waits just one frame in this stub, unlike Unity, which waits for a
                // yielded coroutine to finish.
                WaitForSeconds wait = timer.routine.Current as WaitForSeconds;
                timer.due = Now + (wait == null ? 0 : wait.seconds);
                timer.frame = frame;
                timers.Add(timer);
            }
        }

        internal static void Destroy(Object obj, float seconds)
        {
            if (obj)
            {
                doomed.Add(new KeyValuePair<Object, double>(obj, Now + seconds));
            }
        }

        static void DestroyNow(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject)
            {
                foreach (GameObject part in Tree(gameObject).ToList())
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                }
                gameObject.transform.SetParent(null, false);
                Roots.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            timers.RemoveAll(t => t.owner.destroyed);
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); !type.IsAssignableFrom(typeof(MonoBehaviour)); type = type.BaseType)
                {
                    // Every declared field is copied here, serialized or not, and a field holding
                    // a list, array or other plain object ends up shared by original and copy,
                    // unlike Unity, which copies only serialized fields and gives the copy its own
                    // serialized collections.
                    foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        if (value is Object reference && copies.ContainsKey(reference))
                        {
                            value = copies[reference];
                        }
                        else if (value is UnityEventBase unityEvent)
                        {
                            value = unityEvent.Copy(target => target && copies.ContainsKey(target) ? copies[target] : target);
                        }
                        field.SetValue(pair.Value, value);
                    }
                }
                if (pair.Key is Behaviour behaviour)
                {
                    ((Behaviour)pair.Value).enabled = behaviour.enabled;
                }
            }
            copy.transform.SetParent(parent, false);
            loading = wasLoading;
            Wake(copy);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }
}
