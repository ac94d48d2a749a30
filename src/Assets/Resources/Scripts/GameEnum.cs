// 關卡、道具、音效用的列舉

/// <summary>
/// 分數門檻索引 (sStageCondition.ScoreAy)
/// </summary>
public enum eScoreIndex
{
    One = 0,
    Two = 1,
    High = 2,
}

/// <summary>
/// 關卡星數 (GData.GetStageStar)
/// </summary>
public enum eStageStar
{
    eStageStar_3 = 3,
}

/// <summary>
/// 功能開放的關卡號碼
/// </summary>
public enum eOpen
{
    S01_Mac = 1,
}

/// <summary>
/// 音效編號 (Audio/ANN)
/// </summary>
public enum eSoundIndex
{
    S024_Check_LuckyThrow = 24,
}

/// <summary>
/// 道具編號 (1..5 = eItemType + 1；INFINITE 是可無限使用的增加回合)
/// </summary>
public enum ITEM_ID
{
    INFINITE = 5,
}

/// <summary>
/// 扣錢原因 (商店位置)
/// </summary>
public enum PACK_TYPE
{
    BUY_TIME = 150,
}
