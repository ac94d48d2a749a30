/*
 * Power refill panel. On load it labels its static text and wires its buttons; on each show it
 * prices a refill at 15 money per missing power point. The money button checks funds, then full
 * power, then connection, and then sends the purchase. On the handled result it deducts money,
 * fills power, closes the panel and shows a confirmation. Help opens the friend search for bananas
 * and closes this panel.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI012 : BaseUI {
	private int mMoney;
	/// <summary>
	/// Money icons under B04, hidden when power is already full and no price applies.
	/// </summary>
	private GameObject[] mMoneyObjAy = new GameObject[2];
	
	protected override void OnLoadComplete()
	{
		GTextConst.Inst.LabelText("UI012/S02/L01", (uint)eTextConst.NOW_POWER);

		GTextConst.Inst.LabelText("UI012/B04/S02/L02", (uint)eTextConst.CHARGE_B03);

		GTextConst.Inst.LabelText("UI012/B05/L01", (uint)eTextConst.POW_HELP_BG);

		GameObject B04 = GameObjectUtil.FindChildGameObjectByName(gameObject, "B04");
		mMoneyObjAy[0] = GameObjectUtil.FindChildGameObjectByName(B04, "S01");
		mMoneyObjAy[1] = GameObjectUtil.FindChildGameObjectByName(B04, "S02");

		ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
		ComponentUtil.SetButtonClickEvt(this, "B04", "DoMoneyBuy");
		ComponentUtil.SetButtonClickEvt(this, "B05", "DoHelp");

		// Only this firm setting gets the B03 text and its Buy handler; otherwise B03 stays
		// unwired.
		if (GConst.GAME_FIRM == eFirm.DorveLia)
		{
			GTextConst.Inst.LabelText("UI012/B03/L01", (uint)eTextConst.POW_BUY_BG);

			ComponentUtil.SetButtonClickEvt(this, "B03", "Buy");
		}
	}
	
	protected override void OnShow(bool isShow)
	{
		if (isShow)
		{
			SetPriceText();
		}
	}

	private void MoneyObjVisible(bool tf)
	{
		for (int i = 0; i < mMoneyObjAy.Length; i++)
		{
			mMoneyObjAy[i].SetActive(tf);
		}
	}

	private void SetPriceText()
	{
		int missingPower = 0;
		if (GPlayer.Inst.Power < GConst.MAXPOWERVALUE)
		{
			missingPower = GConst.MAXPOWERVALUE - GPlayer.Inst.Power;

			// For example, being 3 power below the maximum gives mMoney = 45.
			mMoney = missingPower * 15;

			GTextConst.Inst.LabelText("UI012/B04/L01", (uint)eTextConst.DAILY_B, mMoney);
			MoneyObjVisible(true);
		}
		else
		{
			// At full power the price is zero, the label gets an empty value and the money icons
			// are hidden.
			mMoney = 0;
			GTextConst.Inst.LabelText("UI012/B04/L01", (uint)eTextConst.DAILY_B, string.Empty);
            MoneyObjVisible(false);
		}
	}

	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.POWER_FULL);
	}
	/// <summary>
	/// プラグインによる購入
	/// </summary>
	private void Buy() 
	{
		GPlayer.Inst.AddPower(1, false);
	}

	private void DoOpenStore(object data)
	{
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.BUY_MONEY);
	}

	private void DoMoneyBuy()
	{
		// Too little money opens a two-button box with DoOpenStore as one of its callbacks.
		if (mMoney > GPlayer.Inst.Money)
		{
			MsgBoxSys.Inst.ShowMessageBox(eMsgBoxKind.DoubleBtn, GTextConst.Inst[(uint)eTextConst.NOT_MONEY_TITLE], GTextConst.Inst[(uint)eTextConst.NOT_MONEY], null, null, DoOpenStore, null, (uint)eTextConst.POWER_MSGBOX_BUTTON_LEFT, (uint)eTextConst.POWER_MSGBOX_BUTTON_RIGHT);
		}
		else if (GPlayer.Inst.Power >= GConst.MAXPOWERVALUE)
		{
			MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.POWER_FULL);
		}
		else
		{
			if (!MonoSingleton<Protocol>.Inst.IsNetConnect)
			{
				GMessage.Inst.ShowMessageBox(GTextConst.Inst[(uint)eTextConst.PROTOCOL_NO_CONNECT]);
				return;
			}

			//モンキーチャージ購入
			if (!MonoSingleton<Protocol>.Inst.SendBuyPowerFull(mMoney))
			{
				//モンキーチャージ交換完了
				GPlayer.Inst.DecMoney((uint)mMoney);
				// Local state changes only when SendBuyPowerFull returns false. Money is deducted
				// first, then power is filled, the panel is swapped for the confirmation popup,
				// and the data is saved.
				GPlayer.Inst.PowerFull();
				MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.POWER_FULL);
				MonoSingleton<UIManager>.Inst.OpenUI010((uint)eTextConst.BUY_MONKEY);
				
				GameDataManager.Inst.Save();
			}
        }
	}

	/// <summary>
	/// ヘルプ
	/// </summary>
	private void DoHelp()
	{
		if (!MonoSingleton<Protocol>.Inst.IsNetConnect)
		{
			GMessage.Inst.ShowMessageBox(GTextConst.Inst[(uint)eTextConst.PROTOCOL_NO_CONNECT]);
			return;
		}

		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.FIND_SEARCH, eFriendFunction.Banana);
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.POWER_FULL);
	}

	public override string ResName { get { return "UI012"; } }
}
