// Stands in for the game engine: the frame loop, coroutines, scenes, time, input and logs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class Routine { internal MonoBehaviour owner; internal IEnumerator body; internal int frame; internal double due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static (string path, Action build)[] scenes = new (string, Action)[0];
        internal static int frame, sceneIndex = -1, pendingScene = -1;
        internal static bool building, quit;
        internal static Action<string> log = Console.WriteLine;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset((string, Action)[] registered)
        {
            scenes = registered;
            objects.Clear(); routines.Clear(); destroyQueue.Clear();
            frame = 0; sceneIndex = pendingScene = -1; quit = false;
            Input.held.Clear(); Input.down.Clear();
            Physics2D.Reset();
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
                methods[(type, message)] = m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { log("error: " + type.Name + "." + message + ": " + e.InnerException); }
        }

        internal static void Collect(GameObject go, List<Behaviour> into)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is Behaviour b) into.Add(b);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }

        internal static void Awaken(Behaviour b)
        {
            if (b.awakened) return;
            b.awakened = true;
            Send(b, "Awake");
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.enabled || b.destroyed) return;
            b.joinFrame = frame + 1;
            Send(b, "OnEnable");
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.joinFrame <= frame && b.gameObject.activeInHierarchy;

        static void Phase(string message)
        {
            var live = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(Live).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (!Live(b)) continue;
                if (message != "Start") Send(b, message);
                else if (!b.started) { b.started = true; Send(b, message); }
            }
        }

        internal static void Resume(Routine r)
        {
            if (!r.body.MoveNext() || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); return; }
            r.frame = frame;
            r.due = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            if (!routines.Contains(r)) routines.Add(r);
        }

        internal static void Frame(ICollection<KeyCode> keys, bool freshPress)
        {
            frame++;
            Input.down = new HashSet<KeyCode>(keys.Where(k => freshPress || !Input.held.Contains(k)));
            Input.held = new HashSet<KeyCode>(keys);
            Phase("Start");
            // FixedUpdate runs exactly once per frame here, before physics and Update, while Unity
            // runs it zero or more times per frame to keep a fixed timestep.
            Phase("FixedUpdate");
            Physics2D.Step();
            Phase("Update");
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && Time.now + 1e-6 >= r.due) Resume(r);
            Phase("LateUpdate");
            EndFrame();
        }

        internal static void EndFrame()
        {
            foreach (Object o in destroyQueue)
            {
                o.destroyed = true;
                if (o is Component c) c.gameObject.components.Remove(c);
            }
            destroyQueue.Clear();
            if (pendingScene >= 0) Load(pendingScene);
        }

        internal static void Load(int index)
        {
            pendingScene = -1;
            foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
            objects.Clear(); routines.Clear();
            Physics2D.Reset();
            sceneIndex = index;
            log("scene: " + scenes[index].path);
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            var all = new List<Behaviour>();
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Collect(o, all);
            foreach (Behaviour b in all) Awaken(b);
            foreach (Behaviour b in all) Enable(b);
        }
    }

    public static class Time
    {
        internal static double now => Engine.frame * 0.02;
        /// <summary>
        /// Always 0.02 here, each frame counting as 0.02 seconds, unlike Unity, where deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)now;
    }

    public enum KeyCode { A, D, E, F, K, M, W, Space, Tab, LeftShift, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha3 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            // Only Horizontal is read, from A, D and the arrow keys; any other axis gives 0 in
            // this stub, while Unity also reads Vertical and other axes set in its input settings.
            if (axisName != "Horizontal") return 0f;
            return (held.Contains(KeyCode.D) || held.Contains(KeyCode.RightArrow) ? 1f : 0f)
                 - (held.Contains(KeyCode.A) || held.Contains(KeyCode.LeftArrow) ? 1f : 0f);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.log("log: " + message);
        /// <summary>
        /// Draws nothing in this stub; Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.sceneIndex].path.Split('/').Last(), buildIndex = Engine.sceneIndex };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.scenes.Length) Engine.pendingScene = sceneBuildIndex;
            else Engine.log("error: no scene at build index " + sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            int i = Array.FindIndex(Engine.scenes, s => s.path == sceneName || s.path.Split('/').Last() == sceneName);
            if (i >= 0) Engine.pendingScene = i;
            else Engine.log("error: no scene named " + sceneName);
        }
    }
}
