/// <summary>
/// 新手教學遮罩的一種模式 (位置與大小)
/// </summary>
public struct sUiMode
{
    /// <summary>
    /// Position is float, while size is whole int units.
    /// </summary>
    public float PosX;
    public float PosY;
    public int SizeX;
    public int SizeY;
}
