/*
 * Text panel whose main label is set from a text number; its second label always holds text 101,
 * set once at load.
 */
using WelbeTec.DesignPattern;

public class UI041 : BaseUI {
	#region Widget
	private UILabel mTextLabel;
	private UILabel mNextLabel;
	#endregion

	protected override void OnLoadComplete() {
		mTextLabel = ComponentUtil.GetComponent<UILabel>("UI041/L01");
		mNextLabel = ComponentUtil.GetComponent<UILabel>("UI041/L02");

		mNextLabel.text = Singleton<GTextConst>.Inst[101];
	}

	#region Override
	public override string ResName {
		get { return "UI041"; }
	}
	#endregion

	/// <summary>
	/// There is no null check here, so this must follow OnLoadComplete.
	/// </summary>
	public void SetText(uint textNo) {
		mTextLabel.text = Singleton<GTextConst>.Inst[textNo];
	}
}
