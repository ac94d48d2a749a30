/*
 * Keeps the current stage number, a boss flag derived from it, and a flag that gates taps on the
 * board. SetStageInfo closes that gate and starts RoundManager and then CubeManager.
 * StageControlEnable later reopens it, and only while UI001 is visible also switches the portal
 * effect and resumes the throw countdown.
 */
using WelbeTec.DesignPattern;

/// <summary>
/// 關卡盤面：目前的關卡編號、是否為 Boss 關、關卡操作是否開啟
/// </summary>
public class AnimalBoard : Singleton<AnimalBoard>
{
    private const int BOSS_STAGE_UNIT = 10;   // 每張地圖的最後一關 (第 10、20... 關) 是 Boss 關

    private ushort mNowStageNo = 0;
    private bool mIsBossStage = false;
    private bool mIsStageControlEnable = false;

    /// <summary>
    /// 目前的關卡編號
    /// </summary>
    public ushort NowStageNo
    {
        get { return mNowStageNo; }
        set
        {
            mNowStageNo = value;
            // Stage 20 is a boss stage, 15 is not, and 0 is excluded although 0 % 10 is 0. The
            // IsBossStage setter can override this until the number is set again.
            mIsBossStage = value > 0 && value % BOSS_STAGE_UNIT == 0;
        }
    }

    /// <summary>
    /// 是否為 Boss 關
    /// </summary>
    public bool IsBossStage
    {
        get { return mIsBossStage; }
        set { mIsBossStage = value; }
    }

    /// <summary>
    /// 盤面是否接受點擊
    /// </summary>
    public bool IsStageControlEnable
    {
        get { return mIsStageControlEnable; }
    }

    /// <summary>
    /// 設定目前關卡的資訊：回合規則與盤面開始 (盤面先關閉，等目標畫面關閉後才開啟)
    /// </summary>
    public void SetStageInfo()
    {
        // AnimalBtn.OnClick ignores taps while this is false, so the board stays closed while the
        // round and board start.
        mIsStageControlEnable = false;
        MonoSingleton<RoundManager>.Inst.OnStart();
        MonoSingleton<CubeManager>.Inst.OnStart();
    }

    /// <summary>
    /// 開啟或關閉關卡操作：盤面點擊、時間關的倒數與傳送門特效、投擲倒數的暫停
    /// </summary>
    public void StageControlEnable(bool enable)
    {
        mIsStageControlEnable = enable;
        // If UI001 is hidden, only the flag changes.
        if (!MonoSingleton<UIManager>.Inst.IsUIVisible(UIType.UI001))
        {
            return;
        }
        MonoSingleton<CubeManager>.Inst.PortalEffectEnable(enable);
        // Disabling does not pause the countdown here; only enabling resumes it.
        if (enable)
        {
            UI001 ui = MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001) as UI001;
            ui.DoPauseCountDown(false);
        }
    }
}
