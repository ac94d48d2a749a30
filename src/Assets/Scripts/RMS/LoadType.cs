/// <summary>
/// 資源來源
/// </summary>
public enum LoadType
{
    Res,    // 遊戲內附的 Resources
    Ast,    // 從伺服器下載的 AssetBundle
}
