/*
 * Settings and profile screen: it shows the player's name, head picture and hero code, toggles BGM
 * and sound effects, and opens the friend, report, help, news, gift-code and transfer screens. The
 * two toggle flags are local copies read from GPlayer each time the screen is shown. A toggle
 * takes effect in SoundManager at once, but it is written back to GPlayer and saved only in
 * DoClose, and only if a flag changed. Several buttons call DoClose before or after opening
 * another screen, so the settings are kept when leaving that way.
 */
using System;
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// @file GUI/UI019.cs
/// </summary>
public class UI019 : BaseUI
{
	/// <summary>
	/// Sprite names showing a setting as on (OPENICON) or off (CLOSEICON).
	/// </summary>
	private const string OPENICON = "icon097";
	private const string CLOSEICON = "icon098";
	UISprite mHeadSprite;
	UISprite mBGMSprite;
	UISprite mAudioSprite;
	UILabel mHeroCodeLab;
	bool mIsBGMEnable;
	bool mIsAudioEnable;
	#region 抽象メソッド実装
	protected override void OnLoadComplete()
	{
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoAddFriend");
		ComponentUtil.SetButtonClickEvt(this, "B03", "DoBGM");
		ComponentUtil.SetButtonClickEvt(this, "B04", "DoAudio");
		ComponentUtil.SetButtonClickEvt(this, "B06", "DoReport");
		ComponentUtil.SetButtonClickEvt(this, "B07", "DoClose");
		ComponentUtil.SetButtonClickEvt(this, "B08", "DoHelp");
		ComponentUtil.SetButtonClickEvt(this, "B09", "DoNews");
		ComponentUtil.SetButtonClickEvt(this, "B10", "DoGiftCode");
		ComponentUtil.SetButtonClickEvt(this, "B11", "DoTransform");
		ComponentUtil.SetButtonClickEvt(this, "S02", "DoChangeHead");
		mHeadSprite = ComponentUtil.GetComponent<UISprite>("UI019/S02");
		MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mHeadSprite, Singleton<GPlayer>.Inst.HeadKind);
		Singleton<GTextConst>.Inst.LabelText("UI019/S03/L01", 55);
		Singleton<GTextConst>.Inst.LabelText("UI019/B01/L01", 12);
		Singleton<GTextConst>.Inst.LabelText("UI019/B03/L01", 56);
		Singleton<GTextConst>.Inst.LabelText("UI019/B04/L01", 57);
		Singleton<GTextConst>.Inst.LabelText("UI019/B06/L01", 59);
		Singleton<GTextConst>.Inst.LabelText("UI019/B08/L01", 242);
		Singleton<GTextConst>.Inst.LabelText("UI019/B09/L01", 292);
		Singleton<GTextConst>.Inst.LabelText("UI019/B10/L01", 293);
		Singleton<GTextConst>.Inst.LabelText("UI019/B11/L01", 310);
		Singleton<GTextConst>.Inst.LabelText("UI019/L02", 5, String.Empty);
		UILabel labelCom = ComponentUtil.GetComponent<UILabel>("UI019/L01");
		if (labelCom)
		{
			labelCom.text = Singleton<GPlayer>.Inst.Name;
		}
		mHeroCodeLab = ComponentUtil.GetComponent<UILabel>("UI019/L03");
		mBGMSprite = ComponentUtil.GetComponent<UISprite>(String.Format("{0}/B03/S01", ResName));
		mAudioSprite = ComponentUtil.GetComponent<UISprite>(String.Format("{0}/B04/S01", ResName));
		// The hero code is taken from the player ID once at load and shown in the label on each
		// show.
		HeroCode = Singleton<GPlayer>.Inst.ID;
	}
	protected override void OnShow(bool isShow)
	{
		if (isShow)
		{
			// The flags are re-read from GPlayer on every show, so toggles that were never saved
			// through DoClose are dropped here.
			mIsBGMEnable = Singleton<GPlayer>.Inst.IsBGMEnable;
			mIsAudioEnable = Singleton<GPlayer>.Inst.IsAudioEnable;
			if (mHeroCodeLab)
			{
				mHeroCodeLab.text = HeroCode;
			}
			if (mIsBGMEnable)
			{
				mBGMSprite.spriteName = OPENICON;
			}
			else
			{
				mBGMSprite.spriteName = CLOSEICON;
			}
			if (mIsAudioEnable)
			{
				mAudioSprite.spriteName = OPENICON;
			}
			else
			{
				mAudioSprite.spriteName = CLOSEICON;
			}
		}
	}
	#endregion

	/// <summary>
	/// ともだち追加をウィンドウ開く
	/// </summary>
	private void DoAddFriend()
	{
		// The friend screen opens only while connected; otherwise message text 194 is shown.
		if (MonoSingleton<Protocol>.Inst.IsNetConnect)
		{
			MonoSingleton<UIManager>.Inst.OpenUI(22);
		}
		else
		{
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);
		}
	}
	private void DoBGM()
	{
		mIsBGMEnable = !mIsBGMEnable;
		if (mIsBGMEnable)
		{
			mBGMSprite.spriteName = OPENICON;
		}
		else
		{
			mBGMSprite.spriteName = CLOSEICON;
		}
		// The new state is applied to sound at once; it is saved only in DoClose.
		MonoSingleton<SoundManager>.Inst.BGMEnable(mIsBGMEnable);
	}
	private void DoAudio()
	{
		mIsAudioEnable = !mIsAudioEnable;
		if (mIsAudioEnable)
		{
			mAudioSprite.spriteName = OPENICON;
		}
		else
		{
			mAudioSprite.spriteName = CLOSEICON;
		}
		MonoSingleton<SoundManager>.Inst.AudioEnable(mIsAudioEnable);
	}
	private void DoReport()
	{
		DoClose();
		MonoSingleton<UIManager>.Inst.OpenUI(71);
	}
	private void DoClose()
	{
		// GPlayer is written and data saved only when at least one flag differs from the stored
		// value.
		if (Singleton<GPlayer>.Inst.IsBGMEnable != mIsBGMEnable || Singleton<GPlayer>.Inst.IsAudioEnable != mIsAudioEnable)
		{
			Singleton<GPlayer>.Inst.IsBGMEnable = mIsBGMEnable;
			Singleton<GPlayer>.Inst.IsAudioEnable = mIsAudioEnable;
			Singleton<GameDataManager>.Inst.Save();
		}
		MonoSingleton<UIManager>.Inst.CloseUI(19);
	}
	private void DoChangeHead()
	{
		MonoSingleton<UIManager>.Inst.OpenUI(54);
	}

	/// <summary>
	/// ProfireのCallBack用
	/// </summary>
	public void DoChangeHeadPic()
	{
		// Re-reads HeadKind so the sprite shows the head picture chosen on the head-change screen.
		MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mHeadSprite, Singleton<GPlayer>.Inst.HeadKind);
	}
	/// <summary>
	/// ヘルプ画面を開く
	/// </summary>
	public void DoHelp()
	{
		MonoSingleton<UIManager>.Inst.OpenUI(67);
		DoClose();
	}
	/// <summary>
	/// ニュース画面を開く
	/// </summary>
	public void DoNews()
	{
		// Unlike help and gift code, opening news leaves this screen open.
		MonoSingleton<UIManager>.Inst.OpenUI030();
	}
	/// <summary>
	/// ギフトコード画面を開く
	/// </summary>
	public void DoGiftCode()
	{
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.BONUS);
		DoClose();
	}
	public void DoTransform()
	{
		DoClose();
		// Closes first, then opens screen 73 with the transfer date from Protocol.
		MonoSingleton<UIManager>.Inst.OpenUI(73, MonoSingleton<Protocol>.Inst.TransformDate);
	}
	public override string ResName
	{
		get { return "UI019"; }
	}
	/// <summary>
	/// ヒーローコードが入っている
	/// </summary>
	public string HeroCode { get; set; }
}
