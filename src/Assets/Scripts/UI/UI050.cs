/*
 * Panel with two labels: L02 is set once to entry 141 when loading completes, and L01 is kept so
 * SetText can later show any GTextConst entry.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
using WelbeTec.Lib;

public class UI050 : BaseUI
{
	private UILabel mTextLabel;

	public UI050 ()
	{
	}

	protected override void OnLoadComplete ()
	{
		Singleton<GTextConst>.Inst.LabelText ("UI050/L02", 141);
	
		mTextLabel = ComponentUtil.GetComponent<UILabel> ("UI050/L01");
	}

	public override string ResName {
		get { return "UI050"; }
	}

	public void SetText (uint textNo)
	{
		if (mTextLabel) {
			mTextLabel.text = Singleton<GTextConst>.Inst [textNo];
		}
	}
}
