// Stand-in for the Unity engine: the frame loop, time, input, cursor, application and scenes,
// written from what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's and the tests' hold on the engine: the running scene and its frames.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double now;
        static List<(double due, Object owner, Action act)> timers = new List<(double, Object, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Later(float seconds, Object owner, Action act)
        {
            timers.Add((now + seconds, owner, act));
        }

        internal static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public static void Frame(float seconds)
        {
            if (SceneManagement.SceneManager.pending != null)
            {
                Load();
            }
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            // Start comes before a behaviour's first physics step, trigger or Update.
            Each(b =>
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            });
            Each(b => Call(b, "FixedUpdate"));
            Triggers();
            Each(b => Call(b, "Update"));
            // Invokes, coroutines and destroys that fell due; what they start waits a frame.
            var due = timers.FindAll(t => t.due <= now);
            timers.RemoveAll(t => t.due <= now);
            foreach (var t in due.OrderBy(t => t.due))
            {
                if (t.owner)
                {
                    t.act();
                }
            }
            Input.keysDown.Clear();
        }

        // On each enabled behaviour of the running scene's active objects.
        static void Each(Action<Behaviour> act)
        {
            foreach (GameObject o in objects.ToList())
            {
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                {
                    if (b.enabled && o.activeInHierarchy)
                    {
                        act(b);
                    }
                }
            }
        }

        // The whole running scene gives way to the one that the host builds under that name.
        static void Load()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            timers.Clear();
            touching.Clear();
            SceneManagement.SceneManager.activeScene = SceneManagement.SceneManager.pending;
            SceneManagement.SceneManager.pending = null;
            SceneManagement.SceneManager.scenes[SceneManagement.SceneManager.activeScene]();
        }

        internal static IEnumerable<BoxCollider> Colliders()
        {
            return Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled);
        }

        // OnTriggerEnter, once, when a trigger first overlaps another collider, on both objects.
        static void Triggers()
        {
            var cols = Colliders().ToList();
            var overlapping = new HashSet<(Collider, Collider)>();
            foreach (BoxCollider a in cols.Where(c => c.isTrigger))
            {
                foreach (BoxCollider b in cols.Where(c => c != a && a.Overlaps(c)))
                {
                    overlapping.Add((a, b));
                    if (!touching.Contains((a, b)) && !overlapping.Contains((b, a)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
            touching = overlapping;
        }

        static void Enter(Collider collider, Collider other)
        {
            collider.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Call(m, "OnTriggerEnter", other));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float time => (float)Engine.now;

        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        R,
        Escape
    }

    // The host holds buttons and presses keys; a key counts in the next frame only.
    public static class Input
    {
        public static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetButton(string buttonName)
        {
            return buttonsHeld.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        // The host ends the program once this is set.
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Each scene's builder, registered by the host under the scene's name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;
        internal static string pending;

        // The scene replaces the running one from the next frame on; static fields stay.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }
    }
}
