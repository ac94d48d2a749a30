/*
 * Friend-invite panel. A typed code is sent by DoSearchHeroCode only when it is exactly nine
 * characters long. SetHeroInfo parses a JSON reply into sHeroInfo and shows either the found
 * player or an error state. DoAddFriend sends an invite mail unless the found ID is the player's
 * own. InviteResult shows a message when the reply parses to 1. The player's own code, kept in
 * HeroCode, is copied to its label each time the panel appears.
 */
using WelbeTec.DesignPattern;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 交友邀請
/// </summary>
public class UI022 : BaseUI
{
    #region override
    public override string ResName { get { return "UI022"; } }

    protected override void OnLoadComplete()
    {
        //按鈕
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoSearchHeroCode");
        // Kept so its visibility can follow each search result and each invite.
        mAddFriendBtn = ComponentUtil.SetButtonClickEvt(this, "B03", "DoAddFriend");

        //關閉 tween
        GameObject tweenObj = GameObject.Find(GetPath("Table/S05/Tween"));

        // The invite button inside the tween block calls DoInviteFBFriends by method name through
        // UIBtnMsg.
        var fbInviteBtn = ComponentUtil.AddComponent<UIBtnMsg>(GetPath("Table/S05/Tween/S01/B01"));
        fbInviteBtn.SetOnClickFunction(base.gameObject, "DoInviteFBFriends");

        Singleton<GTextConst>.Inst.LabelText("UI022/Table/S03/Tween/L02", 98);
        Singleton<GTextConst>.Inst.LabelText("UI022/Table/S03/L01", 92);
        // LabelText returns the label, which is kept because its text is read as the typed code.
        mCodeLabel = Singleton<GTextConst>.Inst.LabelText("UI022/Table/S03/Tween/S33/L01", 94);
        Singleton<GTextConst>.Inst.LabelText("UI022/Table/S03/Tween/S32/B03/L01", 95);
        Singleton<GTextConst>.Inst.LabelText("UI022/Table/S03/Tween/S32/L02", 160);
        Singleton<GTextConst>.Inst.LabelText("UI022/Table/S03/Tween/B02/L01", 42);
        Singleton<GTextConst>.Inst.LabelText("UI022/Table/S04/L01", 96);
        Singleton<GTextConst>.Inst.LabelText("UI022/S02/L01", 12);
        Singleton<GTextConst>.Inst.LabelText(GetPath("Table/S05/L01"), 323);
        Singleton<GTextConst>.Inst.LabelText(GetPath("Table/S05/Tween/S01/B01/L01"), 42);

        // Hidden only after the labels and button under it have been set up.
        tweenObj.SetActive(false);

        mHeroInfoObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "S32");
        // The result block starts hidden until SetHeroInfo shows it. Its parts are looked up
        // relative to this block.
        if (mHeroInfoObj != null)
        {
            mHeroInfoObj.SetActive(false);

            GameObject res = GameObjectUtil.FindChildGameObjectByName(mHeroInfoObj, "S01");
            if (res != null)
            {
                mHeadPicSprite = res.GetComponent<UISprite>();
            }

            res = GameObjectUtil.FindChildGameObjectByName(mHeroInfoObj, "L01");
            if (res != null)
            {
                mHeroNameLabel = res.GetComponent<UILabel>();
            }

            res = GameObjectUtil.FindChildGameObjectByName(mHeroInfoObj, "L03");
            if (res != null)
            {
                mStartNumLabel = res.GetComponent<UILabel>();
            }

            mHeadPicObj = GameObjectUtil.FindChildGameObjectByName(mHeroInfoObj, "S02");
            mErrorPlayerObj = GameObjectUtil.FindChildGameObjectByName(mHeroInfoObj, "L02");
            mStartInfoObj = GameObjectUtil.FindChildGameObjectByName(mHeroInfoObj, "S03");
        }

        mHeroCodeLab = ComponentUtil.GetComponent<UILabel>("UI022/Table/S03/Tween/L03");
        // Set once at load. OnShow copies it to mHeroCodeLab each time the panel appears.
        HeroCode = Singleton<GPlayer>.Inst.ID;

    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            if (mHeroCodeLab)
                mHeroCodeLab.text = HeroCode;
        }
    }
    #endregion

    #region Local function
    /// <summary>
    /// Kind 0 uses a fixed sprite and shows mHeadPicObj. Any other kind hides that object and lets
    /// UIManager pick the sprite for the kind.
    /// </summary>
    private void SetHeadPic(int kind)
    {
        if (kind == 0)
        {
            mHeadPicSprite.spriteName = "icon113";
            mHeadPicObj.SetActive(true);
        }
        else
        {
            mHeadPicObj.SetActive(false);
            MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mHeadPicSprite, kind);
        }
    }
    #endregion

    #region 按鈕功能
    /// <summary>
    /// 關閉
    /// </summary>
    private void DoClose()
    {
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_INVITE);
    }

    /// <summary>
    /// 查詢ID
    /// </summary>
    private void DoSearchHeroCode()
    {
        // Input of any other length is ignored without a message.
        if (mCodeLabel.text.Length != 9)
            return;

        MonoSingleton<Protocol>.Inst.SendSearchHeroCode(mCodeLabel.text);
    }

    /// <summary>
    /// 新增好友
    /// </summary>
    private void DoAddFriend()
    {
        // The input is cleared and the button hidden in both branches, so another invite needs a
        // new search, which re-shows the button.
        mCodeLabel.text = string.Empty;
        mAddFriendBtn.SetActive(false);

        // Inviting oneself shows a message instead of sending.
        if (mHeroInfo.ID == Singleton<GPlayer>.Inst.Data.ID)
        {
            //傳訊息通知玩家
            MonoSingleton<UIManager>.Inst.OpenUI010(171, false);
            return;
        }

        //新增朋友邀請
        MonoSingleton<Protocol>.Inst.InviteMail(mHeroInfo.ID);
    }

    private void DoInviteFBFriends()
    {
        Singleton<FBManager>.Inst.DoInviteFriends();
    }

    #endregion

    #region Properity
    /// <summary>
    /// A HeadPic of 0 is treated as no valid player: the default picture and error label show, the
    /// name is blank, and the add button and star block are hidden. Otherwise the name, stars and
    /// add button are shown.
    /// </summary>
    public void SetHeroInfo(string wwwText)
    {
        mHeroInfo = JsonConvert.DeserializeObject<sHeroInfo>(wwwText);

        mHeroInfoObj.SetActive(true);
        SetHeadPic(mHeroInfo.HeadPic);
        // Stars are written before the HeadPic check, so the label is set even when its block is
        // then hidden.
        mStartNumLabel.text = mHeroInfo.Star;

        if (mHeroInfo.HeadPic == 0)
        {
            mHeroNameLabel.text = string.Empty;
            mErrorPlayerObj.SetActive(true);
            mAddFriendBtn.SetActive(false);
            mStartInfoObj.SetActive(false);
            return;
        }

        mHeroNameLabel.text = mHeroInfo.Name;
        mErrorPlayerObj.SetActive(false);
        mAddFriendBtn.SetActive(true);
        mStartInfoObj.SetActive(true);
    }

    //hasInviteMail 覆函發送
    public void InviteResult(string wwwText)
    {
        int result;
        // Non-numeric text and any value other than 1 do nothing. Only 1 shows the success
        // message.
        if (int.TryParse(wwwText, out result))
        {
            if (result == 1)
            {
                //發送訊息
                MonoSingleton<UIManager>.Inst.OpenUI010(170, true);
            }
        }
    }
    #endregion

    #region member

    sHeroInfo mHeroInfo;
    UILabel mCodeLabel; //ID input label
    GameObject mHeroInfoObj;

    GameObject mHeadPicObj, mErrorPlayerObj, mAddFriendBtn, mStartInfoObj;
    UISprite mHeadPicSprite;
    UILabel mHeroNameLabel, mStartNumLabel, mHeroCodeLab;

    /// <summary>
    /// The player's own ID, shown on the panel.
    /// </summary>
    public string HeroCode{ get; set; }
    #endregion
}
