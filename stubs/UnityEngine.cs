// Stand-in for the Unity engine, which can't be had here: only the members the scripts call, plus
// FrameLoop, which does the engine's part (Start, then coroutines) for a host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component leaves its object; null does nothing.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Runs the new component's Awake at once; its Start waits for FrameLoop.Run.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            FrameLoop.unstarted.Add(component);
            FrameLoop.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Runs the named coroutine method of this behaviour to its first yield at once.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            FrameLoop.Step(new FrameLoop.Coroutine { owner = this, name = methodName, routine = (IEnumerator)FrameLoop.Call(this, methodName) });
        }

        /// <summary>
        /// Ends this behaviour's coroutines of that name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            FrameLoop.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Not Unity's: the host calls Run to start each component added so far, then to resume
    /// coroutines as their waits end, in real time, until none is left.
    /// </summary>
    public static class FrameLoop
    {
        internal class Coroutine
        {
            internal MonoBehaviour owner;
            internal string name;
            internal IEnumerator routine;
            internal DateTime due;
        }

        internal static readonly List<Component> unstarted = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void Run()
        {
            while (unstarted.Count > 0)
            {
                var component = unstarted[0];
                unstarted.RemoveAt(0);
                Call(component, "Start");
            }
            while (coroutines.Count > 0)
            {
                var next = coroutines.MinBy(c => c.due);
                var wait = next.due - DateTime.Now;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                coroutines.Remove(next);
                Step(next);
            }
        }

        internal static void Step(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                var wait = coroutine.routine.Current as WaitForSeconds;
                coroutine.due = DateTime.Now.AddSeconds(wait == null ? 0 : wait.seconds);
                coroutines.Add(coroutine);
            }
        }

        internal static object Call(object target, string methodName)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method == null ? null : method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// Kept in memory for the run; a missing key gives "".
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The environment variable PERSISTENT_DATA_PATH, else the working directory.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory(); }
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }
}
