// Stand-in for UnityEngine.Application and Debug (Unity engine): folders from the host, an English Android device, logs to the console.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Bulgarian = 4,
        Catalan = 5,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Icelandic = 19,
        Italian = 21,
        Japanese = 22,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Turkish = 37
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static SystemLanguage s_Language = SystemLanguage.English;
        private static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        private static readonly List<string> s_OpenedURLs = new List<string>();

        // Host-facing: the device language (English unless the host sets another).
        public static void SetSystemLanguage(SystemLanguage language)
        {
            s_Language = language;
        }

        // Host-facing: true once the game called Quit(); the host ends the run.
        public static bool QuitRequested { get; private set; }

        // Host-facing: every address the game asked to open.
        public static IList<string> OpenedURLs
        {
            get { return s_OpenedURLs; }
        }

        internal static void Reset()
        {
            QuitRequested = false;
            s_OpenedURLs.Clear();
            s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static string persistentDataPath
        {
            get
            {
                // The folder comes from an environment variable, or else a .persistent folder
                // under the working directory, and is created if absent; Unity gives a fixed
                // folder per platform and application.
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), ".persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = AppContext.BaseDirectory;
                }
                return path.TrimEnd('/', '\\');
            }
        }

        public static SystemLanguage systemLanguage
        {
            get { return s_Language; }
        }

        public static string version
        {
            // A fixed value here, whereas Unity returns the version set in the player settings.
            get { return "1.0"; }
        }

        // An unsigned build: the licence check is available and never passes.
        public static bool genuine
        {
            get { return false; }
        }

        public static bool genuineCheckAvailable
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get { return s_Reachability; }
        }

        public static void Quit()
        {
            // Only a flag is set and the process keeps running, unlike Unity, whose players close
            // the application.
            QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // The address is only recorded and printed; Unity hands it to the system to open.
            s_OpenedURLs.Add(url);
            Console.WriteLine("[OpenURL] " + url);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(name);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log, "");
        }

        /// <summary>
        /// The context object is ignored here; in Unity it links the message to that object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(message, LogType.Log, "");
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning, "");
        }

        public static void LogWarning(object message, Object context)
        {
            Write(message, LogType.Warning, "");
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error, "");
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().FullName + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        /// <summary>
        /// An empty body here, whereas Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        private static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            Console.WriteLine(prefix + text + (type == LogType.Exception && stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
