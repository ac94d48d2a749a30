/*
 * Runs the start screen. OnLoadComplete fills the labels and binds buttons B01, B02 and B03 to
 * Do360Login, DoFBLogin and DoTransform. It also hides B02 for the PeldaTro firm and applies the
 * plugin's music flag to the sound manager. Do360Login starts the StartLoading coroutine, which
 * loads resource data if it is not loaded yet and then calls DoLogin. DoLogin loads the save,
 * settles the sound settings, destroys UI 2 and then opens either UI 33 or UI 8 with the next
 * tutorial step or main screen. mIsMusicEnabled links the two phases: OnLoadComplete sets it, and
 * DoLogin reads it for PeldaTro.
 */
using UnityEngine;
using System.Collections;
using WelbeTec.DesignPattern;

public class UI002 : BaseUI {
    private UIButton mFBBtn;
    private UIGrid mBtnGrid;
    /// <summary>
    /// Set from PluginMgr in OnLoadComplete. For PeldaTro, DoLogin copies it into both GPlayer
    /// sound settings, so its value at login is whatever the plugin reported when the screen
    /// loaded.
    /// </summary>
    bool mIsMusicEnabled=true;

    protected override void OnLoadComplete() {

        GTextConst.Inst.LabelText(GetPath("G01/B01/L01"), 1);
        GTextConst.Inst.LabelText(GetPath("G01/B02/L01"), 2);
        GTextConst.Inst.LabelText(GetPath("G01/B02/L02"), 10006); // 新增Facebook的logo指示文字
        GTextConst.Inst.LabelText(GetPath("B03/L01"), 10000);
        GTextConst.Inst.LabelText("UI002/L01", GConst.GAME_VERSION_STRING);
        ComponentUtil.SetButtonClickEvt(this, "B01", "Do360Login");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoFBLogin");
        ComponentUtil.SetButtonClickEvt(this, "B03", "DoTransform");
        mBtnGrid = ComponentUtil.GetComponent<UIGrid>("UI002/G01");
        mFBBtn = ComponentUtil.GetComponent<UIButton>("UI002/G01/B02");
        
        // ReSetButton uses mBtnGrid and mFBBtn, so this call must stay after the two lookups
        // above.
        if (GConst.GAME_FIRM == eFirm.PeldaTro)
        {
            ReSetButton();
        }

        // One flag switches both background music and sound effects, and startup sound 6 plays
        // only when it is on.
        mIsMusicEnabled = Singleton<PluginMgr>.Inst.IsMusicEnabled();
        MonoSingleton<SoundManager>.Inst.BGMEnable(mIsMusicEnabled);
        MonoSingleton<SoundManager>.Inst.AudioEnable(mIsMusicEnabled);
        if (mIsMusicEnabled)
        {
            MonoSingleton<SoundManager>.Inst.PlayAudio(6);
        }
    }

    public void ReSetButton() {
        mFBBtn.gameObject.SetActive(false);
        // Reposition lets the grid close the gap left by the hidden button.
        mBtnGrid.Reposition();
    }

    public override string ResName { get { return "UI002"; } }

    public void Do360Login() {
        // When CheckEditor is true the method returns at once, so no loading or login happens.
        if (GFunction.CheckEditor()) return;
        PluginMgr.Inst.HideBanner();
        CoroutineManager.StartCoroutineEx(StartLoading());
    }

    //讀取資料
    public void DoLogin() {
        GameDataManager.Inst.Load();
        GPlayer.Inst.AdjPower();
        // For PeldaTro the plugin flag overwrites the saved sound settings. For other firms, the
        // settings just loaded by GameDataManager drive the sound manager.
        if (GConst.GAME_FIRM == eFirm.PeldaTro)
		{
			GPlayer.Inst.IsBGMEnable=mIsMusicEnabled;
			GPlayer.Inst.IsAudioEnable=mIsMusicEnabled;

		}
		else
		{
			SoundManager.Inst.BGMEnable(GPlayer.Inst.IsBGMEnable);
			SoundManager.Inst.AudioEnable(GPlayer.Inst.IsAudioEnable);
		}

		if(GConst.GAME_FIRM != eFirm.PeldaTro)
		{
	        // On a data error the player data is reset, UI 2 is destroyed and a login is sent. The
	        // method then returns before the tutorial step or any screen is opened.
	        if(GPlayer.Inst.IsDataError) {
	            GPlayer.Inst.InitData(false);
	            UIManager.Inst.DestroyUI(2);
	            Protocol.Inst.SendLogin();
	            return;
	        }
		}
        NewHandManager.Inst.Step = GPlayer.Inst.Data.NewHandStep;
        UIManager.Inst.DestroyUI(2);
        if(GPlayer.Inst.Name == string.Empty) {
            // UI 33 opens only when SendLogin returns null.
            if(Protocol.Inst.SendLogin() == null)
                UIManager.Inst.OpenUI(33);
        } else {
            UIManager.Inst.OpenUI(8);
            if(NewHandManager.Inst.InNewHand(eNewHand.RecruitAnt))
               NewHandManager.Inst.StartStep(NewHandManager.Inst.Step);
            else
                UIManager.Inst.OpenUI030();

            // An empty ID sends a create request. Otherwise the friend list, polling and account
            // requests are sent in that order.
            if(GPlayer.Inst.ID == string.Empty) {
                Protocol.Inst.SendCreate();
             } else {
                Protocol.Inst.SendFriendsList();
                Protocol.Inst.SendPolling();
                Protocol.Inst.SendSetAccount();
            }
        }
    }

    //正在讀取資源
    IEnumerator StartLoading() {
        RMS.Inst.RD.IsUseLocalData = true;
        // If the data is already loaded, the coroutine skips straight to DoLogin.
        if(!RMS.Inst.RD.IsLoadEnd) {

            yield return CoroutineManager.StartCoroutineEx(RMS.Inst.RD.StartLoad()).coroutine;

            // Kinds 2 and 4 end the coroutine with no login. Kind 3 reports a check error but
            // still loads game data and logs in. Any other value continues without a report.
            switch(RMS.Inst.RD.LoadKind) {
                case 2:
                    RMS.Inst.RD.VersionDownloadNewGame();
                    yield break;
                case 3:
                    RMS.Inst.RD.VersionCheckError();
                    break;
                case 4:
                    RMS.Inst.RD.VersionLoadDataError();
                    yield break;
            }
            yield return CoroutineManager.StartCoroutineEx(GData.Inst.LoadData()).coroutine;
        }
        DoLogin();
        Main com = ComponentUtil.GetComponent<Main>("Main Camera");
        if(com) { com.IsGameStart = true; }
        System.GC.Collect();
    }

    //Facebook登入
    void DoFBLogin() {
        // Hides the button the same way ReSetButton does, then starts the Facebook login and sets
        // the Facebook data flag.
        mFBBtn.gameObject.SetActive(false);
        mBtnGrid.Reposition();
        FBManager.Inst.DoFBLogin();
        GameDataManager.SetFBData(true);
    }

    // 基因轉換成功UI
    void DoTransform() {
        UIManager.Inst.OpenUI(74);
    }
}
