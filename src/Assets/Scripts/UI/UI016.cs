/*
 * Basic help panel that only closes itself when button B01 is clicked.
 */
using UnityEngine;

/// <summary>
/// ベーシック_ヘルプ
/// </summary>
public class UI016 : BaseUI {
	public UI016() {}
	
	protected override void OnLoadComplete() {
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
	}
	
	private void DoColse()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.BASIC_HELP);
	}

	public override string ResName { get { return "UI016"; } }
}
