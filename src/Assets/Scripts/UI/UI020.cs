/*
 * Invite-code screen: it shows the player's own ID and hint texts, and DoOK checks the entered
 * code before sending it to the server as an invite gift.
 */
using System;
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// @file GUI/UI020.cs
/// </summary>
public class UI020 : BaseUI
{
	UILabel mInputLabel;
	#region 抽象メソッド実装
	protected override void OnLoadComplete()
	{
		Singleton<GTextConst>.Inst.LabelText(GetPath("S02/L01"), 60);
		Singleton<GTextConst>.Inst.LabelText(GetPath("L01"), 61);
		Singleton<GTextConst>.Inst.LabelText(GetPath("B02/L01"), 190);
		Singleton<GTextConst>.Inst.LabelText(GetPath("L02"), 304);
		Singleton<GTextConst>.Inst.LabelText(GetPath("S04/L01"), 305);
		Singleton<GTextConst>.Inst.LabelText(GetPath("S04/L02"), 5);
		Singleton<GTextConst>.Inst.LabelText(GetPath("S04/L03"), Singleton<GPlayer>.Inst.ID.ToString());

		ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
		ComponentUtil.SetButtonClickEvt(this, "B02", "DoOK");

		mInputLabel = ComponentUtil.GetComponent<UILabel>(GetPath("S03/L01"));
		if (mInputLabel)
		{
			mInputLabel.text = Singleton<GTextConst>.Inst[62];
		}
	}
	#endregion
	void DoClose()
	{
		MonoSingleton<UIManager>.Inst.CloseUI(20);
	}
	void DoOK()
	{
		// Rejected with message 300 if the label still shows text 94, contains a space, or is not
		// exactly 9 characters. For example, "12345678" has 8 characters and is rejected.
		if (mInputLabel.text == Singleton<GTextConst>.Inst[94] || mInputLabel.text.IndexOf(" ") > -1 || mInputLabel.text.Length != 9)
		{
			Singleton<GMessage>.Inst.ShowCentralMsg(300, false);
			return;
		}
		MonoSingleton<Protocol>.Inst.SendInviteGift(mInputLabel.text);
	}
	public override string ResName
	{
		get { return "UI020"; }
	}
}
