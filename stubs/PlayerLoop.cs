/*
 * Stand-in for Unity's player loop and its static services (Time, Screen, Input, Application,
 * Debug, Physics2D, SceneManager); Unity does not run here. The program that plays Unity's part
 * calls PlayerLoop.RunFrame once a frame, sets the screen and input, and registers a builder for
 * each scene, which SceneManager.LoadScene calls at the end of the frame after destroying every
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Where the stand-in writes the sounds played and the errors a frame meets.
        /// </summary>
        public static TextWriter Output = Console.Out;

        internal static List<Object> destroyQueue = new List<Object>();

        /// <summary>
        /// Start once before a component's first update, then FixedUpdate, Update, LateUpdate and
        /// OnGUI on enabled components of active objects, then pending destroys and scene loads.
        /// </summary>
        public static void RunFrame()
        {
            Time.deltaTime = 1f / 60f;
            Time.time += Time.deltaTime;
            GUI.labels.Clear();

            List<MonoBehaviour> pending;
            while ((pending = Live().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }

            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" })
            {
                foreach (MonoBehaviour b in Live())
                    if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, message);
            }

            foreach (Object o in destroyQueue)
            {
                if (o is GameObject g) g.DestroyNow();
                else if (o is Component c && c.gameObject.components.Remove(c)) c.destroyed = true;
            }
            destroyQueue.Clear();
            Input.keys.Clear();
            SceneManagement.SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Live()
        {
            return GameObject.all.ToList()
                .Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled)
                .ToList();
        }

        /// <summary>
        /// Calls the component's method of that name, private ones too, when it has one. As in
        /// Unity, an exception is reported and the frame goes on.
        /// </summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m == null) return;
            try
            {
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Output.WriteLine("error: " + e.GetType().Name + " in " + c.GetType().Name + "." + message + ": " + e.Message);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum KeyCode
    {
        A, B, C,
    }

    public static class Input
    {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// No touch screen here.
        /// </summary>
        public static int touchCount
        {
            get { return 0; }
        }

        public static bool anyKey
        {
            get { return keys.Count > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>
        /// The key goes down for the next frame and is up again after it.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Physics2D
    {
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        /// <summary>
        /// The scene loaded last.
        /// </summary>
        public static string current { get; private set; }

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        public static void LoadScene(string name)
        {
            pending = name;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            foreach (GameObject g in GameObject.all.ToList())
                if (g.transform.parent == null) g.DestroyNow();
            current = pending;
            pending = null;
            builders[current]();
        }
    }
}
