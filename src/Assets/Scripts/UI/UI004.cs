/*
 * Lets the player choose a name. OnLoadComplete starts the name label with text 6, shows the
 * player's ID and binds B01 to DoStart, which validates the name before sending it.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
using System;

/// <summary>
/// 輸入名稱UI
/// </summary>
public class UI004 : BaseUI
{
	UILabel mNameLabel;
	protected override void OnLoadComplete()
	{
		GTextConst.Inst.LabelText("UI004/S03/L01", 3);
		GTextConst.Inst.LabelText("UI004/S01/L01", 4);
		GTextConst.Inst.LabelText("UI004/S01/L02", 5);
		GTextConst.Inst.LabelText("UI004/B01/L01", 7);
		mNameLabel = ComponentUtil.GetComponent<UILabel>("UI004/S04/L01");
		if(mNameLabel) mNameLabel.text = GTextConst.Inst[6];

		UILabel id = ComponentUtil.GetComponent<UILabel>("UI004/S01/L03");
		if(id) id.text = GPlayer.Inst.Data.ID;

		ComponentUtil.SetButtonClickEvt(this, "B01", "DoStart");
	}

	void DoStart()
	{
		// Shows message 320 if the name still equals text 6 from load time, contains a space, or
		// is flagged illegal.
		if(mNameLabel.text == GTextConst.Inst[6] || mNameLabel.text.IndexOf(" ")>-1 || GTextConst.Inst.IsIllegalText(mNameLabel.text))
		{
			GMessage.Inst.ShowCentralMsg(320, false);
		}
		else
		{
			// When SendSetPlayerName returns null, the name is applied locally through
			// HandleSetName.
			if(Protocol.Inst.SendSetPlayerName(mNameLabel.text) == null) 
				UIManager.Inst.HandleSetName(mNameLabel.text);
		}
	}
	
	public override string ResName { get { return "UI004"; } }

}
