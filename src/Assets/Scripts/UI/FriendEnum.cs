/// <summary>
/// 好友介面 (UI006) 的用途
/// </summary>
public enum eFriendFunction
{
    FriendList = 0,
    Banana,
    Unlock,
}

/// <summary>
/// 好友介面的分頁 (分頁按鈕的 Index)
/// </summary>
public enum eSocialPlatform
{
    /// <summary>
    /// Numbering starts at 1 to match the tab button index.
    /// </summary>
    Normal = 1,
    FaceBook = 2,
}
