/*
 * Saves and loads objects as XML files under a per-platform data folder using one shared XmlSaver.
 * Save serialises the object by T and writes it; Load reads the file only if it exists.
 */
using UnityEngine;


public static class DataIOUtil
{
    private static XmlSaver xs = new XmlSaver();

    public static void Save<T>(string fileName, T data)
    {
        string xmlSource = xs.SerializeObject(data, typeof(T));
        string path = string.Format("{0}/{1}", DataPath, fileName);
        xs.CreateXML(path, xmlSource);
    }
    /// <summary>
    /// data is returned as object, so callers cast it. A missing file sets data to default(T) and
    /// returns false.
    /// </summary>
    public static bool Load<T>(string fileName, out object data)
    {
        string path = string.Format("{0}/{1}", DataPath, fileName);
        if (xs.hasFile(path))
        {
            string result = xs.LoadXML(path);
            data = xs.DeserializeObject(result, typeof(T));
            return true;
        }
        data = default(T);
        return false;
    }

    /// <summary>
    /// 存储路径 
	/// (iOS)- 应用目录/Documents;
	/// (其他平台)- Application.persistentDataPath;
    /// </summary>
    private static string DataPath
    {
        get
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Drops the last five characters and then everything from the last '/'. For
                // example, "/a/b/App.app/Data" → "/a/b/App.app" → "/a/b", which gives
                // "/a/b/Documents".
                string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
                path = path.Substring(0, path.LastIndexOf('/'));
                return path + "/Documents";
            }
            else
            {
                return Application.persistentDataPath;
            }
        }
    }
}
