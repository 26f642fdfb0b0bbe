// Stand-in for Unity's Time, Debug, Application, Screen and QualitySettings (UnityEngine). Plain: fixed frames, printed logs, values held.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Host.FrameTime;
            deltaTime = Host.FrameTime * scale;
        }
        internal static void ResetClock() { scale = 1f; deltaTime = unscaledDeltaTime = 0f; frameCount = 0; }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Emit(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[log] " + text);
            Application.Fire(text, "", type);
        }
        public static void Log(object message) => Emit(message, LogType.Log);
        public static void LogWarning(object message) => Emit(message, LogType.Warning);
        public static void LogError(object message) => Emit(message, LogType.Error);
        /// Exceptions that Unity would catch and log (in messages, coroutines, events): "[exception] Type: message", stack on stderr.
        public static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message;
            Console.WriteLine("[exception] " + text);
            Console.Error.WriteLine(e);
            Application.Fire(text, e.StackTrace ?? "", LogType.Exception);
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, LinuxPlayer = 13 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static bool firing;

        /// PERSISTENT_DATA_PATH from the environment, else save/ under the working folder.
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                // Unity gives a per-platform user data folder instead.
                var p = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : env;
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Unity puts this folder under the application's data folder, not under persistentDataPath
        /// as this stub does.
        /// </summary>
        public static string streamingAssetsPath => Path.Combine(persistentDataPath, "StreamingAssets");
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// Ends the host loop after the current command.
        public static void Quit() => Host.RequestQuit();
        /// <summary>
        /// Unity opens the link in the system's browser; this stub only prints it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);

        internal static void Fire(string condition, string stack, LogType type)
        {
            if (logMessageReceived == null || firing) return;   // a handler that logs does not loop
            firing = true;
            try { logMessageReceived(condition, stack, type); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            finally { firing = false; }
        }
        internal static void ResetState() { logMessageReceived = null; }
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };
        public static int width { get; private set; }
        public static int height { get; private set; }
        /// <summary>
        /// These are fixed lists here; Unity reports the modes the display supports, and
        /// currentResolution gives the display's actual mode.
        /// </summary>
        public static Resolution[] resolutions => new[] { R(1280, 720), R(1600, 900), R(1920, 1080), R(2560, 1440) };
        public static Resolution currentResolution => R(1920, 1080);
        public static FullScreenMode fullScreenMode { get; set; }
        // As Unity, the last resolution and mode set are kept in PlayerPrefs for the next start.
        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            width = w; height = h; fullScreenMode = mode;
            PlayerPrefs.SetInt("Screenmanager Resolution Width", w); PlayerPrefs.SetInt("Screenmanager Resolution Height", h); PlayerPrefs.SetInt("Screenmanager Fullscreen mode", (int)mode);
        }
        static Screen() => ResetState();
        internal static void ResetState()
        {
            width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920); height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
            fullScreenMode = (FullScreenMode)PlayerPrefs.GetInt("Screenmanager Fullscreen mode", (int)FullScreenMode.FullScreenWindow);
        }
    }

    public static class QualitySettings
    {
        static int level = 2;
        /// <summary>
        /// These names are fixed here; Unity takes the levels, and the vSyncCount default, from the
        /// project's quality settings.
        /// </summary>
        public static string[] names => new[] { "Low", "Medium", "High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
        public static int vSyncCount { get; set; } = 1;
        internal static void ResetState() { level = 2; vSyncCount = 1; }
    }
}
