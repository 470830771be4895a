// Stand-in for the Unity engine (not Unity itself): the player loop and scene loading, and the entry
// that a host program uses in Unity's place (register scenes and resources, load, step frames, set the
// next frame's touches and keys, run pending Starts, click buttons, stop on Application.Quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> destroyAt = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Touch> nextTouches = new List<Touch>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static Scene activeScene;
        internal static int? pendingScene;

        /// <summary>
        /// True while the host wires objects up: components added then wait for the scene's Awake.
        /// </summary>
        internal static bool wiring = true;

        /// <summary>
        /// Set by Application.Quit: the host should stop.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// Every live object that is active in the hierarchy, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> objects { get { return live.Where(g => g.activeInHierarchy).ToList(); } }

        public static void AddScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

        public static void AddResource(string path, Object asset) { Resources.entries[path] = asset; }

        /// <summary>
        /// Takes an object and its children out of every scene: it runs nothing and no Find sees it.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            live.Remove(go);
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        public static void Tap(Vector2 point)
        {
            nextTouches.Add(new Touch { fingerId = nextTouches.Count, position = point, phase = TouchPhase.Began });
        }

        public static void Press(KeyCode key) { nextKeys.Add(key); }

        /// <summary>
        /// Loads a scene at once: every object not kept by DontDestroyOnLoad goes, the scene's objects
        /// are made, then Awake runs on the active ones in creation order.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            pendingScene = null;
            foreach (var go in live.Where(g => !Root(g).kept).ToList())
                Remove(go);
            var scene = scenes[buildIndex];
            activeScene = new Scene { buildIndex = buildIndex, name = scene.name };
            wiring = true;
            scene.build();
            wiring = false;
            foreach (var b in live.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>().ToList()))
                if (!b.awoken && b.gameObject.activeInHierarchy)
                    Awake(b);
            wiring = true;
        }

        /// <summary>
        /// One frame at 60 frames a second, with the touches and keys set since the last one.
        /// </summary>
        public static void Step()
        {
            wiring = false;
            Input.current = nextTouches.ToArray();
            Input.keys = new HashSet<KeyCode>(nextKeys);
            nextTouches.Clear();
            nextKeys.Clear();
            Time.frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            var frame = objects.SelectMany(g => g.components).OfType<Behaviour>().ToList();
            StartPending();
            foreach (var b in frame.Where(b => b.started && Runs(b)))
                Call(b, "Update", null);
            foreach (var c in coroutines.ToList().Where(c => coroutines.Contains(c) && Time.frameCount > c.frame && Time.time >= c.resumeAt))
                if (!Resume(c))
                    coroutines.Remove(c);
            foreach (var i in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(i);
                if (i.owner)
                    Call(i.owner, i.method, null);
            }
            World2D.Step();
            foreach (var d in destroyAt.Where(d => Time.time >= d.at).ToList())
            {
                destroyAt.Remove(d);
                if (d.obj is GameObject go)
                    Remove(go);
                else if (d.obj is Component c && c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            Input.current = new Touch[0];
            Input.keys.Clear();
            if (pendingScene.HasValue)
                LoadScene(pendingScene.Value);
            wiring = true;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++)
                Step();
        }

        /// <summary>
        /// What a button's On Click does: calls the public method on the active object named objectName
        /// (or on its button's onClickTarget), with an int or a string argument. Nothing happens where
        /// the object's Button is not interactable. As in Unity, pending Starts run before the click.
        /// </summary>
        public static void Click(string objectName, string method, string argument = null)
        {
            StartPending();
            var go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogError("No active object named " + objectName);
                return;
            }
            var button = go.GetComponent<Button>();
            if (button != null && !button.interactable)
                return;
            var target = button != null && button.onClickTarget != null ? button.onClickTarget : go;
            foreach (var c in target.components.ToList())
            {
                var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && !x.IsStatic);
                if (m == null)
                    continue;
                var type = m.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
                wiring = false;
                Invoke(m, c, type == null ? null : new[] { type == typeof(int) ? int.Parse(argument) : (object)argument });
                wiring = true;
                return;
            }
            Debug.LogError(objectName + " has no method " + method);
        }

        /// <summary>
        /// Empties the engine: no scenes, objects, resources, time or input, preferences read again from the
        /// save folder, and a fresh seed.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in live.ToList())
                Remove(go);
            scenes.Clear();
            Resources.entries.Clear();
            PlayerPrefs.loaded = null;
            destroyAt.Clear();
            invokes.Clear();
            coroutines.Clear();
            exceptions.Clear();
            World2D.Reset();
            nextTouches.Clear();
            nextKeys.Clear();
            pendingScene = null;
            quit = false;
            Time.timeScale = 1f;
            Time.time = Time.deltaTime = Time.frameCount = 0;
            Input.multiTouchEnabled = false;
            Random.InitState(0);
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        /// <summary>
        /// Start on every awoken behaviour that runs and has not started, as Unity does before a scene's
        /// first frame is drawn and before any input reaches it.
        /// </summary>
        public static void StartPending()
        {
            bool was = wiring;
            wiring = false;
            foreach (var b in objects.SelectMany(g => g.components).OfType<Behaviour>().ToList().Where(b => b.awoken && !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            wiring = was;
        }

        static bool Runs(Behaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        static GameObject Root(GameObject go) { return go.transform.parent == null ? go : Root(go.transform.parent.gameObject); }

        static void Remove(GameObject go)
        {
            if (!go)
                return;
            foreach (Transform child in go.transform.children.ToList())
                Remove(child.gameObject);
            go.transform.parent = null;
            go.destroyed = true;
            foreach (var c in go.components)
                c.destroyed = true;
            live.Remove(go);
            coroutines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, go));
        }

        internal static void AwakeTree(GameObject go)
        {
            if (wiring || go.prefab || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<Behaviour>().Where(b => !b.awoken).ToList())
                Awake(b);
            foreach (Transform child in go.transform.children.ToList())
                AwakeTree(child.gameObject);
        }

        internal static void Awake(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake", null);
        }

        internal static MethodInfo Message(Type type, string name, int parameters)
        {
            if (!messages.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                messages[(type, name)] = m;
            }
            return m;
        }

        /// <summary>
        /// Sends a message to every behaviour of a live object; a handler that returns IEnumerator runs
        /// as a coroutine.
        /// </summary>
        internal static void Send(GameObject go, string message, object argument)
        {
            if (!go)
                return;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
                Call(b, message, argument);
        }

        static void Call(Behaviour b, string message, object argument)
        {
            var m = Message(b.GetType(), message, argument == null ? 0 : 1);
            if (m != null && Invoke(m, b, argument == null ? null : new[] { argument }) is IEnumerator routine && b is MonoBehaviour mb)
                mb.StartCoroutine(routine);
        }

        /// <summary>
        /// As in Unity, an exception in a script is logged and the game goes on.
        /// </summary>
        static object Invoke(MethodInfo m, object target, object[] arguments)
        {
            try
            {
                return m.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + m.DeclaringType.Name + "." + m.Name);
                return null;
            }
        }

        /// <summary>
        /// Every exception that a script threw since the last Reset.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>
        /// Runs a coroutine to its next yield; false when it has ended.
        /// </summary>
        internal static bool Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                exceptions.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType().Name);
                return false;
            }
            c.frame = Time.frameCount;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            return more;
        }

        internal static GameObject Clone(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool was = wiring;
            wiring = true;
            var clone = CopyTree(original, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, CopyValue(f.GetValue(c), map));
            clone.name = original.name + "(Clone)";
            clone.transform.position = position ?? original.transform.position;
            clone.transform.rotation = rotation ?? original.transform.rotation;
            wiring = false;
            AwakeTree(clone);
            wiring = was;
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            map[original] = go;
            if (original.transform is RectTransform)
                go.AddComponent<RectTransform>();
            map[original.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.rotation = original.transform.rotation;
            go.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                if (copy is Behaviour b)
                    b.awoken = b.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            go.activeSelf = original.activeSelf;
            return go;
        }

        /// <summary>
        /// References into the copied hierarchy point at the copy; arrays and serializable classes are
        /// copied, as Unity's serializer copies them.
        /// </summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array && !(value is string))
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                    result.SetValue(CopyValue(result.GetValue(i), map), i);
                return result;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is string) && !(value is Delegate))
            {
                var copy = CopyMethod.Invoke(value, null);
                foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, CopyValue(f.GetValue(copy), map));
                return copy;
            }
            return value;
        }

        static readonly MethodInfo CopyMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
