/*
 * Plays the boss-destroy sound when shown, hides itself five seconds later, and then opens UI027
 * with the stage number and score string kept by SetData. SetData should run before that close so
 * UI027 gets real values; it also chooses and sizes the boss sprite.
 */
using UnityEngine;

/// <summary>
/// BOSS 스테이지 연출
/// </summary>
public class UI052 : BaseUI
{
    private string mScoreStr;
    private UISprite mBossSpr = new UISprite();
    private ushort mStageNo;

    protected override void OnLoadComplete()
    {
        mBossSpr = ComponentUtil.GetComponent<UISprite>("UI052/S02");

    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            MonoSingleton<SoundManager>.Inst.PlayBossDestroy();
            InvokeRepeating("DoClose", 5, 0);
        }
    }


    public override string ResName
    {
        get { return "UI052"; }
    }

    public void DoClose()
    {
        // Stops the scheduled invoke so DoClose acts once per showing.
        CancelInvoke("DoClose");
        gameObject.SetActive(false);
        MonoSingleton<UIManager>.Inst.OpenUI027(mStageNo, mScoreStr);
    }

    /// <summary>
    /// 스테이지 번호와 점수를 세팅한다.
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="value"></param>
    public void SetData(ushort stageNo, string value)
    {
        mStageNo = stageNo;
        mScoreStr = value;
        // Integer division by ten, padded to three digits: stage 25 gives "boss002", stage 5 gives
        // "boss000".
        mBossSpr.spriteName = "boss" + ((stageNo / 10).ToString("000"));
        mBossSpr.MakePixelPerfect();
        // Scaling runs after MakePixelPerfect, so the sprite ends at 80% of its native pixel size.
        TransformUtil.SetLocalScaleX(mBossSpr.gameObject.transform, 0.8f);
        TransformUtil.SetLocalScaleY(mBossSpr.gameObject.transform, 0.8f);
    }
}
