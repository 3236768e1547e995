// Stand-in for the Unity engine's static services: Application, Screen, Time, Input, Debug, Resources.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

    public enum KeyCode { None, Escape }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Unity reports the platform the player runs on, but this stub always gives LinuxPlayer,
        /// so Android and iPhone branches never run.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get { return EngineLoop.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return EngineLoop.StreamingAssetsPath; } }
        public static string loadedLevelName { get { return EngineLoop.LoadedLevelName; } }

        // The scene loads at the end of the frame, through the host's builder.
        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }

        public static void OpenURL(string url)
        {
            // Unity opens the address in a browser, but this stub only records it and logs it.
            EngineLoop.OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void Quit() { EngineLoop.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity gives the real window size, but this stub always gives 1280 by 720.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineLoop.s_KeysNow.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineLoop.LogSink("[log] " + message); }
        public static void LogWarning(object message) { EngineLoop.LogSink("[warning] " + message); }
        public static void LogError(object message) { EngineLoop.LogSink("[error] " + message); }
    }

    public static class Resources
    {
        // Finds path.<any extension> under the Resources folder and types it by extension.
        public static Object Load(string path)
        {
            string dir = Path.Combine(EngineLoop.ResourcesPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : Asset.FromBytes(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file));
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
