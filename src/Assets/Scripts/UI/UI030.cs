using UnityEngine;

public class UI030 : BaseUI {
	#region Widget
	private UniWebView mWebView;

	private GameObject mS04Obj;
	#endregion

	#region Value
	private string mURL;
	#endregion

	protected override void OnLoadComplete() {
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
		ComponentUtil.SetButtonClickEvt(this, "B02", "DoWebHome");

		mS04Obj = GameObjectUtil.FindChildGameObjectByName(gameObject, "S04");
#if !UNITY_EDITOR
		Init_WebView();
#endif
	}

	#region Override
	public override string ResName { get { return "UI030"; } }

	protected override void OnShow(bool isShow) {
		if (isShow == true) {
#if !UNITY_EDITOR
			Init_WebView();
#endif
		}
	}
	#endregion

	private void Init_WebView() {
		switch (GConst.GAME_FIRM) {
		case eFirm.Tw:
			mURL = "http://news.example/page/allnews/fh?t=activity&format=portal";
			break;
		default:
			mURL = string.Empty;
			break;
		}

		mWebView = mS04Obj.GetComponent<UniWebView>();
		if (mWebView == null) {
			mWebView = mS04Obj.AddComponent<UniWebView>();

			mWebView.OnLoadComplete += OnLoadComplete;
			mWebView.OnWebViewShouldClose += OnWebViewShouldClose;
			mWebView.InsetsForScreenOreitation += InsetsForScreenOreitation;
			mWebView.url = mURL;
			mWebView.Load();
		} else {
			mWebView.Show();
		}
	}

	private void DoColse() {
		if (mWebView != null) {
			mWebView.Hide();
		}
		MonoSingleton<UIManager>.Inst.CloseUI(30);
	}

	private void DoWebHome() {
		mWebView.url = mURL;
		mWebView.Load();
	}

	private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
		if (success) {
			webView.Show();
		} else {
			D.Log("Something wrong in webview loading: " + errorMessage);
		}
	}

	private bool OnWebViewShouldClose(UniWebView webView) {
        DoColse();
        return true;
	}

	private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		int edgeTop = (int)(UniWebViewHelper.screenHeight * 0.3f);
		int edgeLeft = (int)(UniWebViewHelper.screenWidth * 0.1f);
		int edgeBottom = (int)(UniWebViewHelper.screenHeight * 0.15f);

		return new UniWebViewEdgeInsets(edgeTop, edgeLeft, edgeBottom, edgeLeft);
	}
}
