// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): only the members that
// src/ calls, and Engine, the engine's part that makes them run: the scene's objects, frames with
// Start, Update and Invoke, and serialized fields. It draws nothing; Debug prints to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static void Destroy(Object obj) => obj.destroyed = true;

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keptOnLoad = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.behaviours.Where(behaviour => behaviour.Alive).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public readonly string name;
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            // As the serializer does, a serialized string that the scene leaves unset reads as "".
            foreach (var field in typeof(T).GetFields(Engine.Members))
                if (field.FieldType == typeof(string) && field.IsDefined(typeof(SerializeField)) && field.GetValue(component) == null)
                    field.SetValue(component, "");
            Engine.behaviours.Add(component);
            return component;
        }
    }

    public class MonoBehaviour : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        internal bool Alive => !destroyed && !gameObject.destroyed;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);

        /// <summary>For tests only: nothing in the program sets a key.</summary>
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;

        /// <summary>Scaled seconds since the run started.</summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Stamped(message));

        public static void LogError(object message) => Console.Error.WriteLine(Stamped(message));

        static string Stamped(object message) => string.Create(CultureInfo.InvariantCulture, $"[{Time.time:0.0}s] {message}");
    }

    /// <summary>The engine's part: the objects of the running scene, the frame loop, and the way
    /// the scene file sets serialized fields.</summary>
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new();

        /// <summary>Sets a serialized field of a behaviour by name, as the scene file does.</summary>
        public static void SetField(MonoBehaviour behaviour, string name, object value) =>
            behaviour.GetType().GetField(name, Members).SetValue(behaviour, value);

        /// <summary>Runs one frame: Start on each live behaviour that has not started, Update on
        /// each live behaviour, then each Invoke'd method whose time has come. Then the clock moves
        /// on by the frame's length times Time.timeScale.</summary>
        public static void Frame(float seconds)
        {
            foreach (var behaviour in behaviours.ToList())
                if (behaviour.Alive && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (var behaviour in behaviours.ToList())
                if (behaviour.Alive)
                    Call(behaviour, "Update");
            foreach (var invoke in invokes.Where(invoke => invoke.due <= Time.time).OrderBy(invoke => invoke.due).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target.Alive)
                    Call(invoke.target, invoke.method);
            }
            Time.time += seconds * Time.timeScale;
        }

        /// <summary>Starts a clean run: no objects, scene 0, time 0 at scale 1, no PlayerPrefs
        /// key, Unity Ads not initialized.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            SceneManager.active = default;
            PlayerPrefs.ints.Clear();
            Advertisement.isInitialized = false;
        }

        static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method, Members)?.Invoke(behaviour, null);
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
        internal static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys every GameObject not passed to DontDestroyOnLoad; scene files are not
        /// part of this stand-in, so the new scene adds nothing.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var gameObject in Engine.objects.Where(gameObject => !gameObject.keptOnLoad))
                Object.Destroy(gameObject);
            active = new Scene { buildIndex = sceneBuildIndex };
            var kept = Engine.objects.Where(gameObject => !gameObject.destroyed).Select(gameObject => gameObject.name);
            Debug.Log($"SceneManager: scene {sceneBuildIndex} loaded, kept: {string.Join(", ", kept)}");
        }
    }
}
