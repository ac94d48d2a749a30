// Stand-in for NGUI 3.5 (a UI library, not rebuilt): the widgets the game sets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel). Nothing is drawn; each widget keeps what it is told.
using UnityEngine;

/// <summary>
/// Base of everything NGUI places on screen.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
}

/// <summary>
/// A widget: draw order.
/// </summary>
public class UIWidget : UIRect
{
    private int mDepth;

    /// <summary>
    /// Draw order; higher is drawn on top.
    /// </summary>
    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public void SetDimensions(int w, int h)
    {
    }

    /// <summary>
    /// Snaps the widget to whole pixels: position rounded, scale back to 1 (keeping its sign).
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
    }
}

/// <summary>
/// What sprites and textures share: how much of the image is filled, and in which direction.
/// </summary>
public class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;
    private bool mInvert;

    /// <summary>
    /// Filled part, 0 to 1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public bool invert
    {
        get { return mInvert; }
        set { mInvert = value; }
    }
}

/// <summary>
/// A sprite: an image named in an atlas.
/// </summary>
public class UISprite : UIBasicSprite
{
    private UIAtlas mAtlas;
    private string mSpriteName = string.Empty;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? string.Empty; }
    }
}

/// <summary>
/// A widget that draws one texture of its own.
/// </summary>
public class UITexture : UIBasicSprite
{
    private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

/// <summary>
/// A text label.
/// </summary>
public class UILabel : UIWidget
{
    private string mText = string.Empty;

    /// <summary>
    /// The text shown; null is kept as an empty text.
    /// </summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}
