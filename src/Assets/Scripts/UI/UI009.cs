/*
 * Shows the current stage's goals in a panel. On load it caches the title, the goal text label,
 * the grid, and one sprite, number label and box per goal slot, all found by fixed hierarchy
 * paths. Showing the panel locks stage controls and fills the slots from the stage condition data;
 * hiding it unlocks them. Each frame it checks its own x position, and once the panel is past 600
 * it advances the tutorial step and closes itself.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI009 : BaseUI {
	private UILabel mTargetStrLab;								//目標の達成文字列
	private UIGrid mTargetGrid;									//目標グリッド
	private UISprite[] mTargetSprAy = new UISprite[GConst.MAXSTAGETARGETNUM];			//目標スプライト配列
	private UILabel[] mTargetLabAy = new UILabel[GConst.MAXSTAGETARGETNUM];			//目標スプライト数値文字配列
	private GameObject[] mTargetBoxAy = new GameObject[GConst.MAXSTAGETARGETNUM];		//目標スプライトボックス配列

	// Update is called once per frame
	void Update () {
		// Polled every frame, so closing depends on the panel's position rather than on a button.
		if(transform.localPosition.x > 600) {
			MonoSingleton<NewHandManager>.Inst.NextStep();
			MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.STAGE_TARGET);
		}
	}

	protected override void OnLoadComplete()
	{
		UILabel title = ComponentUtil.GetComponent<UILabel>("UI009/S03/L01");
		title.text = GTextConst.Inst[(uint)eTextConst.STAGE_TARGET_TITLE];

		mTargetStrLab = ComponentUtil.GetComponent<UILabel>("UI009/L01");
		mTargetGrid = ComponentUtil.GetComponent<UIGrid>("UI009/G01");
		for(int i = 0; i < GConst.MAXSTAGETARGETNUM; ++i) {
			// Slot paths are one-based and two-digit, so i = 0 gives UI009/G01/S01/S01.
			mTargetSprAy[i] = ComponentUtil.GetComponent<UISprite>(string.Format("UI009/G01/S{0:00}/S01", i+1));
			mTargetLabAy[i] = ComponentUtil.GetComponent<UILabel>(string.Format("UI009/G01/S{0:00}/L01", i+1));
			mTargetBoxAy[i] = GameObject.Find(string.Format("UI009/G01/S{0:00}", i+1));
		}
	}

	protected override void OnShow(bool isShow)
	{
		if(isShow == true) {
			AnimalBoard.Inst.StageControlEnable(false);
			ShowTargetData();
		} else {
			AnimalBoard.Inst.StageControlEnable(true);
		}
	}

	public override string ResName { get { return "UI009"; } }

	/// <summary>
	/// ステージの目標情報の表示
	/// </summary>
	private void ShowTargetData() {
		sStageCondition condition = GData.Inst.StageCondition(AnimalBoard.Inst.NowStageNo);
		// A condition kind of 0 leaves the text and boxes as they were last shown.
		if(condition.Condition.Kind == 0) {
			return;
		}
		//文字列の設定
		mTargetStrLab.text = GTextConst.Inst[condition.StringNo];
		for(int i = 0; i < GConst.MAXSTAGETARGETNUM; i++) {
			//目標情報が設定されているか？
			if(condition.TargetAy[i].Kind > 0) {
				//目標表示ボックスを表示する
				mTargetBoxAy[i].SetActive(true);
				//画像の設定
				MonoSingleton<UIManager>.Inst.SetStageTargetGridSprite(mTargetSprAy[i], condition.TargetAy[i].Kind);
				//数値の設定
				mTargetLabAy[i].text = condition.TargetAy[i].Value.ToString();
			} else {
				//目標表示ボックスを非表示にする
				mTargetBoxAy[i].SetActive(false);
			}
		}
		// Run last, after every box is toggled, so the grid lays out the final set of slots.
		mTargetGrid.Reposition();
	}
}
