// Stand-in for UniWebView 1.x/2.x (a native web view plug-in): nothing is shown; a load prints its URL and reports
// success on the next frame; Show asks the game for the view's margins.
using System;
using System.Collections;
using UnityEngine;

public enum UniWebViewOrientation
{
    Portrait
}

/// <summary>The margins of the web view from the screen's edges, in points.</summary>
public class UniWebViewEdgeInsets
{
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
    }
}

/// <summary>The device screen the web view lies on (a 720x1280 portrait phone).</summary>
public class UniWebViewHelper
{
    public static int screenWidth { get { return 720; } }

    public static int screenHeight { get { return 1280; } }
}

/// <summary>
/// A web view component. Load prints "UniWebView: load URL" and raises OnLoadComplete (success) on the next
/// frame; Show asks InsetsForScreenOreitation for its margins; Hide does nothing.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;

    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public string url;

    public void Load()
    {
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
            InsetsForScreenOreitation(this, UniWebViewOrientation.Portrait);
        }
    }

    public void Hide()
    {
    }
}
