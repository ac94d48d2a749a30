/*
 * Stage info screen: when shown, it fills the stage target boxes, item counts and level label,
 * shows or hides the close button by NewHandManager's step, and sends a global rank request.
 * ShowRankData takes a rank list and builds or reuses one row per entry under the scroll view.
 * Each row's social ID with no cached texture is queued in mIDList and mIDTextureDic, then loaded
 * as one batch through FBManager, and SetFBPic paints every waiting texture. OnLoadComplete must
 * run before OnShow or ShowRankData, because they use the references it looks up.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeTec.DesignPattern;

public class UI007 : BaseUI
{
    /// <summary>
    /// Number of slots for the target boxes and for the item-count labels; ITEMID needs at least
    /// this many entries.
    /// </summary>
    private const int ITEMLABELNUM = 4;

    /// <summary>
    /// Row count from the last ShowRankData, which HideAllItem uses to deactivate rows G001 up to
    /// G{mItemNum}.
    /// </summary>
    private int mItemNum;

    /// <summary>
    /// Template row, hidden at load; clones are placed relative to its local y.
    /// </summary>
    private GameObject mObjPfb;
    private GameObject mScrollView;
    private GameObject mStageInfoObj;
    private GameObject mStartBtn;
    private GameObject mCloseBtn;
    private UILabel mLevelLab;
    private UILabel mTargetStrLab;
    private UILabel mRankLab;
    private UIGrid mTargetGrid;
    /// <summary>
    /// Item IDs read by ShowItemNum, paired by index with mItemNumLabelAy, so slot i shows the
    /// count for ITEMID[i].
    /// </summary>
    private int[] ITEMID = new int[] { 1, 2, 4, 5 };
    private UISprite[] mTargetSprAy = new UISprite[ITEMLABELNUM];
    private UILabel[] mTargetLabAy = new UILabel[ITEMLABELNUM];
    private GameObject[] mTargetBoxAy = new GameObject[ITEMLABELNUM];
    private UILabel[] mItemNumLabelAy = new UILabel[ITEMLABELNUM];

    /// <summary>
    /// Social IDs with no texture yet, in first-seen order, sent as one batch to LoadFriendsPic.
    /// </summary>
    private List<string> mIDList = new List<string>();
    /// <summary>
    /// Maps each pending social ID to every row texture waiting for it, since several rows can
    /// share one ID.
    /// </summary>
    private Dictionary<string, List<UITexture>> mIDTextureDic = new Dictionary<string, List<UITexture>>();

    protected override void OnLoadComplete()
    {
        GTextConst.Inst.LabelText("UI007/G01/L02", 269);
        GTextConst.Inst.LabelText("UI007/G01/B03/L01", 16);
        GTextConst.Inst.LabelText("UI007/G02/S03/L01", 17);

        mObjPfb = GameObjectUtil.FindChildGameObjectByName(gameObject, "G001");
        mObjPfb.SetActive(false);
        mScrollView = GameObjectUtil.FindChildGameObjectByName(gameObject, "P01");
        mStageInfoObj = GameObjectUtil.FindChildGameObjectByName(gameObject, "G01");
        // Follows G1n/S01/L01 for n from 1 to 4; if G1n or S01 is absent, that slot is skipped and
        // left unset.
        for (int i = 0; i < ITEMLABELNUM; i++)
        {
            GameObject obj = GameObjectUtil.FindChildGameObjectByName(mStageInfoObj, string.Format("G1{0}", i + 1));          
            if (obj == null)
            {
                continue;
            }
            obj = GameObjectUtil.FindChildGameObjectByName(obj, "S01");
            if (obj == null)
            {
                continue;
            }
            obj = GameObjectUtil.FindChildGameObjectByName(obj, "L01");
            mItemNumLabelAy[i] = obj.GetComponent<UILabel>();
        }

        mTargetGrid = ComponentUtil.GetComponent<UIGrid>("UI007/G01/G2");
        // Slot paths use two-digit numbers: i = 0 gives S01, i = 3 gives S04.
        for (int i = 0; i < ITEMLABELNUM; i++)
        {
            mTargetSprAy[i] = ComponentUtil.GetComponent<UISprite>(string.Format("UI007/G01/G2/S{0:00}/S01", i + 1));
            mTargetLabAy[i] = ComponentUtil.GetComponent<UILabel>(string.Format("UI007/G01/G2/S{0:00}/L01", i + 1));
            mTargetBoxAy[i] = GameObject.Find(string.Format("UI007/G01/G2/S{0:00}", i + 1));
        }
        mLevelLab = ComponentUtil.GetComponent<UILabel>("UI007/G01/S02/L01");
        mTargetStrLab = ComponentUtil.GetComponent<UILabel>("UI007/G01/L01");
        mCloseBtn = GameObjectUtil.FindChildGameObjectByName(mStageInfoObj, "B01");
        mStartBtn = GameObjectUtil.FindChildGameObjectByName(mStageInfoObj, "B03");
        // Handlers are given as method-name strings, so renaming DoClose, DoHelp or DoStart must
        // be matched here.
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoHelp");
        ComponentUtil.SetButtonClickEvt(this, "B03", "DoStart");
    }

    public override string ResName
    {
        get { return "UI007"; }
    }

    protected override void OnShow(bool isShow)
    {
        // Only showing does work; hiding leaves everything as it is.
        if (isShow)
        {
            ShowTargetData();
            ShowItemNum();
            mLevelLab.text = GTextConst.Inst[14,AnimalBoard.Inst.NowStageNo];
            // Below step 20 the close button is hidden, so B01 cannot dismiss the screen; from
            // step 20 on it is shown.
            if (NewHandManager.Inst.Step < 20)
            {
                mCloseBtn.SetActive(false);
            }
            else
            {
                mCloseBtn.SetActive(true);
            }
            // This only sends the request; the rows are filled by ShowRankData from a rank list.
            Protocol.Inst.SendGlobalRank(AnimalBoard.Inst.NowStageNo);
        }
    }

    private void ShowTargetData()
    {
        sStageCondition stageCondition = GData.Inst.StageCondition(AnimalBoard.Inst.NowStageNo);

        // Kind 0 returns early and leaves the target label and boxes as they were.
        if (stageCondition.Condition.Kind == 0)
        {
            return;
        }
        mTargetStrLab.text = GTextConst.Inst[stageCondition.StringNo];
        // A slot is shown only when its Kind is positive; the grid is laid out again after the
        // visibility changes.
        for (int i = 0; i < ITEMLABELNUM; i++)
        {
            if (stageCondition.TargetAy[i].Kind > 0)
            {
                mTargetBoxAy[i].SetActive(true);
                UIManager.Inst.SetStageTargetGridSprite(mTargetSprAy[i], stageCondition.TargetAy[i].Kind);
                mTargetLabAy[i].text = stageCondition.TargetAy[i].Value.ToString();
            }
            else
            {
                mTargetBoxAy[i].SetActive(false);
            }
        }
        mTargetGrid.Reposition();
    }

    private void ShowItemNum()
    {
        for (int i = 0; i < ITEMLABELNUM; i++)
        {
            mItemNumLabelAy[i].text = GPlayer.Inst.ItemNum(ITEMID[i]).ToString();
        }
    }

    private void AddItem(int rank, sRank data)
    {
        // Rank 7 gives "G007". The name is also the lookup key, so a row created once is reused by
        // later calls.
        string objName = string.Format("G{0:000}", rank);
        GameObject itemObj = GameObjectUtil.FindChildGameObjectByName(mScrollView, objName);
        if (itemObj == null)
        {
            itemObj = Instantiate(mObjPfb) as GameObject;
            itemObj.name = objName;
            itemObj.transform.parent = mScrollView.transform;
            itemObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Rows are stacked 105 units apart below the template: rank 1 sits at the template's
            // y, rank 3 at y minus 210.
            TransformUtil.SetLocalPositionY(itemObj.transform,mObjPfb.transform.localPosition.y - 105 * (rank - 1));
        }
        itemObj.SetActive(true);
        SetRank(itemObj, rank);
        SetName(itemObj, data.Name);
        SetScore(itemObj, data.Score);
        SetHeadPic(itemObj, data.HeadPic);
        // A row without T01 returns here and gets no social picture.
        GameObject fbObj = GameObjectUtil.FindChildGameObjectByName(itemObj, "T01");
        if (fbObj)
        {
            fbObj.SetActive(false);
        }
        else
        {
            return;
        }
        // A picture is set only when both the player's own ID and the row's social ID are
        // non-empty; the player's own row uses MyFBPic directly.
        if (!string.IsNullOrEmpty(FBManager.Inst.MyFBID) && !string.IsNullOrEmpty(data.SociaID) )
        {
            if (data.SociaID == FBManager.Inst.MyFBID)
            {
                UIManager.Inst.SetUITexture(fbObj, FBManager.Inst.MyFBPic);
            }
            else
            {
                Texture2D tempTex = GPlayer.Inst.GetFriendTexture(data.SociaID);
                if (tempTex == null)
                {
                    // The first miss for an ID records it once in mIDList; later rows with the
                    // same ID only add their texture. fbObj is activated now so that SetFBPic can
                    // fill it.
                    if (!mIDTextureDic.ContainsKey(data.SociaID))
                    {
                        mIDList.Add(data.SociaID);
                        mIDTextureDic.Add(data.SociaID, new List<UITexture>());
                    }
                    fbObj.SetActive(true);
                    mIDTextureDic[data.SociaID].Add(fbObj.GetComponent<UITexture>());
                }
                else
                {
                    UIManager.Inst.SetUITexture(fbObj, tempTex);
                }
            }
        }
    }

    private void HideAllItem()
    {
        // Relies on the previous mItemNum, so it has to run before ShowRankData overwrites that
        // count.
        for (int i = 1; i <= mItemNum; i++)
        {
            string objName = string.Format("G{0:000}", i);          
            GameObject itemObj = GameObjectUtil.FindChildGameObjectByName(mScrollView, objName);
            if (itemObj != null)
            {
                itemObj.SetActive(false);
            }
        }
    }

    private void SetRank(GameObject itemObj, int rank)
    {
        GameObject tempObj = GameObjectUtil.FindChildGameObjectByName(itemObj, "S01");
        UISprite rankSprite = tempObj.GetComponent<UISprite>();
        tempObj = GameObjectUtil.FindChildGameObjectByName(itemObj, "L03");
        UILabel rankLabel = tempObj.GetComponent<UILabel>();
        tempObj.SetActive(false);
        // Ranks 1 to 3 get their own icons and keep the number label hidden; rank 4 and above use
        // icon014 and show the number, e.g. "12".
        switch (rank)
        {
            case 1:
                rankSprite.spriteName = "icon011";
                break;
            case 2:
                rankSprite.spriteName = "icon012";
                break;
            case 3:
                rankSprite.spriteName = "icon013";
                break;
            default:
                rankSprite.spriteName = "icon014";
                rankLabel.text = rank.ToString();
                tempObj.SetActive(true);
                break;
        }
    }

    private void SetName(GameObject itemObj,string name)
    {
        GameObject tempObj = GameObjectUtil.FindChildGameObjectByName(itemObj, "L01");
        UILabel nameLabel = tempObj.GetComponent<UILabel>();
        nameLabel.text = name;
    }

    private void SetScore(GameObject itemObj, int score)
    {
        GameObject tempObj = GameObjectUtil.FindChildGameObjectByName(itemObj, "L02");
        UILabel scoreLabel = tempObj.GetComponent<UILabel>();
        scoreLabel.text = score.ToString();
    }

    private void SetHeadPic(GameObject itemObj, int kind)
    {
        GameObject tempObj = GameObjectUtil.FindChildGameObjectByName(itemObj, "S02");
        UISprite sprite = tempObj.GetComponent<UISprite>();
        UIManager.Inst.SetHeadPicSprite(sprite,kind);
    }

    private void SetFBPic(object obj)
    {
        // The callback argument is cast to a Dictionary from ID to texture. IDs missing from
        // mIDTextureDic, such as ones from a batch cleared by a later ShowRankData, are ignored.
        Dictionary<string,Texture2D> outputTex = (Dictionary<string,Texture2D>)obj;
        if (outputTex.Count == 0)
        {
            return;
        }
        foreach (var item in outputTex)
        {
            if (mIDTextureDic.ContainsKey(item.Key))
            {
                for (int i = 0; i < mIDTextureDic[item.Key].Count; i++)
                {
                    UIManager.Inst.SetUITexture(mIDTextureDic[item.Key][i], item.Value);
                }                
            }
        }
    }
  
    private void DoClose()
    {
        UIManager.Inst.CloseUI(7);
    }

    private void DoHelp()
    {
        UIManager.Inst.OpenUI(5);
    }

    private void DoStart()
    {
        // A data error shows message 309 and stops, leaving this screen open.
        if (GPlayer.Inst.IsDataError)
        {
            GMessage.Inst.ShowCentralMsg(309, false);
            return;
        }
        // If DecPower returns true, the start is sent, UIs 7, 8 and 9 close, UI 1 opens and stage
        // control is disabled. Then UI029 opens for a boss stage, or UI 9 otherwise. If it returns
        // false, this screen closes and UI 12 opens.
        if (GPlayer.Inst.DecPower())
        {
            Protocol.Inst.SendStartStage(AnimalBoard.Inst.NowStageNo);
            UIManager.Inst.CloseUI(7);
            UIManager.Inst.CloseUI(8);
            UIManager.Inst.CloseUI(9);
            UIManager.Inst.OpenUI(1);
            AnimalBoard.Inst.StageControlEnable(false);
            if (AnimalBoard.Inst.IsBossStage)
            {
                UIManager.Inst.OpenUI029(AnimalBoard.Inst.NowStageNo);
            }
            else
            {
                UIManager.Inst.OpenUI(9);
            }
        }
        else
        {
            UIManager.Inst.CloseUI(7);
            UIManager.Inst.OpenUI(12);
        }
    }

    public void ShowRankData(List<sRank> datas)
    {
        // Old rows are hidden using the old count, then the pending-ID state is reset so that
        // textures from the previous list are not targeted. Rows 1 to n are reactivated one by one
        // in AddItem.
        HideAllItem();
        mItemNum = datas.Count;
        mIDList.Clear();
        mIDTextureDic.Clear();
        for (int i = 0; i < mItemNum; i++)
        {
            AddItem(i + 1, datas[i]);
        }
        // Loading starts only when at least one row is missing a texture, and SetFBPic receives
        // the result.
        if (mIDList.Count > 0)
        {
            FBManager.Inst.LoadFriendsPic(mIDList, SetFBPic);
        }
    }

    /// <summary>
    /// Set in OnLoadComplete; null before it runs.
    /// </summary>
    public GameObject StageInfoObj
    {
        get { return mStageInfoObj; }
    }

    public GameObject StartBtn
    {
        get { return mStartBtn; }
    }
  
}
