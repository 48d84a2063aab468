// Stands in for the Unity engine (not the engine): the scene, its objects and the player loop
// that calls the scripts' messages, as ../shared/unity-standin.md describes.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name);
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    // The copy's scripts wake in the next frame's loop; Unity runs Awake and
                    // OnEnable inside Instantiate for an active object.
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.activeSelf = original.activeSelf;
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            PlayerLoop.destroyed.Add(obj);
        }

        /// <summary>
        /// Does nothing. Since LoadScene here unloads nothing, every object already outlives a
        /// load, whereas in Unity only objects passed here do.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf { get; internal set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive objects are found too; Unity's GameObject.Find returns only active ones.
        /// </summary>
        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// Deactivating sends no OnDisable, which Unity sends; scripts not yet woken wait for the
        /// next frame's Awake instead of waking here as in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool waking = value && !activeSelf;
            activeSelf = value;
            if (waking)
            {
                foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    behaviour.Send("OnEnable");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Calls the message by name, public or private, as the engine does.</summary>
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>The engine's player loop: one call runs one frame of the scene.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        /// <summary>Empties the scene and sets time, input and quitting back, as a new start.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            Time.time = 0;
            Input.held.Clear();
            Input.EndFrame();
            Input.mouseX = Input.mouseY = 0;
            Application.quitting = false;
        }

        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours(b => !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
                b.Send("OnEnable");
            }
            foreach (var b in Behaviours(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in Behaviours(b => b.started))
            {
                b.Send("Update");
            }
            foreach (var b in Behaviours(b => b.GetComponent<Camera>() != null))
            {
                b.Send("OnRenderImage", new RenderTexture(), new RenderTexture());
            }
            foreach (var obj in destroyed.Distinct().ToList())
            {
                foreach (var b in obj.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    b.Send("OnDestroy");
                }
                objects.Remove(obj);
            }
            destroyed.Clear();
            Input.EndFrame();
        }

        /// <summary>Over a copy of the scene, in the order made; each object's activity is read as it is reached.</summary>
        static IEnumerable<MonoBehaviour> Behaviours(System.Func<MonoBehaviour, bool> which) =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.gameObject.activeSelf && which(b));
    }
}
