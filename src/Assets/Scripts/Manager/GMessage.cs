/*
 * Thin front for the two message systems: central notices go to CentralMsgSys, and dialog boxes go
 * to MsgBoxSys with a title always taken from entry 22 of GTextConst.
 */
using System;
using WelbeTec.DesignPattern;

public class GMessage : Singleton<GMessage>
{
	#region Central Msg
	/// <summary>
	/// 中間提示系統 isHappy 正負向判斷
	/// </summary>
	/// <param name="textNo">提示文字編號</param>
	/// <param name="isHappy">情緒正或負向</param>
	public void ShowCentralMsg(uint textNo, bool isHappy = true)
	{
		// Text number 0 means no message, so nothing is shown.
		if(textNo == 0) return;
		CentralMsgSys.Inst.ShowCentralMsg(textNo, isHappy);
	}

	public void ShowCentralMsg(uint textNo, Action act, bool isHappy = true)
	{
		if(textNo == 0) return;
		CentralMsgSys.Inst.ShowCentralMsg(textNo, act, isHappy);
	}
	#endregion
	
	#region Msg Box
	/// <summary>
	/// 一般單純只顯示提示訊息
	/// </summary>
	public void ShowMessageBox(string message)
	{
		// One-button box with no action or parameter attached.
		MsgBoxSys.Inst.ShowMessageBox(eMsgBoxKind.SingleBtn, GTextConst.Inst[22], message, null, null, null, null);
	}

	public void ShowMessageBox(string message, Action<object> leftAct, object leftPara, uint leftTextID = 0)
	{
		MsgBoxSys.Inst.ShowMessageBox(eMsgBoxKind.SingleBtn, GTextConst.Inst[22], message, leftAct, leftPara, null, null, leftTextID);
	}

	public void ShowMessageBox(string message, Action<object> leftAct, object leftPara, Action<object> rightAct, object rightPara, uint leftTextID = 0, uint rightTextID = 0)
	{
		// Two-button box; left and right text ids of 0 are passed through unchanged.
		MsgBoxSys.Inst.ShowMessageBox(eMsgBoxKind.DoubleBtn, GTextConst.Inst[22], message, leftAct, leftPara, rightAct, rightPara, leftTextID, rightTextID);
	}
	#endregion
}
