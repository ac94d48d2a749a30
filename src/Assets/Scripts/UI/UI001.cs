/*
 * Drives the in-game HUD (heads-up display) for a stage. It shows the score bar with three stars,
 * the remaining-limit digits, up to four target counters, the throw-count icon, the item buttons,
 * an optional throw countdown bar, and a queued combo number display. InitData binds the scene
 * objects once after load, and InitGame resets them from the current stage's data each time the
 * screen is shown. Game managers then push updates through the public Set/Update methods. Item
 * clicks are checked against the player's stock and a per-match usage quota before they change
 * CubeManager's UsingItem/IsUseItem state.
 */
using System;
using System.Collections.Generic;
using WelbeTec.DesignPattern;
using UnityEngine;

//遊戲畫面
public class UI001 : BaseUI {

    /// <summary>
    /// Three digit sprites show the limit as hundreds, tens and ones; see UpdateLimitNum.
    /// </summary>
    private const int MAXLIMITNUM = 3;                                                       // 左上關卡需擺幾張數字  
    /// <summary>
    /// Forty entries of width 0.025 cover score ratios from 0 to 1 along the curved score bar.
    /// </summary>
    private const int MAXSTARPOSNUM = 40;                                                    // 組星星位置最大數
    private const int MAXSTARNUM = 3;                                                        // 星星數
    private const int MAXTARGETNUM = 4;                                                      // 過關條件數
    private const int ITEMBTNNUM = 5;                                                        // 道具按鈕數量
    private const int MAXCOMBONUM = 2;                                                       // 組合數
    /// <summary>
    /// Seconds to wait after the combo-out animation starts before EndCombo hides the combo object.
    /// </summary>
    private const float COMBOTIME = 2;                                                       // 停留時間
    /// <summary>
    /// Seconds each queued combo number stays up before ShowNextCombo shows the next one.
    /// </summary>
    private const float PERCOMBOTIME = 0.2f;                                                  // 每顆時間
    private const string DARKSTAR = "icon034";
    private const string SHINESTAR = "icon035";

    private const string ANI_COMBO_IN = "UI001_combo_in";                                    // 顯示combo
    private const string ANI_COMBO_OUT = "UI001_combo";                                      // 結束combo

    private UILabel mLimitLab;                                                               // 關卡剩餘數
    private UISprite mScoreBar;                                                              // 得分進度條
    private uint mMaxScore;                                                                  // 滿分
    private UISprite mThrowCountSprite;                                                      // 剩餘投擲次數
    private int mStageMode;                                                                  // 此關模式
    /// <summary>
    /// Per-match usage quota for each item: 0 blocks use in CheckItemCanUseQuantity, and a negative
    /// start value is decremented away from 0 so it never blocks.
    /// </summary>
    private Dictionary<eItemType, int> mItemQuantity;                                        // 各道具使用量

    private UIGrid mItemGrid;                                                                // 此關卡需要
    private UISprite mCountDownGroup;                                                        // 倒數條組合
    private UISprite mCountDownBar;                                                          // 倒數條
    private bool mIsPause;                                                                   // 是否暫停倒數
    private ushort mThrowTime;                                                               // 投擲時間
    private GameObject mFeverTimeObj;                                                        // fever time狀態時物件 
    private GameObject mComboObj;                                                            // combo物件
    private bool mIsShowCombo;                                                                // 是否顯示combo
    private Animator mComboAni;
    private UILabel mScoreLabel;

    /// <summary>
    /// These four arrays are indexed by target slot, matching sStageCondition.TargetAy.
    /// </summary>
    private UISprite[] mTargetSprAy = new UISprite[MAXTARGETNUM];                            // 過關條件圖片
    private UILabel[] mTargetLabAy = new UILabel[MAXTARGETNUM];                              // 過關條件數字
    private GameObject[] mHookObjAy = new GameObject[MAXTARGETNUM];                          // 達成條件勾選物件
    private GameObject[] mTargetBoxAy = new GameObject[MAXTARGETNUM];                        // 過關條件框

    private UISprite[] mLimitSprAy = new UISprite[MAXLIMITNUM];                              // 關卡剩餘數需擺幾張
    private UISprite[] mTargetStarAy = new UISprite[MAXSTARNUM];                             // 進度條上星星圖片
    private UnityEngine.GameObject[] mTargetStarAniAy = new UnityEngine.GameObject[MAXSTARNUM]; // 達關條件圖片動畫
    /// <summary>
    /// Thresholds indexed by eScoreIndex; ShowTargetData replaces this array with the stage's own
    /// ScoreAy.
    /// </summary>
    private uint[] mScoreAy = new uint[MAXSTARNUM];

    private sStarPosition[] mStarPositionAy = new sStarPosition[MAXSTARPOSNUM];              // 進度條上星星的位置。
    /// <summary>
    /// Indexed by button position, which is also the eItemType value; the player item ID is one
    /// higher.
    /// </summary>
    private UIBtnMsg[] mItemBtnAy = new UIBtnMsg[ITEMBTNNUM];                                // 道具按鈕物件
    private GameObject[] mItemBigBubble = new GameObject[ITEMBTNNUM];                        // 道具泡泡狀物件    
    private GameObject[] mItemEffect = new GameObject[ITEMBTNNUM];                           // 道具特效動畫物件
    private UILabel[] mItemNumLabelAy = new UILabel[ITEMBTNNUM];                             // 道具數量字串

    private UISprite[] mComboSprAy = new UISprite[MAXCOMBONUM];                         // combo數字
    /// <summary>
    /// Queue of combo numbers waiting to be shown; -1 (any value &lt;= 0) is the request to play
    /// the combo-out animation.
    /// </summary>
    private List<int> mShowComboList = new List<int>();                                      // 要顯示的內容

    /// <summary>
    /// A point on the score bar together with the score-ratio range (Mini exclusive, Max inclusive)
    /// that places a star there.
    /// </summary>
    private struct sStarPosition {
        public Vector3 Position;
        public float Mini;
        public float Max;

        public sStarPosition(float x, float y, float mini, float max) {
            this.Position = new Vector3(x, y, 0);
            this.Mini = mini;
            this.Max = max;
        }
    }

    /// <summary>
    /// Binding happens once per load, while OnShow(true) runs InitGame again for every showing.
    /// </summary>
    protected override void OnLoadComplete() {
        InitData();
    }

    /// <summary>
    /// Hiding also stops RoundManager's countdown and the local CountDown tween, so no timeout
    /// fires while the screen is away.
    /// </summary>
    protected override void OnShow(bool isShow) {
        if (isShow) {
            this.InitGame();
        } else {
            MonoSingleton<RoundManager>.Inst.EnableCountDown(false);
            this.RemoveCountDownITween();
        }
    }

    /// <summary>
    /// Looks up every child widget by path, wires click handlers and sets default visuals; the
    /// InitGame path relies on all these references being present.
    /// </summary>
    private void InitData() {
        GameObject scoreLabelObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "L02");
        mScoreLabel = scoreLabelObj.GetComponent<UILabel>();
        mScoreLabel.text = "0";

        //[YUI-001]本關目前得分
        Singleton<GTextConst>.Inst.LabelText("UI001/L01", 263);

        // ResName is "UI001", so this resolves under the same root as the literal paths below.
        mThrowCountSprite = ComponentUtil.GetComponent<UISprite>(string.Format("{0}/S04", ResName));

        mLimitLab = ComponentUtil.GetComponent<UILabel>("UI001/G02/S06/L01");

        // Sprite names are S01..S03, hundreds digit first.
        for (int i = 0; i < MAXLIMITNUM; i++) {
            mLimitSprAy[i] = ComponentUtil.GetComponent<UISprite>(string.Format("UI001/G02/S06/S{0:00}", i + 1));
        }

        for (int i = 0; i < MAXTARGETNUM; i++) {
            // Target slots are named S11..S14 under G03.
            mTargetSprAy[i] = ComponentUtil.GetComponent<UISprite>(string.Format("UI001/G03/S1{0}/S02", i + 1));
            mTargetLabAy[i] = ComponentUtil.GetComponent<UILabel>(string.Format("UI001/G03/S1{0}/L01", i + 1));
            mTargetBoxAy[i] = GameObject.Find(string.Format("UI001/G03/S1{0}", i + 1));
            mHookObjAy[i] = GameObject.Find(string.Format("UI001/G03/S1{0}/S03", i + 1));
        }

        for (int i = 0; i < MAXSTARNUM; i++) {
            // Stars start dark; SetScoreLabel lights them as thresholds are reached.
            mTargetStarAy[i] = ComponentUtil.GetComponent<UISprite>(string.Format("UI001/G03/S01/S0{0}", i + 1));
            mTargetStarAy[i].spriteName = DARKSTAR;
            mTargetStarAniAy[i] = GameObjectUtil.FindChildGameObjectByName(mTargetStarAy[i].gameObject, "E042");
        }

        mScoreBar = ComponentUtil.GetComponent<UISprite>("UI001/G03/S01/S04");

        mItemGrid = ComponentUtil.GetComponent<UIGrid>(string.Format("{0}/G04", ResName));

        for (int i = 0; i < ITEMBTNNUM; i++) {
            mItemBtnAy[i] = ComponentUtil.AddComponent<UIBtnMsg>(string.Format("{0}/G04/B{1:00}", ResName, i + 1));
            // Each button sends its own index, which DoItemFunction reads back from
            // UIBtnMsg.Index.
            mItemBtnAy[i].SetOnClickFunction(this.gameObject, "DoItemFunction", i);
            mItemBigBubble[i] = GameObjectUtil.FindChildGameObjectByName(mItemBtnAy[i].gameObject, "S04");
            mItemEffect[i] = GameObjectUtil.FindChildGameObjectByName(mItemBtnAy[i].gameObject, "E042");
            mItemNumLabelAy[i] = ComponentUtil.GetComponent<UILabel>(string.Format("L{0:000}", i + 1));
        }

        //[ACE-468]撤銷-UI001中的緩衝道具。
        mItemBtnAy[2].gameObject.SetActive(false);

        // Sorting by name keeps button order stable after buttons are hidden and Reposition closes
        // the gaps.
        mItemGrid.sorting = UIGrid.Sorting.Custom;
        mItemGrid.onCustomSort = UIGrid.SortByName;
        mItemGrid.Reposition();

        mCountDownGroup = ComponentUtil.GetComponent<UISprite>(string.Format("{0}/S05", ResName));
        mCountDownBar = ComponentUtil.GetComponent<UISprite>(string.Format("{0}/S05/S01", ResName));
        mCountDownBar.fillAmount = 1;

        mFeverTimeObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "G05");
        mFeverTimeObj.SetActive(false);

        mComboObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "G06");

        for (int i = 0; i < MAXCOMBONUM; i++) {
            string objName = string.Format("G06/S{0:00}", i + 2);         //1組數字
            // The two combo digit sprites are S02 (tens) and S03 (ones).
            mComboSprAy[i] = ComponentUtil.GetComponent<UISprite>(GetPath(objName));
        }
        // The Animator belongs to the combo object, so it must be fetched before that object is
        // deactivated.
        mComboAni = mComboObj.GetComponent<Animator>();
        mComboObj.SetActive(false);

        //全域變數，因為初始化在onLoadComplete之後
        mShowComboList.Clear();
        mIsShowCombo = false;

        ComponentUtil.SetButtonClickEvt(this, "B07", "DoOption");
        ComponentUtil.SetButtonClickEvt(this, "B08", "DoHelp");

        InitStarPositionAy();
        ResetItemBtnStatus();
        InitAllItemNumLabel();
        SetAllItemNumLabel();

        InitItemQuantity();
    }

    // 初始化我們需要道具數量。
    private void InitItemQuantity() {
        // The dictionary is built only once; later calls only reset the quotas.
        if (mItemQuantity == null) {
            mItemQuantity = new Dictionary<eItemType, int>();
            mItemQuantity.Add(eItemType.Evolution, 0);
            mItemQuantity.Add(eItemType.RandomThrow, 0);
            mItemQuantity.Add(eItemType.Bomb, 0);
            mItemQuantity.Add(eItemType.Lion, 0);
            mItemQuantity.Add(eItemType.AddRound, 0);
        }

        mItemQuantity[eItemType.Evolution] = 3;
        mItemQuantity[eItemType.Lion] = 3;
        mItemQuantity[eItemType.RandomThrow] = 30;
        // Starting at -1 means each use moves it to -2, -3 and so on, so the == 0 check never
        // blocks this item.
        mItemQuantity[eItemType.AddRound] = -1;         //無限使用
        // A quota of 0 makes CheckItemCanUseQuantity reject Bomb from the start of the match.
        mItemQuantity[eItemType.Bomb] = 0;
    }

    // 初始化星星位置列表。
    private void InitStarPositionAy() {
        // Entry i covers ratios (0.025*i, 0.025*(i+1)]; a ratio of exactly 0 or above 1 matches no
        // entry.
        mStarPositionAy[0] = new sStarPosition(-50, 23, 00, 0.025f);
        mStarPositionAy[1] = new sStarPosition(-57, 25, 0.025f, 0.050f);
        mStarPositionAy[2] = new sStarPosition(-64, 28, 0.05f, 0.075f);
        mStarPositionAy[3] = new sStarPosition(-71, 30, 0.075f, 0.100f);
        mStarPositionAy[4] = new sStarPosition(-77, 32, 0.100f, 0.125f);
        mStarPositionAy[5] = new sStarPosition(-84, 33, 0.125f, 0.150f);
        mStarPositionAy[6] = new sStarPosition(-90, 34, 0.150f, 0.175f);
        mStarPositionAy[7] = new sStarPosition(-97, 36, 0.175f, 0.200f);
        mStarPositionAy[8] = new sStarPosition(-104, 37, 0.200f, 0.225f);
        mStarPositionAy[9] = new sStarPosition(-111, 37, 0.225f, 0.250f);
        mStarPositionAy[10] = new sStarPosition(-118, 38, 0.250f, 0.275f);
        mStarPositionAy[11] = new sStarPosition(-125, 39, 0.275f, 0.300f);
        mStarPositionAy[12] = new sStarPosition(-132, 40, 0.300f, 0.325f);
        mStarPositionAy[13] = new sStarPosition(-139, 41, 0.325f, 0.350f);
        mStarPositionAy[14] = new sStarPosition(-146, 41, 0.350f, 0.375f);
        mStarPositionAy[15] = new sStarPosition(-153, 41, 0.375f, 0.400f);
        mStarPositionAy[16] = new sStarPosition(-160, 41, 0.400f, 0.425f);
        mStarPositionAy[17] = new sStarPosition(-167, 42, 0.425f, 0.450f);
        mStarPositionAy[18] = new sStarPosition(-174, 42, 0.450f, 0.475f);
        mStarPositionAy[19] = new sStarPosition(-181, 42, 0.475f, 0.500f);
        mStarPositionAy[20] = new sStarPosition(-188, 42, 0.500f, 0.525f);
        mStarPositionAy[21] = new sStarPosition(-195, 42, 0.525f, 0.550f);
        mStarPositionAy[22] = new sStarPosition(-202, 42, 0.550f, 0.575f);
        mStarPositionAy[23] = new sStarPosition(-209, 41, 0.575f, 0.600f);
        mStarPositionAy[24] = new sStarPosition(-217, 41, 0.600f, 0.625f);
        mStarPositionAy[25] = new sStarPosition(-225, 41, 0.625f, 0.650f);
        mStarPositionAy[26] = new sStarPosition(-233, 40, 0.650f, 0.675f);
        mStarPositionAy[27] = new sStarPosition(-241, 40, 0.675f, 0.700f);
        mStarPositionAy[28] = new sStarPosition(-248, 39, 0.700f, 0.725f);
        mStarPositionAy[29] = new sStarPosition(-255, 38, 0.725f, 0.750f);
        mStarPositionAy[30] = new sStarPosition(-262, 38, 0.750f, 0.775f);
        mStarPositionAy[31] = new sStarPosition(-269, 37, 0.775f, 0.800f);
        mStarPositionAy[32] = new sStarPosition(-276, 36, 0.800f, 0.825f);
        mStarPositionAy[33] = new sStarPosition(-284, 35, 0.825f, 0.850f);
        mStarPositionAy[34] = new sStarPosition(-291, 34, 0.850f, 0.875f);
        mStarPositionAy[35] = new sStarPosition(-298, 33, 0.875f, 0.900f);
        mStarPositionAy[36] = new sStarPosition(-305, 32, 0.900f, 0.925f);
        mStarPositionAy[37] = new sStarPosition(-312, 31, 0.925f, 0.950f);
        mStarPositionAy[38] = new sStarPosition(-321, 29, 0.950f, 0.975f);
        mStarPositionAy[39] = new sStarPosition(-328, 28, 0.975f, 1f);
    }

    //// 顯示關卡資訊
    // 若有找到關卡時(S11)才需顯示並修改目標圖片、初始化各式所需物件
    private void ShowTargetData() {

        // Stage data is fetched by the current stage number on AnimalBoard.
        sStageCondition tData = Singleton<GData>.Inst.StageCondition(AnimalBoard.Inst.NowStageNo);

        mScoreAy = tData.ScoreAy;
        // The High threshold is used as the full-bar score for the score bar.
        mMaxScore = mScoreAy[(int)eScoreIndex.High];
        mThrowTime = tData.ThrowTime;

        // Stars are placed before the early return, so stages without a limit condition still get
        // star positions.
        SetTargetStar();                             // 設定星星位置
        // 沒有條件即結束
        if (tData.Condition.Kind == 0) { return; }

        // Kind 1 shows a drop-count limit and hides button 4, while Kind 2 shows rounds and shows
        // it; any other kind leaves that button as it was.
        mStageMode = (int)tData.Condition.Kind;
        switch (mStageMode) {
            case 1:
                mLimitLab.text = Singleton<GTextConst>.Inst[136];   // 掉落量
                mItemBtnAy[4].gameObject.SetActive(false);          // 沒有輪次，不需要緩衝道具。
                break;
            case 2:
                mLimitLab.text = Singleton<GTextConst>.Inst[135];   // 輪次
                mItemBtnAy[4].gameObject.SetActive(true);           // 有輪次，有緩衝道具。
                break;
        }

        // The grid is repositioned after button 4 is toggled so the remaining buttons close up.
        mItemGrid.Reposition();

        UpdateLimitNum(tData.Condition.Value);

        // Slots with Kind 0 are hidden; active slots get their hook cleared, their icon set by
        // kind and the required count shown.
        for (int i = 0; i < MAXTARGETNUM; i++) {
            if (tData.TargetAy[i].Kind > 0) {
                mTargetBoxAy[i].SetActive(true);
                mHookObjAy[i].SetActive(false);
                MonoSingleton<UIManager>.Inst.SetStageTargetGridSprite(mTargetSprAy[i], tData.TargetAy[i].Kind);
                mTargetLabAy[i].text = tData.TargetAy[i].Value.ToString();
            } else {
                mTargetBoxAy[i].SetActive(false);
            }
        }
    }

    // 初始化全部道具數量
    private void InitAllItemNumLabel() {
        // Resets every count to "0" so buttons for items the player does not own still show zero.
        for (int i = 0; i < mItemNumLabelAy.Length; i++) {
            mItemNumLabelAy[i].text = "0";
        }
    }

    // 設定道具按鈕欄數量。
    private void SetAllItemNumLabel() {
        // Player item IDs are 1-based and map to label index ID-1; SetItemNumLabel drops IDs
        // outside 1..5.
        int tItemAyLen = Singleton<GPlayer>.Inst.Data.ItemAy.Length;
        if (tItemAyLen == 0) { return; }

        for (int i = 0; i < tItemAyLen; i++) {
            this.SetItemNumLabel(Singleton<GPlayer>.Inst.Data.ItemAy[i].ID - 1, Singleton<GPlayer>.Inst.Data.ItemAy[i].Num);
        }
    }

    // 設定道具按鈕欄數量
    private void SetItemNumLabel(int index, int num) {
        if (index < 0 || index >= ITEMBTNNUM || mItemNumLabelAy[index] == null) return;
        mItemNumLabelAy[index].text = num.ToString();
    }

    /// <summary>
    /// Places star 0 and star 1 by the ratio of their threshold to High; star 2 always sits at the
    /// bar's end (entry 39). Example: One=300 and High=1000 give 0.3, which falls in entry 11
    /// (0.275, 0.300], so star 0 moves to (-125, 39).
    /// </summary>
    private void SetTargetStar() {
        mTargetStarAy[2].transform.localPosition = mStarPositionAy[39].Position;

        float tPercent1 = (float)mScoreAy[(int)eScoreIndex.One] / (float)mScoreAy[(int)eScoreIndex.High];
        float tPercent2 = (float)mScoreAy[(int)eScoreIndex.Two] / (float)mScoreAy[(int)eScoreIndex.High];

        for (int i = 0; i < mStarPositionAy.Length; i++) {
            if (tPercent1 > mStarPositionAy[i].Mini && tPercent1 <= mStarPositionAy[i].Max) {
                mTargetStarAy[0].transform.localPosition = mStarPositionAy[i].Position;
            }

            if (tPercent2 > mStarPositionAy[i].Mini && tPercent2 <= mStarPositionAy[i].Max) {
                mTargetStarAy[1].transform.localPosition = mStarPositionAy[i].Position;
            }
        }
    }                            // 設定星星位置

    /// <summary>
    /// Clicks are ignored until CubeManager reports IsFullEnd and outside bonus time.
    /// </summary>
    private void DoItemFunction(GameObject obj) {

        if (!MonoSingleton<CubeManager>.Inst.IsFullEnd) { return; }
        if (MonoSingleton<CubeManager>.Inst.IsBonusTime) { return; }

        // The button index doubles as the eItemType value; the player item ID is idx+1.
        int idx = obj.GetComponent<UIBtnMsg>().Index;

        //檢查玩家數量，看是否使用。
        if (Singleton<GPlayer>.Inst.ItemNum(idx + 1) <= 0) {
            //不夠，跳轉到商城。
            if (Singleton<GPlayer>.Inst.Money == 0) {   // 沒錢可買道具在就跳轉到錢幣商城   
                // Either shop screen pauses the countdown first, so the throw timer does not run
                // out while the player is shopping.
                DoPauseCountDown(true);
                MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.BUY_MONEY);
                return;
            }
            DoPauseCountDown(true);
            // The shop screen gets the item index offset by 101.
            MonoSingleton<UIManager>.Inst.OpenUI021(idx + 101);
            return;
        }

        eItemType t = EnumUtil.IntToEnum<eItemType>(idx);
        // The previous item is captured before UsingItem is overwritten, so the cases below can
        // tell a repeat click from a switch.
        eItemType tCurItem = MonoSingleton<CubeManager>.Inst.UsingItem;

        //檢查使用數量。
        if (!this.CheckItemCanUseQuantity(t)) {
            return;
        }

        // Switching to a different item clears every button's armed effect before the new one is
        // set.
        if (t != MonoSingleton<CubeManager>.Inst.UsingItem) {
            ResetItemBtnStatus();
        }

        MonoSingleton<CubeManager>.Inst.UsingItem = t;

        switch (t) {
            case eItemType.Evolution:
                // A repeat click on the same item toggles it off or on, while a click on a
                // different item always arms it.
                if (MonoSingleton<CubeManager>.Inst.UsingItem == tCurItem) {
                    MonoSingleton<CubeManager>.Inst.IsUseItem = !MonoSingleton<CubeManager>.Inst.IsUseItem;
                } else {
                    MonoSingleton<CubeManager>.Inst.IsUseItem = true;
                }

                // Armed items (Evolution, Bomb, Lion) show their effect on button 0, 2 or 3 but
                // are not consumed here.
                SetItemBtnUsingEffect(0, MonoSingleton<CubeManager>.Inst.IsUseItem);
                break;
            case eItemType.RandomThrow:

                // During fever time RandomThrow is refused: IsUseItem is cleared and no item is
                // consumed.
                if (MonoSingleton<RoundManager>.Inst.IsFeverTime) { MonoSingleton<CubeManager>.Inst.IsUseItem = false; return; }

                MonoSingleton<CubeManager>.Inst.IsUseItem = true;
                // RandomThrow acts at once, so it is consumed and counted here, unlike the armed
                // items.
                MonoSingleton<CubeManager>.Inst.ResetFirstThrowCube();
                this.HandleItemUseEnd(idx + 1);
                MonoSingleton<SoundManager>.Inst.PlayAudio((int)eSoundIndex.S024_Check_LuckyThrow);
                break;
            case eItemType.Bomb:
                if (MonoSingleton<CubeManager>.Inst.UsingItem == tCurItem) {
                    MonoSingleton<CubeManager>.Inst.IsUseItem = !MonoSingleton<CubeManager>.Inst.IsUseItem;
                } else {
                    MonoSingleton<CubeManager>.Inst.IsUseItem = true;
                }

                SetItemBtnUsingEffect(2, MonoSingleton<CubeManager>.Inst.IsUseItem);
                break;
            case eItemType.Lion:
                if (MonoSingleton<CubeManager>.Inst.UsingItem == tCurItem) {
                    MonoSingleton<CubeManager>.Inst.IsUseItem = !MonoSingleton<CubeManager>.Inst.IsUseItem;
                } else {
                    MonoSingleton<CubeManager>.Inst.IsUseItem = true;
                }

                SetItemBtnUsingEffect(3, MonoSingleton<CubeManager>.Inst.IsUseItem);
                break;
            case eItemType.AddRound:
                // An extra round is consumed only if RoundManager accepted it.
                if (MonoSingleton<RoundManager>.Inst.AddRemainValue()) {
                    this.HandleItemUseEnd(idx + 1);
                }
                break;
        }
    }

    //// 投擲時使用
    // 檢查道具使用量是否已滿。
    private bool CheckItemCanUseQuantity(eItemType item) {
        // Only exactly 0 blocks; negative quotas such as AddRound's -1 always pass.
        if (mItemQuantity[item] == 0) {
            //[YUI-387]已經有使用<變身>或<炸彈>道具，於一發石頭或過關前，不能多次使用。
            Singleton<GMessage>.Inst.ShowCentralMsg(203, false);
            return false;
        }

        return true;
    }
    /// <summary>
    /// Takes one unit of item id (1-based) off the local stock, saves, reports the deduction
    /// through Protocol, refreshes the button's count and lowers that item's per-match quota by
    /// one. Example: id 2 updates label index 1 and the quota of eItemType value 1.
    /// </summary>
    public void HandleItemUseEnd(int id) {
        Singleton<GPlayer>.Inst.DelItem(id, 1);
        Singleton<GameDataManager>.Inst.Save();
        MonoSingleton<Protocol>.Inst.SendDelItem(id, 1);
        SetItemNumLabel(id - 1, Singleton<GPlayer>.Inst.ItemNum(id));

        eItemType t = EnumUtil.IntToEnum<eItemType>(id - 1);
        mItemQuantity[t] -= 1;
    }

    //// 還原道具按鈕顯示
    public void ResetItemBtnStatus() {
        // Shows the idle bubble and hides the armed effect on every button, including hidden ones.
        for (int i = 0; i < ITEMBTNNUM; i++) {
            mItemBigBubble[i].SetActive(true);
            mItemEffect[i].SetActive(false);
        }
    }

    private void SetItemBtnUsingEffect(int index, bool isUsing) {
        if (isUsing) {
            mItemBigBubble[index].SetActive(false);
            mItemEffect[index].SetActive(true);
        } else {
            mItemBigBubble[index].SetActive(true);
            mItemEffect[index].SetActive(false);
        }
    }

    /// <summary>
    /// Ignored while cubes are moving, during fever or bonus time, and during the tutorial for the
    /// current stage.
    /// </summary>
    public void DoOption() {

        if (!MonoSingleton<CubeManager>.Inst.IsFullEnd) { return; }
        if (MonoSingleton<RoundManager>.Inst.IsFeverTime) { return; }
        if (MonoSingleton<CubeManager>.Inst.IsBonusTime) { return; }

        // 如果在新手引導中，不做任何動作
        if (MonoSingleton<NewHandManager>.Inst.InNewHand(Singleton<AnimalBoard>.Inst.NowStageNo)) { return; }

        // The countdown is paused before the options screen (UI 31) opens.
        DoPauseCountDown(true);
        MonoSingleton<UIManager>.Inst.OpenUI(31);
    }

    /// <summary>
    /// Unlike DoOption, this is not blocked by fever time or the tutorial.
    /// </summary>
    private void DoHelp() {

        if (!MonoSingleton<CubeManager>.Inst.IsFullEnd) { return; }
        if (MonoSingleton<CubeManager>.Inst.IsBonusTime) { return; }

        DoPauseCountDown(true);

        MonoSingleton<UIManager>.Inst.OpenUI(5);
    }


    //// CountDown動畫 ////
    // 啟動倒數計時
    public void DoStartCountDown() {
        // No timer runs in mode 1, on stages with zero throw time, in the tutorial, or while
        // paused.
        if (StageMode == 1) { return; }
        if (mThrowTime == 0) { return; }
        if (MonoSingleton<NewHandManager>.Inst.InNewHand(Singleton<AnimalBoard>.Inst.NowStageNo)) { return; }
        if (mIsPause) { return; }

        IsCountDownTimeOut = false;
        mCountDownBar.fillAmount = 1f;
        // Tweens a value from 1 to 0 over mThrowTime seconds under the name "CountDown", which
        // RemoveCountDownITween looks for; CountDownUpdate and CountDownComplete are called on
        // this object by name.
        iTween.ValueTo(this.gameObject, iTween.Hash("name", "CountDown", "from", 1, "to", 0, "time", (float)mThrowTime,
                                                    "onupdate", "CountDownUpdate",
                                                    "oncomplete", "CountDownComplete"));
    }

    // 移除倒數計時
    public void DoStopCountDown() {
        if (StageMode == 1) { return; }
        // Stages numbered below eOpen.S01_Mac are also skipped here.
        if (Singleton<AnimalBoard>.Inst.NowStageNo < (int)eOpen.S01_Mac) { return; }
        if (MonoSingleton<NewHandManager>.Inst.InNewHand(Singleton<AnimalBoard>.Inst.NowStageNo)) { return; }
        // While paused, a stop request is ignored, so the paused tween stays in place to be
        // resumed.
        if (mIsPause) { return; }

        RemoveCountDownITween();
        mCountDownBar.fillAmount = 1f;
        IsCountDownTimeOut = false;
    }

    // 暫停倒數計時
    public void DoPauseCountDown(bool isPause) {
        // Pausing affects every iTween on this object, not just the countdown. The flag also makes
        // DoStartCountDown and DoStopCountDown do nothing until a call with false.
        mIsPause = isPause;
        if (isPause) {
            iTween.Pause(this.gameObject);
        } else {
            iTween.Resume(this.gameObject);
        }
    }

    private void CountDownUpdate(float value) {
        mCountDownBar.fillAmount = value;
    }

    /// <summary>
    /// On timeout the bar refills and IsCountDownTimeOut is raised; if the current throw has
    /// already ended, CubeManager is told to complete it now.
    /// </summary>
    private void CountDownComplete() {
        mCountDownBar.fillAmount = 1f;
        IsCountDownTimeOut = true;
        if (MonoSingleton<CubeManager>.Inst.IsThrowEnd) {
            MonoSingleton<CubeManager>.Inst.DoThrowComplete();
        }
    }

    //// 設定畫面數字內容 ////
    // 設置勾選中
    private void SetCompleteTarget(int index) {
        // Marks a target slot as done by showing its check mark.
        if (index >= mHookObjAy.Length) { return; }
        mHookObjAy[index].SetActive(true);
    }
    // 設定剩餘投擲次數
    public void SetThrowCountSprite(int count) {
        // Only 0, 1 and 2 change the icon; other counts leave it as it is.
        if (count < 0 && count > 2) { return; }
        switch (count) {
            case 2:
                mThrowCountSprite.spriteName = "icon157";
                break;
            case 1:
                mThrowCountSprite.spriteName = "icon158";
                break;
            case 0:
                mThrowCountSprite.spriteName = "icon159";
                break;
        }
    }
    // 設置目前分數
    public void SetScoreLabel(uint score) {
        mScoreLabel.text = score.ToString();

        // Thresholds are checked from highest to lowest so each branch lights the right number of
        // stars. Example: One=300, Two=600, High=1000 and score 650 light stars 0 and 1 and leave
        // star 2 dark.
        if (score >= mScoreAy[(int)eScoreIndex.High]) {
            mTargetStarAy[0].spriteName = SHINESTAR;
            mTargetStarAy[1].spriteName = SHINESTAR;
            mTargetStarAy[2].spriteName = SHINESTAR;
            mTargetStarAniAy[0].SetActive(true);
            mTargetStarAniAy[1].SetActive(true);
            mTargetStarAniAy[2].SetActive(true);
        } else if (score >= mScoreAy[(int)eScoreIndex.Two]) {
            mTargetStarAy[0].spriteName = SHINESTAR;
            mTargetStarAy[1].spriteName = SHINESTAR;
            mTargetStarAy[2].spriteName = DARKSTAR;
            mTargetStarAniAy[0].SetActive(true);
            mTargetStarAniAy[1].SetActive(true);
            mTargetStarAniAy[2].SetActive(false);
        } else if (score >= mScoreAy[(int)eScoreIndex.One]) {
            mTargetStarAy[0].spriteName = SHINESTAR;
            mTargetStarAy[1].spriteName = DARKSTAR;
            mTargetStarAy[2].spriteName = DARKSTAR;
            mTargetStarAniAy[0].SetActive(true);
            mTargetStarAniAy[1].SetActive(false);
            mTargetStarAniAy[2].SetActive(false);
        } else {
            mTargetStarAy[0].spriteName = DARKSTAR;
            mTargetStarAy[1].spriteName = DARKSTAR;
            mTargetStarAy[2].spriteName = DARKSTAR;
            mTargetStarAniAy[0].SetActive(false);
            mTargetStarAniAy[1].SetActive(false);
            mTargetStarAniAy[2].SetActive(false);
        }

        // Scores above the full-bar score are capped at a full bar; otherwise, with the numbers
        // above, 650 gives 0.65.
        if (score > mMaxScore) {
            mScoreBar.fillAmount = 1f;
        } else {
            mScoreBar.fillAmount = (float)score / (float)mMaxScore;
        }
    }

    public override string ResName { get { return "UI001"; } }

    ////  更新畫面 ////
    /// 開啟fever time背景
    public void OpenFeverTime(bool isOpen) {
        mFeverTimeObj.SetActive(isOpen);
        MonoSingleton<SoundManager>.Inst.PlayFeverBGM(isOpen);
    }
    /// 修改關卡剩餘數
    public void UpdateLimitNum(uint value) {
        // Splits the value into hundreds, tens and ones digits. Example: 57 gives 0, 5, 7, which
        // become icon166, icon171 and icon173.
        uint[] num = new uint[] { (value / 100), (value % 100) / 10, (value % 100) % 10 };
        for (int i = 0; i < num.Length; i++) {
            mLimitSprAy[i].spriteName = string.Format("icon1{0:00}", 66 + num[i]);     //icon166 ~ icon175
        }
    }
    /// 更新右邊條件
    public void UpdateTargetNum(int index, int value) {
        // A remaining count of 0 marks the target complete and blanks its number instead of
        // showing "0".
        if (index >= mTargetLabAy.Length) { return; }
        if (value == 0) {
            SetCompleteTarget(index);
            mTargetLabAy[index].text = string.Empty;
        } else {
            mTargetLabAy[index].text = value.ToString();
        }
    }
    /// <summary>
    /// ShowTargetData must run before the countdown-group check because it sets mStageMode and
    /// mThrowTime. Item quotas, the pause flag and the timeout flag are reset for the new match,
    /// and any running countdown and combo display are cleared.
    /// </summary>
    public void InitGame() {
        AnimalBoard.Inst.SetStageInfo();
        ShowTargetData();
        SetScoreLabel(0);
        SetThrowCountSprite(0);
        InitItemQuantity();
        IsCountDownTimeOut = false;
        mIsPause = false;

        if (StageMode == 1 || mThrowTime == 0) {
            mCountDownGroup.gameObject.SetActive(false);
        } else {
            mCountDownGroup.gameObject.SetActive(true);
            mCountDownBar.fillAmount = 1f;
        }
        this.RemoveCountDownITween();
        this.EndCombo();
    }

    public void RemoveCountDownITween() {
        // GetComponent returns only the first iTween on the object, and it is stopped only when
        // its name is CountDown.
        iTween tRes = this.gameObject.GetComponent<iTween>();
        if (tRes != null && tRes._name == "CountDown") {
            iTween.StopByName("CountDown");
        }
    }

    /// <summary>
    /// Refreshes the item counts whenever player info is updated.
    /// </summary>
    public override void OnUpdateInfo() {
        SetAllItemNumLabel();
    }

    /// <summary>
    /// Queues the number, and shows it right away only when no combo number is currently being
    /// displayed.
    /// </summary>
    public void AddComboList(int comboNum) {
        mShowComboList.Add(comboNum);
        if (mIsShowCombo == false) {
            int num = mShowComboList[0];
            mShowComboList.RemoveAt(0);
            this.SetCombo(num);
        }
    }

    /// <summary>
    /// A value &lt;= 0 plays the combo-out animation and hides the object after COMBOTIME. Positive
    /// values are capped at 99 and shown as two digits with the tens digit hidden when it is 0.
    /// Example: 23 gives icon235 and icon236; 7 hides the tens sprite and shows icon240.
    /// </summary>
    public void SetCombo(int comboNum) {
        if (comboNum <= 0) {
            mComboAni.CrossFade(ANI_COMBO_OUT, 0f);
            MonoSingleton<CountDownManager>.Inst.AddCountDownEvent(COMBOTIME, EndCombo);
            return;
        }

        if (comboNum > 99) {
            comboNum = 99;
        }

        if (mComboObj.activeSelf == false) {
            mComboObj.SetActive(true);
        }

        mComboAni.CrossFade(ANI_COMBO_IN, 0f);

        // Stays true until ShowNextCombo runs PERCOMBOTIME later; meanwhile AddComboList only
        // queues.
        mIsShowCombo = true;

        int[] num = new int[2];
        num[0] = comboNum / 10;
        num[1] = comboNum % 10;
        for (int i = 0; i < num.Length; i++) {
            if (i == 0 && num[0] == 0) {
                mComboSprAy[0].gameObject.SetActive(false);
            } else {
                mComboSprAy[i].gameObject.SetActive(true);
            }
            mComboSprAy[i].spriteName = string.Format("icon{0:000}", 233 + num[i]);    //0~9
        }

        MonoSingleton<CountDownManager>.Inst.AddCountDownEvent(PERCOMBOTIME, this.ShowNextCombo);
    }

    /// <summary>
    /// Does nothing if no combo is on screen. If a number is still showing or queued, it appends -1
    /// so the ending plays after them; otherwise it ends at once.
    /// </summary>
    public void ShowComboEnd() {
        if (mComboObj.activeSelf == false) { return; }

        if (mIsShowCombo || mShowComboList.Count > 0) {
            //用-1代表顯示combo結束
            mShowComboList.Add(-1);
        } else {
            mComboAni.CrossFade(ANI_COMBO_OUT, 0f);
            MonoSingleton<CountDownManager>.Inst.AddCountDownEvent(COMBOTIME, this.EndCombo);
        }
    }

    /// <summary>
    /// Clears the busy flag first so SetCombo can claim it again for the next queued entry; with an
    /// empty queue the combo simply stays on screen.
    /// </summary>
    private void ShowNextCombo() {
        mIsShowCombo = false;
        if (mShowComboList.Count > 0) {
            int num = mShowComboList[0];
            mShowComboList.RemoveAt(0);
            this.SetCombo(num);
        }
    }

    /// <summary>
    /// Hides the combo object; also used as the delayed callback after the combo-out animation.
    /// </summary>
    public void EndCombo() {
        if (mComboObj != null) {
            mComboObj.SetActive(false);
        }
    }

    /// <summary>
    /// Holds the last condition Kind read by ShowTargetData; 1 disables the throw countdown.
    /// </summary>
    public int StageMode { get { return mStageMode; } }
    /// <summary>
    /// Set by CountDownComplete and cleared when a countdown starts or stops and on InitGame.
    /// </summary>
    public bool IsCountDownTimeOut { get; set; }

}
