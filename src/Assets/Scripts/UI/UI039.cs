/*
 * Tutorial highlight that moves and resizes one sprite to one of 28 preset placements. OnShow
 * takes the mode number from args[0] and passes it to SetMode. SetMode also decides whether a
 * click on the panel advances NewHandManager to the next step. The preset table is static and is
 * refilled by InitMode on each load, so SetMode relies on OnLoadComplete having run.
 */
using WelbeTec.DesignPattern;
using UnityEngine;

public class UI039 : BaseUI {
	#region Widget
	private UISprite mSprite;
	#endregion

	#region Value
	/// <summary>
	/// Holds SizeX, SizeY, PosX and PosY for each mode, and the index equals the mode number, 0 to
	/// 27.
	/// </summary>
	private static sUiMode[] mModeAy = new sUiMode[28];
	private bool mIsClick;
	#endregion

	#region Event
	/// <summary>
	/// Clicks advance the tutorial only when the last SetMode call passed isClick as true.
	/// </summary>
	private void OnClick() {
		if (mIsClick) {
			MonoSingleton<NewHandManager>.Inst.NextStep();
		}
	}
	#endregion

	#region Override
	protected override void OnShow(params object[] args) {
		// OnShow never passes isClick, so modes shown this way are always clickable.
		int mode = System.Convert.ToInt32(args[0]);

		SetMode(mode);
	}
	#endregion

	#region Function
	private void InitMode() {
		mModeAy[0].SizeX = 2000;
		mModeAy[0].SizeY = 2000;
		// Offsets are folded into the stored position, so mode 0 sits at x 300, y 0 with a 2000 by
		// 2000 sprite, and mode 1 ends at x -213.
		mModeAy[0].PosX = 273f + 27f;
		mModeAy[0].PosY = 0f;

		mModeAy[1].SizeX = 1600;
		mModeAy[1].SizeY = 4400;
		mModeAy[1].PosX = -227f + 14f;
		mModeAy[1].PosY = -145f;

		mModeAy[2].SizeX = 4000;
		mModeAy[2].SizeY = 4500;
		mModeAy[2].PosX = -202f + 14f;
		mModeAy[2].PosY = -164f;

		mModeAy[3].SizeX = 1000;
		mModeAy[3].SizeY = 1600;
		mModeAy[3].PosX = -152f + 14f;
		mModeAy[3].PosY = -174f;

		mModeAy[4].SizeX = 2800;
		mModeAy[4].SizeY = 4500;
		mModeAy[4].PosX = -198f;
		mModeAy[4].PosY = -164f;

		mModeAy[5].SizeX = 1000;
		mModeAy[5].SizeY = 1600;
		mModeAy[5].PosX = -94f + 14f;
		mModeAy[5].PosY = -174f;

		mModeAy[6].SizeX = 3200;
		mModeAy[6].SizeY = 1800;
		mModeAy[6].PosX = -134f + 14f;
		mModeAy[6].PosY = -196f;

		mModeAy[7].SizeX = 1200;
		mModeAy[7].SizeY = 1900;
		mModeAy[7].PosX = -103f;
		mModeAy[7].PosY = 208f;

		mModeAy[8].SizeX = 1600;
		mModeAy[8].SizeY = 2200;
		mModeAy[8].PosX = 201f - 14f;
		mModeAy[8].PosY = 50f;

		mModeAy[9].SizeX = 4200;
		mModeAy[9].SizeY = 1800;
		mModeAy[9].PosX = -108f;
		mModeAy[9].PosY = -137f;

		mModeAy[10].SizeX = 3100;
		mModeAy[10].SizeY = 1700;
		mModeAy[10].PosX = -61f;
		mModeAy[10].PosY = -184f;

		mModeAy[11].SizeX = 1000;
		mModeAy[11].SizeY = 5500;
		mModeAy[11].PosX = -93f + 14f;
		mModeAy[11].PosY = -600f;

		mModeAy[12].SizeX = 1000;
		mModeAy[12].SizeY = 3700;
		mModeAy[12].PosX = 86f + 14f;
		mModeAy[12].PosY = -495f;

		mModeAy[13].SizeX = 1000;
		mModeAy[13].SizeY = 5500;
		mModeAy[13].PosX = 86f + 14f;
		mModeAy[13].PosY = -660f;

		mModeAy[14].SizeX = 3200;
		mModeAy[14].SizeY = 2000;
		mModeAy[14].PosX = -180f;
		mModeAy[14].PosY = -160;

		mModeAy[15].SizeX = 1000;
		mModeAy[15].SizeY = 7500;
		mModeAy[15].PosX = 40f;
		mModeAy[15].PosY = -850f;

		mModeAy[16].SizeX = 5300;
		mModeAy[16].SizeY = 2000;
		mModeAy[16].PosX = -41f;
		mModeAy[16].PosY = -339;

		mModeAy[17].SizeX = 4200;
		mModeAy[17].SizeY = 1700;
		mModeAy[17].PosX = -50f;
		mModeAy[17].PosY = -242;

		mModeAy[18].SizeX = 3200;
		mModeAy[18].SizeY = 1700;
		mModeAy[18].PosX = -65f;
		mModeAy[18].PosY = -305;

		mModeAy[19].SizeX = 3200;
		mModeAy[19].SizeY = 1700;
		mModeAy[19].PosX = -120f;
		mModeAy[19].PosY = -245;

		mModeAy[20].SizeX = 3200;
		mModeAy[20].SizeY = 1700;
		mModeAy[20].PosX = -120f;
		mModeAy[20].PosY = -186;

		mModeAy[21].SizeX = 4200;
		mModeAy[21].SizeY = 5500;
		mModeAy[21].PosX = -110f;
		mModeAy[21].PosY = -840f;

		mModeAy[22].SizeX = 1100;
		mModeAy[22].SizeY = 7300;
		mModeAy[22].PosX = -80f;
		mModeAy[22].PosY = -705f;

		mModeAy[23].SizeX = 1100;
		mModeAy[23].SizeY = 7300;
		mModeAy[23].PosX = -140f;
		mModeAy[23].PosY = -705f;

		mModeAy[24].SizeX = 1000;
		mModeAy[24].SizeY = 5800;
		mModeAy[24].PosX = -140f;
		mModeAy[24].PosY = -700f;

		mModeAy[25].SizeX = 1100;
		mModeAy[25].SizeY = 1800;
		mModeAy[25].PosX = 40f;
		mModeAy[25].PosY = -320f;

		mModeAy[26].SizeX = 3200;
		mModeAy[26].SizeY = 1800;
		mModeAy[26].PosX = -60f;
		mModeAy[26].PosY = -320f;

		mModeAy[27].SizeX = 7500;
		mModeAy[27].SizeY = 1500;
		mModeAy[27].PosX = -200f;
		mModeAy[27].PosY = 100f;
	}
	#endregion

	#region Override
	public override string ResName { get { return "UI039"; } }

	protected override void OnLoadComplete() {
		mSprite = ComponentUtil.GetComponent<UISprite>("UI039/S01");

		InitMode();
	}
	#endregion

	#region Function
	public void SetMode(int modeNo, bool isClick = true) {
		// Out-of-range numbers such as -1 or 28 return early and leave the previous placement and
		// click flag in place.
		if (modeNo < 0 || modeNo >= mModeAy.Length) { return; }

		TransformUtil.SetLocalPositionX(mSprite.transform, mModeAy[modeNo].PosX);
		TransformUtil.SetLocalPositionY(mSprite.transform, mModeAy[modeNo].PosY);

		mSprite.SetDimensions(mModeAy[modeNo].SizeX, mModeAy[modeNo].SizeY);
		mIsClick = isClick;
	}
	#endregion
}
