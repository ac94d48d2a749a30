/*
 * Stage result panel. SetScore stores the stage and score and resets three stars to the empty
 * sprite. When the score earns at least one star, it disables buttons B01 and B02, plays the star
 * effects one after another, and counts the score label up. Each effect's end callback lights its
 * star and starts the next, re-enabling the buttons once mMaxStar stars are lit. Prize slots show
 * only while UIManager.IsStagePerfectPrize is true. Both exit buttons pass the result to
 * UI008HandleStageEnd and clear that flag.
 */
using UnityEngine;

using WelbeTec.DesignPattern;

/// <summary>
/// 關卡成績介面
/// </summary>
public class UI027 : BaseUI
{
    #region override
    public override string ResName{ get{ return "UI027"; }}

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText("UI027/B02/L01", 99);

        UILabel titleLabel = ComponentUtil.GetComponent<UILabel>("UI027/L01");
        titleLabel.text = Singleton<GTextConst>.Inst[137];

        mFirstPrizeLab = ComponentUtil.GetComponent<UILabel>("UI027/L03");
        mFirstPrizeLab.text = Singleton<GTextConst>.Inst[291];
        mFirstPrizeLab.gameObject.SetActive(false);

        mStageLab = ComponentUtil.GetComponent<UILabel>("UI027/S02/L01");

        // Stars come from S03 to S05, each with an E037 child. A missing object leaves its slot
        // null.
        for (int i = 0; i < mStarSprAy.Length; i++)
        {
            GameObject go = GameObjectUtil.FindChildGameObjectByName(base.gameObject, string.Format("S{0:00}", i+3));
            if (go == null)
                continue;

            mStarSprAy[i] = go.GetComponent<UISprite>();
            mEffectObjAy[i] = GameObjectUtil.FindChildGameObjectByName(go, "E037");
        }

        for (int i = 0; i < mColliderAy.Length; i++)
        {
            // Colliders of B01 and B02, switched by SetBtnEnable.
            mColliderAy[i] = ComponentUtil.GetComponent<BoxCollider2D>(string.Format("UI027/B{0:00}",i+1));
        }


        mGrid = ComponentUtil.GetComponent<UIGrid>("UI027/G01");
        var gridObj = GameObjectUtil.FindChildGameObjectByName(base.gameObject, "G01");
        if (gridObj)
        {
            // Prize slots are S01 to S03 under G01, each with a label at a path such as
            // G01/S02/L02.
            for (int i = 0; i < mPrizeObj.Length; i++)
            {
                mPrizeObj[i].Obj = GameObjectUtil.FindChildGameObjectByName(gridObj, string.Format("S{0:00}",i+1) );
                if (mPrizeObj[i].Obj)
                {
                    mPrizeObj[i].Sprite = ComponentUtil.GetComponent<UISprite>(string.Format("UI027/G01/S{0:00}",i+1));
                    mPrizeObj[i].Label = ComponentUtil.GetComponent<UILabel>(string.Format("UI027/G01/S{0:00}/L{0:00}",i+1,i+1));
                }
            }
        }

        mScoreLab = ComponentUtil.GetComponent<UILabel>("UI027/L02");

        //按鈕監聽
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoNext");
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            MonoSingleton<SoundManager>.Inst.PlayVictory();
        }
    }
    #endregion


    #region 按鈕功能
    /// <summary>
    /// 關閉
    /// </summary>
    public void DoClose()
    {
        // Both exits hide this panel and close the info panel. The last argument tells
        // UI008HandleStageEnd whether to go on, false here and true in DoNext.
        gameObject.SetActive(false);

        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_INFO);
        MonoSingleton<UIManager>.Inst.UI008HandleStageEnd(mStageNo,mScore,false);

        MonoSingleton<UIManager>.Inst.IsStagePerfectPrize = false;
    }

    /// <summary>
    /// 下一關
    /// </summary>
    public void DoNext()
    {
        gameObject.SetActive(false);

        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_INFO);
        MonoSingleton<UIManager>.Inst.UI008HandleStageEnd(mStageNo, mScore, true);

        MonoSingleton<UIManager>.Inst.IsStagePerfectPrize = false;
    }
    #endregion

    #region Properity
    /// <summary>
    /// 設定分數
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="value"></param>
    public void SetScore(ushort stageNo, string value)
    {
        mStageNo = stageNo;
        mStageLab.text = Singleton<GTextConst>.Inst[14, stageNo];
        mScoreLab.text = "0";

        // Each count-up step adds a twentieth of the score, e.g. 1000 gives 50.
        mScore = uint.Parse(value);
        mNowScore = 0;
        mShiftScore = mScore / 20;
        mScoreTime = 0;

        mMaxStar = Singleton<GData>.Inst.GetStageStar(stageNo,mScore);

        // Every star is reset to the empty sprite, with its effect hidden, before any new result.
        for (int i = 0; i < mStarSprAy.Length; i++)
        {
            mStarSprAy[i].spriteName = "icon018";
            mEffectObjAy[i].SetActive(false);
        }

        // With no stars, the score label stays "0", no count-up starts, and the buttons keep their
        // current state.
        if (mMaxStar == 0)
        {
            return;
        }

        SetBtnEnable(false);

        mNowStarIndex = 0;
        ShowStarEffect();
        //顯示獎勵
        SetPrizeObj();
        // The count-up starts after 0.5 s and ticks every 0.05 s.
        base.InvokeRepeating("RunScore", 0.5f, 0.05f);
    }

    /// <summary>
    /// 放免費奬勵restar跟其他的
    /// </summary>
    private void SetPrizeObj()
    {
        //Note:有剔除 firstPrize 1級開關
        if (false == MonoSingleton<UIManager>.Inst.IsStagePerfectPrize)
        {
            // When the flag is off, every prize slot and the first-prize label are hidden.
            for (int i = 0; i < mPrizeObj.Length; i++)
            {
                mPrizeObj[i].Obj.SetActive(false);
            }

            mFirstPrizeLab.gameObject.SetActive(false);
            return;
        }

        //資料
        sItem[] itemAy = Singleton<GData>.Inst.GetStagePrize(mStageNo);

        // With no prize data, the slots keep whatever state they had before.
        if (itemAy == null)
        {
            return;
        }

        // Slots are matched to items by index. An item with ID 0 or less hides its slot.
        for (int i = 0; i < itemAy.Length; i++)
        {
            if (itemAy[i].ID > 0)
            {
                mPrizeObj[i].Obj.SetActive(true);
                MonoSingleton<UIManager>.Inst.SetItemSprite(mPrizeObj[i].Sprite, (ushort)itemAy[i].ID);
                mPrizeObj[i].Label.text = itemAy[i].Num.ToString();
            }
            else
            {
                mPrizeObj[i].Obj.SetActive(false);
            }
        }

        // Repositioning after the slots are toggled lays the visible ones out in the grid.
        mGrid.Reposition();
        mFirstPrizeLab.gameObject.SetActive(true);
    }

    /// <summary>
    /// 顯示星星特效
    /// </summary>
    private void ShowStarEffect()
    {
        if (mNowStarIndex >= mStarSprAy.Length)
            return;

        // Plays E024 on the current star, and StarEffectEnd runs when the effect ends.
        MonoSingleton<EffectManager>.Inst.SetEffect("E024",mStarSprAy[mNowStarIndex].gameObject,Vector3.one, StarEffectEnd);
    }

    private void StarEffectEnd(object obj)
    {
        if (mNowStarIndex >= mStarSprAy.Length)
            return;

        mStarSprAy[mNowStarIndex].spriteName = "icon017";
        mEffectObjAy[mNowStarIndex].SetActive(true);
        mNowStarIndex++;

        // Example: with two stars, indices 0 and 1 are lit, then the buttons are re-enabled.
        if (mNowStarIndex >= mMaxStar)
        {
            SetBtnEnable(true);
            return;
        }

        ShowStarEffect();
    }
    /// <summary>
    /// Stops after 1.5 s of steps, or when the next step would pass mScore, and then shows the
    /// exact score. Example: with 1000 and a step of 50, tick 20 reaches 1000 and tick 21 sees 1050
    /// &gt; 1000 and stops. A score below 20 gives a step of 0, so the label stays 0 until the time
    /// limit.
    /// </summary>
    private void RunScore()
    {
        if (mScoreTime >= RUN_SCORE_TIME || mNowScore + mShiftScore > mScore)
        {
            base.CancelInvoke("RunScore");
            mNowScore = mScore;
        }
        else
        {
            mNowScore += mShiftScore;
            mScoreTime += 0.05f;  //0.05sec
        }

        mScoreLab.text = mNowScore.ToString();
    }

    private void SetBtnEnable(bool tf)
    {
        for (int i = 0; i < mColliderAy.Length; i++)
        {
            mColliderAy[i].enabled = tf;
        }
    }
    #endregion

    #region Pustom struct
    /// <summary>
    /// Parts of one prize slot: its object, item icon and count label.
    /// </summary>
    private struct sPrizeObj
    {
        public GameObject Obj;
        public UISprite Sprite;
        public UILabel Label;
    }
    #endregion

    #region member

    /// <summary>
    /// Upper limit in seconds on the score count-up.
    /// </summary>
    const float RUN_SCORE_TIME = 1.5f;

    UILabel mStageLab;
    UILabel mScoreLab;
    UISprite[] mStarSprAy = new UISprite[3];
    GameObject[] mEffectObjAy = new GameObject[3];

    BoxCollider2D[] mColliderAy = new BoxCollider2D[2];
    ushort mStageNo;
    byte mMaxStar;
    byte mNowStarIndex;
    uint mScore;    //最後顯示的分數
    uint mNowScore; //item當下的分數
    /// <summary>
    /// Amount added per tick, one twentieth of mScore.
    /// </summary>
    uint mShiftScore;
    float mScoreTime;

    /// <summary>
    /// 關卡可達到的最高獎勵
    /// </summary>
    sPrizeObj[] mPrizeObj = new sPrizeObj[3];

    UIGrid mGrid;

    /// <summary>
    /// 強制提示第一輪可獲得獎勵的Label
    /// </summary>
    UILabel mFirstPrizeLab;
    #endregion
}
