// Stand-in of UnityEngine's static services (Debug, Application, SystemInfo, Screen, Resources, JsonUtility,
// PlayerPrefs) and their enums. Unity cannot run here; each does its work on the real machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum OperatingSystemFamily
    {
        Other,
        MacOSX,
        Windows,
        Linux
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable()
                ? NetworkReachability.ReachableViaLocalAreaNetwork
                : NetworkReachability.NotReachable;

        public static void Quit()
        {
            Player.Quit();
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem =>
            RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : "");

        public static OperatingSystemFamily operatingSystemFamily =>
            OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows
            : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX
            : OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux
            : OperatingSystemFamily.Other;
    }

    public static class Screen
    {
        // A console has no window to resize.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public static class JsonUtility
    {
        // Unity fills public fields, case-sensitively, and leaves missing ones at their defaults.
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }

    /// <summary>
    /// Loads from the Resources folder that the build copies beside the program: a TextAsset from a text file,
    /// a ScriptableObject from a JSON file of its fields.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(file);
            string found = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").OrderBy(f => f).FirstOrDefault()
                : null;
            if (found == null) return null;

            string text = File.ReadAllText(found);
            return typeof(T) == typeof(TextAsset)
                ? new TextAsset(text) as T
                : (T) JsonSerializer.Deserialize(text, typeof(T), JsonUtility.Options);
        }
    }

    /// <summary>
    /// Kept in a JSON file under the user's config folder, so that the next start sees what this one saved.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Launcher", "prefs.json");

        public static string GetString(string key)
        {
            return Read().TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
    }
}
