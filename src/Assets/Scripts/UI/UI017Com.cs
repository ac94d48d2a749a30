/// <summary>
/// UI017 信件格的文字元件
/// </summary>
public struct sLabelCom
{
    /// <summary>
    /// One entry per UI017 row, in the same order. A field stays null when its child is missing.
    /// </summary>
    public UILabel NameLab;
    public UILabel DateLab;
    public UILabel ContentLab;
}

/// <summary>
/// UI017 信件格的圖片元件
/// </summary>
public struct sSpriteCom
{
    public UISprite HeadPic;
    public UITexture HeadTexture;
    public UISprite ItemPic;
}
