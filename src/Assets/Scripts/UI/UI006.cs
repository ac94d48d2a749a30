/*
 * Shows friends in FriendList, Banana or Unlock mode, with two tabs that pick a social platform.
 * OnShow takes the mode from its first argument, resets to the Normal platform and calls
 * SetFunction, which sets buttons, icon, title and check mode and then fills rows through
 * ShowFriendData. Rows are copies of the hidden template G00, stacked 105 units apart. Each row's
 * B01 checkbox calls DoCheckClick with its row index, which toggles an ID in mSelectList for the
 * action buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeTec.DesignPattern;

/// <summary>
/// 好友UI
/// </summary>
public class UI006 : BaseUI {
    /// <summary>
    /// Tab count. Tabs P03/B01 and P03/B02 pass click indices 1 and 2, which DoTab converts to
    /// eSocialPlatform.
    /// </summary>
    const int MAX_TAB = 2;

    eFriendFunction mUIMode;
    UILabel mNumLabel;
    UILabel mTitleLabel;
    GameObject mObjPfb;
    GameObject mScrollView;
    GameObject mNumInfoObj;
    GameObject mNeedBtn; // 索要香蕉
    GameObject mDelBtn; // 刪除好友
    GameObject mAddBtn; // 發送香蕉
    UISprite mSprite5;

    /// <summary>
    /// Starts with the template row itself, so ItemCount is 1 before any row is added.
    /// </summary>
    List<GameObject> mItemList = new List<GameObject>();
    /// <summary>
    /// IDs chosen through DoCheckClick. SetFunction, DoColse and the action buttons clear it.
    /// </summary>
    List<string> mSelectList = new List<string>();
    /// <summary>
    /// Checkbox objects of the rows, starting with the template's B01, which is wired with index 0.
    /// </summary>
    List<GameObject> mToggleBtnList = new List<GameObject>();
    bool mIsCheckMode;
    /// <summary>
    /// Set when DoNeedHelp records a request. SetFunction clears it, so DoColse saves only requests
    /// made since the last mode or tab change.
    /// </summary>
    bool mIsSend;
    /// <summary>
    /// Chosen by DoTab and reset to Normal by InitTabState on every show.
    /// </summary>
    eSocialPlatform mSocialPlatform = eSocialPlatform.Normal;
	UIToggle[] mTabAy;

    /// <summary>
    /// args[0] must be an eFriendFunction. InitTabState runs first so that SetFunction always
    /// starts on the Normal platform.
    /// </summary>
    protected override void OnShow(params object[] args) {
        eFriendFunction mode = (eFriendFunction)args[0];
        mUIMode = mode;
        InitTabState();
        SetFunction();
    }

    protected override void OnLoadComplete(){    
        GTextConst.Inst.LabelText("UI006/P02/B02/L01", 82);
        mNumInfoObj = GameObjectUtil.FindChildGameObjectByName(gameObject, "S04");
        mNumLabel = ComponentUtil.GetComponent<UILabel>("UI006/S04/L02");
        mTitleLabel = ComponentUtil.GetComponent<UILabel>("UI006/S03/L01");
        mSprite5 = ComponentUtil.GetComponent<UISprite>("UI006/S05");
        mObjPfb = GameObjectUtil.FindChildGameObjectByName(gameObject, "G00");
        GameObject toggleBtn = GameObjectUtil.FindChildGameObjectByName(mObjPfb, "B01");
        if(toggleBtn != null)
        {
            mToggleBtnList.Add(toggleBtn);
            UIBtnMsg ubm = toggleBtn.AddComponent<UIBtnMsg>();
            ubm.SetOnClickFunction(gameObject, "DoCheckClick", 0);
        }
        // The template is hidden and kept as the first entry of mItemList, so row 0 of the
        // Facebook list reuses it.
        mObjPfb.SetActive(false);
        mItemList.Add(mObjPfb);
        mScrollView = GameObjectUtil.FindChildGameObjectByName(gameObject, "P01");
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
        mNeedBtn = ComponentUtil.SetButtonClickEvt(this, "B02", "DoNeedHelp");
        mDelBtn = ComponentUtil.SetButtonClickEvt(this, "B03", "DoDelFriend");
        mAddBtn = ComponentUtil.SetButtonClickEvt(this, "B04", "DoAddFriend");

        UIBtnMsg[] tabs = new UIBtnMsg[MAX_TAB];
		mTabAy = new UIToggle[MAX_TAB];
        // Tab i is found at P03/B{i+1:00}, giving P03/B01 and P03/B02, and reports index i+1 to
        // DoTab. Its UIToggle is kept for InitTabState.
        for (int i = 0; i < MAX_TAB; i++)
        {
            int no = i + 1;
            string path = string.Format("P03/B{0:00}", no);
            tabs[i] = ComponentUtil.AddComponent<UIBtnMsg>(GetPath(path));
            tabs[i].SetOnClickFunction(gameObject, "DoTab", no);
			mTabAy[i] = tabs[i].gameObject.GetComponent<UIToggle>();
        }
        tabs[0].Text = GTextConst.Inst[328];
        tabs[1].Text = GTextConst.Inst[329];
    }

    public override string ResName { get { return "UI006"; } }

    /// <summary>
    /// 顯示好友資料
    /// </summary>
    public void ShowFriendData() {
        // Hides every row and clears its checkbox first, so rows left from a longer list stay
        // hidden.
        HideAllItem();
        switch(mUIMode) {
            case eFriendFunction.FriendList:
                if (mSocialPlatform == eSocialPlatform.Normal)
                {
                    ShowAllFriendData();
                }
                else
                {
                    ShowFBAllFriendData();
                }
                break;
            case eFriendFunction.Banana:
                int bananaReqCount;
                // Normal uses SendBananaNum and looks up each friend through BananaList. Facebook
                // uses the FBFriendRequest power list, with zero rows when MyFBID is empty.
                if (mSocialPlatform == eSocialPlatform.Normal)
                {
                    bananaReqCount = GPlayer.Inst.SendBananaNum;
                    for (int i = 0; i < bananaReqCount; ++i)
                    {
                        AddItem(i,GPlayer.Inst.Friend(GPlayer.Inst.BananaList(i)));
                    }
                }
                else
                {
                    if(string.IsNullOrEmpty(FBManager.Inst.MyFBID))
                        bananaReqCount = 0;
                    else
                        bananaReqCount = GPlayer.Inst.FBFriendRequest.CanRequestPowerNumber;
                    
                    for (int i = 0; i < bananaReqCount; ++i)
                    {
                        AddFBItem(i,
                                  FBManager.Inst.GetFBFriend(GPlayer.Inst.FBFriendRequest.CanRequestPowerList(i)));
                    }
                }

                break;
            case eFriendFunction.Unlock:
                int unlockReqCount;
                // Same pattern as Banana, using SendUnlockNum with UnlockIDList, or the
                // FBFriendRequest unlock list.
                if (mSocialPlatform == eSocialPlatform.Normal)
                {
                    unlockReqCount = GPlayer.Inst.SendUnlockNum;
                    for (int i = 0; i < unlockReqCount; ++i)
                    {
                        AddItem(i,GPlayer.Inst.Friend(GPlayer.Inst.UnlockIDList(i)));
                    }
                }
                else
                {
                    if(string.IsNullOrEmpty(FBManager.Inst.MyFBID))
                        unlockReqCount = 0;
                    else
                        unlockReqCount = GPlayer.Inst.FBFriendRequest.CanRequestUnlockNumber;
                    for (int i = 0; i < unlockReqCount; ++i)
                    {
                        AddFBItem(i,
                                  FBManager.Inst.GetFBFriend(GPlayer.Inst.FBFriendRequest.CanRequestUnlockList(i)));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 初始化tab狀態
    /// </summary>
    void InitTabState()
    {
        // Turns the first toggle on and every other one off, matching the platform reset. It needs
        // mTabAy from OnLoadComplete.
        mSocialPlatform = eSocialPlatform.Normal;
        mTabAy[0].value = true;
		for (int i = 1; i < MAX_TAB; i++)
		{
			mTabAy[i].value = false;
		}
    }

	/// <summary>
    /// 顯示好友資料
    /// </summary>
    void ShowAllFriendData() {
        // The count label shows the same number of rows that the loop adds.
        int num = GPlayer.Inst.FriendNum;
        mNumLabel.text = num.ToString();
        for (int i = 0; i < num; ++i) {
            AddItem(i, GPlayer.Inst.Friend(i));
        }
    }

    void ShowFBAllFriendData() {
        // With no Facebook ID, the Facebook tab shows no rows.
        if(mSocialPlatform == eSocialPlatform.FaceBook && 
            System.String.IsNullOrEmpty(FBManager.Inst.MyFBID))
            return; 
        
        for (int i = 0; i < FBManager.Inst.FBFriendList.Count; ++i) {
            AddFBItem(i, FBManager.Inst.FBFriendList[i]);
        }
    }

    /// <summary>
    /// Clears the send flag and selection, shows all three buttons, then hides some per mode.
    /// Banana and Unlock keep only the request button, use icon 31 and title 80, turn check mode on
    /// and show 0. FriendList hides the request button, uses icon 32 and title 9, and turns check
    /// mode off. On Facebook it also hides delete, add and the count.
    /// </summary>
    void SetFunction() {
        mIsSend = false;
        mNeedBtn.SetActive(true);
        mDelBtn.SetActive(true);
        mAddBtn.SetActive(true);
        mSelectList.Clear();
        switch(mUIMode) {
            case eFriendFunction.Banana:
                mDelBtn.SetActive(false);
                mAddBtn.SetActive(false);
                SetSprite5(31);
                SetNumInfoVisible(false);
                SetCheckMode(true);
                SetTitleLabel(80);
                mNumLabel.text = "0";
            break;
            case eFriendFunction.Unlock:
                mDelBtn.SetActive(false);
                mAddBtn.SetActive(false);
                SetSprite5(31);
                SetNumInfoVisible(false);
                SetCheckMode(true);
                SetTitleLabel(80);
                mNumLabel.text = "0";
                break;
            default:
                if (mSocialPlatform == eSocialPlatform.FaceBook)
                {
                    mDelBtn.SetActive(false);
                    mAddBtn.SetActive(false);
                    SetNumInfoVisible(false);
                }
                else
                {
                    SetNumInfoVisible(true);
                    mNumLabel.text = GPlayer.Inst.FriendNum.ToString();
                }

                mNeedBtn.SetActive(false);
                SetSprite5(32);
                SetCheckMode(false);
                SetTitleLabel(9);
                break;
        }
        ShowFriendData();
    }

    int ItemCount {
        get { return mItemList.Count; }
    }

    void SetSprite5(int kind) {
        if(mSprite5 == null) return;
        // Builds the sprite name with three digits, so kind 31 gives "icon031".
        mSprite5.spriteName = string.Format("icon{0:000}", kind);
        mSprite5.MakePixelPerfect();
    }

    void SetTitleLabel(uint no)
    {
        if (mTitleLabel == null) return;
        mTitleLabel.text = GTextConst.Inst[no];
    }

    void SetNumInfoVisible(bool tf) {
        if(mNumInfoObj == null) return;
        mNumInfoObj.SetActive(tf);
    }

    void HideAllItem() {
        int cnt = ItemCount;
        if(cnt == 0) return;
        for(int i = 0; i < cnt; i++) {
            if(mItemList[i])
                mItemList[i].SetActive(false);
            // mToggleBtnList can be shorter than mItemList, so only rows that have a registered
            // checkbox are unchecked.
            if(i < mToggleBtnList.Count)
            {
                UIToggle btn = mToggleBtnList[i].GetComponent<UIToggle>();
                if(btn) btn.value = false;
            }                
        }
    }

    void SetCheckMode(bool tf) {
        // Button labels change only in FriendList mode. Check mode on gives texts 157 and 158, off
        // on Normal gives 11 and 12, and off on Facebook leaves the labels unchanged.
        if(mUIMode == eFriendFunction.FriendList)
        {
            if(tf) {
                GTextConst.Inst.LabelText("UI006/P02/B03/L01", 157);
                GTextConst.Inst.LabelText("UI006/P02/B04/L01", 158);
            } else if (mSocialPlatform == eSocialPlatform.Normal) {
                GTextConst.Inst.LabelText("UI006/P02/B03/L01", 11);
                GTextConst.Inst.LabelText("UI006/P02/B04/L01", 12);
            }
        }    
        int cnt = mToggleBtnList.Count;
        if(cnt > 0)
        {
            for(int i = 0; i < cnt; i++) {
                // Turning check mode off also unchecks each box, while turning it on only shows
                // them. The caller clears mSelectList.
                if(!tf)
                {
                        UIToggle btn = mToggleBtnList[i].GetComponent<UIToggle>();
                        if(btn) btn.value = tf;
                }
                mToggleBtnList[i].SetActive(tf);
            }
        }
        mIsCheckMode = tf;
    }

    void AddItem(int index, sFriend data) {
        // The row name comes from the index, so index 3 gives "G03". An existing child of that
        // name in the scroll view is reused.
        string itemName = string.Format("G{0:00}", index);
        GameObject item = GameObjectUtil.FindChildGameObjectByName(mScrollView, itemName);
        if(item == null) {
            item = Instantiate(mObjPfb) as GameObject;
            item.name = itemName;
            item.transform.parent = mScrollView.transform;
            item.transform.localScale = new Vector3(1, 1, 1);
            // A new row sits 105 units per index below the template, so index 3 is 315 units
            // lower.
            TransformUtil.SetLocalPositionY(item.transform, mObjPfb.transform.localPosition.y - 105 * index);
            GameObject toggleBtn = GameObjectUtil.FindChildGameObjectByName(item, "B01");
            if(toggleBtn != null)
            {
                mToggleBtnList.Add(toggleBtn);
                    int cnt = ItemCount;
                    // cnt is read before the new row is appended, so a new clone, whose index is
                    // at least the current count, has its UIBtnMsg wired to report its own index.
                    if(index >= cnt) {
                        UIBtnMsg ubm = toggleBtn.GetComponent<UIBtnMsg>();
                        ubm.SetOnClickFunction(gameObject, "DoCheckClick", index);
                    }
            }
            mItemList.Add(item);
        }
        
        item.SetActive(true);
        
        SetName(item, data.Name);
        SetHeadPic(item, data.HeadPic);

        //照片
        GameObject headTexture = GameObjectUtil.FindChildGameObjectByName(item, "T01");
        // The head photo is set only when a Facebook ID exists, using the texture GPlayer holds
        // for the friend's ID.
        if(headTexture != null && !System.String.IsNullOrEmpty(FBManager.Inst.MyFBID))
        {
            Texture2D tex = Singleton<GPlayer>.Inst.GetFriendTexture(data.ID);
            MonoSingleton<UIManager>.Inst.SetUITexture(headTexture, tex);
        }
    }

    void AddFBItem(int index, sFriend data) {
        
        GameObject item = null;
        // Reuses mItemList[index] when it exists, with index 0 being the template itself.
        // Otherwise it clones a row named and placed as in AddItem.
        if(index >= mItemList.Count)
        {
            item = Instantiate(mObjPfb) as GameObject;
            item.name = string.Format("G{0:00}", index);
            item.transform.parent = mScrollView.transform;
            item.transform.localScale = new Vector3(1, 1, 1);
            TransformUtil.SetLocalPositionY(item.transform, mObjPfb.transform.localPosition.y - 105 * index);
        }
        else
        {
            item = mItemList[index];
        }

        GameObject toggleBtn = GameObjectUtil.FindChildGameObjectByName(item, "B01");
        if(toggleBtn != null)
        {
                int cnt = ItemCount;
                // Only newly cloned rows register and wire their checkbox. Reused rows keep the
                // wiring they already have.
                if(index >= cnt) {
                    mToggleBtnList.Add(toggleBtn);
                    UIBtnMsg ubm = toggleBtn.GetComponent<UIBtnMsg>();
                    ubm.SetOnClickFunction(gameObject, "DoCheckClick", index);
                }
        }
        
        item.SetActive(true);
        // mItemList has not changed since the first check, so only the new clone is appended here.
        if(index >= mItemList.Count)
        {
            mItemList.Add(item);
        }
        SetName(item, data.Name);
        //照片
        GameObject headTexture = GameObjectUtil.FindChildGameObjectByName(item, "T01");
        if(headTexture != null && !System.String.IsNullOrEmpty(FBManager.Inst.MyFBID)){
            // Facebook rows take their photo from the friend data's own texture.
            MonoSingleton<UIManager>.Inst.SetUITexture(headTexture, data.Texture);
        }
    }
    void SetName(GameObject itemObj, string name) {
        GameObject label = GameObjectUtil.FindChildGameObjectByName(itemObj, "L01");
        // Expects every row to have a child L01 with a UILabel.
        UILabel l = label.GetComponent<UILabel>();
        l.text = name;
    }

    void SetHeadPic(GameObject itemObj, int kind) {
        GameObject headPic = GameObjectUtil.FindChildGameObjectByName(itemObj, "S01");
        UISprite s = headPic.GetComponent<UISprite>();
        MonoSingleton<UIManager>.Inst.SetHeadPicSprite(s, kind);
    }

    /// <summary>
    /// Leaves check mode and drops the selection. In Banana or Unlock mode, if a request was
    /// recorded, it saves game data and the Facebook request file before closing UI
    /// (int)eUI.FIND_SEARCH.
    /// </summary>
    void DoColse() {
        SetCheckMode(false);
        mSelectList.Clear();
        if (mUIMode != eFriendFunction.FriendList)
        {
            if (mIsSend)
            {
                WelbeTec.DesignPattern.Singleton<GameDataManager>.Inst.Save();
                WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.FBFriendRequest.SaveRequest("FB_FriendRequest.dat");
                mIsSend = false;
            }
        }
        UIManager.Inst.CloseUI((int)eUI.FIND_SEARCH);
    }

    /// <summary>
    /// 加入好友
    /// </summary>
    void DoAddFriend() {
        // In check mode this removes each selected friend locally with DelFriend, sends one
        // SendDelFriend with all IDs, then leaves check mode and redraws. An empty selection
        // returns with check mode still on. Outside check mode it opens UI 22.
        if(mIsCheckMode) {
            int cnt = mSelectList.Count;
            if(cnt==0) return;
            for(int i = 0; i < cnt; i++) {
                Singleton<GPlayer>.Inst.DelFriend(mSelectList[i]);
            }
            Protocol.Inst.SendDelFriend(mSelectList.ToArray());
            mSelectList.Clear();
            SetCheckMode(false);
            ShowFriendData();            
        } else {
            UIManager.Inst.OpenUI(22);
        }
    }

    void DoDelFriend() {
        // Toggles check mode. Leaving it discards the selection.
        if(mIsCheckMode) {
            mSelectList.Clear();
            SetCheckMode(false);            
        } else {
            SetCheckMode(true);
        }
    }

    void DoNeedHelp() {
        int cnt = mSelectList.Count;
        // With nothing selected, shows message 216 and sends nothing.
        if(cnt == 0) 
        {
            UIManager.Inst.OpenUI010(216, true);
            return;
        }
        // The IDs are copied once, so the local records and the help mail use the same list.
        string[] selectData = mSelectList.ToArray();
        switch(mUIMode) {
            case eFriendFunction.Banana:
            {
                mIsSend = true;
                for(int i = 0; i < cnt; i++) 
                {
                    // Normal friends are recorded in GPlayer and Facebook friends in
                    // FBFriendRequest. Either way mIsSend makes DoColse save them.
                    if (mSocialPlatform == eSocialPlatform.Normal)
                    {
                        Singleton<GPlayer>.Inst.AddInvitePowerID(selectData[i]);
                    }
                    else
                    {
                        Singleton<GPlayer>.Inst.FBFriendRequest.AddRequestedPowerID(selectData[i]);
                    }
                }
                break;
            }
            case eFriendFunction.Unlock:
            {
                mIsSend = true;
                for(int i = 0; i < cnt; i++) 
                {
                    if (mSocialPlatform == eSocialPlatform.Normal)
                    {
                        Singleton<GPlayer>.Inst.AddUseUnlockID(selectData[i]);
                    }
                    else
                    {
                        Singleton<GPlayer>.Inst.FBFriendRequest.AddRequestedUnlockID(selectData[i]);
                    }
                }
                break;
            }
            // FriendList mode records nothing and sends no mail.
            default: return;
        }
        // The mode's enum value goes out as the help type. ShowFriendData then rebuilds rows and
        // unchecks boxes before the selection is cleared.
        Protocol.Inst.SendHelpMail((int)mUIMode, selectData);
        ShowFriendData();
        mSelectList.Clear();
    }

    void DoCheckClick(GameObject button) {
        UIBtnMsg bm = button.GetComponent<UIBtnMsg>();
        // The row index maps to an ID through the same list that ShowFriendData used for this mode
        // and platform. FriendList uses GetFriendID on both platforms.
        int idx = bm.Index;
        string id;
        switch(mUIMode) {
            case eFriendFunction.Banana:
                if(mSocialPlatform == eSocialPlatform.Normal)
                    id = GPlayer.Inst.BananaList(idx);
                else
                    id = GPlayer.Inst.FBFriendRequest.CanRequestPowerList(idx);
                break;
            case eFriendFunction.Unlock:
                if(mSocialPlatform == eSocialPlatform.Normal)
                    id = GPlayer.Inst.UnlockIDList(idx);
                else
                    id = GPlayer.Inst.FBFriendRequest.CanRequestUnlockList(idx);
                break;
            default:
                id = GPlayer.Inst.GetFriendID(idx);
                break;
        }
        // Clicking the same row twice adds and then removes its ID, so a row is never listed
        // twice.
        if(mSelectList.IndexOf(id)<0) mSelectList.Add(id);
        else mSelectList.Remove(id);
    }

    /// <summary>
    /// tag切換
    /// </summary>
    void DoTab(GameObject tab) {
        UIBtnMsg tm = tab.GetComponent<UIBtnMsg>();
        // The tab's click index 1 or 2 becomes the platform. SetFunction then rebuilds the screen,
        // clearing the selection and mIsSend.
        mSocialPlatform = tm.Index.ToEnum<eSocialPlatform>();
        SetFunction();
    }
}
