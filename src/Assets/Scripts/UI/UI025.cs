/*
 * Time-out popup offering to continue the stage. SetStageNo shows the stage number and starts a
 * countdown from MAXTIMENUM × 15 = 30, ticked once a second by RunTime. Reaching zero goes through
 * DoClose, which clears the board and opens the defeat panel. DoContinue stops the countdown and
 * resumes play by using an owned INFINITE item or paying mAgainPrize. If money is short, it opens
 * the shop and restarts the countdown when the shop closes.
 */
using UnityEngine;

using WelbeTec.DesignPattern;

/// <summary>
/// 時間結束購買時間介面構建
/// </summary>
public class UI025 : BaseUI
{
    #region override
    public override string ResName{ get{ return "UI025"; }}

    protected override void OnLoadComplete()
    {
        GTextConst gText = Singleton<GTextConst>.Inst;
        gText.LabelText("UI025/S02/L01", 76);
        gText.LabelText("UI025/B01/S02/L01", 279);

        var go = GameObjectUtil.FindChildGameObjectByName(gameObject, "B01");
        mMoneyObj = GameObjectUtil.FindChildGameObjectByName(go, "S02");
        mBtnLab = ComponentUtil.GetComponent<UILabel>("UI025/B01/L01");
        mMoneySpr = ComponentUtil.GetComponent<UISprite>("UI025/B01/S01");
        // Loads the two digit sprites S04 and S05, formatting i + 4 to two digits.
        for (int i = 0; i < mTimeSprAy.Length; i++)
        {
            mTimeSprAy[i] = ComponentUtil.GetComponent<UISprite>(string.Format("UI025/S{0:00}", i + 4));
        }

        mStageLab = ComponentUtil.GetComponent<UILabel>("UI025/S03/L01");

        //設定按鈕
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoClose");
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoContinue");

        sShopType shop = Singleton<GData>.Inst.ShopItem((int)PACK_TYPE.BUY_TIME);
        // Read once at load from the BUY_TIME shop entry's discount price, and used for both the
        // label and the charge.
        mAgainPrize = shop.DPrize;
    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            Singleton<AnimalBoard>.Inst.StageControlEnable(false);

            //繼續按鈕
            if (Singleton<GPlayer>.Inst.ItemNum((ushort)ITEM_ID.INFINITE) > 0)
            {
                // With an INFINITE item, the button text gets an empty argument and the cost icon
                // is hidden. Otherwise the price is the format argument.
                SetBtnLabel(77, string.Empty);
                MoneyObjVisible(false);
            }
            else
            {
                SetBtnLabel(77, mAgainPrize);
                MoneyObjVisible(true);
            }
        }
        else
        {
            Singleton<AnimalBoard>.Inst.StageControlEnable(true);
        }
    }
    #endregion

    #region Local function
    private void SetBtnLabel(ushort textno, params object[] args)
    {
        // args are passed to the GTextConst indexer together with the text number.
        mBtnLab.text = Singleton<GTextConst>.Inst[textno, args];
    }

    /// <summary>
    /// 是否要顯示花費金額
    /// </summary>
    /// <param name="tf"></param>
    private void MoneyObjVisible(bool tf)
    {
        // Both the sprite and the visibility of the cost block follow tf.
        if (tf)
        {
            mMoneySpr.spriteName = "icon093";
        }
        else
        {
            mMoneySpr.spriteName = "icon020";
        }

        mMoneyObj.SetActive(tf);
    }
    #endregion

    #region 按鈕功能
    /// <summary>
    /// 關閉
    /// </summary>
    public void DoClose()
    {
        // Cubes are destroyed and the timer stopped before UI026 opens with the stored stage
        // number.
        MonoSingleton<CubeManager>.Inst.Destroy();
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_BUY_TIME);
        base.CancelInvoke("RunTime");

        //開啟說明介面
        MonoSingleton<UIManager>.Inst.OpenUI026(mStageNo);
    }

    /// <summary>
    /// 繼續
    /// </summary>
    public void DoContinue()
    {
        //暫停計時
        base.CancelInvoke("RunTime");

        // Both paying branches reset CubeManager's flags and call AddRemainValue before closing.
        // The item branch also tells UI001, through the info panel, that the item's use ended.
        // When money is short, the shop opens and RestartTime is registered to run when the shop
        // closes.
        if (Singleton<GPlayer>.Inst.ItemNum((ushort)ITEM_ID.INFINITE) > 0)
        {
            MonoSingleton<CubeManager>.Inst.IsBonusTime = false;
            MonoSingleton<CubeManager>.Inst.IsTimeOut = false;
            MonoSingleton<RoundManager>.Inst.AddRemainValue();
            var comp = MonoSingleton<UIManager>.Inst.GetUIComponent((int)UIManager.UIPanel.UI_INFO);
            if (comp != null)
            {
                (comp as UI001).HandleItemUseEnd((ushort)ITEM_ID.INFINITE);
            }

            MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_BUY_TIME);
        }
        else
        {
            // The connection is checked before any money is deducted.
            if (MonoSingleton<Protocol>.Inst.IsNetConnect == false)
            {
                Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);
                return;
            }

            //先判斷錢數是否足夠
            if (Singleton<GPlayer>.Inst.DecMoney(mAgainPrize))
            {
                // The spend is sent to the server with the BUY_TIME type only when DecMoney
                // returned true.
                MonoSingleton<Protocol>.Inst.SendDecMoney(mAgainPrize, (byte)PACK_TYPE.BUY_TIME);
                MonoSingleton<CubeManager>.Inst.IsBonusTime = false;
                MonoSingleton<CubeManager>.Inst.IsTimeOut = false;
                MonoSingleton<RoundManager>.Inst.AddRemainValue();

                MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_BUY_TIME);
            }
            else
            {
                //導向購物中心
                MonoSingleton<UIManager>.Inst.OpenUI((int)UIManager.UIPanel.UI_SHOP);

                //重啟計時
                MonoSingleton<UIManager>.Inst.SetUICloseEvt((int)UIManager.UIPanel.UI_SHOP, RestartTime);
            }
        }
    }
    #endregion

    #region Properity
    /// <summary>
    /// This alone starts RunTime, so it must run each time the popup is used. mTime resets to 30.
    /// </summary>
    public void SetStageNo(ushort stageNo)
    {
        mStageNo = stageNo;
        mStageLab.text = Singleton<GTextConst>.Inst[14, stageNo];

        //計時初始化
        mTime = MAXTIMENUM * 15;    //time*15 = 秒數

        //顯示秒數
        ShowTime();

        //執行計時
        base.InvokeRepeating("RunTime", 1f, 1f);    //1秒倒數1次
    }

    /// <summary>
    /// 重新計時
    /// </summary>
    public void RestartTime()
    {
        // Resumes from the current mTime without resetting it.
        base.InvokeRepeating("RunTime", 1f, 1f);
    }

    /// <summary>
    /// Zero is checked before decrementing, so from 30 the ticks show 29 down to 0 and the 31st
    /// tick closes.
    /// </summary>
    private void RunTime()
    {
        if (mTime == 0)
        {
            DoClose();
            return;
        }

        mTime--;
        ShowTime();
    }

    /// <summary>
    /// Only the last two decimal digits are shown. Example: mTime 27 gives digits 2 and 7, so the
    /// sprites are icon146 and icon151.
    /// </summary>
    private void ShowTime()
    {
        int[] aySec = new int[2];

        //小於100秒
        aySec[0] = (mTime % 100) / 10;
        aySec[1] = (mTime % 100) % 10;

        for (int i = 0; i < mTimeSprAy.Length; i++)
        {
            mTimeSprAy[i].spriteName = string.Format("icon1{0:00}", 44 + aySec[i]);
        }
    }
    #endregion

    #region member
    /// <summary>
    /// Units of 15 seconds, so 2 gives 30 seconds.
    /// </summary>
    const int MAXTIMENUM = 2; //15 sec = 1 Num

    UILabel mStageLab;
    UILabel mBtnLab;
    UISprite[] mTimeSprAy = new UISprite[2];   //計時
    ushort mStageNo;
    int mTime;

    UISprite mMoneySpr;
    GameObject mMoneyObj;
    uint mAgainPrize;
    #endregion
}
