// Stand-in for the Unity player's frame loop, Time, Application, Screen and Debug. A frame is a
// fixed step of 1/60 s: scene loads and unloads requested last frame finish, Start runs, then
// Update, coroutines, LateUpdate, end-of-frame coroutines and the queued Destroy calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

        /// <summary>Exceptions the game threw and the stand-in logged, as Unity's console would show them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Calls the assembly's [RuntimeInitializeOnLoadMethod] methods, BeforeSceneLoad first, as the player does at start.</summary>
        public static void RunInitializers(Assembly assembly)
        {
            var methods = assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => (method: m, attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(x => x.attribute != null)
                .OrderBy(x => x.attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1)
                .ToList();
            foreach (var (method, _) in methods)
            {
                method.Invoke(null, null);
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            SceneManagement.SceneManager.FinishPending();
            foreach (var behaviour in Lifecycle.behaviours.ToArray())
            {
                if (behaviour.started || !behaviour.isActiveAndEnabled || behaviour.isDestroyed) continue;
                behaviour.started = true;
                if (Lifecycle.Call(behaviour, "Start") is System.Collections.IEnumerator routine && behaviour is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            Call("Update");
            Coroutines.Step(false);
            Call("LateUpdate");
            Coroutines.Step(true);
            foreach (var entry in destroyQueue.Where(e => e.Value <= Time.time).ToArray())
            {
                destroyQueue.Remove(entry);
                if (entry.Key) Lifecycle.DestroyNow(entry.Key);
            }
        }

        /// <summary>Runs frames until the condition holds, Application.Quit is called, or the frame limit is reached; true when the condition held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition != null && condition()) return true;
                if (Application.quitRequested) return false;
                Step();
            }
            return condition != null && condition();
        }

        private static void Call(string method)
        {
            foreach (var behaviour in Lifecycle.behaviours.ToArray())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.isDestroyed)
                {
                    Lifecycle.Call(behaviour, method);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        /// <summary>Destroys every object and scene and sets time back to zero, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var root in SceneManagement.SceneManager.AllRoots().ToArray()) Lifecycle.DestroyNow(root);
            SceneManagement.SceneManager.Reset();
            Lifecycle.Reset();
            Coroutines.Reset();
            destroyQueue.Clear();
            Exceptions.Clear();
            Time.Reset();
            Random.Reset();
            Input.Reset();
            Application.quitRequested = false;
            Resources.Reset();
        }
    }

    public static class Time
    {
        public const float FixedStep = 1f / 60f;

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Fixed at one 1/60 s step scaled by timeScale; Unity's deltaTime is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime { get { return FixedStep * timeScale; } }

        public static float unscaledDeltaTime { get { return FixedStep; } }

        public static float time { get; private set; }

        /// <summary>
        /// Internal here, and counted in fixed unscaled steps from the second frame on; Unity's is
        /// public and follows the wall clock.
        /// </summary>
        internal static float realtimeSinceStartup { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            if (frameCount > 1)
            {
                time += deltaTime;
                realtimeSinceStartup += unscaledDeltaTime;
            }
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0f;
            realtimeSinceStartup = 0f;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        internal static bool quitRequested;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder named by GAME_PERSISTENT_DATA_PATH, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            // Unity builds this path from the company and product names; here it comes from the
            // environment or a fixed folder, and the folder is created on each read.
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(Resources.RootPath, "StreamingAssets"); } }

        /// <summary>The language of the machine's UI culture, as the player reads it from the system.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = System.Globalization.CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "zh":
                        return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK")
                            ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    // Every other language gives English here, where Unity reports the language
                    // itself or Unknown.
                    default: return SystemLanguage.English;
                }
            }
        }

        public static bool IsQuitRequested { get { return quitRequested; } }

        /// <summary>
        /// Only sets the flag RunUntil checks before each frame; OnApplicationQuit is not sent,
        /// unlike Unity's player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static bool fullScreen { get; set; }

        /// <summary>
        /// Applied at once here; Unity applies the new resolution when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }

        void Log(object message);

        void LogError(string tag, object message);
    }

    public static class Debug
    {
        private sealed class ConsoleLogger : ILogger
        {
            public bool logEnabled { get; set; } = true;

            public void Log(object message)
            {
                if (this.logEnabled) Console.WriteLine(message);
            }

            public void LogError(string tag, object message)
            {
                if (this.logEnabled) Console.WriteLine("Error: " + tag + ": " + message);
            }
        }

        public static ILogger unityLogger { get; } = new ConsoleLogger();

        public static void Log(object message) { unityLogger.Log(message); }

        public static void LogError(object message) { unityLogger.Log("Error: " + message); }

        /// <summary>
        /// Unlike Unity, this ignores unityLogger.logEnabled and prints every exception.
        /// </summary>
        public static void LogException(Exception exception)
        {
            FrameLoop.Exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }
}
