using UnityEngine;
using WelbeTec.PeldaTro;
using WelbeTec.PeldaTro.Message;
using WelbeTec.DesignPattern;

public class Main : MonoBehaviour
{
    /// <summary>
    /// 遊戲是否開始
    /// </summary>
    private bool mIsGameStart = false;
    /// <summary>
    /// 決定是否要結束程式的確認彈出視窗是否已經閃示
    /// </summary>
    private bool mIsShowedExitMessage = false;
    /// <summary>
    /// 遊戲是否開始
    /// </summary>
    public bool IsGameStart
    {
        get
        {
            return mIsGameStart;
        }
        set
        {
            mIsGameStart = value;
        }

    }
    private void Awake()
    {
        MainInit();
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // Zero timeScale freezes scaled time while the app is in the background. Resuming
            // restores normal speed.
            Time.timeScale = 0.0f;
            pauseGame();
        }
        else
        {
            Time.timeScale = 1.0f;
            resumeGame();
        }
    }

    private void OnGUI()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey stays true every frame the key is held, and OnGUI can run several times per
            // frame, so the guards below must hold across repeated calls.
            if (Input.GetKey(KeyCode.Escape))
            {
                // Escape is ignored while a tutorial step is active and the logo screen is hidden.
                // Stage number 0 is checked as the RecruitAnt step.
                if (!UIManager.Inst.IsUIVisible((int)UI_INDEX.LOGO) && NewHandManager.Inst.InNewHand(AnimalBoard.Inst.NowStageNo == 0 ? eNewHand.RecruitAnt : AnimalBoard.Inst.NowStageNo))
                {
                    return;
                }
                // On the main screen Escape opens the options instead of the exit prompt.
                if (UIManager.Inst.IsUIVisible((int)UI_INDEX.MAIN))
                {
                    var ui = UIManager.Inst.GetUIComponent((int)UI_INDEX.MAIN) as UI001;
                    ui.DoOption();
                }
                else if (!mIsShowedExitMessage)
                {
                    // Set before the box is shown so a held key opens only one exit prompt.
                    // Cancelling clears it.
                    mIsShowedExitMessage = true;
                    GMessage.Inst.ShowMessageBox(
                        GTextConst.Inst[296],
                        QuitGame,
                        null,
                        CancelQuitGame,
                        null,
                        190,
                        157);

                }
                return;
            }
        }
    }

    private void QuitGame(object data)
    {
        Application.Quit();
    }

    private void CancelQuitGame(object data)
    {
        mIsShowedExitMessage = false;
    }

    private void pauseGame()
    {

        if (!mIsGameStart)
        {
            return;
        }
    }

    private void resumeGame()
    {
        // Nothing is refreshed on resume before the game has started.
        if (!mIsGameStart)
        {
            return;
        }
        GPlayer.Inst.AdjPower();
        UIManager.Inst.HandleTimeUpdate();
    }

    private void MainInit()
    {
        // PeldaTro leaves the server path unchanged.
        switch (GConst.GAME_FIRM)
        {
            case eFirm.PeldaTro:
                break;
            case eFirm.DorveLia:
                RMSGlobal.SetServerPath("http://203.0.113.10/");
                break;
            case eFirm.Tw:
                RMSGlobal.SetServerPath("http://203.0.113.11/");
                break;
        }

        // Runs in Awake, so plugins are initialised before FBInitial in Start.
        PluginMgr.Inst.Initial();
    }

	// Use this for intialization
	private void Start () {

        GData.Inst.LoadConstData();
        
        SoundManager.Inst.OnStart();
        UIManager.Inst.OpenUI((int)UI_INDEX.LOGO);

        PluginMgr.Inst.FBInitial();
        GFunction.CheckEditor();
	}
	
	private void OnDestroy()
    {
        PluginMgr.Inst.Destroy();
    }
}
