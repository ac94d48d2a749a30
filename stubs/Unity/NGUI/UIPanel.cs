// Stand-in for NGUI 3.5 (a UI library, not rebuilt): UIPanel (its clipping offset) and UIScrollView (a drag area; nothing is dragged headless).
using UnityEngine;

/// <summary>
/// A panel that holds widgets and clips them to its area.
/// </summary>
public class UIPanel : UIRect
{
    private Vector2 mClipOffset;

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }
}

/// <summary>
/// A scrollable area; the game only turns it on and off.
/// </summary>
public class UIScrollView : MonoBehaviour
{
}
