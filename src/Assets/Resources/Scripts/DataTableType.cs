// 資料表 (RMS 資料 / Resources ConstData) 的 JSON 列，欄位名稱即 JSON 鍵名

/// <summary>
/// 道具表 ItemList 的一列 (轉成 sItemType)
/// </summary>
public struct sItemDataType
{
    public ushort ID;
    public uint Icon;
    public uint NameID;
    public int Arg1;
    public int Arg2;
    public int Arg3;
    public int Arg4;
    public int Arg5;
    public int Arg6;
    public int Arg7;
    public int Arg8;
    public int Arg9;
    public int Arg10;
}

/// <summary>
/// 文字表 StringList / illegal / EasyStringList 的一列
/// </summary>
public struct sStringListType
{
    public uint NO;
    public string Text;
}

/// <summary>
/// 商店表 ShopList 的一列
/// </summary>
public struct sShopType
{
    public int Position;
    public ushort ItemID;
    public int Num;
    public uint Prize;
    public uint DPrize;
    public int Limited;
}

/// <summary>
/// 關卡表 stagelist 的一列
/// </summary>
public struct sStageListType
{
    public ushort No;
    public string FileName;
}

/// <summary>
/// 生物特性表 AnimalFeature 的一列 (FileNo = eAnimalType 的值)
/// </summary>
public struct sAnimalFeatureType
{
    public int FileNo;
    public byte DirectDestroy;
    public byte IndirectDestroy;
    public byte BombDestroy;
    public byte CanBeThrow;
    public byte CanBeCover;
}

/// <summary>
/// 關卡條件表 StageCondition 的一列 (第 N 列 = 第 N 關，轉成 sStageCondition)
/// </summary>
public struct sStageConditionType
{
    public ushort ConditionKind;
    public uint ConditionValue;
    public ushort TargetKind1;
    public ushort TargetKind2;
    public ushort TargetKind3;
    public ushort TargetKind4;
    public uint TargetValue1;
    public uint TargetValue2;
    public uint TargetValue3;
    public uint TargetValue4;
    public uint Score1;
    public uint Score2;
    public uint Score3;
    public int Prize1;
    public int Prize2;
    public int Prize3;
    public int Number1;
    public int Number2;
    public int Number3;
    public uint StringNo;
    public ushort ThrowTime;
}

/// <summary>
/// 地板方塊表 block 的一列 (以 FileNo 為鍵)
/// </summary>
public struct sStageBlockType
{
    public ushort FileNo;
    public byte Depth;
    public byte HP;
    public ushort Score;
    public byte CanBeThrow;
    public byte CanThrough;
    public byte PowerThrough;
    public byte BombDestroy;
    public byte CanStuck;
    public byte DirectDestroy;
    public byte IndirectDestroy;
}

/// <summary>
/// 亂數表 StageRandomList 的一列 (轉成 sStageRandomList)
/// </summary>
public struct sStageRandomListType
{
    public ushort No;
    public byte Animal1;
    public byte Animal2;
    public byte Animal3;
    public byte Animal4;
    public byte Animal5;
    public byte Animal6;
    public byte Status1;
    public byte Status2;
    public byte Status3;
    public byte Status4;
    public byte Status5;
    public byte SpecialObject;
    public byte Rate;
}

/// <summary>
/// 目標比對表 ConditionCompare 的一列
/// </summary>
public struct sConditionCompareType
{
    public ushort ItemNo;
    public ushort CompareNo;
    public int Quantity;
}

/// <summary>
/// 關卡檔 stageNNN 的一格 (9x9 盤面)
/// </summary>
public struct sStageFloorAttributeType
{
    public byte v1;
    public byte v2;
    public byte v3;
    public byte v4;
    public byte v5;
    public byte v6;
    public byte v7;
    public byte v8;
    public byte v9;
    public ushort v10;
    public byte v11;
}

/// <summary>
/// 動物外觀表 animalbodyinfo 的一列 (每種動物 9 列，"x,y" 字串)
/// </summary>
public struct sAnimalStructType
{
    public string nsize;
    public string nposition;
    public int nsprite;
    public string rsize;
    public string rposition;
    public int rsprite;
    public string ysize;
    public string yposition;
    public int ysprite;
}

/// <summary>
/// 新手教學投擲表 NewHandThrowList 的一列
/// </summary>
public struct sNewHandThrowListType
{
    public ushort StageNo;
    public byte Round;
    public byte Kind1;
    public byte Kind2;
    public byte Kind3;
}

/// <summary>
/// 新手教學掉落表 NewHandFallList 的一列 (每欄 "a,b,..." 字串)
/// </summary>
public struct sNewHandFallListType
{
    public ushort StageNo;
    public byte Round;
    public string Column1;
    public string Column2;
    public string Column3;
    public string Column4;
    public string Column5;
    public string Column6;
    public string Column7;
    public string Column8;
    public string Column9;
}

/// <summary>
/// 分數表 AnimalScore 的一列 (No = eMixType 值或 21..24)
/// </summary>
public struct sAnimalScoreType
{
    public ushort No;
    public ushort Evolution;
    public ushort BombSelf;
}
