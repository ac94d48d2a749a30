/*
 * Saves and loads the player's progress as XML files in the app's data folder, copying values
 * between the GPlayer and Protocol singletons and two serializable records. sGameData holds
 * lasting progress, and sGameTempData holds offline changes that Load flags for a server update.
 * Each record carries the device's unique identifier, set by Awake, as its key. Load ignores a
 * file whose key differs and reads the temp file only after accepting the main one. Save and
 * SaveTemp first copy the current state into the records and then serialize them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WelbeTec.DesignPattern;
using Utility.Constant;

/// <summary>
/// This is serialized as XML to FHData.dat. Its arrays are rebuilt from GPlayer on every save and
/// may be null in a loaded file, which Load checks.
/// </summary>
public class sGameData
{
    /// <summary>
    /// This holds the device identifier written by Awake; Load rejects a file whose key differs.
    /// </summary>
    public string key;
    public sPlayer PlayerData;
    // 關卡成績
    public uint[] ScoreAy;
    // 開關
    public bool IsBGMEnable;
    public bool IsAudioEnable;
    // 送香蕉ID
    public string[] SendBanaaIDAy;
    // 送邀請解放ID
    public string[] SendUnlockIDAy;

    public string[] UnlockIDAy;

    //購買包日
    public bool IsBuyDayMoney;

    //購買無限香蕉
    public bool IsUnlimited;

    // Server 金鑰
    public string ServerHashKey;
    // Server 時間
    public string TransformDate;
}

/// <summary>
/// This is serialized to FHTData.dat. On load, Load marks any pending power, money or stage scores
/// in it for a server update.
/// </summary>
public class sGameTempData
{
    public string key;
    // 等待中的香蕉數
    public int WaitPowerNum;
    // 暫存關卡成績
    public sStageScore[] StageAy;
    public int Money;
}

public class GameDataManager : Singleton<GameDataManager>
{
    private string dataFileName = "FHData.dat";
    private string tempDataFileName = "FHTData.dat";
    private XmlSaver xs = new XmlSaver();

    public sGameData GameData = new sGameData();

	public sGameTempData GameTempData = new sGameTempData();

	public GameDataManager()
	{ }

    public void Awake()
    {
        GameData.key = SystemInfo.deviceUniqueIdentifier;
		GameTempData.key = SystemInfo.deviceUniqueIdentifier;
    }

    #region Save/Load

    /// <summary>
    /// 存檔
    /// </summary>
    public void Save()
    {
        SetGameData();
        string path = GetDataPath() + "/" + dataFileName;

        string data = xs.SerializeObject(GameData, typeof(sGameData));

        xs.CreateXML(path, data);
    }

    /// <summary>
    /// 暫存
    /// </summary>
    public void SaveTemp()
    {
        SetTempData();
        string path = GetDataPath() + "/" + tempDataFileName;

        string data = xs.SerializeObject(GameTempData, typeof(sGameTempData));
        xs.CreateXML(path, data);
    }


    /// <summary>
    /// 讀檔
    /// </summary>
    public void Load()
    {
        string path = GetDataPath() + "/" + dataFileName;
        if (xs.hasFile(path))
        {
            string data = xs.LoadXML(path);
            sGameData o_GameData = xs.DeserializeObject(data, typeof(sGameData)) as sGameData;
            // A file with a different key is ignored entirely, and so is the temp file that would
            // follow it.
            if (o_GameData.key == GameData.key)
            {
                GameData = o_GameData;
                GPlayer.Inst.Data = GameData.PlayerData;
                GPlayer.Inst.IsBGMEnable = GameData.IsBGMEnable;
                GPlayer.Inst.IsAudioEnable = GameData.IsAudioEnable;
                GPlayer.Inst.IsUnlimited = GameData.IsUnlimited;
                GPlayer.Inst.IsBuyDayMoney = GameData.IsBuyDayMoney;

                if (GameData.ScoreAy != null)
                {
                    for (int i = 0; i < GameData.ScoreAy.Length; i++)
                    {
                        // Scores are stored zero-based, but GPlayer numbers stages from 1, so
                        // ScoreAy[0] is stage 1.
                        GPlayer.Inst.SetStageScore(i + 1, GameData.ScoreAy[i]);
                    }
                }

                if (GameData.SendBanaaIDAy != null)
                {
                    for (int i = 0; i < GameData.SendBanaaIDAy.Length; i++)
                    {
                        GPlayer.Inst.AddInvitePowerID(GameData.SendBanaaIDAy[i]);
                    }
                }

                if (GameData.SendUnlockIDAy != null)
                {
                    for (int i = 0; i < GameData.SendUnlockIDAy.Length; i++)
                    {
                        GPlayer.Inst.AddUseUnlockID(GameData.SendUnlockIDAy[i]);
                    }
                }

                if (GameData.UnlockIDAy != null)
                {
                    for (int i = 0; i < GameData.UnlockIDAy.Length; i++)
                    {
                        GPlayer.Inst.AddUnlockFriend(GameData.UnlockIDAy[i]);
                    }
                }

                // Empty values are skipped so they do not blank what Protocol already holds.
                if (!string.IsNullOrEmpty(GameData.ServerHashKey))
                {
                    MonoSingleton<Protocol>.Inst.HashKey = GameData.ServerHashKey;
                }

                if (!string.IsNullOrEmpty(GameData.TransformDate))
                {
                    MonoSingleton<Protocol>.Inst.TransformDate = GameData.TransformDate;
                }

                #region 讀取暫存、離線資料
                path = GetDataPath() + "/" + tempDataFileName;
                if (xs.hasFile(path))
                {
                    data = xs.LoadXML(path);
                    sGameTempData o_GameTempData = xs.DeserializeObject(data, typeof(sGameTempData)) as sGameTempData;
                    if (o_GameTempData.key == GameTempData.key)
                    {
                        GameTempData = o_GameTempData;
                        GPlayer.Inst.TempPower = GameTempData.WaitPowerNum;
                        GPlayer.Inst.TempMoney = GameTempData.Money;

                        // Any nonzero money (negative included), a positive power count or a
                        // present stage array sets IsUpdateToServer. An empty stage array still
                        // sets it.
                        if (GameTempData.Money != 0)
                        {
                            GPlayer.Inst.IsUpdateToServer = true;
                        }

                        if (GameTempData.WaitPowerNum > 0)
                        {
                            GPlayer.Inst.IsUpdateToServer = true;
                        }
                        if (GameTempData.StageAy != null)
                        {
                            for (int i = 0; i < GameTempData.StageAy.Length; i++)
                            {
                                GPlayer.Inst.AddTempScore(GameTempData.StageAy[i]);
                            }
                            GPlayer.Inst.IsUpdateToServer = true;
                        }

                    }
                }
                #endregion
            }
        }
    }
    #endregion

    #region FBFriendCheck
    // need load
    public void LoadFBFriendRequest()
    {
        // This always runs for the Tw build, and for DorveLia only once a Facebook ID is known.
        // Every friend is registered before the saved request file is loaded.
        if (GConst.GAME_FIRM == eFirm.Tw || (GConst.GAME_FIRM == eFirm.DorveLia && !string.IsNullOrEmpty(FBManager.Inst.MyFBID)))
        {
            for (int i = 0; i < FBManager.Inst.FBFriendList.Count; i++)
            {
                sFriend o_Friend = FBManager.Inst.FBFriendList[i];
                GPlayer.Inst.FBFriendRequest.SetFriend(o_Friend.ID);
            }
            GPlayer.Inst.FBFriendRequest.LoadRequest(GConst.FILE_FB_FRIEND_REQUEST);
        }
    }

    public static void SetFBData(bool isHave)
    {
        if (isHave)
        {
            // The flag is stored as 1 or 0, because PlayerPrefs has no bool type.
            PlayerPrefs.SetInt("IsHaveLoginFB", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsHaveLoginFB", 0);
        }
    }

    public static bool IsHaveLoginFB()
    {
        // A key that was never written reads as false.
        if (!PlayerPrefs.HasKey("IsHaveLoginFB"))
        {
            return false;
        }

        return (PlayerPrefs.GetInt("IsHaveLoginFB") == 1);
    }
    #endregion


    private static string GetDataPath()
    {
        // On iOS the trailing five characters of dataPath ("/Data") and then the app bundle folder
        // are removed. For example .../Container/Game.app/Data becomes .../Container, and
        // .../Container/Documents is used. Other platforms use persistentDataPath.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string r_path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            r_path = r_path.Substring(0, r_path.LastIndexOf('/'));
            return r_path + "/Documents";
        }
        else
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// 設定存檔
    /// </summary>
    private void SetGameData()
    {
        GameData.PlayerData = GPlayer.Inst.Data;
        GameData.IsBGMEnable = GPlayer.Inst.IsBGMEnable;
        GameData.IsAudioEnable = GPlayer.Inst.IsAudioEnable;
        GameData.IsBuyDayMoney = GPlayer.Inst.IsBuyDayMoney;
        GameData.IsUnlimited = GPlayer.Inst.IsUnlimited;

        // Stages 1..StageScoreNum are packed into ScoreAy[0..n-1], the inverse of the loop in
        // Load.
        int stageCount = GPlayer.Inst.StageScoreNum;
        GameData.ScoreAy = new uint[stageCount];
        for (int i = 1; i <= stageCount; i++)
        {
            GameData.ScoreAy[i - 1] = GPlayer.Inst.GetStageScore(i);
        }

        List<string> o_List = GPlayer.Inst.GetInvitePowerIDList;
        GameData.SendBanaaIDAy = new string[o_List.Count];
        for (int i = 0; i < o_List.Count; i++)
        {
            GameData.SendBanaaIDAy[i] = o_List[i];
        }

        o_List = GPlayer.Inst.GetUseUnlockIDList;
        GameData.SendUnlockIDAy = new string[o_List.Count];
        for (int i = 0; i < o_List.Count; i++)
        {
            GameData.SendUnlockIDAy[i] = o_List[i];
        }


        o_List = GPlayer.Inst.GetUnlockFriend;
        GameData.UnlockIDAy = new string[o_List.Count];
        for (int i = 0; i < o_List.Count; i++)
        {
            GameData.UnlockIDAy[i] = o_List[i];
        }

        // Only nonempty Protocol values overwrite the record, so a key loaded earlier survives a
        // save made while Protocol holds none.
        if (!string.IsNullOrEmpty(MonoSingleton<Protocol>.Inst.HashKey))
        {
            GameData.ServerHashKey = MonoSingleton<Protocol>.Inst.HashKey;
        }

        if (!string.IsNullOrEmpty(MonoSingleton<Protocol>.Inst.TransformDate))
        {
            GameData.TransformDate = MonoSingleton<Protocol>.Inst.TransformDate;
        }
    }

    /// <summary>
    /// 設定暫存
    /// </summary>
    private void SetTempData()
    {
        // This copies the offline state out of GPlayer into the temp record just before SaveTemp
        // serializes it.
        GameTempData.WaitPowerNum = GPlayer.Inst.TempPower;
        GameTempData.Money = GPlayer.Inst.TempMoney;
        GameTempData.StageAy = GPlayer.Inst.GetTempScoreList;
    }



}
