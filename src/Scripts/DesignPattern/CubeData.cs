using UnityEngine;

/// <summary>
/// 方塊上的地板資料 (盤面索引與 block 表的列)
/// </summary>
public struct sFloorData
{
    public int Index;
    public sStageBlockType Floor;
}

/// <summary>
/// 傳送門資料 (編號, 前一個, 下一個, 位置)
/// </summary>
public struct sPortalData
{
    public byte no;
    /// <summary>
    /// Byte fields limit portal numbers to 0–255.
    /// </summary>
    public byte pre;
    public byte next;
    public Vector2 position;
}
