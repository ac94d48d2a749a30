/// <summary>
/// RMS 全域設定：資料來源、伺服器路徑、快取設定
/// </summary>
public static class RMSGlobal
{
    /// <summary>
    /// AssetBundle 副檔名
    /// </summary>
    public static string ASSETBUNDLE_EXT = ".unity3d";

    /// <summary>
    /// 伺服器資料目錄 (RMS.LoadData)
    /// </summary>
    public static string DATA_PATH = "Data/";

    /// <summary>
    /// 伺服器資料副檔名 (RMS.LoadData)
    /// </summary>
    public static string DATA_EXT = ".json";

    /// <summary>
    /// 伺服器版本檔名稱 (RMS.LoadVersionData)
    /// </summary>
    public static string VERSIONDATA_PATH = "Version";

    /// <summary>
    /// 是否使用 WWW 快取 (不使用，所以不會呼叫 Caching.Authorize)
    /// </summary>
    public static bool IsUseWWWCache = false;

    /// <summary>
    /// 是否暫存不再使用的 AssetBundle
    /// </summary>
    public static bool IsUseAstCache = false;

    // Caching.Authorize 的參數 (IsUseWWWCache 為 true 時才用)
    public static string CACHING_NAME = string.Empty;
    public static string CACHING_DOMAIN = string.Empty;
    public static long CACHING_SIZE = 0;
    public static int CACHING_EXPIRATION = 0;
    public static string CACHING_SIGNATURE = string.Empty;

    /// <summary>
    /// AssetBundle 暫存數量上限
    /// </summary>
    public static int MAX_CACHE_NUM = 5;

    /// <summary>
    /// 每隔多少秒清除沒使用的資源
    /// </summary>
    public static float MAX_CLEAR_TIME = 60f;

    private static string mServerPath = string.Empty;

    /// <summary>
    /// 設定伺服器路徑
    /// </summary>
    public static void SetServerPath(string path)
    {
        mServerPath = path;
    }

    /// <summary>
    /// 伺服器資源的根路徑
    /// </summary>
    public static string GetRMSPath()
    {
        return mServerPath;
    }

    /// <summary>
    /// 伺服器上某個資源的網址
    /// </summary>
    public static string GetUrlPath(string path)
    {
        return GetRMSPath() + path;
    }

    /// <summary>
    /// 資料來源：遊戲內附的 Resources
    /// </summary>
    public static LoadType GetLoadType()
    {
        return LoadType.Res;
    }

    /// <summary>
    /// 是否為網頁版 (不是)
    /// </summary>
    public static bool ChkWebPlayer()
    {
        return false;
    }
}
