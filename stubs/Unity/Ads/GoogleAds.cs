// Stand-in for the game's Google Mobile Ads wrapper (GoogleAds): an ad service is not rebuilt; each request is
// printed as done; nothing is loaded or shown.
using System;

/// <summary>
/// Banner and interstitial ads. The ad unit ids come from the game's PluginMgr (GetBannerUnitId,
/// GetFullAdUnitId), as the wrapper reads them.
/// </summary>
public class GoogleAds
{
    public void RequestBanner()
    {
        Record("RequestBanner " + PluginHost.CallGame("PluginMgr", "GetBannerUnitId"));
    }

    public void HideBanner()
    {
        Record("HideBanner");
    }

    public void DestroyBanner()
    {
        Record("DestroyBanner");
    }

    public void RequestInterstitial()
    {
        Record("RequestInterstitial " + PluginHost.CallGame("PluginMgr", "GetFullAdUnitId"));
    }

    private static void Record(string request)
    {
        Console.WriteLine("GoogleAds: " + request + " (done)");
    }
}
