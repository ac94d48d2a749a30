using WelbeTec.DesignPattern;
using UnityEngine;
#pragma warning disable 618

public class PluginMgr : Singleton<PluginMgr> {

    public PluginMgr() {
    }

    /// <summary>
    /// The CmBillingAndroid branch initializes only when running on Android, so in the editor and
    /// on other platforms nothing is set up. The other two branches request a banner and initialize
    /// Store on every platform, and one of them starts Countly first.
    /// </summary>
    public void Initial() {
        eFirm firm = GConst.GAME_FIRM;
        switch(firm) {
            case eFirm.PeldaTro: {
                if(Application.platform == RuntimePlatform.Android) {  //No PeldaTro IAP in editor.
                    CmBillingAndroid.Instance.InitializeApp();
                }
                break;
            }
            case eFirm.DorveLia: {
                Countly.Init();
                Singleton<GoogleAds>.Inst.RequestBanner();
                Store.Inst.Initial();
                break;
            }
            case eFirm.Tw: {
                Singleton<GoogleAds>.Inst.RequestBanner();
                Store.Inst.Initial();
                break;
            }
        }
    }

    /// <summary>
    /// Only the two firms with GoogleAds branches start FB; OnFBInitComplete is passed as the
    /// callback for when FB.Init finishes.
    /// </summary>
    public void FBInitial() {
        if((GConst.GAME_FIRM == eFirm.DorveLia) ||
            (GConst.GAME_FIRM == eFirm.Tw)){
            FB.Init(OnFBInitComplete, null);
        }
    }

    public void HideBanner() {
        if((GConst.GAME_FIRM == eFirm.DorveLia) ||
            (GConst.GAME_FIRM == eFirm.Tw)){
            Singleton<GoogleAds>.Inst.HideBanner();
        }
    }

    /// <summary>
    /// Tears down per firm in the same way Initial set up: stops Countly where it was started and
    /// destroys the banner requested in Initial.
    /// </summary>
    public void Destroy() {
        eFirm firm = GConst.GAME_FIRM;
        switch(firm) {
            case eFirm.PeldaTro: {
                CmBillingAndroid.Instance.Exit();
                break;
            }
            case eFirm.DorveLia: {
                Countly.Stop();
                Singleton<GoogleAds>.Inst.DestroyBanner();
                break;
            }
            case eFirm.Tw: {
                Singleton<GoogleAds>.Inst.DestroyBanner();
                break;
            }
        }
    }

    /// <summary>
    /// Returns a fixed key string for each of two firms and string.Empty for any other, so callers
    /// never receive null.
    /// </summary>
    public string GetPublicKey() {
        if(GConst.GAME_FIRM == eFirm.DorveLia) {
            return "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAiGr0EltFn9nDp48CPY8L8igrIGRdYv5tLwTwtsPL4rrovq0DfCTFv79O" +
                    "/6e6DSeWEtWG/qo+PkbGttUnMU9FKzGAykBXvc1mVoo72F2yF8MiTLaNEWCEyVfKu3yQhYH6X6L83qqiZh" +
                    "/tDiaQbfOkAF4EF8DY1uvdpeMrvPY7u4TjNJp8osSl/H0bS0lJE5upxb/gmArDVl5EXf1UMzwbVuRg" +
                    "/8C7OoT6/ENvHxfQDPEoBJFDHc09DjB1xBHAhE+tSuK4MLYReMYG8OYSPuxvAUT+/P89VZdlMBU6FHWQgkS3XnggI3IvPiHV" +
                    "6lN1RkQ5K9iiiAMVzQPBnykH3nQcTwIDAQAB";
        } else if(GConst.GAME_FIRM == eFirm.Tw) {
            return "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAqQSC6hQ0Ttghuek1xb8IuGDRKEHrcxVkcWKiR6jnJ4B" +
                "lPvFyfkSI3D6njyGlCiBxZHGRmsU9qW47qbNxIc+xND8kt2kBXDR0EZI7IBtE" +
                "4wDAGe2BApzUVdbpPBgL/K2oFInLGZLCNmlOCHEJw08skcy6D6N0tVQDo453hqR3xw37TdiNVZ" +
                "wdf8sD+8WHo5o8TEnzvAlbYFuQngjRtcEc5hXDOX/zg+9paVfOkpajbVOmlIBzasnvK6TkgNca" +
                "JrRUH56v1qKLubetMmP/+50yzetEt9oMutg3jQMAfwh2tnvqkZHAgW0JyTXiioRZZr" +
                "w8O8rGBsiBeoImXo8M8M2V1wIDAQAB";
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds a new array on each call: five product ids for one firm, four for the other, and null
    /// for any other firm, a case GetSKU handles.
    /// </summary>
    public string[] GetSKUS() {
        if(GConst.GAME_FIRM == eFirm.DorveLia) {
            return new string[] {
                    "eu.dorvelia.junglepetssaga.diamond50",
                    "eu.dorvelia.junglepetssaga.diamond220",
                    "eu.dorvelia.junglepetssaga.diamond450",
                    "eu.dorvelia.junglepetssaga.diamond1000",
                    "eu.dorvelia.junglepetssaga.diamond2000",
            };
        } else if(GConst.GAME_FIRM == eFirm.Tw) {
            return new string[] {
                    "frhr60",
                    "frhr190",
                    "frhr320",
                    "frhr650",
                };
        }
        return null;
    }

    /// <summary>
    /// A null list or an out-of-range index gives string.Empty. For example, index 4 returns the
    /// fifth id from the five-entry list but string.Empty for the four-entry list.
    /// </summary>
    public string GetSKU(int index) {
        string[] skus = GetSKUS();
        if(skus == null || index < 0 || index >= skus.Length) {
            return string.Empty;
        }
        return skus[index];
    }

    /// <summary>
    /// Firms without ad branches get string.Empty; GetFullAdUnitId below follows the same pattern.
    /// </summary>
    public string GetBannerUnitId() {
        if(GConst.GAME_FIRM == eFirm.DorveLia) {
            return "YOUR_BANNER_AD_UNIT_ID_1";
        } else if(GConst.GAME_FIRM == eFirm.Tw) {
            return "YOUR_BANNER_AD_UNIT_ID_2";
        }
        return string.Empty;
    }

    public string GetFullAdUnitId() {
        if(GConst.GAME_FIRM == eFirm.DorveLia) {
            return "YOUR_INTERSTITIAL_AD_UNIT_ID_1";
        } else if(GConst.GAME_FIRM == eFirm.Tw) {
            return "YOUR_INTERSTITIAL_AD_UNIT_ID_2";
        }
        return string.Empty;
    }

    public void DoFullAd() {
        if((GConst.GAME_FIRM == eFirm.DorveLia) ||
            (GConst.GAME_FIRM == eFirm.Tw)){
            Singleton<GoogleAds>.Inst.RequestInterstitial();
        }
    }

    /// <summary>
    /// Only the CmBillingAndroid firm asks the plugin; every other firm reports music as enabled.
    /// </summary>
    public bool IsMusicEnabled() {
        eFirm firm = GConst.GAME_FIRM;
        switch(firm) {
            case eFirm.PeldaTro: {
                return CmBillingAndroid.Instance.IsMusicEnabled();
            }
        }
        return true;
    }

    /// <summary>
    /// Does nothing unless GameDataManager reports a saved Facebook login. If one exists, it resets
    /// the buttons on UI002 and then starts the login through FBManager.
    /// </summary>
    private void OnFBInitComplete() {
        if(!GameDataManager.IsHaveLoginFB()) {
            return;
        }

        UI002 ui002 = UIManager.Inst.GetUIComponent((int)eUIName.UI002) as UI002;
        ui002.ReSetButton();
        FBManager.Inst.DoFBLogin();
    }
}
#pragma warning restore 618
