// Stand-in for Unity's player loop, and the host hooks that take the engine's part: frames,
// scene loaders, prefabs, input and the requests made to the Android activity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        private static readonly Dictionary<string, Action> loaders = new Dictionary<string, Action>();
        internal static string nextScene;
        internal static int frames;

        public static readonly List<string> Requests = new List<string>();

        public static void Register(string sceneName, Action build) => loaders[sceneName] = build;

        // Takes the object and its children out of the scene: no frames, not found.
        public static void Prefab(GameObject prefab)
        {
            scene.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        public static void SetInput(bool mouseDown, params Touch[] touches)
        {
            Input.mouse = mouseDown;
            Input.touches = touches;
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> added = behaviours.Where(b => !b.started).ToList();
            added.ForEach(b => b.started = true);
            // Unity calls Awake as soon as a component is added to an active object and holds it
            // back for inactive ones. Here, Awake and Start both wait for the next Frame and run
            // for every new behaviour, active or not.
            added.ForEach(b => Call(b, "Awake", null));
            added.ForEach(b => Call(b, "Start", null));
            behaviours.Where(b => b.started && b.gameObject.live).ToList().ForEach(b => Call(b, "Update", null));
            foreach (var waiting in routines.ToList())
            {
                if (!waiting.owner.gameObject.live)
                {
                    routines.Remove(waiting);
                }
                else if (Time.time >= waiting.at)
                {
                    routines.Remove(waiting);
                    Resume(waiting.owner, waiting.routine);
                }
            }
            Input.mouseBefore = Input.mouse;
            Input.touches = new Touch[0];
            frames++;
            if (nextScene != null)
            {
                scene.Clear();
                behaviours.Clear();
                routines.Clear();
                string name = nextScene;
                nextScene = null;
                loaders[name]();
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value)
        {
            Type[] types = value == null ? Type.EmptyTypes : new[] { value.GetType() };
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static bool mouse;
        internal static bool mouseBefore;

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// The button argument is ignored here, unlike Unity, which reports only the given mouse
        /// button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouse && !mouseBefore;
        public static bool GetMouseButtonUp(int button) => !mouse && mouseBefore;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        /// <summary>
        /// Values live only in memory here, unlike Unity, whose PlayerPrefs are saved across runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName)
        {
            Debug.Log("Android activity: " + methodName);
            Host.Requests.Add(methodName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>
        /// The class and field names are ignored here, while Unity looks the static field up
        /// through JNI.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
