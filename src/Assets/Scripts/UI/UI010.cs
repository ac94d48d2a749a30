/*
 * Central message popup. When shown, it pops the pending message from CentralMsgSys, sets its text
 * and picks one of two monkey sprites by IsHappy. The message's optional action runs once through
 * OnEvent, and closing asks the system to show the next message.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI010 : BaseUI
{
	private UILabel mText;
	private UISprite mMonkeySpr;
	private sCentralMsgContent mCurrentMsg;

	
	protected override void OnLoadComplete()
	{
		mText = ComponentUtil.GetComponent<UILabel>("UI010/L01");
		mMonkeySpr = ComponentUtil.GetComponent<UISprite>("UI010/S02");
	}


	protected override void OnShow(bool isShow)
	{
		if (isShow == true && 
		    CentralMsgSys.Inst.PopCurrentMsg(out mCurrentMsg) == true)
		{
			SetData(mCurrentMsg.TextNo, mCurrentMsg.IsHappy);
		}
	}

	public void OnClose()
	{
		MonoSingleton<UIManager>.Inst.CloseUI((int)eUI.CENTRAL_MSG);
		CentralMsgSys.Inst.ShowNext();
	}

	public void OnEvent()
	{
		if (mCurrentMsg.Act == null)
		{
			return;
		}

		// Act is cleared after it runs, so a second OnEvent call returns early.
		mCurrentMsg.Act();
		mCurrentMsg.TextNo = 0;
		mCurrentMsg.Act = null;
	}

	public override string ResName {get {return "UI010";}}

	public void SetData(uint textNo, bool isHappy = true)
	{
		mText.text = GTextConst.Inst[textNo];

		if (isHappy == true)
		{
			mMonkeySpr.spriteName = "icon032";
		}
		else
		{
			mMonkeySpr.spriteName = "icon031";
		}
	}
}
