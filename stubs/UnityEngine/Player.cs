// Stand-in for Unity's input, time, scenes and player loop (not the engine): what src/ calls, and the
// host's part that the start and the tests drive.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode { Escape, W, A, S, D, LeftShift, Space }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// True only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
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
        public static void Quit()
        {
            Player.running = false;
        }
    }

    /// <summary>
    /// The host's frame loop: Start once for each behaviour new on an active object, FixedUpdate once
    /// per 0.02 s of scaled time, then Update. An exception in a behaviour is printed and the frame
    /// goes on, as in Unity.
    /// </summary>
    public static class Player
    {
        const float fixedStep = 0.02f;
        static float fixedTime;
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        public static bool running = true;

        /// <summary>
        /// One frame of 0.02 s.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = fixedStep * Time.timeScale;
            Run("Start");
            for (fixedTime += Time.deltaTime; fixedTime >= fixedStep; fixedTime -= fixedStep)
            {
                Run("FixedUpdate");
            }
            Run("Update");
            Input.EndFrame();
        }

        static void Run(string method)
        {
            MonoBehaviour[] behaviours = SceneManager.objects.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.destroyed || (method == "Start" ? !started.Add(behaviour) : !started.Contains(behaviour)))
                {
                    continue;
                }
                try
                {
                    behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(behaviour, null);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static Scene active;

        /// <summary>
        /// Host part: the code that builds a scene, as Unity would from its scene file.
        /// </summary>
        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Ends every object of the current scene and builds the one registered for the index;
        /// statics stay.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Action build = builders[sceneBuildIndex];
            objects.ToList().ForEach(Object.Destroy);
            active.buildIndex = sceneBuildIndex;
            build();
        }
    }
}

namespace UnityEngine.UI
{
    public class InputField : Component
    {
        public string text = "";
    }
}
