/*
 * Money shop panel. On load it picks the button count, money amounts and prices by
 * GConst.GAME_FIRM, labels each purchase button and binds it to DoBuyMoney with its index.
 * Purchases go through Android billing, the Store, or a protocol request depending on the firm,
 * and game data is saved after each attempt. Billing results come back to OnBillingResult, which
 * grants money, power, an item or unlimited play by product number. Showing the panel locks stage
 * controls, refreshes the money label, and shows the tabs only when the shop is visible.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI013 : BaseUI
{
	private const int TABNUM = 2;		//バナナタブの数
	private int MAXBTNNUM;				//購入ボタン数
	private uint[] MONEY = null;		//バナナボタンに対応するバナナ購入数
	private float[] PRIZE = null;

	private UIBtnMsg[] mBtnAy;
	private GameObject[] mTabBtnAy = new GameObject[TABNUM];
	private UILabel mMoneyLabel;
	private GameObject mLimitBuyBtn;
	

	protected override void OnLoadComplete()
	{
		switch (GConst.GAME_FIRM)
		{
		case eFirm.PeldaTro:
			// With fixed prices, the button count and both arrays are literal; the other settings
			// take the count from the store's SKU list.
			MAXBTNNUM = 8;
			MONEY = new uint[] {20, 80, 120, 200, 15, 5, 1, 1};
			PRIZE = new float[] {2f, 6f, 10f, 15f, 0.1f, 5f, 20f, 20f};
			break;
		case eFirm.DorveLia:
			MAXBTNNUM = PluginMgr.Inst.GetSKUS().Length;
			MONEY = new uint[] {50, 220, 450, 1000, 2000};
			PRIZE = new float[] {0.99f, 2.99f, 3.99f, 7.99f, 9.99f};
			break;
		case eFirm.Tw:
			MAXBTNNUM = PluginMgr.Inst.GetSKUS().Length;
			MONEY = new uint[] {60, 190, 320, 650};
			PRIZE = new float[] {30, 90, 150, 300};
			break;
		}

		GTextConst.Inst.LabelText(string.Format("{0}/S02/L01", ResName), (uint)eTextConst.B_BUY_TITLE);
		GTextConst.Inst.LabelText(string.Format("{0}/B12/L01", ResName), (uint)eTextConst.TAB_BANANA);
		GTextConst.Inst.LabelText(string.Format("{0}/B13/L01", ResName), (uint)eTextConst.TAB_OTHER);
		
		GTextConst.Inst.LabelText(string.Format("{0}/S08/S01/L01", ResName), (uint)eTextConst.B_MY_MONEY);
		GTextConst.Inst.LabelText(string.Format("{0}/P01/B05/S01/L01", ResName), (uint)eTextConst.B_MONKEY_FULL);
		
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
		ComponentUtil.SetButtonClickEvt(this, "B12", "DoShopPage");

		mMoneyLabel = ComponentUtil.GetComponent<UILabel>(string.Format("{0}/S09/L01", ResName));

		mBtnAy = new UIBtnMsg[MAXBTNNUM];
		for (int i = 0; i < MAXBTNNUM; ++i) {
			// Each button keeps its index i, which DoBuyMoney reads back to choose the product.
			mBtnAy[i] = ComponentUtil.AddComponent<UIBtnMsg>(string.Format("{0}/P01/B{1:00}", ResName, i+1));
			mBtnAy[i].SetOnClickFunction(gameObject, "DoBuyMoney", i);

			string str;
			string key = PluginMgr.Inst.GetSKU(i);
			// The eighth fixed-price button shows ∞ instead of an amount; other firms read the
			// amount and price text from the Store by SKU.
			if (GConst.GAME_FIRM == eFirm.PeldaTro && i == 7) {
				str = "∞";
			} else if (GConst.GAME_FIRM == eFirm.PeldaTro) {
				str = MONEY[i].ToString();
			} else {
				str = Store.Inst.GetProductMoney(key).ToString();
			}
			GTextConst.Inst.LabelText(string.Format("{0}/P01/B{1:00}/S04/L05", ResName, i+1), str);

			if (GConst.GAME_FIRM == eFirm.PeldaTro) {
				GTextConst.Inst.LabelText(string.Format("{0}/P01/B{1:00}/S03/L01", ResName, i+1),
					(uint)eTextConst.B_PRIZE, PRIZE[i].ToString());
			} else {
				GTextConst.Inst.LabelText(string.Format("{0}/P01/B{1:00}/S03/L01", ResName, i+1),
					Store.Inst.GetPrizeStr(key));
			}
		}

		if (GConst.GAME_FIRM == eFirm.PeldaTro) {
			mLimitBuyBtn = GameObjectUtil.FindChildGameObjectByName(gameObject, "B05");
			// The daily-limited button B05 is hidden once the player has bought it.
			mLimitBuyBtn.SetActive(!GPlayer.Inst.IsBuyDayMoney);
		}

		mTabBtnAy[0] = GameObjectUtil.FindChildGameObjectByName(gameObject, "B12");
		mTabBtnAy[1] = GameObjectUtil.FindChildGameObjectByName(gameObject, "B13");
	}

	protected override void OnShow(bool isShow)
	{
		if (isShow == true)
		{
			AnimalBoard.Inst.StageControlEnable(false);
			SetMoneyLabel();
			//ショップ以外から開始された時はスライドタブは隠す
			bool visible = MonoSingleton<UIManager>.Inst.IsUIVisible((int)eUI.SHOP);
			for(int i=0; i<TABNUM; ++i)
			{
				if (mTabBtnAy[i] != null)
				{
					mTabBtnAy[i].SetActive(visible);
				}
			}
		}
		else
		{
			AnimalBoard.Inst.StageControlEnable(true);
		}
	}

	public override void OnUpdateInfo()
	{
		SetMoneyLabel();
	}

	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.BUY_MONEY);
	}

	private void DoShopPage()
	{
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.SHOP_PAGE);
		DoColse();
	}

	private void DoBuyMoney(GameObject obj)
	{
		int kind = obj.GetComponent<UIBtnMsg>().Index;

		switch (GConst.GAME_FIRM)
		{
		case eFirm.PeldaTro:
			// Product codes are one-based and three-digit, so index 4 sends 005.
			CmBillingAndroid.Instance.DoBilling(true, true, string.Format("{0:000}", kind + 1), string.Empty, ResName, "OnBillingResult");
			break;
		case eFirm.DorveLia:
		case eFirm.Tw:
			// Only one Store purchase runs at a time; another tap shows a central message instead.
			if (!Store.Inst.IsPurchasing)
			{
				Store.Inst.PurchaseProduct(kind);
			}
			else 
			{
				GMessage.Inst.ShowCentralMsg((uint)eTextConst.STORE_PURCHACING, true);
			}
			break;
		default:
			MonoSingleton<Protocol>.Inst.SendBuyMoney(MONEY[kind], "test", "test");
			break;
		}

		GameDataManager.Inst.Save();
	}

	private void OnBillingResult(string result)
	{
		D.Log("BillingResult=" + result);

		// The result is parsed as product number, a bar, then state; for example, 3|1 means
		// product 3 succeeded.
		string[] strAy = result.Split('|');
		string state = strAy[1];
		switch (state)
		{
		case "1":
			int kind = int.Parse(strAy[0]);
			// Products 1 to 5 add MONEY[kind - 1], so product 3 adds 120. Product 5 also sets the
			// daily flag and hides its button.
			if (kind > 0 && kind <= 5)
			{
				GPlayer.Inst.AddMoney(MONEY[kind - 1], true);
				if (kind == 5) {
					GPlayer.Inst.IsBuyDayMoney = true;
					mLimitBuyBtn.SetActive(false);
				}
			}
			else if (kind == 6)
			{
				GPlayer.Inst.AddPower(5, false);
			}
			else if (kind == 7)
			{
				GPlayer.Inst.AddItem(1000, 1);
			}
			else if (kind == 8)
			{
				GPlayer.Inst.PowerFull();
				GPlayer.Inst.IsUnlimited = true;
				MonoSingleton<UIManager>.Inst.HandleTimeUpdate();
			}
			else
			{
				// Unknown product numbers return before saving.
				return;
			}

			GameDataManager.Inst.Save();
			break;

		// State 2, and any state not listed, changes nothing.
		case "2":
			break;
		}
	}

	private void SetMoneyLabel()
	{
		mMoneyLabel.text = GPlayer.Inst.Money.ToString();
	}

	public override string ResName { get { return "UI013"; } }
}
