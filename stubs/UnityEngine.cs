// Stand-in for the Unity engine, not Unity's code: only the parts that the game scripts in src/ call,
// kept plain, plus the host calls (Engine) with which play/ and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio { }

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }

        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it; components are shallow
        /// copies made by MemberwiseClone, so fields pointing into the original hierarchy are not
        /// redirected to the clone as Unity redirects them.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Components().FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy(GameObject to)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = to;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// A new object is in the running scene, as in Unity; Engine.Prefab takes it out.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// This stub never sends Awake, and Start waits for the next Engine.Step; Unity runs Awake
        /// and OnEnable during AddComponent.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.components = components.Select(c => c.Copy(copy)).ToList();
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    /// <summary>
    /// Nothing here rotates, so forward and up are fixed.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 forward => new Vector3(0, 0, 1);
        public Vector3 up => new Vector3(0, 1, 0);
        public Quaternion rotation => Quaternion.identity;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    /// <summary>
    /// A box of size, centred on its transform.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        /// <summary>
        /// Whether other overlaps a box of this size at centre, stretched by stretch along the axes.
        /// </summary>
        internal bool Overlaps(Collider other, Vector3 centre, Vector3 stretch)
        {
            Vector3 d = other.transform.position - centre;
            return Math.Abs(d.x) * 2 < size.x + Math.Abs(stretch.x) + other.size.x
                && Math.Abs(d.y) * 2 < size.y + Math.Abs(stretch.y) + other.size.y
                && Math.Abs(d.z) * 2 < size.z + Math.Abs(stretch.z) + other.size.z;
        }
    }

    public class CharacterController : Collider
    {
        HashSet<Collider> inside = new HashSet<Collider>();
        public bool isGrounded;

        /// <summary>
        /// Moves axis by axis; a solid collider in the way of a step blocks it and is reported as a hit.
        /// A blocked downward step leaves the controller grounded until its next move.
        /// </summary>
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 step = new Vector3(axis == 0 ? motion.x : 0, axis == 1 ? motion.y : 0, axis == 2 ? motion.z : 0);
                if (step.sqrMagnitude == 0)
                {
                    continue;
                }
                Vector3 from = transform.position;
                Collider wall = Engine.Components().OfType<Collider>().FirstOrDefault(c => c != this && !c.isTrigger && Overlaps(c, from + step * 0.5f, step));
                if (wall == null)
                {
                    transform.position = from + step;
                }
                else
                {
                    isGrounded |= axis == 1 && motion.y < 0;
                    Engine.Send(gameObject, "OnControllerColliderHit", new ControllerColliderHit { gameObject = wall.gameObject });
                }
            }
            List<Collider> now = Engine.Components().OfType<Collider>().Where(c => c.isTrigger && Overlaps(c, transform.position, new Vector3())).ToList();
            foreach (Collider trigger in now.Where(c => !inside.Contains(c)))
            {
                Engine.Send(trigger.gameObject, "OnTriggerEnter", this);
            }
            inside = new HashSet<Collider>(now);
        }
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Material
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Plays by writing a line: the clip and the volume it would be heard at.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play()
        {
            Console.WriteLine("sound: play " + clip.name + " at volume " + volume * AudioListener.volume);
        }

        public void Stop()
        {
            Console.WriteLine("sound: stop " + clip.name);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Each frame counts as a fixed 0.02 seconds times the scale, unlike Unity, where deltaTime
        /// is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow, A, D, J, K, L }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.key == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// This only sets Engine.quit, which ends the play loop, unlike Unity, which closes the
        /// running player.
        /// </summary>
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
