/*
 * Power help panel whose only behavior is closing itself when button B01 is clicked.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI014 : BaseUI {
	public UI014() {}
	
	protected override void OnLoadComplete() {
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
	}
	
	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.POWER_HELP);
	}

	public override string ResName { get { return "UI014"; } }
}
