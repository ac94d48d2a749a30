/// <summary>
/// Panel whose only behavior is closing itself, UI 34, when B01 is clicked.
/// </summary>
public class UI034 : BaseUI {
	protected override void OnLoadComplete() {
		ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
	}

	#region Override
	public override string ResName { get { return "UI034"; } }
	#endregion

	#region Event
	private void DoClose() {
		MonoSingleton<UIManager>.Inst.CloseUI(34);
	}
	#endregion
}
