using System;
using UnityEngine;

/// <summary>
/// 道具 (編號, 數量)，存在 sPlayer.ItemAy 中 (JSON / XML)
/// </summary>
[Serializable]
public struct sItem
{
    public int ID;
    public int Num;
}

/// <summary>
/// 兌換碼得到的道具 (編號, 數量)，sExchangeResult.ItemAy / UI076
/// </summary>
public struct sItemAy
{
    public int ID;
    public int Num;
}

/// <summary>
/// 關卡條件或目標 (種類, 數值)
/// </summary>
public struct sStageTarget
{
    public ushort Kind;
    public uint Value;
}

/// <summary>
/// 動物身體一個部位的圖片、大小與位置
/// </summary>
public struct sBodyInfo
{
    public Vector2 Size;
    public Vector2 Pos;
    public string SpriteName;
}
