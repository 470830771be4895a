// Stand-in for the Unity engine (not Unity itself): objects, components, their copies, lookups and
// lifetime, as far as the game's scripts use them. The frame loop and scenes are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object's destroyed flag drives its bool test and ==; GameObject registers with Host when
    /// made, and components hand Awake, coroutines, delayed calls and destruction to Host.
    /// </summary>
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Instantiating a component throws InvalidCastException here, whereas Unity would copy
            // its object and return the copied component.
            return (T)(Object)Host.Clone((GameObject)(Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Clone((GameObject)(Object)original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f) { Host.destroyAt.Add((obj, Time.time + t)); }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.objects.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A copy gets a fresh id, as every new object does.
        /// </summary>
        internal object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.live.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Activation only runs Awake; no OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
            if (value)
                Host.AwakeTree(this);
        }

        /// <summary>
        /// As in Unity, adding a RectTransform replaces the object's Transform.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            if (c is Transform t && transform != null)
            {
                t.localPosition = transform.localPosition;
                t.parent = transform.parent;
                foreach (var child in transform.children.ToArray())
                    child.parent = t;
                transform.parent = null;
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            if (!Host.wiring && !prefab && !destroyed && c is Behaviour b && activeInHierarchy)
                Host.Awake(b);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// Whole names only: a slash path finds nothing here, where Unity walks the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name); }

        /// <summary>
        /// An undefined tag finds nothing here, whereas Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Host.objects.FirstOrDefault(g => g.tag == tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.objects.Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so toggling it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float resumeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Host.Message(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)method.Invoke(this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            // Starts even on an inactive object, where Unity logs an error and starts nothing.
            var c = new Coroutine { owner = this, routine = routine, name = name };
            if (Host.Resume(c))
                Host.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(string methodName) { Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }

        public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity.
            get { return m_parent != null ? m_parent.position + localPosition : localPosition; }
            set { localPosition = m_parent != null ? value - m_parent.position : value; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                var p = position;
                m_parent?.children.Remove(this);
                m_parent = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public Transform GetChild(int index) { return children[index]; }
        public void Rotate(Vector3 eulers) { rotation.eulerAngles += eulers; }
    }

    public class RectTransform : Transform
    {
    }
}
