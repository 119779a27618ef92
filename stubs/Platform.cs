// Stand-in for Unity's platform services on the phone: Application, PlayerPrefs, Debug, WWW on the
// APK's jar: URLs, Resources, audio and Random. The program's own folder stands for the APK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        internal static string mPersistentDataPath;

        public static string dataPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
        }

        /// <summary>
        /// The folder the host was given, or "persistent" beside the program.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(mPersistentDataPath ?? Path.Combine(dataPath, "persistent")).FullName; }
        }

        /// <summary>
        /// There is no browser here, so the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Player.HasQuit = true;
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static string mFile;
        static Dictionary<string, int> mValues;

        static Dictionary<string, int> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (file != mFile)
                {
                    mFile = file;
                    mValues = File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
                }
                return mValues;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(mFile, mValues.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// Writes to standard error, so that standard output stays the screen.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Reads at once; a missing file gives no bytes and an error, as a failed request does.
    /// </summary>
    public class WWW
    {
        public WWW(string url)
        {
            var read = JarUrl.Read(url);
            error = read == null ? "not found: " + url : null;
            bytes = read ?? new byte[0];
            isDone = true;
        }

        public bool isDone { get; }

        public string error { get; }

        public byte[] bytes { get; }
    }

    public static class Resources
    {
        /// <summary>
        /// Loads Resources/path.wav beside the program as an AudioClip, or gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Application.dataPath, "Resources", path + ".wav");
            return File.Exists(file) ? new AudioClip(path, File.ReadAllBytes(file)) as T : null;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// The length in seconds is the WAV data chunk's size over the byte rate in its fmt chunk.
        /// </summary>
        public AudioClip(string path, byte[] wav)
        {
            name = path;
            int byteRate = 0, dataSize = 0;
            for (int i = 12, size; i + 8 <= wav.Length; i += 8 + size + (size & 1))
            {
                size = BitConverter.ToInt32(wav, i + 4);
                var id = Encoding.ASCII.GetString(wav, i, 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(wav, i + 16);
                }
                else if (id == "data")
                {
                    dataSize = size;
                }
            }
            length = byteRate > 0 ? (float)dataSize / byteRate : 0;
        }

        public float length { get; }
    }

    /// <summary>
    /// There is no sound device: Play prints the clip's path.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            Console.WriteLine("[audio] " + clip?.name);
        }

        public void Stop()
        {
            // Nothing is sounding here, so there is nothing to cut off.
        }
    }

    public static class Random
    {
        internal static System.Random mRandom = new System.Random();

        /// <summary>
        /// Never returns max.
        /// </summary>
        public static int RandomRange(int min, int max)
        {
            return mRandom.Next(min, max);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// Reads the entry of a "jar:file://ARCHIVE!/ENTRY" URL, or gives null; the archive is a folder
    /// here.
    /// </summary>
    public static class JarUrl
    {
        public static byte[] Read(string url)
        {
            var parts = url.Substring("jar:file://".Length).Split(new[] { "!/" }, 2, StringSplitOptions.None);
            var file = Path.Combine(parts[0], parts[1]);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
