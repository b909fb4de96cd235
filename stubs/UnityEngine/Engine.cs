// Stand-in for the Unity player's loop: the world of objects, scene loads, and the frame
// (Start before a behaviour's first Update, then Update and coroutines on active, enabled
// behaviours). The host registers the scenes and placeholder prefabs it builds.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<Routine> s_routines = new List<Routine>();
        private static string s_sceneToLoad;
        public const float frameTime = 1f / 30;
        public static bool quit;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Fills the blank prefab at a Resources path with its children.</summary>
        public static Action<string, GameObject> prefabs;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        public static IEnumerable<GameObject> objects { get { return s_objects.ToArray(); } }

        public static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
                Remove(go, true);
            s_routines.Clear();
            s_sceneToLoad = null;
            quit = false;
            Time.timeScale = 1f;
        }

        internal static void LoadScene(string name)
        {
            s_sceneToLoad = name;
        }

        internal static void Remove(GameObject go, bool destroy)
        {
            go.m_destroyed |= destroy;
            foreach (Component c in go.m_components)
                c.m_destroyed |= destroy;
            s_objects.Remove(go);
            foreach (Transform child in go.transform)
                Remove(child.gameObject, destroy);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
                s_routines.Add(r);
        }

        private static bool Step(Routine r)
        {
            if (!r.body.MoveNext())
                return false;
            WaitForSeconds w = r.body.Current as WaitForSeconds;
            r.wait = w == null ? 0f : w.m_seconds;
            return true;
        }

        public static void Frame()
        {
            // A requested scene replaces every root object not marked to keep at the start of the
            // next Frame, before Start runs; Unity's asynchronous load can span several frames.
            if (s_sceneToLoad != null)
            {
                string scene = s_sceneToLoad;
                s_sceneToLoad = null;
                foreach (GameObject go in s_objects.ToArray())
                    if (go.transform.parent == null && !go.m_keep)
                        Object.Destroy(go);
                scenes[scene]();
            }
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    behaviours.Add(mb);
            foreach (MonoBehaviour mb in behaviours)
                if (Runs(mb) && !mb.m_started)
                {
                    mb.m_started = true;
                    mb.Send("Start");
                }
            foreach (MonoBehaviour mb in behaviours)
                if (Runs(mb) && mb.m_started)
                    mb.Send("Update");
            foreach (Routine r in s_routines.ToArray())
            {
                // Coroutines pause here while their behaviour is disabled or its object is
                // inactive. Unity stops them on deactivation and keeps them running when only the
                // behaviour is disabled.
                if (!r.owner)
                    s_routines.Remove(r);
                else if (Runs(r.owner) && (r.wait -= Time.deltaTime) <= 0f && !Step(r))
                    s_routines.Remove(r);
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return mb && mb.enabled && mb.gameObject.activeInHierarchy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// This is fixed at 1/30 s times timeScale here, whereas Unity measures each real frame.
        /// </summary>
        public static float deltaTime { get { return Engine.frameTime * timeScale; } }
    }

    public class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }
}
