// Stand-in for the Unity engine: the frame loop, scene loading, input, time, screen and logging.
// Engine is the host's side of it: the example sets the scene builder and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        /// <summary>Builds scene N: creates its objects and sets their fields.</summary>
        public static Action<int> SceneBuilder;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool changed;
        internal static int frame;
        internal static int scene;
        private static int? pendingScene;
        private static bool loading;
        private static List<Component> live = new List<Component>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Swaps in scene N now: the old objects go, the builder makes the new ones, then every Awake runs.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = null;
            objects.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
            scene = index;
            loading = true;
            SceneBuilder(index);
            loading = false;
            foreach (var component in objects.SelectMany(o => o.components).ToList())
            {
                Awake(component);
            }
        }

        internal static void RequestScene(int index) => pendingScene = index;

        internal static void Awake(Component component)
        {
            if (!loading)
            {
                Find(component.GetType(), "Awake")?.Invoke(component, null);
            }
        }

        /// <summary>A script's message method (Awake, Update, OnTriggerEnter ...), private ones included.</summary>
        internal static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, parameters);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        private static bool IsLive(Component c) =>
            !c.destroyed && c.gameObject.activeInHierarchy && (c is not Behaviour behaviour || behaviour.enabled);

        /// <summary>One frame: Start for new components, every Update, then the coroutines that are due.</summary>
        public static void Frame()
        {
            frame++;
            Time.exactTime += FrameTime;
            if (changed)
            {
                changed = false;
                live = objects.SelectMany(o => o.components).ToList();
            }
            var components = live;
            foreach (var component in components.Where(c => !c.hasStarted && IsLive(c)).ToList())
            {
                component.hasStarted = true;
                Run(() => Find(component.GetType(), "Start")?.Invoke(component, null));
                var update = Find(component.GetType(), "Update");
                component.update = update == null ? null : (Action)update.CreateDelegate(typeof(Action), component);
            }
            foreach (var component in components)
            {
                if (component.update != null && IsLive(component))
                {
                    Run(component.update);
                }
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                }
                else if (!coroutine.done && frame >= coroutine.resumeFrame && Time.exactTime >= coroutine.resumeTime - 1e-6)
                {
                    coroutine.done |= !Run(coroutine.Step);
                }
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            if (pendingScene.HasValue)
            {
                LoadScene(pendingScene.Value);
            }
        }

        /// <summary>As in the engine, an exception in a script is logged and the frame goes on.</summary>
        private static bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("error: " + (exception.InnerException ?? exception));
                return false;
            }
        }

        /// <summary>Stops the example from putting an object in the scene: it stays a prefab to clone.</summary>
        public static T Prefab<T>(T component) where T : Component
        {
            void Remove(GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.transform.children.ForEach(c => Remove(c.gameObject));
            }
            Remove(component.gameObject);
            return component;
        }
    }

    public static class Time
    {
        internal static double exactTime;
        /// <summary>
        /// deltaTime is always the fixed 0.02 step in this stub, unlike Unity, where it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, LeftControl, RightControl, F11,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        private static bool mouseDown;

        public static Vector3 mousePosition { get; set; }

        /// <summary>What the mouse moved this frame, read through the "Mouse X" and "Mouse Y" axes.</summary>
        public static Vector2 mouseMove { get; set; }

        /// <summary>The keys held from the next frame on; a key not held the frame before counts as pressed.</summary>
        public static void Hold(IEnumerable<KeyCode> keys) => held = new HashSet<KeyCode>(keys);

        public static void PressMouseButton() => mouseDown = true;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);

        /// <summary>
        /// Only button 0 can ever report a press in this stub, unlike Unity, where buttons 1 and 2
        /// report their own clicks.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>
        /// Horizontal and Vertical read only the WASD keys and jump straight to -1, 0 or 1 in this
        /// stub, unlike Unity, whose default axes also take the arrow keys and ease towards those
        /// values.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float Keys(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
            switch (axisName)
            {
                case "Horizontal": return Keys(KeyCode.D, KeyCode.A);
                case "Vertical": return Keys(KeyCode.W, KeyCode.S);
                case "Mouse X": return mouseMove.x;
                case "Mouse Y": return mouseMove.y;
                default: throw new ArgumentException("Input axis " + axisName + " is not set up");
            }
        }

        internal static void EndFrame()
        {
            previous = new HashSet<KeyCode>(held);
            mouseDown = false;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// The fullscreen argument is ignored and width and height change at once in this stub,
        /// unlike Unity, which applies the new resolution once the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting in this stub and the frames go on, unlike Unity, where a built
        /// player also closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The swap happens at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}
