// Stand-in for Unity's Resources, assets and saved preferences: Resources.Load gives the text
// files shipped in Resources/ beside the program, blank audio clips, and blank placeholder
// prefabs that the host fills (Engine.prefabs). PlayerPrefs is kept in a plain file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string leaf = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                // Only a .txt file under Resources/ is found here, while Unity loads a TextAsset
                // from other text and binary extensions as well, such as .bytes.
                return File.Exists(file) ? (T)(Object)new TextAsset { name = leaf, text = File.ReadAllText(file) } : null;
            }
            if (typeof(T) == typeof(AudioClip))
                return (T)(Object)new AudioClip { name = path };
            // Any other type gets a new, empty GameObject for any path, so a missing asset never
            // gives null here, unlike Unity, which returns null when nothing is at the path.
            GameObject prefab = new GameObject(leaf);
            if (Engine.prefabs != null)
                Engine.prefabs(path, prefab);
            Engine.Remove(prefab, false);
            return (T)(Object)prefab;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>The phone's speaker: prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[audio] play " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip sound, float volumeScale)
        {
            // volumeScale is ignored and nothing is played, where Unity plays the clip scaled by
            // it.
            Console.WriteLine("[audio] " + sound.name);
        }
    }

    public static class PlayerPrefs
    {
        private static string s_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game", "playerprefs.txt");
        private static Dictionary<string, string> s_values;

        /// <summary>The file the preferences are kept in; setting it reads them again.</summary>
        public static string path
        {
            get { return s_path; }
            set { s_path = value; s_values = null; }
        }

        private static Dictionary<string, string> values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(s_path))
                        foreach (string line in File.ReadAllLines(s_path))
                            s_values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.ContainsKey(key) ? int.Parse(values[key]) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.ContainsKey(key) ? float.Parse(values[key], System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_path)));
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values)
                lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(s_path, lines);
        }
    }
}
