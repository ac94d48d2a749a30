/*
 * Shop screen with up to 16 item buttons, B01 to B16, under P01. OnLoadComplete binds each button
 * found to its 1-based slot number, sets its S01 label to text 54, hides it and stores it by slot.
 * ShowData then reads shop entries 1 to ShopItemCount from game data and shows and fills the
 * button for each slot. The money label is refreshed on show and on info updates. Clicking an item
 * opens the purchase screen with that slot number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// @file GUI/UI018.cs
/// @brief 商品陳列ショップ
/// @since 2013/09/12
/// </summary>
public class UI018 : BaseUI
{
	private const int BTNNUM = 16;
	UILabel mMoneyLabel;
	GameObject mPageObj;
	/// <summary>
	/// Keyed by 1-based slot. Slots whose button was not found have no key, and ShowData skips
	/// them.
	/// </summary>
	Dictionary<int, GameObject> mBtnDic = new Dictionary<int, GameObject>();
	UIBtnMsg[] mItemBtnAy = new UIBtnMsg[BTNNUM];

	/// 抽象メソッド実装
	#region
	protected override void OnLoadComplete()
	{
		ComponentUtil.SetButtonClickEvt(this, "B11", "DoColse");
		ComponentUtil.SetButtonClickEvt(this, "B12", "DoAdd");
		ComponentUtil.SetButtonClickEvt(this, "B13", "DoBuyMoneyPage");

		Singleton<GTextConst>.Inst.LabelText("UI018/S08/S01/L01", 262);
		Singleton<GTextConst>.Inst.LabelText("UI018/B12/L01", 288);
		Singleton<GTextConst>.Inst.LabelText("UI018/B13/L01", 289);

		mMoneyLabel = ComponentUtil.GetComponent<UILabel>(String.Format("{0}/S09/L01", ResName));

		mPageObj = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "P01");
		if (mPageObj)
		{
			for (int i = 1; i <= BTNNUM; ++i)
			{
				GameObject itemBtnObj = GameObjectUtil.FindChildGameObjectByName(mPageObj.gameObject, String.Format("B{0:00}", i));
				if (itemBtnObj)
				{
					mItemBtnAy[i - 1] = itemBtnObj.AddComponent<UIBtnMsg>();
					// The slot number i is stored as the click index, so DoItemClick receives the
					// slot, not the array position.
					mItemBtnAy[i - 1].SetOnClickFunction(this.gameObject, "DoItemClick", i);

					UILabel com = ComponentUtil.GetComponent<UILabel>(String.Format("UI018/P01/{0}/S01/L01", itemBtnObj.name));
					if (com)
					{
						com.text = Singleton<GTextConst>.Inst[54];//売り切れ
					}
					// Every button starts hidden; ShowData shows only those with shop data.
					itemBtnObj.SetActive(false);
					mBtnDic.Add(i, itemBtnObj);
				}
			}
		}
		ShowData();
	}
	protected override void OnShow(bool isShow)
	{
		if (isShow)
		{
			SetMoneyLabel();
		}
	}
	/// <summary>
	/// 所持金の表示を更新
	/// </summary>
	public override void OnUpdateInfo()
	{
		SetMoneyLabel();
	}
	#endregion

	/// <summary>
	/// 所持金を表示
	/// </summary>
	private void SetMoneyLabel()
	{
		mMoneyLabel.text = Singleton<GPlayer>.Inst.Money.ToString();
	}

	/// <summary>
	/// Excelに記載された商品のデータを基に設定
	/// </summary>
	private void ShowData()
	{
		int count = Singleton<GData>.Inst.ShopItemCount;
		for (int i = 1; i <= count; ++i)
		{
			sShopType shopData = Singleton<GData>.Inst.ShopItem(i);
			// An entry with ItemID 0 ends the whole loop, so entries after it are not shown.
			if (shopData.ItemID == 0)
			{
				return;
			}

			GameObject btnObj;
			if (mBtnDic.ContainsKey(i))
			{
				btnObj = mBtnDic[i];
			}
			else
			{
				continue;
			}
			// The button is shown before the Position check, so an entry whose Position differs
			// from i leaves the button visible with its current contents.
			btnObj.SetActive(true);

			if (shopData.Position != i)
			{//商品の位置でソートしているので本来不必要な処理だが念のため
				continue;
			}

			UISprite spriteCom = ComponentUtil.GetComponent<UISprite>(string.Format("UI018/P01/{0}/S03", btnObj.name));
			if (spriteCom != null)
			{
				MonoSingleton<UIManager>.Inst.SetItemSprite(spriteCom, shopData.ItemID);
			}

			UILabel labelCom = ComponentUtil.GetComponent<UILabel>(string.Format("UI018/P01/{0}/S05/L05", btnObj.name));
			if (labelCom != null)
			{
				labelCom.text = shopData.Num.ToString();
			}

			labelCom = ComponentUtil.GetComponent<UILabel>(string.Format("UI018/P01/{0}/S04/L03", btnObj.name));
			if (labelCom != null)
			{
				labelCom.text = shopData.Prize.ToString();
			}
			GameObject obj = GameObjectUtil.FindChildGameObjectByName(btnObj, "S11");
			// The S11 element is shown with its label filled only when DPrize is positive;
			// otherwise it is hidden.
			if (shopData.DPrize > 0)
			{
				obj.SetActive(true);
				labelCom = ComponentUtil.GetComponent<UILabel>(string.Format("UI018/P01/{0}/S04/S11/L04", btnObj.name));
				if (labelCom != null)
				{
					labelCom.text = shopData.DPrize.ToString();
				}
			}
			else
			{
				obj.SetActive(false);
			}
			obj = GameObjectUtil.FindChildGameObjectByName(btnObj, "S01");
			if (obj != null)
			{
				// S01, whose label was set at load, is shown only when Limited is positive.
				if (shopData.Limited > 0)
				{
					obj.SetActive(true);
				}
				else
				{
					obj.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.SHOP);
	}

	/// <summary>
	/// 購入
	/// </summary>
	private void DoBuyMoneyPage()
	{
		// Opens the money purchase screen and closes the shop, whereas DoAdd opens it and leaves
		// the shop open.
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.BUY_MONEY);
		DoColse();
	}

	/// <summary>
	/// 100円!を開く
	/// </summary>
	private void DoAdd()
	{
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.BUY_MONEY);
	}

	/// <summary>
	/// 各商品の購入画面に移行
	/// </summary>
	private void DoItemClick(GameObject button)
	{
		int id = button.GetComponent<UIBtnMsg>().Index;
		// The index is the 1-based slot number bound in OnLoadComplete.
		MonoSingleton<UIManager>.Inst.OpenUI021(id, null);
	}

	/// @brief このUIのリソース名を返す
	public override string ResName
	{
		get { return "UI018"; }
	}
}
