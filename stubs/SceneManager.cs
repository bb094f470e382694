// Stand-in for UnityEngine.SceneManagement and Unity's player loop, which come with Unity and are not
// served here. The host registers each scene by build index as a function that builds its root objects,
// and runs the frames: Start once before the first Update of every active behaviour, then Update, then
// the objects destroyed in the frame leave the hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<int, Func<GameObject[]>> scenes = new Dictionary<int, Func<GameObject[]>>();

        public static void AddScene(int sceneBuildIndex, Func<GameObject[]> build) { scenes[sceneBuildIndex] = build; }

        public static GameObject[] GetRootGameObjects() { return roots.ToArray(); }

        public static void LoadScene(int sceneBuildIndex)
        {
            roots.Clear();
            roots.AddRange(scenes[sceneBuildIndex]());
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy) Send(b, "Update");
            }
            foreach (GameObject g in Object.destroyed) g.transform.Detach();
            Object.destroyed.Clear();
        }

        private static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject root in roots) Collect(root, list);
            return list;
        }

        private static void Collect(GameObject g, List<Behaviour> list)
        {
            if (!g.activeSelf) return;
            foreach (Component c in g.components) if (c is Behaviour b) list.Add(b);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, list);
        }

        private static void Send(Behaviour b, string message)
        {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
