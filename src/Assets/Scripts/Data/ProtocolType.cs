using System;
using System.Collections.Generic;
using UnityEngine;

// 伺服器往來的資料 (Newtonsoft JSON)，欄位名稱即 JSON 鍵名

/// <summary>
/// 好友 (伺服器的玩家資料)，Texture 為本地載入的頭像
/// </summary>
public struct sFriend
{
    public string ID;
    public string SociaID;
    public string Name;
    public int HeadPic;
    /// <summary>
    /// Newtonsoft throws if the server value is outside 0 to 65535.
    /// </summary>
    public ushort StageNo;
    /// <summary>
    /// Texture is loaded locally and never comes from the server, so it is left out of both the
    /// JSON and the XML save.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Xml.Serialization.XmlIgnore]
    public Texture2D Texture;
}

/// <summary>
/// 排行榜的一筆
/// </summary>
public struct sRank
{
    public string SociaID;
    public string Name;
    public int Score;
    public int HeadPic;
}

/// <summary>
/// 信件
/// </summary>
public struct sMailData
{
    public string ID;
    public string SendID;
    public string SendName;
    public DateTime Date;
    public int Kind;
    public string Text;
    public int Arg1;
    public int Arg2;
    public sItem Item;
}

/// <summary>
/// 以好友碼查到的玩家
/// </summary>
public struct sHeroInfo
{
    public string ID;
    public string Name;
    public int HeadPic;
    public string Star;
}

/// <summary>
/// 離線時的關卡成績 (存檔 XML 與 UpdateData 的 ScoreList)
/// </summary>
[Serializable]
public struct sStageScore
{
    public int StageID;
    /// <summary>
    /// A negative score in the JSON makes deserialization throw.
    /// </summary>
    public uint Score;
    public DateTime Date;
}

/// <summary>
/// deviceLogin / Create 的回應
/// </summary>
public struct sLoginData
{
    public bool Create;
    public string ID;
    public string Key;
    public sPlayer Player;
    public uint[] ScoreAy;
}

/// <summary>
/// polling 的回應
/// </summary>
public struct sPollingResult
{
    public int NewMailNum;
    public byte Today;
    /// <summary>
    /// Newtonsoft leaves a field at its default when the key is absent, so each array can be null
    /// and must be null-checked.
    /// </summary>
    public sFriend[] AddFriendAy;
    public string[] DelIDAy;
    public string[] UnlockIDAy;
}

/// <summary>
/// DoTransform 的回應 (Kind 1/2/3)
/// </summary>
public struct sTransformResult
{
    public int Kind;
    public string ID;
    public string Key;
}

/// <summary>
/// startStage 的回應，也是 UpdateData 的 PD 欄位
/// </summary>
public struct sStartResult
{
    /// <summary>
    /// Power above 255 or below 0 makes deserialization throw.
    /// </summary>
    public byte Power;
    public DateTime FullTime;
    public string Key;
}

/// <summary>
/// rankGlobal 的回應
/// </summary>
public struct sGetRankResult
{
    public int Ver;
    public List<sRank> RList;
}

/// <summary>
/// friendList 的回應
/// </summary>
public struct sGetFriendResult
{
    public List<sFriend> FList;
    public string Key;
}

/// <summary>
/// InviteGift 的回應
/// </summary>
public struct sInviteGiftResult
{
    public string InviteID;
    public uint Value;
}

/// <summary>
/// 金錢變動的回應 (Value 變動值, TM/VM 伺服器上的金錢)
/// </summary>
public struct sMoneyResult
{
    public string Key;
    public uint Value;
    public uint TM;
    public uint VM;
}

/// <summary>
/// unlockStage 的回應
/// </summary>
public struct sUnlockResult
{
    public string Key;
    /// <summary>
    /// MoneyRes is a nested JSON object with the same keys as sMoneyResult.
    /// </summary>
    public sMoneyResult MoneyRes;
    public ushort MapNO;
}

/// <summary>
/// buyStoreItem 的回應
/// </summary>
public struct sBuyResult
{
    public string Key;
    public sMoneyResult MoneyRes;
    public sItem[] ItemAy;
}

/// <summary>
/// ExchangeCode 的回應 (Kind 1 成功 / 2 無效)
/// </summary>
public struct sExchangeResult
{
    public string Key;
    public int Kind;
    /// <summary>
    /// Elements are sItemAy, not sItem as in sBuyResult, so the JSON shape of each entry differs
    /// between the two responses.
    /// </summary>
    public sItemAy[] ItemAy;
}

/// <summary>
/// 加好友信件的處理結果
/// </summary>
public struct sAddFriendResult
{
    public sFriend FriendInfo;
    public string MailID;
}

/// <summary>
/// AgreeMail 的回應 (Kind 11 道具, 41 體力)
/// </summary>
public struct sAgreeMailResult
{
    public int Kind;
    public int ItemID;
    public int ItemNum;
}

/// <summary>
/// HandelAllMail 的回應
/// </summary>
public struct sAgreeAllMailResult
{
    public sItem[] ItemAy;
}
