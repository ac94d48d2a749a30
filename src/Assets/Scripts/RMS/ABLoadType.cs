/// <summary>
/// AssetBundle 讀取狀態
/// </summary>
public enum ABLoadType
{
    New = 0,    // 沒讀過
    Loading,    // 讀取中
    Ok,         // 已讀完
}
