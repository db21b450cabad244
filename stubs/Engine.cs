// Stand-in for the engine: the frame loop, scenes, time, input, logging and saved settings. The
// Engine class is the part a start calls to play the scenes; the rest is what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static readonly List<(string name, Action make)> scenes = new List<(string, Action)>();
        internal static bool loading;
        internal static int frame;
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double time;
        }

        // Registers a scene by name, in build order; make builds its objects.
        public static void AddScene(string name, Action make) => scenes.Add((name, make));

        // A fresh run: the old world goes, time and input start over, then the named scene loads.
        public static void Begin(string scene)
        {
            foreach (GameObject o in objects.ToList())
            {
                DestroyNow(o);
            }
            routines.Clear();
            doomed.Clear();
            loads.Clear();
            Physics.contacts.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.next.Clear();
            PlayerPrefs.values.Clear();
            Time.timeScale = 1f;
            Time.now = 0;
            frame = 0;
            AudioListener.volume = 1f;
            Load(scenes.FindIndex(s => s.name == scene));
        }

        public static void Hold(KeyCode key)
        {
            Input.held.Add(key);
            Input.next.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        // Sets a field as the engine's loader does, private [SerializeField] ones too.
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

        // One frame: Start, physics messages, Update, due coroutines, destroys, then a due scene load.
        public static void Step()
        {
            frame++;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour m in Live().Where(m => !m.started).ToList())
            {
                m.started = true;
                m.Call("Start");
            }
            Physics.Step();
            foreach (MonoBehaviour m in Live().ToList())
            {
                if (Runs(m))
                {
                    m.Call("Update");
                }
            }
            foreach (Animator a in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animator>()))
            {
                a.normalizedTime += Time.deltaTime;
            }
            foreach (Routine r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (frame >= r.frame && Time.now >= r.time - 1e-6 && !Advance(r))
                {
                    routines.Remove(r);
                }
            }
            foreach (GameObject o in doomed.Select(d => d as GameObject ?? (d as Component)?.gameObject).ToList())
            {
                DestroyNow(o);
            }
            doomed.Clear();
            AsyncOperation due = loads.FirstOrDefault(l => l.allowSceneActivation);
            if (due != null)
            {
                loads.Remove(due);
                Load(due.index);
                due.isDone = true;
            }
        }

        // What a player would see: the active scene, the live camera, then each active object.
        public static string Screen()
        {
            var cams = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Cinemachine.CinemachineVirtualCamera>()).ToList();
            var live = cams.Count == 0 ? null : cams.Aggregate((a, b) => b.Priority >= a.Priority ? b : a);
            var sb = new StringBuilder();
            sb.AppendLine("== " + SceneManager.GetActiveScene().name + " | camera " + (live?.name ?? "none")
                + " | volume " + AudioListener.volume + " | timeScale " + Time.timeScale);
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy))
            {
                Transform t = o.transform;
                sb.Append(o.name + " " + t.position);
                if (t.rotation.w < 0.99999f && t.rotation.w > -0.99999f)
                {
                    sb.Append(" facing " + t.forward);
                }
                if (t.localScale.x != 1f)
                {
                    sb.Append(" scale " + t.localScale.x.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                }
                foreach (string part in o.components.Select(c => c.Show()).Where(p => p != null))
                {
                    sb.Append(" | " + part);
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private static IEnumerable<MonoBehaviour> Live() => behaviours.Where(Runs);

        private static bool Runs(MonoBehaviour m) => m != null && m.enabled && m.gameObject.activeInHierarchy;

        internal static MethodInfo FindMethod(Type type, string name, int count)
        {
            if (!methods.TryGetValue((type, name, count), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
                }
                methods[(type, name, count)] = found;
            }
            return found;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Advance(r))
            {
                routines.Add(r);
            }
        }

        internal static void StopRoutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        // Runs a coroutine to its next yield; false once it has ended.
        private static bool Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + r.owner.GetType().Name + " coroutine)");
                return false;
            }
            r.frame = frame + 1;
            r.time = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            return true;
        }

        // Awake for each script of an active object that has not had it.
        internal static void Awaken(GameObject root)
        {
            foreach (GameObject o in root.SelfAndDescendants().Where(o => o.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
                {
                    m.awoken = true;
                    m.Call("Awake");
                }
            }
        }

        private static void DestroyNow(GameObject root)
        {
            foreach (GameObject o in root.SelfAndDescendants().ToList())
            {
                if (o.destroyed)
                {
                    continue;
                }
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour m && m.awoken)
                    {
                        m.Call("OnDestroy");
                    }
                    c.destroyed = true;
                    behaviours.Remove(c as MonoBehaviour);
                }
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        internal static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => !o.kept && (o.transform.parent == null)).ToList())
            {
                DestroyNow(o);
            }
            routines.RemoveAll(r => r.owner == null);
            Physics.contacts.Clear();
            SceneManager.active = new Scene { name = scenes[index].name, buildIndex = index };
            int first = objects.Count;
            loading = true;
            scenes[index].make();
            loading = false;
            foreach (GameObject o in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
            {
                Awaken(o);
            }
            SceneManager.RaiseLoaded();
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale = 1f;
        /// <summary>
        /// Each frame lasts a fixed 1/60 second scaled by timeScale, so at timeScale 0.5 deltaTime
        /// is 1/120; Unity measures the real length of the frame instead.
        /// </summary>
        public static float deltaTime => timeScale / 60f;
        public static float time => (float)now;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these twelve keys exist, numbered from zero in this order; Unity's KeyCode has far
        /// more members and other numeric values.
        /// </summary>
        W, A, S, D, Space, E, Q, R, Escape, LeftShift, LeftArrow, RightArrow
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> next = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only "Jump" is mapped, to Space, and any other name gives false here; Unity reads its
        /// buttons from the Input Manager and throws for a name that is not set up.
        /// </summary>
        public static bool GetButtonDown(string button) => button == "Jump" && GetKeyDown(KeyCode.Space);

        /// <summary>
        /// Axes jump straight to -1, 0 or 1 with no smoothing, and an unknown axis gives 0; Unity
        /// ramps keyboard axes by gravity and sensitivity and throws for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axis) => axis switch
        {
            "Horizontal" => Pair(KeyCode.D, KeyCode.A),
            "Vertical" => Pair(KeyCode.W, KeyCode.S),
            "HorizontalRotation" => Pair(KeyCode.RightArrow, KeyCode.LeftArrow),
            _ => 0f,
        };

        private static float Pair(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1f : 0f) - (GetKey(minus) ? 1f : 0f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Engine.Begin empties them, unlike Unity, which keeps
        /// PlayerPrefs on disk between runs.
        /// </summary>
        internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out float v) ? v : 0f;
    }

    public class AsyncOperation
    {
        internal int index;
        public bool allowSceneActivation = true;
        public bool isDone;

        // Loading stops at 0.9 while activation waits.
        public float progress => isDone ? 1f : 0.9f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static void LoadScene(int sceneBuildIndex) => Engine.loads.Add(new AsyncOperation { index = sceneBuildIndex });

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { index = Engine.scenes.FindIndex(s => s.name == sceneName) };
            if (op.index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return op;
            }
            Engine.loads.Add(op);
            return op;
        }

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);
    }
}
