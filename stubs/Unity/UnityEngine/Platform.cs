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
    }

    public struct NetworkPlayer
    {
        readonly string mIp;

        internal NetworkPlayer(string ip)
        {
            mIp = ip;
        }

        public string ipAddress { get { return mIp ?? "0.0.0.0"; } }
    }

    public class Network
    {
        /// The device's address: "0.0.0.0" (no network, as Unity 4 answers offline) while GAME_HOSTS maps no host.
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_HOSTS")) ? "0.0.0.0" : "127.0.0.1"); }
        }
    }

    /// Stored as JSON in PlayerPrefs.json under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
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

        public static int GetInt(string key)
        {
            int v;
            return Data.Ints.TryGetValue(key, out v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Data.Ints[key] = value;
            Write();
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key);
        }
    }

    /// Seeded (GAME_RANDOM_SEED, else a fixed seed) so that runs repeat.
    public static class Random
    {
        static System.Random sRandom = new System.Random(InitialSeed());

        static int InitialSeed()
        {
            int s;
            string env = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
            return !string.IsNullOrEmpty(env) && int.TryParse(env, out s) ? s : 12345;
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
    }

    public static class Caching
    {
        public static bool Authorize(string name, string domain, long size, int expiration, string signature)
        {
            return true;
        }
    }

    /// No Android here: objects and calls do nothing.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType GetStatic<ReturnType>(string fieldName)
        {
            return default(ReturnType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// Nothing is downloaded as a bundle here (WWW.assetBundle is null): a bundle holds no objects.
    public sealed class AssetBundle : Object
    {
        public Object Load(string name)
        {
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
