/*
 * Pause-style options panel for a stage. While it is shown it blocks stage input and lets the
 * player toggle music and sound effects, restart the stage or exit it. Toggle state is copied from
 * GPlayer into local flags on show and applied to SoundManager at once on each toggle. It is
 * written back to GPlayer and saved only in SaveOption, which runs through DoClose on every exit
 * path.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI031 : BaseUI {
	#region Value
	private const string OPENICON = "icon097";
	private const string CLOSEICON = "icon098";

	private UISprite mBGMSprite;
	private UISprite mAudioSprite;

	private bool mIsBGMEnable;
	private bool mIsAudioEnable;
	#endregion

	protected override void OnLoadComplete() {
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoExitStage");
		ComponentUtil.SetButtonClickEvt(this, "B02", "DoRestart");
		ComponentUtil.SetButtonClickEvt(this, "B03", "DoBGM");
		ComponentUtil.SetButtonClickEvt(this, "B04", "DoAudio");
		ComponentUtil.SetButtonClickEvt(this, "B06", "DoClose");

		Singleton<GTextConst>.Inst.LabelText("UI031/S03/L01", 264);
		Singleton<GTextConst>.Inst.LabelText("UI031/B02/L01", 265);
		Singleton<GTextConst>.Inst.LabelText("UI031/B01/L01", 266);
		Singleton<GTextConst>.Inst.LabelText("UI031/B03/L01", 267);
		Singleton<GTextConst>.Inst.LabelText("UI031/B04/L01", 268);

		// Both sprites are looked up once here, so OnShow and the toggle handlers need the panel
		// to have finished loading first.
		mBGMSprite = ComponentUtil.GetComponent<UISprite>(string.Format("{0}/B03/S01", ResName));
		mAudioSprite = ComponentUtil.GetComponent<UISprite>(string.Format("{0}/B04/S01", ResName));
	}

	#region Override
	public override string ResName { get { return "UI031"; } }
	protected override void OnShow(bool isShow) {
		if (isShow == true) {
			// Stage input stays off while the panel is visible and is turned back on in the hide
			// branch below.
			Singleton<AnimalBoard>.Inst.StageControlEnable(false);

			mIsBGMEnable = Singleton<GPlayer>.Inst.IsBGMEnable;
			mIsAudioEnable = Singleton<GPlayer>.Inst.IsAudioEnable;

			if (mIsBGMEnable) {
				mBGMSprite.spriteName = OPENICON;
			} else {
				mBGMSprite.spriteName = CLOSEICON;
			}

			if (mIsAudioEnable) {
				mAudioSprite.spriteName = OPENICON;
			} else {
				mAudioSprite.spriteName = CLOSEICON;
			}
		} else {
			Singleton<AnimalBoard>.Inst.StageControlEnable(true);
		}
	} 
	#endregion

	#region Event
	/// <summary>
	/// Cubes are destroyed and the options saved through DoClose before UI 1 is closed and UI 8
	/// opened.
	/// </summary>
	private void DoExitStage() {
		MonoSingleton<CubeManager>.Inst.Destroy();
		DoClose();
		MonoSingleton<UIManager>.Inst.CloseUI(1);
		MonoSingleton<UIManager>.Inst.OpenUI(8);
	}

	public void DoRestart() {		
		// DecPower picks the branch. On success the current stage number is sent and the game
		// restarts. On failure the panel closes, text 193 is shown, and UI021 opens with DoRestart
		// itself as its callback so the restart can be tried again from there.
		if (Singleton<GPlayer>.Inst.DecPower()) {
			MonoSingleton<Protocol>.Inst.SendStartStage(Singleton<AnimalBoard>.Inst.NowStageNo);
			DoClose();

			MonoSingleton<CubeManager>.Inst.Destroy();
			MonoSingleton<UIManager>.Inst.ReStartGame();
		} else {
			this.DoClose();
			MonoSingleton<UIManager>.Inst.OpenUI010(193, false);
			MonoSingleton<UIManager>.Inst.OpenUI021(9, DoRestart);
		}
	}

	private void DoBGM() {
		// Only the local flag and the sound state change here; GPlayer keeps its old value until
		// SaveOption runs.
		mIsBGMEnable = !mIsBGMEnable;

		if (mIsBGMEnable) {
			mBGMSprite.spriteName = OPENICON;
		} else {
			mBGMSprite.spriteName = CLOSEICON;
		}

		MonoSingleton<SoundManager>.Inst.BGMEnable(mIsBGMEnable);
	}

	private void DoAudio() {
		mIsAudioEnable = !mIsAudioEnable;

		if (mIsAudioEnable) {
			mAudioSprite.spriteName = OPENICON;
		} else {
			mAudioSprite.spriteName = CLOSEICON;
		}

		MonoSingleton<SoundManager>.Inst.AudioEnable(mIsAudioEnable);
	}

	private void DoClose() {
		// Saving before CloseUI persists the toggles whichever button closed the panel.
		SaveOption();

		MonoSingleton<UIManager>.Inst.CloseUI(31);
	}

	private void SaveOption() {
		Singleton<GPlayer>.Inst.IsBGMEnable = mIsBGMEnable;
		Singleton<GPlayer>.Inst.IsAudioEnable = mIsAudioEnable;

		Singleton<GameDataManager>.Inst.Save();
	}
	#endregion
}
