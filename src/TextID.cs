// 文字編號 (GTextConst[uint] / StringList 的 NO)

/// <summary>
/// 文字編號 (UI009 - UI015)
/// </summary>
public enum eTextConst
{
    STAGE_TARGET_TITLE = 701,       // UI009 標題：關卡目標
    NOW_POWER = 702,                // UI012 目前香蕉
    CHARGE_B03 = 703,               // UI012 補滿按鈕的副標
    POW_HELP_BG = 704,              // UI012 向好友要香蕉按鈕
    POW_BUY_BG = 705,               // UI012 付費購買按鈕 (DorveLia)
    DAILY_B = 706,                  // UI012 補滿按鈕 ({0} 金幣)
    NOT_MONEY_TITLE = 707,          // 金幣不足 標題
    NOT_MONEY = 708,                // 金幣不足 內容
    POWER_MSGBOX_BUTTON_LEFT = 709, // 金幣不足 左按鈕 (關閉)
    POWER_MSGBOX_BUTTON_RIGHT = 710,// 金幣不足 右按鈕 (去購買金幣)
    PROTOCOL_NO_CONNECT = 711,      // 無法連線
    BUY_MONKEY = 712,               // 香蕉已補滿
    B_BUY_TITLE = 713,              // UI013 標題：購買金幣
    TAB_BANANA = 714,               // UI013 分頁：金幣
    TAB_OTHER = 715,                // UI013 分頁：道具商店
    B_MY_MONEY = 716,               // UI013 我的金幣
    B_MONKEY_FULL = 717,            // UI013 限購按鈕
    B_PRIZE = 718,                  // UI013 價格 ({0})
    STORE_PURCHACING = 719,         // 購買處理中
    BONUS_B_TITLE = 720,            // UI015 標題：兌換碼
    BONUS_S_TEXT = 721,             // UI015 輸入框提示
    BONUS_B_TEXT = 722,             // UI015 兌換按鈕
    BONUS_ERROR_TEXT = 723,         // UI015 說明
}

/// <summary>
/// 文字編號 (UI011 訊息框預設按鈕)
/// </summary>
public enum eTextRes
{
    OK = 731,
    CANCEL = 732,
}

/// <summary>
/// 文字編號 (UI010 中央訊息)
/// </summary>
public enum eUI010MessageKind
{
    PowerFull = 741,    // 香蕉已補滿
    Requested = 742,    // 已向好友送出請求
}
