using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// RMS 資料表：資料名稱 → ResData (路徑) 的總表，從遊戲內附的 Resources/RMSDataInfo 讀入
/// </summary>
public class RMSData
{
    /// <summary>
    /// 總表在 Resources 中的路徑
    /// </summary>
    private const string INFO_PATH = "RMSDataInfo";

    private RMSDataInfo mInfo = new RMSDataInfo();

    /// <summary>
    /// 是否已開始讀取
    /// </summary>
    public bool IsStartLoad { get; set; }

    /// <summary>
    /// 是否已讀取完成
    /// </summary>
    public bool IsLoadEnd { get; set; }

    /// <summary>
    /// 是否使用本機資料
    /// </summary>
    public bool IsUseLocalData { get; set; }

    /// <summary>
    /// 讀取結果：1 成功，2 需要下載新版遊戲，3 版本檢查錯誤，4 資料讀取錯誤
    /// </summary>
    public int LoadKind { get; set; }

    /// <summary>
    /// 伺服器版本資訊
    /// </summary>
    public VersionInfo Version { get; set; }

    /// <summary>
    /// 資料名稱 → 資源資料
    /// </summary>
    public Dictionary<string, ResData> ResDataAy()
    {
        return mInfo.DataList;
    }

    /// <summary>
    /// 讀取資料總表
    /// </summary>
    public IEnumerator StartLoad()
    {
        IsStartLoad = true;
        IsLoadEnd = false;

        TextAsset ta = Resources.Load(INFO_PATH) as TextAsset;
        if (ta == null)
        {
            // 讀不到：可以再試一次
            LoadKind = 4;
            IsStartLoad = false;
            yield break;
        }

        mInfo = JsonConvert.DeserializeObject<RMSDataInfo>(ta.text);
        LoadKind = 1;
        IsLoadEnd = true;
    }

    /// <summary>
    /// 版本過舊：開啟下載新版的網頁
    /// </summary>
    public void VersionDownloadNewGame()
    {
        Application.OpenURL(GConst.GAME_LOADPATH);
    }

    /// <summary>
    /// 版本檢查錯誤 (繼續使用目前的資料)
    /// </summary>
    public void VersionCheckError()
    {
        D.Warn("RMS VersionCheckError");
    }

    /// <summary>
    /// 資料讀取錯誤
    /// </summary>
    public void VersionLoadDataError()
    {
        D.Err("RMS VersionLoadDataError : " + INFO_PATH);
    }
}
