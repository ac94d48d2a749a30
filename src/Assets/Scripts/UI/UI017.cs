/*
 * Shows the player's received gifts (mails) as rows in a scroll view and lets them accept or
 * ignore each one, or all of them at once. OnLoadComplete prepares the template row G000 as row 0
 * and asks the server for the mail list. ShowAllMailData then deserializes the JSON list and
 * passes each entry to AddMail, which reuses or clones a row and fills it. Four lists share one
 * index: row objects, label sets, sprite sets and mail IDs, so position i in each refers to the
 * same row. Deleting a mail moves the displayed content of later rows up one place and hides the
 * last filled row; no row object is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using WelbeTec.DesignPattern;
using Newtonsoft.Json;

using SListScroll = System.Collections.Generic.List<UnityEngine.GameObject>;
using SListLabel = System.Collections.Generic.List<sLabelCom>;
using SListSprite = System.Collections.Generic.List<sSpriteCom>;

/// <summary>
/// @file GUI/UI017.cs
/// @since 2014/1/24
/// </summary>
public class UI017 : BaseUI
{
	/// <summary>
	/// Template row found by name: it is used as row 0 and is also the object cloned for every
	/// later row.
	/// </summary>
	private GameObject mObjPfb;
	private GameObject mScrollView;
	/// @brief NGUI枠のリスト
	private SListScroll mMailList = new SListScroll();
	/// @brief label*3のオブジェクトリスト
	private SListLabel mLabelList = new SListLabel();
	/// @brief sprite*2, texture*1のオブジェクトリスト
	private SListSprite mSpriteList = new SListSprite();
	/// @brief string. send_id のリスト
	List<string> mMailIDList = new List<string>();

	#region 抽象メソッド実装
	protected override void OnLoadComplete()
	{
		// Handler methods are named by string, so these strings must match the method names below.
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
		ComponentUtil.SetButtonClickEvt(this, "B02", "DoAllIgnore");
		ComponentUtil.SetButtonClickEvt(this, "B03", "DoAllAgree");

		Singleton<GTextConst>.Inst.LabelText("UI017/S03/L01", 46);//お届けもの
		Singleton<GTextConst>.Inst.LabelText("UI017/P02/B02/L01", 48);//一括無視
		Singleton<GTextConst>.Inst.LabelText("UI017/P02/B03/L01", 47);//一括受取
		Singleton<GTextConst>.Inst.LabelText("UI017/P01/G000/B04/L01", 50);//無視
		Singleton<GTextConst>.Inst.LabelText("UI017/P01/G000/B05/L01", 49);//受取
		Singleton<GTextConst>.Inst.LabelText("UI017/L01", 51);//既読のプレゼントは受け取りができなくなります。
		Singleton<GTextConst>.Inst.LabelText("UI017/L02", 52);//一括受取・一括無視はプレゼントが5通以上でできます。

		mObjPfb = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "G000");
		// Index 0 adds the UIBtnMsg component here, and clones of this object carry it, which is
		// why SetBtnEvt only fetches it for later indices.
		SetMailBtn(mObjPfb, 0);
		SetComList(mObjPfb);
		// Hidden until AddMail fills it with a mail; it stays in mMailList as row 0.
		mObjPfb.SetActive(false);
		mMailList.Add(mObjPfb);
		mScrollView = GameObjectUtil.FindChildGameObjectByName(this.gameObject, "P01");
		// Requests the mail list, then clears the new-mail counter so OnShow does not request the
		// list again until the counter rises.
		MonoSingleton<Protocol>.Inst.SendGetMail();
		if (0 < Singleton<GPlayer>.Inst.NewMailNum)
			Singleton<GPlayer>.Inst.NewMailNum = 0;
	}
	protected override void OnShow(bool isShow)
	{
		// Requests the list again only if new mail has arrived since the last request.
		if (isShow && 0 < Singleton<GPlayer>.Inst.NewMailNum)
		{
			MonoSingleton<Protocol>.Inst.SendGetMail();
		}
	}
	#endregion
	/// <summary>
	/// Counts row objects, including hidden ones, so it is not the number of mails shown.
	/// </summary>
	private int MailCount
	{
		get { return mMailList.Count; }
	}

	/// <summary>
	/// 名前，内容，日時のラベルと画像の設定
	/// </summary>
	/// <param name="mailObj">同じラベル持つフォーム</param>
	private void SetComList(GameObject mailObj)
	{
		if (mailObj == null)
		{
			return;
		}

		// Each call appends exactly one label set and one sprite set. Rows are set up in order, so
		// their positions match the row's index. Children that are not found leave their fields
		// null, and the name, date, content and item setters skip null fields.
		sLabelCom comLabel = new sLabelCom();
		GameObject childObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "L01");
		if (childObj)
		{
			comLabel.NameLab = childObj.GetComponent<UILabel>();
		}
		childObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "L02");
		if (childObj)
		{
			comLabel.DateLab = childObj.GetComponent<UILabel>();
		}
		childObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "L03");
		if (childObj)
		{
			comLabel.ContentLab = childObj.GetComponent<UILabel>();
		}
		mLabelList.Add(comLabel);

		sSpriteCom comSprite = new sSpriteCom();
		childObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "S01");
		if (childObj)
		{
			comSprite.HeadPic = childObj.GetComponent<UISprite>();
		}
		childObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "S02");
		if (childObj)
		{
			comSprite.ItemPic = childObj.GetComponent<UISprite>();
		}
		childObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "T01");
		if (childObj)
		{
			comSprite.HeadTexture = childObj.GetComponent<UITexture>();
		}
		mSpriteList.Add(comSprite);
	}

	/// <summary>
	/// ボタン押下処理領域の設定
	/// </summary>
	/// <param name="btnobj">登録するオブジェクト</param>
	/// <param name="func">呼び出しメソッド</param>
	/// <param name="index">番号</param>
	private void SetBtnEvt(GameObject btnobj, string func, int index)
	{
		if (btnobj != null)
		{
			UIBtnMsg btnMsg;

			// The first row adds the component. Cloned rows already have it, so only their click
			// index is rebound, which makes each row report its own index.
			if (index == 0)
			{
				btnMsg = btnobj.AddComponent<UIBtnMsg>();
			}
			else
			{
				btnMsg = btnobj.GetComponent<UIBtnMsg>();
			}
			btnMsg.SetOnClickFunction(this.gameObject, func, index);
		}
	}

	/// <summary>
	/// 受取ボタン，無視ボタンの押下領域の登録
	/// </summary>
	/// <param name="mailObj">オブジェクト</param>
	/// <param name="index">インデックス</param>
	private void SetMailBtn(GameObject mailObj, int index)
	{
		GameObject mailBtnObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "B05");
		SetBtnEvt(mailBtnObj, "DoAgree", index);
		mailBtnObj = GameObjectUtil.FindChildGameObjectByName(mailObj, "B04");
		SetBtnEvt(mailBtnObj, "DoIgnore", index);
	}

	/// <summary>
	/// 差出人の名前の設定
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="name">名前</param>
	private void SetMailName(int index, string name)
	{
		// An index with no label set is ignored. The same check guards the other per-row setters
		// below.
		if (mLabelList.Count <= index)
		{
			return;
		}
		if (mLabelList[index].NameLab != null)
		{
			mLabelList[index].NameLab.text = name;
		}
	}

	/// <summary>
	/// 内容の文章を設定する
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="content">内容</param>
	/// <param name="args">パラメータ</param>
	private void SetMailContent(int index, string content, params object[] args)
	{
		if (mLabelList.Count <= index)
		{
			return;
		}
		if (mLabelList[index].ContentLab == null)
		{
			return;
		}

		int textId = 0;
		// Content is either a numeric text ID or literal text. For example, "45" becomes
		// GTextConst entry 45 formatted with args, and "Hello" is shown unchanged.
		if (Int32.TryParse(content, out textId))
		{
			mLabelList[index].ContentLab.text = Singleton<GTextConst>.Inst[(uint)textId, args];
		}
		else
		{
			mLabelList[index].ContentLab.text = content;
		}
	}

	/// <summary>
	/// 差出人画像を設定する
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="kind">画像種類</param>
	private void SetMailHeadPic(int index, int kind)
	{
		if (mSpriteList.Count <= index)
		{
			return;
		}
		MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mSpriteList[index].HeadPic, kind);
	}

	/// <summary>
	/// 差出人画像のテクスチャを設定する
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="id">差出人ID</param>
	private void SetMailTexture(int index, string id)
	{
		if (mSpriteList.Count <= index)
		{
			return;
		}
		Texture2D texture = Singleton<GPlayer>.Inst.GetFriendTexture(id);
		MonoSingleton<UIManager>.Inst.SetUITexture(mSpriteList[index].HeadTexture, texture);
	}

	/// <summary>
	/// 日時の文章を変更する
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="date">日時</param>
	private void SetMailDate(int index, string date)
	{
		if (mLabelList.Count <= index)
		{
			return;
		}
		if (mLabelList[index].DateLab != null)
		{
			mLabelList[index].DateLab.text = date;
		}
	}

	/// <summary>
	/// 受け取るアイテムの画像を変更する
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="kind">アイテム種類</param>
	/// <param name="isItem">アイテムか</param>
	private void SetMailItemPic(int index, ushort kind, bool isItem = false)
	{
		if (mSpriteList.Count <= index)
		{
			return;
		}
		if (mSpriteList[index].ItemPic == null)
		{
			return;
		}
		if (isItem)
		{
			MonoSingleton<UIManager>.Inst.SetItemSprite(mSpriteList[index].ItemPic, kind);
		}
		else
		{
			// Non-item icons use a three-digit, zero-padded sprite name, so 99 gives "icon099" and
			// 101 gives "icon101". MakePixelPerfect then resizes the sprite to its native size.
			mSpriteList[index].ItemPic.spriteName = String.Format("icon{0:000}", kind);
			mSpriteList[index].ItemPic.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 表示の追加
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="data">表示データ</param>
	private void AddMail(int index, sMailData data)
	{
		GameObject mailObj = null;
		// A row is cloned only when the index is past the existing rows; otherwise the row is
		// reused, so the number of rows only grows.
		if (mMailList.Count <= index)
		{//枠の作成
			String objName = String.Format("G{0:000}", index);
			mailObj = Instantiate(mObjPfb) as GameObject;
			mailObj.name = objName;
			mailObj.transform.parent = mScrollView.transform;
			mailObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			// Rows are stacked 105 units apart below the template. For example, index 3 sits at
			// the template's y minus 315.
			TransformUtil.SetLocalPositionY(mailObj.transform, mObjPfb.transform.localPosition.y - 105 * index);

			// SetComList appends to the label and sprite lists. Those lists stay aligned with the
			// rows only while index equals mMailList.Count here, which holds when indices arrive
			// as 0, 1, 2 and so on, as ShowAllMailData passes them.
			SetMailBtn(mailObj, index);
			SetComList(mailObj);

			mMailList.Add(mailObj);
		}
		else
		{
			mailObj = mMailList[index];
		}

		mailObj.SetActive(true);

		SetMailName(index, data.SendName);
		// The date is moved back seven days before display and is formatted with the ja-JP short
		// date pattern.
		data.Date = data.Date.AddDays(-7);
		SetMailDate(index, data.Date.ToString("d", CultureInfo.CreateSpecificCulture("ja-JP")));

		// Kind 1 gets fixed sender text 297, head picture -174, content formatted with Arg1 and
		// Arg2, and an icon from the item table. Kinds 2 to 5 use Arg1 as the head picture and a
		// fixed icon number. Any other kind sets only name and date.
		switch (data.Kind)
		{
			case 1:
				SetMailName(index, Singleton<GTextConst>.Inst[297]);//運営
				SetMailHeadPic(index, -174);
				// 招待報酬フォーマットの置き換え
				SetMailContent(index, data.Text, data.Arg1, data.Arg2);
				// アイテムで取得
				var item = Singleton<GData>.Inst.Item((ushort)data.Item.ID);
				SetMailItemPic(index, (ushort)item.ID, isItem: true);
				break;
			case 2:
				SetMailContent(index, data.Text);
				SetMailHeadPic(index, data.Arg1);
				SetMailItemPic(index, 101);
				break;
			case 3:
				SetMailContent(index, data.Text);
				SetMailHeadPic(index, data.Arg1);
				SetMailItemPic(index, 100);
				break;
			case 4:
				SetMailContent(index, data.Text);
				SetMailHeadPic(index, data.Arg1);
				SetMailItemPic(index, 99);
				break;
			case 5:
				SetMailContent(index, data.Text);
				SetMailHeadPic(index, data.Arg1);
				SetMailItemPic(index, 78);
				break;
			default:
				break;
		}
		// The friend texture is loaded for every kind except 1, including kinds that the switch
		// does not handle.
		if (data.Kind != 1)
		{
			SetMailTexture(index, data.SendID);
		}

		// The ID is appended last; its position is the index that the row's buttons report.
		mMailIDList.Add(data.ID);
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI(17);
	}

	/// <summary>
	/// 一覧から受け取る
	/// </summary>
	private void DoAgree(GameObject button)
	{
		// The index was bound to the button in SetBtnEvt. A row past the current ID count has no
		// mail, so the click is ignored.
		int index = button.GetComponent<UIBtnMsg>().Index;
		if (index >= mMailIDList.Count)
		{
			return;
		}
		// The row is removed locally right after the accept request is sent, without waiting for a
		// reply.
		MonoSingleton<Protocol>.Inst.SendAgreeMail(mMailIDList[index]);
		DelMail(mMailIDList[index]);
	}

	/// <summary>
	/// 一覧から無視する
	/// </summary>
	private void DoIgnore(GameObject button)
	{
		int index = button.GetComponent<UIBtnMsg>().Index;
		if (index >= mMailIDList.Count)
		{
			return;
		}
		MonoSingleton<Protocol>.Inst.SendDelMail(mMailIDList[index]);
		DelMail(mMailIDList[index]);
	}

	/// <summary>
	/// 一括無視を送る
	/// </summary>
	private void DoAllIgnore()
	{
		int count = mMailList.Count;
		if (count == 0)
		{
			return;
		}
		// Argument 1 asks the server to ignore all mail; DoAllAgree sends 2 to accept all.
		MonoSingleton<Protocol>.Inst.SendHandelAllMail(1);

		// Clearing the IDs and hiding every row leaves no visible button that maps to an ID.
		mMailIDList.Clear();
		for (int i = 0; i < count; ++i)
		{
			mMailList[i].SetActive(false);
		}
	}

	/// <summary>
	/// 一括受取を送る
	/// </summary>
	private void DoAllAgree()
	{
		int count = mMailList.Count;
		if (count == 0)
		{
			return;
		}
		MonoSingleton<Protocol>.Inst.SendHandelAllMail(2);

		mMailIDList.Clear();
		for (int i = 0; i < count; ++i)
		{
			mMailList[i].SetActive(false);
		}
		// After accept-all, a notice with text 217 is opened.
		MonoSingleton<UIManager>.Inst.OpenUI010(217, true);//まもなくプレゼントが届きます。
	}

	/// <summary>
	/// 全メールデータの内容を設定する
	/// </summary>
	/// <param name="wwwText">jsonデータ</param>
	public void ShowAllMailData(string wwwText)
	{
		// IDs are cleared first because AddMail appends one ID per mail, while rows are reused in
		// place.
		mMailIDList.Clear();
		List<sMailData> mailList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<sMailData>>(wwwText);
		int count = mailList.Count;
		for (int i = 0; i < count; i++)
		{
			AddMail(i, mailList[i]);
		}
		// Rows left over from a longer earlier list are hidden.
		for (int i = count; i < mMailList.Count; i++)
		{
			mMailList[i].SetActive(false);
		}
	}

	/// <summary>
	/// 指定メールを削除する
	/// </summary>
	/// <param name="mailid">削除メールID</param>
	public void DelMail(string mailid)
	{
		// Later rows' visible content is copied one row up, then the last filled row is hidden and
		// the ID removed, so rows and IDs shift together. For example, with IDs [a,b,c], deleting
		// b puts row 2's content into row 1, hides row 2 and leaves [a,c], so row 1's button now
		// maps to c.
		int index = mMailIDList.IndexOf(mailid);
		if (index < 0)
		{
			return;
		}
		int lastIndex = mMailIDList.Count - 1;
		for (int i = index; i < lastIndex; ++i)
		{
			mLabelList[i].ContentLab.text = mLabelList[i + 1].ContentLab.text;
			mLabelList[i].DateLab.text = mLabelList[i + 1].DateLab.text;
			mLabelList[i].NameLab.text = mLabelList[i + 1].NameLab.text;
			mSpriteList[i].HeadPic.spriteName = mSpriteList[i + 1].HeadPic.spriteName;
			mSpriteList[i].HeadTexture.mainTexture = mSpriteList[i + 1].HeadTexture.mainTexture;
			// The atlas is copied along with the sprite name so that the name resolves against the
			// same atlas as in the source row.
			mSpriteList[i].ItemPic.atlas = mSpriteList[i + 1].ItemPic.atlas;
			mSpriteList[i].ItemPic.spriteName = mSpriteList[i + 1].ItemPic.spriteName;
			mSpriteList[i].ItemPic.MakePixelPerfect();
		}
		// lastIndex comes from the ID count, so the hidden row is the last filled one, not the
		// last row object.
		mMailList[lastIndex].SetActive(false);
		mMailIDList.Remove(mailid);
	}

	public override string ResName
	{
		get { return "UI017"; }
	}
}
