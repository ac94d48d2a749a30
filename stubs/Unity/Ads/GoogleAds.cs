// Stand-in for the game's Google Mobile Ads wrapper (GoogleAds): an ad service is not rebuilt; each request is
// recorded and printed, and reported loaded; nothing is shown.
using System;
using System.Collections.Generic;

/// <summary>
/// Banner and interstitial ads. The ad unit ids come from the game's PluginMgr (GetBannerUnitId,
/// GetFullAdUnitId), as the wrapper reads them.
/// </summary>
public class GoogleAds
{
    private static GoogleAds mInst;

    /// <summary>Every request, in order, e.g. "RequestBanner YOUR_BANNER_AD_UNIT_ID_2".</summary>
    public static readonly List<string> Requests = new List<string>();

    public static GoogleAds Inst
    {
        get
        {
            if (mInst == null)
            {
                mInst = new GoogleAds();
            }
            return mInst;
        }
    }

    /// <summary>Whether a banner is loaded and on the screen.</summary>
    public static bool BannerShown { get; private set; }

    public void RequestBanner()
    {
        Record("RequestBanner " + PluginHost.CallGame("PluginMgr", "GetBannerUnitId"));
        BannerShown = true;
    }

    public void HideBanner()
    {
        Record("HideBanner");
        BannerShown = false;
    }

    public void DestroyBanner()
    {
        Record("DestroyBanner");
        BannerShown = false;
    }

    public void RequestInterstitial()
    {
        Record("RequestInterstitial " + PluginHost.CallGame("PluginMgr", "GetFullAdUnitId"));
    }

    private static void Record(string request)
    {
        Requests.Add(request);
        Console.WriteLine("GoogleAds: " + request + " (done)");
    }
}
