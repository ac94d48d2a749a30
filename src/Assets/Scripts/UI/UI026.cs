/*
 * Defeat panel. While shown, it disables stage control and plays the defeat sound, and it
 * re-enables control when hidden. DoClose clears the board, closes this panel and the info panel,
 * and opens the UI_STAGE panel. DoAgain spends power to restart the current stage. When DecPower
 * returns false, it shows a message and opens the buy popup for shop position 9, with DoAgain as
 * the success callback.
 */
using UnityEngine;

using WelbeTec.DesignPattern;

/// <summary>
/// 落敗介面
/// </summary>
public class UI026 : BaseUI
{
    #region override
    public override string ResName{ get{ return "UI026"; }}
    protected override void OnLoadComplete()
    {
        UILabel label = ComponentUtil.GetComponent<UILabel>("UI026/B01/L01");
        label.text = Singleton<GTextConst>.Inst[78];

        label = ComponentUtil.GetComponent<UILabel>("UI026/S03/L01");
        label.text = Singleton<GTextConst>.Inst[79];

        mStageLab = ComponentUtil.GetComponent<UILabel>("UI026/S02/L01");

        //設置按鈕
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoAgain");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoClose");
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            Singleton<AnimalBoard>.Inst.StageControlEnable(false);
            MonoSingleton<SoundManager>.Inst.PlayDefeat();  //播放聲音
        }
        else
        {
            Singleton<AnimalBoard>.Inst.StageControlEnable(true);
        }
    }
    #endregion

    #region 按鈕功能
    /// <summary>
    /// 關閉介面
    /// </summary>
    public void DoClose()
    {
        MonoSingleton<CubeManager>.Inst.Destroy();
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_FAIL);
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_INFO);
        MonoSingleton<UIManager>.Inst.OpenUI((int)UIManager.UIPanel.UI_STAGE);
    }

    public void DoAgain()
    {
        if (Singleton<GPlayer>.Inst.DecPower())
        {
            // Restarts the current stage only after DecPower returns true.
            MonoSingleton<Protocol>.Inst.SendStartStage(Singleton<AnimalBoard>.Inst.NowStageNo);

            MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_FAIL);

            MonoSingleton<CubeManager>.Inst.Destroy();            //因為要直接call  start ok走流程 , 介面上的cube必須清空 不等price , info被close後才呼叫

            MonoSingleton<UIManager>.Inst.ReStartGame();

            // The boss tune is chosen only for boss stages. Other stages leave the music to the
            // restart.
            if(Singleton<AnimalBoard>.Inst.IsBossStage)
            {
                MonoSingleton<SoundManager>.Inst.PlayBGM((int)SoundManager.eMUSIC.BOSS); //BOSS
            }
        }
        else
        {
            MonoSingleton<UIManager>.Inst.OpenUI010(193);    //打開對話框體力不足
            // Passing DoAgain means a completed purchase re-enters this method. If power is still
            // short, the message and popup appear again.
            MonoSingleton<UIManager>.Inst.OpenUI021(9, DoAgain);
        }
    }
    #endregion

    #region Properity
    /// <summary>
    /// 設置關卡號碼
    /// </summary>
    /// <param name="stageNo"></param>
    public void SetStageNo(ushort stageNo)
    {
        // Only the stage label is set here. The stage to retry comes from AnimalBoard.NowStageNo.
        mStageLab.text = Singleton<GTextConst>.Inst[14, stageNo];
    }
    #endregion

    #region member
    UILabel mStageLab;
    #endregion
}
