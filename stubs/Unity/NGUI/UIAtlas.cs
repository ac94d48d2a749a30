// Stand-in for NGUI 3.5 (a UI library, not rebuilt): UIAtlas and UIFont, the art holders; no art is kept, an atlas is known by its object's name.
using UnityEngine;

/// <summary>
/// A sprite atlas. Sprites refer to it; its name is the name of the object it sits on.
/// </summary>
public class UIAtlas : MonoBehaviour
{
}

/// <summary>
/// A font for labels; a dynamic font wraps an engine font.
/// </summary>
public class UIFont : MonoBehaviour
{
    private Font mDynamicFont;

    public Font dynamicFont
    {
        get { return mDynamicFont; }
        set { mDynamicFont = value; }
    }
}
