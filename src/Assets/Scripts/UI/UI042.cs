/*
 * Tutorial text panel: OnShow takes a text number from args[0] and shows that text. A click
 * advances NewHandManager only while the S03 child exists and is active, and the second label
 * under S03 gets text 141 at load.
 */
using System;
using WelbeTec.DesignPattern;
using UnityEngine;

public class UI042 : BaseUI {
	#region Widget
	private GameObject mS03Obj;
	private UILabel mTextLabel;
	#endregion

	#region Event
	private void OnClick() {
		if (mS03Obj == null) { return; }
		if (!mS03Obj.activeSelf) { return; }

		MonoSingleton<NewHandManager>.Inst.NextStep();		
	}
	#endregion

	#region Override
	protected override void OnLoadComplete() {
		mS03Obj = GameObjectUtil.FindChildGameObjectByName(gameObject, "S03");

		mTextLabel = ComponentUtil.GetComponent<UILabel>("UI042/S03/L01");
		UILabel nextLabel = ComponentUtil.GetComponent<UILabel>("UI042/S03/L02");

		if (nextLabel) {
			nextLabel.text = Singleton<GTextConst>.Inst[141];
		}
	}

	protected override void OnShow(params object[] args) {
		SetText(Convert.ToUInt32(args[0]));
	}

	public override string ResName { get { return "UI042"; } }
	#endregion

	#region Function
	public void SetText(uint textNo) {
		// Does nothing when the label was not found, for example before load.
		if (mTextLabel) {
			mTextLabel.text = Singleton<GTextConst>.Inst[textNo];
		}
	} 
	#endregion
}
