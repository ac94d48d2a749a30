/*
 * Bonus code panel. On load it sets its texts, wires B01 to DoOK and wires B02 to close. DoOK
 * reads the code label; when connected it sends the code as a gift exchange, otherwise it shows a
 * no-connection box.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI015 : BaseUI {
	private UILabel mCodeLabel;

	public UI015() {}
	
	protected override void OnLoadComplete() {
		GTextConst.Inst.LabelText(GetPath("S03/L01"), (uint)eTextConst.BONUS_B_TITLE);
		GTextConst.Inst.LabelText(GetPath("S04/L01"), (uint)eTextConst.BONUS_S_TEXT);
		GTextConst.Inst.LabelText(GetPath("B01/L01"), (uint)eTextConst.BONUS_B_TEXT);
		GTextConst.Inst.LabelText(GetPath("L01"), (uint)eTextConst.BONUS_ERROR_TEXT);

		ComponentUtil.SetButtonClickEvt(this, "B02", "DoColse");
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoOK");

		mCodeLabel = ComponentUtil.GetComponent<UILabel>(GetPath("S04/L01"));
	}

	public override string ResName { get { return "UI015"; } }

	private void DoOK()
	{
		
		// An empty label, or one still showing the placeholder text, means no code was entered.
		if (string.IsNullOrEmpty(mCodeLabel.text) ||mCodeLabel.text == GTextConst.Inst[(uint)eTextConst.BONUS_S_TEXT]) {
			return;
		}

		if (MonoSingleton<Protocol>.Inst.IsNetConnect) {
			MonoSingleton<Protocol>.Inst.SendExchangeGift(mCodeLabel.text);
		} else {
			GMessage.Inst.ShowMessageBox(GTextConst.Inst[(uint)eTextConst.PROTOCOL_NO_CONNECT]);
		}
	}
	
	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.BONUS);
	}
}
