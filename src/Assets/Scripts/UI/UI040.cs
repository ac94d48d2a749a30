/*
 * Tutorial text bubble placed at a given position. While it is shown, stage input is off, and
 * clicking its S01 child advances NewHandManager to the next step.
 */
using WelbeTec.DesignPattern;
using UnityEngine;

public class UI040 : BaseUI {
	#region Widget
	private UILabel mTextLabel;
	private UILabel mNextLabel;

	private GameObject mS03Obj;
	#endregion

	#region Event
	private void DoUIClick(GameObject Obj) {
		MonoSingleton<NewHandManager>.Inst.NextStep();
	}
	#endregion

	#region Override
	protected override void OnShow(bool isShow) {
		if (isShow) {
			Singleton<AnimalBoard>.Inst.StageControlEnable(false);
		} else {
			Singleton<AnimalBoard>.Inst.StageControlEnable(true);
		}
	}

	/// <summary>
	/// args must hold x, y, a text number and a bool, in that order. The panel's local position
	/// becomes (x, y, 0), and stage input is switched off here as well.
	/// </summary>
	protected override void OnShow(params object[] args) {
		float x = System.Convert.ToSingle(args[0]);
		float y = System.Convert.ToSingle(args[1]);
		uint textNo = System.Convert.ToUInt32(args[2]);
		bool isAnyWhereNext = System.Convert.ToBoolean(args[3]);

		gameObject.transform.localPosition = new Vector3(x, y);

		SetText(textNo, isAnyWhereNext);

		Singleton<AnimalBoard>.Inst.StageControlEnable(false);
	}
	#endregion

	#region Function
	protected override void OnLoadComplete() {
		mTextLabel = ComponentUtil.GetComponent<UILabel>("UI040/L01");
		mNextLabel = ComponentUtil.GetComponent<UILabel>("UI040/L02");

		GameObject obj = GameObjectUtil.FindChildGameObjectByName(gameObject, "S01");
		UIEventListener.Get(obj).onClick = DoUIClick;
	}

	#region Override
	public override string ResName { get { return "UI040"; } } 
	#endregion

	/// <summary>
	/// The second label shows text 141 when isAnyWhereNext is true and text 101 otherwise.
	/// </summary>
	public void SetText(uint textNo, bool isAnyWhereNext = true) {
		mTextLabel.text = Singleton<GTextConst>.Inst[textNo];

		if (isAnyWhereNext) {
			mNextLabel.text = Singleton<GTextConst>.Inst[141];
		} else {
			mNextLabel.text = Singleton<GTextConst>.Inst[101];
		}
	} 
	#endregion
}
