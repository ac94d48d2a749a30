/*
 * Positioned text bubble: OnShow reads x, y and a text number from args, moves the panel to (x, y)
 * and shows the text. Text 228 switches it into help mode, where the second label shows text 226
 * and a click closes UI 44. Any other text shows 101 there, and clicks are ignored.
 */
using System;
using WelbeTec.DesignPattern;
using UnityEngine;

public class UI044 : BaseUI {
	#region Value
	private bool mIsHelpMode;
	#endregion

	#region Widget
	private UILabel mTextLabel;
	private UILabel mNextLabel;
	#endregion

	#region Event
	private void OnClick() {
		if (mIsHelpMode) {
			MonoSingleton<UIManager>.Inst.CloseUI(44);
		}
	}
	#endregion

	#region Override
	protected override void OnLoadComplete() {
		mTextLabel = ComponentUtil.GetComponent<UILabel>(ResName + "/L01");
		mNextLabel = ComponentUtil.GetComponent<UILabel>(ResName + "/L02");
	}

	protected override void OnShow(params object[] args) {
		float x = Convert.ToSingle(args[0]);
		float y = Convert.ToSingle(args[1]);
		uint textNo = Convert.ToUInt32(args[2]);

		gameObject.transform.localPosition = new Vector3(x, y);

		SetText(textNo);
	}

	public override string ResName { get { return "UI044"; } }
	#endregion

	#region Function
	private void SetText(uint textNo) {
		mTextLabel.text = Singleton<GTextConst>.Inst[textNo];

		// When the second label is missing, mIsHelpMode keeps its earlier value.
		if (mNextLabel) {
			if (textNo == 228) {
				mNextLabel.text = Singleton<GTextConst>.Inst[226];
				mIsHelpMode = true;
			} else {
				mNextLabel.text = Singleton<GTextConst>.Inst[101];
				mIsHelpMode = false;
			}
		}
	}
	#endregion
}
