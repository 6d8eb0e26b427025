// Stand-in for the Unity engine: objects, components, scripts, coroutines and the frame loop the
// engine runs, with the old Unity 3/4 API the scripts call. It draws nothing and simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = source.transform.position;
            foreach (var component in source.GetComponents<Component>())
                if (!(component is Transform))
                    copy.Add(component.Copy());
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            return copy;
        }

        /// Removed from the scene at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

        public override string ToString() => GetType().Name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        readonly List<Component> components = new List<Component>();

        /// A prefab is made with inScene false: kept out of the scene, its scripts never run.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
                Engine.scene.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public Renderer renderer => GetComponent<Renderer>();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// The components of this object and its descendants that are active.
        public T[] GetComponentsInChildren<T>() where T : Component =>
            Family().Where(o => o.active).SelectMany(o => o.GetComponents<T>()).ToArray();

        IEnumerable<GameObject> Family() =>
            transform.children.SelectMany(child => child.gameObject.Family()).Prepend(this);

        public void SetActiveRecursively(bool state)
        {
            foreach (var member in Family())
                member.active = state;
        }

        /// Calls the method of that name, public or not, on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            var receivers = GetComponents<MonoBehaviour>().Where(s => s.Method(methodName) != null).ToList();
            if (receivers.Count == 0)
                Console.WriteLine($"SendMessage {methodName} has no receiver on {name}!");
            foreach (var script in receivers)
                script.Call(methodName, value);
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.active && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.scene.Where(o => o.active && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// The copy that Instantiate puts on the new object: the same field values.
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal bool Runs => enabled && gameObject.active;

        internal MethodInfo Method(string name) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// Calls the method of that name if the script has one, with the value if it takes one.
        internal object Call(string name, object value = null)
        {
            var method = Method(name);
            var arguments = method?.GetParameters().Length == 1 ? new[] { value } : null;
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        /// Runs the coroutine at once up to its first yield; the frame loop resumes it.
        public void StartCoroutine(string methodName, object value = null)
        {
            var routine = new Routine { steps = (IEnumerator)Call(methodName, value) };
            routine.Step();
            if (!routine.done)
                Engine.coroutines.Add(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    class Routine
    {
        public IEnumerator steps;
        public double resumeAt;
        public bool done;

        public void Step()
        {
            done = !steps.MoveNext();
            resumeAt = Engine.clock + (steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public static class Application
    {
        public static string loadedLevelName;

        /// Takes effect at the end of the frame: the scene is cleared and the host builds the named one.
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
    }

    /// The engine's frame loop and scene, for the host to drive; not part of Unity's API.
    public static class Engine
    {
        /// The host's builder of each scene, by name, for Application.LoadLevel.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// The objects of the loaded scene, in the order they were made.
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static string levelToLoad;
        /// Scaled time, which WaitForSeconds counts.
        internal static double clock;

        /// As on a new start of the game: no scene, no saved PlayerPrefs, time running.
        public static void Reset()
        {
            scene.Clear();
            coroutines.Clear();
            destroyed.Clear();
            levelToLoad = null;
            clock = 0;
            Time.timeScale = 1;
            RenderSettings.skybox = null;
            Screen.width = Screen.height = 1000;
            Random.generator = new System.Random(1);
            PlayerPrefs.values.Clear();
            Input.EndFrame();
        }

        public static void Frame(float deltaTime)
        {
            clock += deltaTime * Time.timeScale;
            var scripts = scene.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts)
                if (script.Runs && !script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
            foreach (var script in scripts)
                if (script.Runs && script.started)
                    script.Call("Update");
            foreach (var routine in coroutines.ToList())
                if (clock >= routine.resumeAt - 1e-4)
                    routine.Step();
            coroutines.RemoveAll(routine => routine.done);
            foreach (var script in scripts)
                if (script.Runs && script.started)
                    script.Call("LateUpdate");

            Input.EndFrame();
            scene.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (levelToLoad != null)
            {
                scene.Clear();
                coroutines.Clear();
                Application.loadedLevelName = levelToLoad;
                levelToLoad = null;
                Console.WriteLine("scene: loads " + Application.loadedLevelName);
                scenes[Application.loadedLevelName]();
            }
        }

        internal static string Format(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
