/*
 * Boss picture panel. SetBoss picks the boss sprite from the stage number. Showing the panel plays
 * the boss sound and schedules DoClose after 7 seconds. DoClose, run by that timer or by a direct
 * call, hides the panel and opens the stage info panel.
 */
using UnityEngine;

/// <summary>
/// BOSS圖片展示
/// </summary>
public class UI029 : BaseUI
{
    #region override
    public override string ResName { get { return "UI029"; } }

    protected override void OnLoadComplete()
    {
        mBossSpr = ComponentUtil.GetComponent<UISprite>("UI029/S03");
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            MonoSingleton<SoundManager>.Inst.PlayBossAppear();

            //7秒收起
            base.InvokeRepeating("DoClose", 7f, 0f);
        }
    }
    #endregion

    #region 按鈕功能
    public void DoClose()
    {
        // Cancelling stops the scheduled call from firing after an early close.
        base.CancelInvoke("DoClose");
        gameObject.SetActive(false);
        MonoSingleton<UIManager>.Inst.OpenUI((int)UIManager.UIPanel.UI_STAGE_INFO);
    }
    #endregion

    #region Properity
    /// <summary>
    /// Boss照片
    /// </summary>
    /// <param name="stageNo"></param>
    public void SetBoss(ushort stageNo)
    {
        // The stage number is divided by ten and written with three digits: stage 25 gives
        // boss002, and stage 9 gives boss000.
        mBossSpr.spriteName = string.Format("boss{0:000}",stageNo/10);
        // The sprite is first sized to its image, then its X and Y scale are set back to 1.
        mBossSpr.MakePixelPerfect();
        TransformUtil.SetLocalScaleX(mBossSpr.gameObject.transform, 1f);
        TransformUtil.SetLocalScaleY(mBossSpr.gameObject.transform, 1f);
    }
    #endregion

    #region member
    UISprite mBossSpr = new UISprite();
    #endregion
}
