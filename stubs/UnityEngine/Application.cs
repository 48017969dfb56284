// Stand-in for the Unity engine's Application, Debug and PlayerPrefs. PlayerPrefs live in a plain
// text file named by the PLAYER_PREFS environment variable (PlayerPrefs.txt in the working folder
// if unset), written on each change.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; }

        public static void OpenURL(string url) { Player.Print("open: " + url); }

        public static void Quit()
        {
            Player.Print("quit");
            Player.HasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Print("log: " + message); }
        public static void LogError(object message) { Player.Print("error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var cut = line.LastIndexOf('=');
                        if (cut > 0) values[line.Substring(0, cut)] = int.Parse(line.Substring(cut + 1));
                    }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Unity keeps PlayerPrefs changes in memory until PlayerPrefs.Save or a normal quit;
            // this stub rewrites the whole file on every SetInt.
            Values[key] = value;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
