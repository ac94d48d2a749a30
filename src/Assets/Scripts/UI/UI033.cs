/*
 * Story book played through Animator states. The cover plays on show, and each B01 click advances
 * mPage to the next page state. The fourth click opens UIs 8 and 4 and plays the close state.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI033 : BaseUI {
	#region Widget
	private UISprite mPageSpr;
	private Animator mAnim;
	#endregion

	#region Value
	private byte mPage;
	#endregion

	protected override void OnLoadComplete() {
		// mPage is reset only at load, so showing the panel again does not restart the page count.
		mPage = 0;

		GameObject bgObj = GameObjectUtil.FindChildGameObjectByName(gameObject, "S01");
		if (bgObj != null) {
			mPageSpr = bgObj.GetComponent<UISprite>();
			mPageSpr.spriteName = "story001";
		}

		mAnim = gameObject.GetComponent<Animator>();

		ComponentUtil.SetButtonClickEvt(this, "B01", "DoNextPage");

		Singleton<GTextConst>.Inst.LabelText("UI033/S05/L01", 260);
		Singleton<GTextConst>.Inst.LabelText("UI033/S05/L02", 261);
	}

	#region Override
	public override string ResName { get { return "UI033"; } }

	protected override void OnShow(bool isShow) {
		if (isShow == true) {
			mAnim.Play("UI033_cover");
		}
	}
	#endregion

	#region Event

	private void DoNextPage() {
		mPage++;

		switch (mPage) {
		case 1:
			// A zero-length crossfade switches states at once. Clicks past the fourth fall to the
			// default case and do nothing.
			mAnim.CrossFade("UI033_page0", 0f);
			break;
		case 2:
			mAnim.CrossFade("UI033_page1", 0f);
			break;
		case 3:
			mAnim.CrossFade("UI033_page2", 0f);
			break;
		case 4:
			MonoSingleton<UIManager>.Inst.OpenUI(8);
			MonoSingleton<UIManager>.Inst.OpenUI(4);
			mAnim.CrossFade("UI033_close", 0f);
			break;
		default:
			break;
		}
	}

	private void DoCloseEvt() {
		MonoSingleton<UIManager>.Inst.OpenUI030();
	}
	#endregion
}
