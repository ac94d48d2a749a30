/// <summary>
/// UI032 好友格的元件
/// </summary>
public struct sFriendObj
{
    /// <summary>
    /// A default instance leaves all three references null.
    /// </summary>
    public UISprite HeadPic;
    public UITexture HeadTexture;
    public UILabel Name;
}
