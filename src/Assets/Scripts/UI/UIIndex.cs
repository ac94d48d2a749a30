// 介面編號 (UIManager 以 int 編號 n 載入 UI/UInnn 並加上元件 UInnn)

/// <summary>
/// 介面編號 (Main / CentralMsgSys)
/// </summary>
public enum UI_INDEX
{
    /// <summary>
    /// Each value equals the UI number, which UIManager formats into the resource name, e.g. 10 →
    /// "UI010".
    /// </summary>
    MAIN = 1,           // UI001 關卡畫面
    LOGO = 2,           // UI002 標題登入
    CENTRAL_MSG = 10,   // UI010 中央訊息
}

/// <summary>
/// 介面編號 (Protocol)
/// </summary>
public enum eUIKind
{
    Stage = 1,          // UI001 關卡畫面
    SNS = 2,            // UI002 標題登入
    Rank = 7,           // UI007 關卡資訊與排行
    Main = 8,           // UI008 地圖
    Power = 12,         // UI012 補充香蕉
    Gift = 15,          // UI015 兌換碼
    MailBox = 17,       // UI017 信箱
    InviteFriend = 20,  // UI020 邀請碼
    Add_Friend = 22,    // UI022 加好友
    Prologue = 33,      // UI033 序章
    TransCodeInf = 73,  // UI073 帳號轉移碼
    TransID = 74,       // UI074 帳號轉移
    Waiting = 75,       // UI075 連線中
}

/// <summary>
/// 介面編號 (UI009 - UI016)
/// </summary>
public enum eUI
{
    /// <summary>
    /// UIManager.OpenUI takes int, so these values need a cast.
    /// </summary>
    FIND_SEARCH = 6,    // UI006 好友
    STAGE_TARGET = 9,   // UI009 關卡目標
    CENTRAL_MSG = 10,   // UI010 中央訊息
    POWER_FULL = 12,    // UI012 補充香蕉
    BUY_MONEY = 13,     // UI013 購買金幣
    POWER_HELP = 14,    // UI014 香蕉說明
    BONUS = 15,         // UI015 兌換碼
    BASIC_HELP = 16,    // UI016 基本說明
    SHOP = 18,          // UI018 道具商店
    /// <summary>
    /// SHOP and SHOP_PAGE share 18. C# allows this, but a switch cannot use both as case labels.
    /// </summary>
    SHOP_PAGE = 18,     // UI018 道具商店
}

/// <summary>
/// 介面編號 (RoundManager)，直接當 int 使用
/// </summary>
public static class eUIID
{
    /// <summary>
    /// A const int, so it can be passed to the UIManager methods without a cast.
    /// </summary>
    public const int UI001 = 1;
}

/// <summary>
/// 介面編號 (CubeManager)，直接當 int 使用
/// </summary>
public static class UIType
{
    public const int UI001 = 1;
}

/// <summary>
/// 介面編號 (PluginMgr)
/// </summary>
public enum eUIName
{
    UI002 = 2,
}
