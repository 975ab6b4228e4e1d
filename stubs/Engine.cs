// Stand-in for the Unity engine's own part, not Unity's code: the scene, the frame step and scene
// loading, with the host calls (Engine) that play/ and the tests drive it by.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The builder of each scene, by name; play/ registers them.
        /// </summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        public static bool quit;
        internal static KeyCode key;
        internal static string pending;
        internal static List<Object> destroyed = new List<Object>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Load(string name)
        {
            objects.Clear();
            started.Clear();
            scene = name;
            scenes[name]();
        }

        /// <summary>
        /// Takes the object and its children out of the scene, as a prefab asset that only
        /// Instantiate brings in.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        /// <summary>
        /// One frame, with the key pressed in it: Start, FixedUpdate (not while time is stopped),
        /// Update, LateUpdate; then what was destroyed leaves and a scene asked for loads.
        /// </summary>
        public static void Step(KeyCode pressed = KeyCode.None)
        {
            key = pressed;
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().ToList().Where(b => started.Add(b)))
            {
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
            }
            SendAll("Update");
            SendAll("LateUpdate");
            key = KeyCode.None;
            foreach (GameObject go in destroyed.OfType<GameObject>())
            {
                go.transform.parent = null;
                Prefab(go);
            }
            destroyed.Clear();
            if (pending != null)
            {
                Load(pending);
                pending = null;
            }
        }

        internal static IEnumerable<Component> Components()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().Where(started.Contains).ToList())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void Send(GameObject go, string message, object argument)
        {
            foreach (Component component in go.components.ToList())
            {
                Send(component, message, argument);
            }
        }

        /// <summary>
        /// Messages are found by name, private or public, as Unity does.
        /// </summary>
        static void Send(Component component, string message, params object[] arguments)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, arguments);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }
    }
}
