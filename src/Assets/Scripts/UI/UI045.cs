/*
 * Single-mode tutorial highlight. At load, one preset places the sprite at the origin with a size
 * of 550 by 1000. SetMode applies it and sets whether a click advances NewHandManager to the next
 * step.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI045 : BaseUI {
	#region Widget
	private UISprite mSprite;
	#endregion

	#region Value
	private static sUiMode[] mModeAy = new sUiMode[1];

	private bool mIsClick;
	#endregion

	#region Event
	private void OnClick() {
		if (mIsClick) {
			MonoSingleton<NewHandManager>.Inst.NextStep();
		}
	}
	#endregion

	#region Function
	private void InitMode() {
		mModeAy[0].SizeX = 550;
		mModeAy[0].SizeY = 1000;
		mModeAy[0].PosX = 0f;
		mModeAy[0].PosY = 0f;
	}
	#endregion

	#region Override
	protected override void OnLoadComplete() {
		mSprite = ComponentUtil.GetComponent<UISprite>("UI045/S01");

		InitMode();
	}

	public override string ResName { get { return "UI045"; } } 
	#endregion

	#region Function
	public void SetMode(int modeNo, bool isClick = true) {
		// Only mode 0 exists, so any other number returns without changing the sprite or the click
		// flag.
		if (modeNo < 0 || modeNo >= mModeAy.Length) { return; }

		TransformUtil.SetLocalPositionX(mSprite.transform, mModeAy[modeNo].PosX);
		TransformUtil.SetLocalPositionY(mSprite.transform, mModeAy[modeNo].PosY);

		mSprite.SetDimensions(mModeAy[modeNo].SizeX, mModeAy[modeNo].SizeY);
		mIsClick = isClick;
	}
	#endregion
}
