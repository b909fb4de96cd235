// Stand-in for the Unity engine's scene graph (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Objects live in Engine's world; missing art is a blank
// placeholder: Transform.FindChild makes a missing child, and GetComponent gives a blank
// stand-in UI component (a Placeholder) where the object lacks one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        private string m_name;
        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static implicit operator bool(Object o)
        {
            return o != null && !o.m_destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only GameObjects can be cloned here, and the copy keeps no rotation; Unity also
            // accepts components and copies rotation.
            GameObject copy = Clone((GameObject)(Object)original, null);
            copy.name = original.name + "(Clone)";
            return (T)(Object)copy;
        }

        private static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject go = new GameObject(original.name);
            go.tag = original.tag;
            go.SetActive(original.activeSelf);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.SetParent(parent);
            foreach (Component c in original.m_components)
                if (!(c is Transform))
                    go.Attach(c.Copy());
            foreach (Transform child in original.transform)
                Clone(child.gameObject, go.transform);
            return go;
        }

        public static void Destroy(Object o)
        {
            GameObject go = o as GameObject;
            // A component passed here is not removed, and an object goes at once; Unity removes
            // components too and destroys at the end of the frame.
            if (!go)
                return;
            go.transform.SetParent(null);
            Engine.Remove(go, true);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((GameObject)o).m_keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_keep;
        private bool m_active = true;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.s_objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_active = value;
        }

        internal void Attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour)
                ((MonoBehaviour)c).Send("Awake");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T)
                    return (T)(object)c;
            if (!typeof(Placeholder).IsAssignableFrom(typeof(T)))
                return default(T);
            Component blank = (Component)Activator.CreateInstance(typeof(T));
            Attach(blank);
            return (T)(object)blank;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
                if (c is T)
                    found.Add((T)(object)c);
            return found.ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that nothing handles passes silently here, while Unity's default logs an
            // error.
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour)
                    ((MonoBehaviour)c).Send(methodName, value);
        }

        /// <summary>The first active object with this name or path.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.s_objects)
                if (go.activeInHierarchy && (go.name == name || Engine.PathOf(go) == name))
                    return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, whereas Unity throws.
            return Engine.s_objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public string tag { get { return m_gameObject.tag; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
                return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t)
                Collect(child, includeInactive, found);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        /// <summary>Calls a Unity message method (Start, Update, OnSwipe...), private ones too.</summary>
        internal void Send(string methodName, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    /// <summary>A stand-in UI component that a blank placeholder gives on GetComponent.</summary>
    public class Placeholder : MonoBehaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_parent;
        private readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // World position here is only the sum of local positions; Unity also applies the
            // parents' rotation and scale.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 world = position;
                SetParent(value);
                position = world;
            }
        }

        internal void SetParent(Transform value)
        {
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = value;
            if (value != null)
                value.m_children.Add(this);
        }

        public Transform FindChild(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.m_children.Find(c => c.gameObject.name == part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t);
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }
    }
}
