// A plain stand-in for the Unity engine: its frame loop, scenes, input and the rest of what the
// scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The engine's loop: the host runs it one frame at a time.
    public static class Engine
    {
        public static bool running = true;
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        // A loading scene replaces the old one at the start of a frame, and starts in that frame.
        public static void Frame()
        {
            SceneManager.loading?.Advance();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            // A coroutine ends with its object's scene.
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.gameObject.scene != SceneManager.GetActiveScene() || !Step(coroutine.routine))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Input.Clear();
        }

        // As the engine does, an exception is logged and the frame goes on.
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException invocation)
                {
                    e = invocation.InnerException;
                }
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static bool Step(IEnumerator routine)
        {
            bool more = false;
            Run(() => more = routine.MoveNext());
            return more;
        }

        internal static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                Run(() => info.Invoke(behaviour, null));
            }
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return SceneManager.GetActiveScene().objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }
    }

    public enum KeyCode
    {
        Escape
    }

    // The host sets this state for one frame.
    public static class Input
    {
        public static readonly bool[] mouseButtons = new bool[3], mouseButtonsDown = new bool[3];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown[button];
        /// <summary>
        /// An axis that was never set reads 0 here, whereas Unity throws an ArgumentException for
        /// an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Clear()
        {
            Array.Clear(mouseButtons);
            Array.Clear(mouseButtonsDown);
            axes.Clear();
            keysDown.Clear();
        }
    }

    public static class Application
    {
        // The folder "save" under the working directory.
        public static string persistentDataPath => Directory.CreateDirectory("save").FullName;

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Engine.Behaviours())
            {
                Engine.Call(behaviour, "OnApplicationQuit");
            }
            Engine.running = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        // Reads Resources/NAME.csv beside the build.
        public static T Load<T>(string path) where T : Object
        {
            // Whatever T is, this stub returns a TextAsset read from Resources/<path>.csv and
            // throws when the file is missing, whereas Unity's Resources.Load finds assets of any
            // type by a path without extension and returns null when none is found.
            return (T)(Object)new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv")));
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class AsyncOperation
    {
        readonly int sceneIndex;

        internal AsyncOperation(int sceneIndex)
        {
            this.sceneIndex = sceneIndex;
        }

        public float progress { get; private set; }
        public bool isDone { get; private set; }

        // Progress climbs to 0.9 over three frames; on the next the new scene replaces the old one.
        internal void Advance()
        {
            if (progress < 0.9f)
            {
                progress = Math.Min(progress + 0.3f, 0.9f);
                return;
            }
            SceneManager.loading = null;
            SceneManager.LoadScene(sceneIndex);
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public int buildIndex { get; internal set; }
        internal readonly List<GameObject> objects = new List<GameObject>();
    }

    public static class SceneManager
    {
        // One builder a build index; the host registers them.
        public static readonly List<Action> sceneBuilders = new List<Action>();
        internal static AsyncOperation loading;
        static Scene active = new Scene();

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The builder runs at once here, whereas Unity's LoadScene finishes loading the scene in
        /// the next frame.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            active = new Scene { buildIndex = buildIndex };
            sceneBuilders[buildIndex]();
        }

        public static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= sceneBuilders.Count)
            {
                Debug.Log("Scene with build index " + buildIndex + " couldn't be loaded.");
                return null;
            }
            return loading = new AsyncOperation(buildIndex);
        }
    }
}
