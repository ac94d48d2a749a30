/*
 * Text panel whose second label is fixed to text 141 at load. Its first label shows the text
 * chosen through SetText, which does nothing if that label was not found.
 */
using WelbeTec.DesignPattern;
using UnityEngine;

public class UI048 : BaseUI {
	#region Widget
	private UILabel mTextLabel;
	#endregion

	protected override void OnLoadComplete() {
		Singleton<GTextConst>.Inst.LabelText("UI048/L02", 141);

		mTextLabel = ComponentUtil.GetComponent<UILabel>("UI048/L01");
	}

	#region Override
	public override string ResName {
		get { return "UI048"; }
	} 
	#endregion

	#region Function
	public void SetText(uint textNo) {
		if (mTextLabel) {
			mTextLabel.text = Singleton<GTextConst>.Inst[textNo];
		}
	} 
	#endregion
}
