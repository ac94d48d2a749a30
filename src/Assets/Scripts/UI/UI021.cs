/*
 * Popup for buying a chosen quantity of one shop entry. ShopPosition must run first: it loads the
 * entry's item, unit price (the discount price when set) and purchase limit, and resets the
 * quantity to 1. The minus and plus buttons go through BuyNumChange, which clamps the count and
 * redraws the total. DoBuy checks the player's money, then sends the purchase. mWaitBuyItemMsg
 * tells OnShow whether hiding the popup should re-enable stage control.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 構成BuyItem
/// </summary>
public class UI021 : BaseUI
{
    #region override
    public override string ResName{ get { return "UI021"; } }

    /// <summary>
    /// Load後的動作, 初始化等等
    /// </summary>
    protected override void OnLoadComplete()
    {
        //inilzae
        GTextConst gtext = Singleton<GTextConst>.Inst;
        gtext.LabelText("UI021/S03/S31/L01", 54);
        gtext.LabelText("UI021/B04/L02", 63);
        gtext.LabelText("UI021/B05/L01", 8);

        //set click event
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoDec");
        ComponentUtil.SetButtonClickEvt(this, "B03", "DoInc");
        ComponentUtil.SetButtonClickEvt(this, "B04", "DoBuy");
        ComponentUtil.SetButtonClickEvt(this, "B05", "DoHelp");

        mNameLabel = ComponentUtil.GetComponent<UILabel>("UI021/S02/L01");
        mNumLabel = ComponentUtil.GetComponent<UILabel>("UI021/S03/S33/L01");
        mPrizeLabel = ComponentUtil.GetComponent<UILabel>("UI021/B04/L01");
        mBuyNumLabel = ComponentUtil.GetComponent<UILabel>("UI021/S04/L01");
        mItemSprite = ComponentUtil.GetComponent<UISprite>("UI021/S03/S32");
        // Holds the limit marker, which ShopPosition shows only for entries with a purchase limit.
        mLimitObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "S31");
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Stage control stays off while the popup is open.
            Singleton<AnimalBoard>.Inst.StageControlEnable(false);
        }
        else
        {
            // After DoBuy has sent a purchase, hiding leaves stage control off and only clears the
            // flag. On the local purchase path, DoStageControlEvt re-enables control later, once
            // the message closes.
            if (!mWaitBuyItemMsg)
            {
                Singleton<AnimalBoard>.Inst.StageControlEnable(true);
            }
            else
            {
                mWaitBuyItemMsg = false;
            }            
        }
    }
    #endregion

    #region Local function
    private void SetBuyNumLabel()
    {
        mBuyNumLabel.text = mItemNum.ToString();
    }

    private void SetPrizeLabel(uint value)
    {
        mPrizeLabel.text = value.ToString();
    }

    /// <summary>
    /// Reads the current count back from mBuyNumLabel, adds value, and clamps the result to
    /// 1..mMaxBuyNum, where -1 means no upper bound. Example: with limit 3 and label "3", +1 gives
    /// 4, which is clamped to 3. With label "1", -1 gives 0, which is raised to 1.
    /// </summary>
    private void BuyNumChange(int value)
    {
        //取出label現在的value
        mItemNum = int.Parse(mBuyNumLabel.text)+value;

        //檢查數量
        if (mItemNum < 1)
        {
            mItemNum = 1;
        }

        if (mMaxBuyNum > -1 && mItemNum > mMaxBuyNum)
        {
            mItemNum = mMaxBuyNum;
        }

        //更新label
        SetBuyNumLabel();

        // The total is unit price times count, e.g. 120 × 3 = 360. The count is at least 1 here.
        SetPrizeLabel((uint)(mPrize * mItemNum));
    }
    #endregion

    #region 按鈕功能

    /// <summary>
    /// DoClose runs first, so the success callback is cleared before help opens.
    /// </summary>
    private void DoHelp()
    {
        DoClose();
        MonoSingleton<UIManager>.Inst.OpenUI((int)UIManager.UIPanel.UI_HELP);
    }

    /// <summary>
    /// 關閉
    /// </summary>
    private void DoClose()
    {
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_BUY_ITEM);
        // Dropping the callback keeps a later ShopPosition without a callback from reusing an
        // earlier one.
        mSuccessEvent = null;
    }

    /// <summary>
    /// 減少購買數量
    /// </summary>
    private void DoDec()
    {
        BuyNumChange(-1);
    }

    /// <summary>
    /// 增加購買數量
    /// </summary>
    private void DoInc()
    {
        BuyNumChange(1);
    }

    /// <summary>
    /// 購買
    /// </summary>
    private void DoBuy()
    {
       
        //判別錢是否足夠
        if (mPrize * mItemNum > Singleton<GPlayer>.Inst.Money)
        {
            // Not enough money: the shop opens, this popup and the pause panel close, and a
            // central message shows. The flag is still false here, so hiding re-enables stage
            // control.
            MonoSingleton<UIManager>.Inst.OpenUI((int)UIManager.UIPanel.UI_SHOP);
            DoClose();

            MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_PAUSE);             //暫停介面
            Singleton<GMessage>.Inst.ShowCentralMsg(154);
            return;
        }

        // Set before sending, so the OnShow(false) caused by the final CloseUI keeps stage control
        // disabled.
        mWaitBuyItemMsg = true;

        //傳遞道具購買訊息
        if (MonoSingleton<Protocol>.Inst.SendBuyItem(mPos, mItemNum) == false)
        {
            // Reached when SendBuyItem returns false. For one GAME_FIRM setting, the purchase is
            // applied locally: the granted amount is count times the entry's Num, money is
            // deducted, a message is shown whose callback is DoStageControlEvt, and data is saved.
            // Any other setting shows an error box instead.
            if (GConst.GAME_FIRM == eFirm.PeldaTro)
            {
                sShopType shopInfo = Singleton<GData>.Inst.ShopItem(mPos);
                if (shopInfo.ItemID == 3013)  //要秀出體力數值
                {
                    // Only this item's path calls mSuccessEvent directly. Other items are just
                    // added to the inventory.
                    Singleton<GPlayer>.Inst.AddPower((byte)(mItemNum*shopInfo.Num),false);
                    if (mSuccessEvent != null)
                    {
                        mSuccessEvent();
                    }                    
                }
                else
                {
                    Singleton<GPlayer>.Inst.AddItem(shopInfo.ItemID, mItemNum * shopInfo.Num);
                }                

                Singleton<GPlayer>.Inst.DecMoney((uint)(mPrize * mItemNum));

                Singleton<GMessage>.Inst.ShowCentralMsg(214, new System.Action(DoStageControlEvt),true);
                Singleton<GameDataManager>.Inst.Save();
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);
            }
        }
        else if (mSuccessEvent != null)
        {
            // When the send succeeds, the callback is handed to Protocol as BuySuccessEvent rather
            // than being called here.
            MonoSingleton<Protocol>.Inst.BuySuccessEvent = mSuccessEvent;   //但不一定成功啊
        }

        //關閉介面
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_BUY_ITEM);
    }

    /// <summary>
    /// 是否能夠繼續動畫
    /// </summary>
    private void DoStageControlEvt()
    {
        // Control is re-enabled only while the info panel is visible.
        if (MonoSingleton<UIManager>.Inst.IsUIVisible((int)UIManager.UIPanel.UI_INFO))   //是否顯示 info 介面
        {
            Singleton<AnimalBoard>.Inst.StageControlEnable(true);   //可以繼續下個動畫   
        }
    }
    #endregion

    #region Properity
    /// <summary>
    /// Call this after load, because it writes to labels found in OnLoadComplete. Example: DPrize
    /// 80 with Prize 100 gives a unit price of 80, and DPrize 0 gives 100. Limited 5 shows the
    /// limit text and caps the count at 5. Limited 0 or less hides the marker and stores -1 for no
    /// cap.
    /// </summary>
    public void ShopPosition(int pos, OnBuySuccessEvent evt = null)
    {
        mSuccessEvent = evt;

        sShopType shop = Singleton<GData>.Inst.ShopItem(pos);
        sItemType item = Singleton<GData>.Inst.Item(shop.ItemID);

        mPos = pos;
        MonoSingleton<UIManager>.Inst.SetItemSprite(mItemSprite,shop.ItemID);
        mNumLabel.text = shop.Num.ToString();

        if (shop.DPrize > 0)
        {
            mPrize = shop.DPrize;
        }
        else
        {
            mPrize = shop.Prize;
        }
        SetPrizeLabel(mPrize);

        string itemName = Singleton<GTextConst>.Inst[item.NameID];
        mMaxBuyNum = shop.Limited;
        if (mMaxBuyNum > 0)
        {
            mNameLabel.text = Singleton<GTextConst>.Inst[156, itemName, mMaxBuyNum];
            mLimitObj.SetActive(true);
        }
        else
        {
            mNameLabel.text = itemName;
            mLimitObj.SetActive(false);
            mMaxBuyNum = -1;
        }

        // The count restarts at 1, matching the single-unit price already shown by SetPrizeLabel.
        mItemNum = 1;
        SetBuyNumLabel();
    }
    #endregion

    #region member
    int mPos;           //position in shop
    /// <summary>
    /// Unit price: DPrize when above zero, otherwise Prize.
    /// </summary>
    uint mPrize;
    int mItemNum;        //item number you buy
    /// <summary>
    /// Upper bound for the count, or -1 when the entry has no limit.
    /// </summary>
    int mMaxBuyNum;

    UILabel mNameLabel; //name of item
    UILabel mPrizeLabel;
    UILabel mNumLabel;  //number of item
    UILabel mBuyNumLabel;
    UISprite mItemSprite;
    GameObject mLimitObj;
    OnBuySuccessEvent mSuccessEvent;

    /// <summary>
    /// True between a sent purchase and the next hide of the popup.
    /// </summary>
    bool mWaitBuyItemMsg;
    #endregion
}
