// Stand-in for UniWebView 1.x/2.x (a native web view plug-in): nothing is shown; a load prints its URL and reports
// success on the next frame, Show and Hide record whether the view would be seen.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}

/// <summary>The margins of the web view from the screen's edges, in points.</summary>
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

/// <summary>The device screen the web view lies on (a 720x1280 portrait phone).</summary>
public class UniWebViewHelper
{
    public static int screenWidth { get { return 720; } }

    public static int screenHeight { get { return 1280; } }
}

/// <summary>
/// A web view component. Load records the URL (Loaded), prints "UniWebView: load URL" and raises OnLoadComplete
/// (success) on the next frame; Show asks InsetsForScreenOreitation for its margins and marks it visible; Hide
/// marks it hidden.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;

    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    /// <summary>Every URL any web view loaded, in order.</summary>
    public static readonly List<string> Loaded = new List<string>();

    public string url;

    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    /// <summary>Whether the view would be on the screen.</summary>
    public bool visible { get; private set; }

    public void Load()
    {
        Loaded.Add(url);
        Console.WriteLine("UniWebView: load " + url);
        StartCoroutine(LoadComplete());
    }

    private IEnumerator LoadComplete()
    {
        yield return null;
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, true, null);
        }
    }

    public void Show()
    {
        if (InsetsForScreenOreitation != null)
        {
            insets = InsetsForScreenOreitation(this, UniWebViewOrientation.Portrait);
        }
        visible = true;
    }

    public void Hide()
    {
        visible = false;
    }
}
