// 盤面與方塊用的列舉

/// <summary>
/// 動物種類。數值即資料中的編號：亂數表 Animal1..6 的位置 +1 (1..6 一般動物)、
/// SpecialObject、AnimalFeature.FileNo、animalbodyinfo 的第幾組 (cube_NN_xx)、
/// ConditionCompare 中動物的 CompareNo；亂數編號 100 固定是 Pea (9)
/// </summary>
public enum eAnimalType
{
    None = 0,
    Bear = 1,
    Animal2 = 2,
    Animal3 = 3,
    Animal4 = 4,
    Animal5 = 5,
    Animal6 = 6,
    TrashCan = 7,
    Monkey = 8,
    Pea = 9,
    Lion = 10,
}

/// <summary>
/// 進化種類 (亂數表 Status 位置 1/2/3 = Square/Horizontal/Vertical)
/// </summary>
public enum eEvolutionType
{
    None = 0,
    Square,
    Horizontal,
    Vertical,
    Monkey,
    Three,
}

/// <summary>
/// 組合種類 (GData 組合表索引 +1，也是 AnimalScore 的 No)
/// </summary>
public enum eMixType
{
    none = 0,
    Mix1, Mix2, Mix3, Mix4, Mix5, Mix6, Mix7, Mix8, Mix9, Mix10,
    Mix11, Mix12, Mix13, Mix14, Mix15, Mix16, Mix17, Mix18, Mix19, Mix20,
}

/// <summary>
/// 動物動作
/// </summary>
public enum eAnimalMotion
{
    Idle = 0,
    Fly,
    UD,
    LR,
    RedBlow,
    YellowBlow,
}

/// <summary>
/// 遊戲中道具 (道具按鈕索引；道具編號 = 值 + 1)
/// </summary>
public enum eItemType
{
    Evolution = 0,
    RandomThrow = 1,
    Bomb = 2,
    Lion = 3,
    AddRound = 4,
}

/// <summary>
/// 方向
/// </summary>
public enum eDirection
{
    Up = 0,
    Down,
    Left,
    Right,
}

/// <summary>
/// 炸彈顏色
/// </summary>
public enum eBomb
{
    None = 0,
    Red,
    Yellow,
}

/// <summary>
/// 盤面處理狀態 (依處理順序)
/// </summary>
public enum eStatus
{
    Throw = 0,
    /// <summary>盤面靜止, 等待投擲 (RoundManager 時間到時檢查)</summary>
    Normal = Throw,
    CountSame,
    FindPath,
    Compare,
    Destroy,
    PowerDestroy,
    DestroyFloor,
    CheckJumpQueue,
    Fall,
    Fall2,
    Full,
    Block,
}

/// <summary>
/// 分數種類 (AnimalScore 的 [Evolution, BombSelf] 索引)
/// </summary>
public enum eScoreType
{
    EvoScore = 0,
    BombScore = 1,
}

/// <summary>
/// 方塊種類
/// </summary>
public enum eCubeType
{
    Animal = 0,
    Throw = 1,
}

/// <summary>
/// 連線形狀：直線 5/4/3 與 L/T 形的交點位置 (左中右 x 上中下)
/// </summary>
public enum eShape
{
    Horizontal_Five = 0,
    Vertical_Five,
    Horizontal_Four,
    Vertical_Four,
    Horizontal_Three,
    Vertical_Three,
    LU,
    MU,
    RU,
    LM,
    MM,
    RM,
    LD,
    MD,
    RD,
}

/// <summary>
/// 掉落方式
/// </summary>
public enum eFallKind
{
    Normal = 0,
    Portal,
    PeaPortal,
}
