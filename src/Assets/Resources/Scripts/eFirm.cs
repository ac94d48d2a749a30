/// <summary>
/// 發行商 (GConst.VERSION 第一碼)
/// </summary>
public enum eFirm
{
    PeldaTro = 0,
    DorveLia = 1,
    Tw = 2,
}
