/*
 * Queues message box contents and opens UI number 11 for each one; MsgContentList holds them in
 * arrival order, and ClearMsg removes the oldest.
 */
using System;
using System.Collections.Generic;
using WelbeTec.DesignPattern;

public enum eMsgBoxKind
{
	None, 
	SingleBtn, 
	DoubleBtn
}

public class MsgBoxSys : Singleton<MsgBoxSys>
{
	public struct sMsgContent
	{
		public eMsgBoxKind kind;
		public string title;
		public string msg;
		public uint leftTextID;
		public uint rightTextID;
		
		public Action<object> leftAct;
		public Action<object> rightAct;
		public object leftPara;
		public object rightPara; 

		/// <summary>
		/// The bool is never read; every field starts at None, empty or null.
		/// </summary>
		public sMsgContent(bool bol)
		{
			kind = eMsgBoxKind.None;
			title = string.Empty;
			msg = string.Empty;
			leftTextID = 0;
			rightTextID = 0;
			leftAct = null;
			rightAct = null;
			leftPara = null;
			rightPara = null;
		}
	}
	private sMsgContent mCurMsgContent;
	private List<sMsgContent> mMsgContentList = new List<sMsgContent>();

	public List<sMsgContent> MsgContentList { get{return mMsgContentList;} }

	public void ClearMsg()
	{
		if(mMsgContentList.Count > 0) mMsgContentList.RemoveAt(0);
	}

	public void ShowMessageBox(eMsgBoxKind kind, string title, string msg, Action<object> leftAct, object leftPara, Action<object> rightAct = null, object rightPara = null, uint leftTextID = 0, uint rightTextID = 0)
	{
		// A box of kind None is neither queued nor shown.
		if(kind == eMsgBoxKind.None) return;

		mCurMsgContent.kind = kind;
		mCurMsgContent.title = title;
		mCurMsgContent.msg = msg;
		mCurMsgContent.leftTextID = leftTextID;
		mCurMsgContent.rightTextID = rightTextID;
		mCurMsgContent.leftAct = leftAct;
		mCurMsgContent.rightAct = rightAct;
		mCurMsgContent.leftPara = leftPara;
		mCurMsgContent.rightPara = rightPara;
		
		// The struct is copied into the list, so later writes to mCurMsgContent leave queued
		// entries unchanged.
		mMsgContentList.Add(mCurMsgContent);

		MonoSingleton<UIManager>.Inst.OpenUI(11);
	}
}
