// Stand-in for UnityEngine (a whole engine, not rebuilt): the device — Application, SystemInfo, Network,
// PlayerPrefs (a file under GAME_DATA_DIR), seeded Random, Caching and the Android bridge (no Android here).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// GAME_DATA_DIR, or the folder GameData under the current directory; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// The parent of the Resources folder.
        public static string dataPath
        {
            get { return Path.GetDirectoryName(Resources.Root.TrimEnd(Path.DirectorySeparatorChar)); }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return true; } }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        /// GAME_DEVICE_ID, or "device-1".
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? "device-1" : id;
            }
        }

        public static string deviceModel { get { return "Headless"; } }

        public static string operatingSystem { get { return "Android OS (headless)"; } }
    }

    public struct NetworkPlayer
    {
        readonly string mIp;

        internal NetworkPlayer(string ip)
        {
            mIp = ip;
        }

        public string ipAddress { get { return mIp ?? "0.0.0.0"; } }

        public override string ToString() { return ipAddress; }
    }

    public class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer("127.0.0.1"); } }
    }

    /// Stored as JSON in PlayerPrefs.json under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store sStore;
        static string sFile;

        static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (sStore == null || file != sFile)
                {
                    sFile = file;
                    sStore = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                }
                return sStore;
            }
        }

        static void Write()
        {
            File.WriteAllText(sFile, JsonConvert.SerializeObject(sStore, Formatting.Indented));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Store s = Data;
            s.Floats.Remove(key);
            s.Strings.Remove(key);
            s.Ints[key] = value;
            Write();
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            float v;
            return Data.Floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Store s = Data;
            s.Ints.Remove(key);
            s.Strings.Remove(key);
            s.Floats[key] = value;
            Write();
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Data.Strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store s = Data;
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings[key] = value ?? "";
            Write();
        }

        public static bool HasKey(string key)
        {
            Store s = Data;
            return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Store s = Data;
            s.Ints.Remove(key);
            s.Floats.Remove(key);
            s.Strings.Remove(key);
            Write();
        }

        public static void DeleteAll()
        {
            Store s = Data;
            s.Ints.Clear();
            s.Floats.Clear();
            s.Strings.Clear();
            Write();
        }

        /// Every change is written already; this writes once more.
        public static void Save()
        {
            if (Data != null) Write();
        }
    }

    /// Seeded (GAME_RANDOM_SEED, else a fixed seed) so that runs repeat.
    public static class Random
    {
        static int sSeed = InitialSeed();
        static System.Random sRandom = new System.Random(sSeed);

        static int InitialSeed()
        {
            int s;
            string env = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
            return !string.IsNullOrEmpty(env) && int.TryParse(env, out s) ? s : 12345;
        }

        public static int seed
        {
            get { return sSeed; }
            set
            {
                sSeed = value;
                sRandom = new System.Random(value);
            }
        }

        /// min inclusive, max exclusive (min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return sRandom.Next(min, max);
        }

        /// min and max inclusive.
        public static float Range(float min, float max)
        {
            if (max <= min) return min;
            return min + (float)sRandom.NextDouble() * (max - min);
        }

        public static float value { get { return (float)sRandom.NextDouble(); } }
    }

    public static class Caching
    {
        public static bool Authorize(string name, string domain, long size, int expiration, string signature)
        {
            return true;
        }

        public static bool Authorize(string name, string domain, long size, string signature)
        {
            return true;
        }
    }

    /// No Android here: objects and calls are recorded in Calls and do nothing.
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        readonly string mClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            mClassName = className;
            Record("new", args);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return default(ReturnType);
        }

        public ReturnType GetStatic<ReturnType>(string fieldName)
        {
            Record("get " + fieldName, new object[0]);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        void Record(string what, object[] args)
        {
            List<string> parts = new List<string>();
            if (args != null)
            {
                foreach (object a in args) parts.Add(a == null ? "null" : a.ToString());
            }
            lock (Calls) Calls.Add(mClassName + " " + what + "(" + string.Join(", ", parts) + ")");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// Nothing is downloaded as a bundle here; a bundle built by code hands out its named objects.
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> mObjects = new Dictionary<string, Object>();

        public Object mainAsset { get; set; }

        public Object Load(string name)
        {
            Object o;
            return mObjects.TryGetValue(name, out o) ? o : null;
        }

        public Object Load(string name, Type type)
        {
            Object o = Load(name);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in mObjects.Values) EngineLoop.DestroyNow(o);
            }
            mObjects.Clear();
        }
    }
}
