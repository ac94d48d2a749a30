/*
 * Message box for the head of MsgBoxSys's queue. Showing it reads entry 0, sets the title and
 * body, and shows one or two buttons by kind. B01 calls DoLeft and B02 calls DoRight; each runs
 * that entry's callback with its parameter, then ClearMsg drops the entry and the box hides. An
 * empty queue hides the box at once.
 */
using WelbeTec.DesignPattern;
using UnityEngine;

/// <summary>
/// メッセージボックス管理クラス
/// </summary>
public class UI011 : BaseUI
{
	private UILabel mTitle;
	private UILabel mContent;
	private UILabel mLeftBtnLab;
	private UILabel mRightBtnLab;
	private GameObject mLeftBtnObj;
	private GameObject mRightBtnObj;
	private UIGrid mBtnGrid;

	private void SetKind()
	{
		// Hiding here also keeps the code below from indexing entry 0 of an empty list.
		if (MsgBoxSys.Inst.MsgContentList.Count == 0)
		{
			Show(false);
			return;
		}
		MsgBoxSys.sMsgContent msgContent = MsgBoxSys.Inst.MsgContentList[0];
		// Kinds other than these two change nothing, leaving the previous content in place.
		switch (msgContent.kind)
		{
		case eMsgBoxKind.SingleBtn:
			mLeftBtnObj.SetActive(true);
			mRightBtnObj.SetActive(false);
			
			mTitle.text = msgContent.title;
			mContent.text = msgContent.msg;
			
			// A text ID of 0 means none was given, so the left button falls back to the OK text.
			if (msgContent.leftTextID == 0)
			{
				msgContent.leftTextID = (uint)eTextRes.OK;
			}
			
			mLeftBtnLab.text = GTextConst.Inst[msgContent.leftTextID];
			
			mBtnGrid.Reposition();
			break;
		case eMsgBoxKind.DoubleBtn:
			mLeftBtnObj.SetActive(true);
			mRightBtnObj.SetActive(true);
			
			mTitle.text = msgContent.title;
			mContent.text = msgContent.msg;
			
			if (msgContent.leftTextID == 0)
			{
				msgContent.leftTextID = (uint)eTextRes.OK;
			}
			
			mLeftBtnLab.text = GTextConst.Inst[msgContent.leftTextID];
			
			// Same fallback for the right button, using the CANCEL text.
			if (msgContent.rightTextID == 0)
			{
				msgContent.rightTextID = (uint)eTextRes.CANCEL;
			}
			
			mRightBtnLab.text = GTextConst.Inst[msgContent.rightTextID];
			
			mBtnGrid.Reposition();
			break;
		}
	}

	private void DoLeft()
	{
		if (MsgBoxSys.Inst.MsgContentList[0].leftAct != null)
		{
			MsgBoxSys.Inst.MsgContentList[0].leftAct(MsgBoxSys.Inst.MsgContentList[0].leftPara);
		}
		Clear();
	}

	private void DoRight()
	{
		if (MsgBoxSys.Inst.MsgContentList[0].rightAct != null)
		{
			MsgBoxSys.Inst.MsgContentList[0].rightAct(MsgBoxSys.Inst.MsgContentList[0].rightPara);
		}
		Clear();
	}

	/// <summary>
	/// 表示内容を削ってから閉じる
	/// </summary>
	private void Clear()
	{
		MsgBoxSys.Inst.ClearMsg();
		Show(false);
	}

	protected override void OnLoadComplete()
	{
		mTitle = ComponentUtil.GetComponent<UILabel>(string.Format("{0}/S02/L01", ResName));
		mContent = ComponentUtil.GetComponent<UILabel>(string.Format("{0}/L01", ResName));
		mLeftBtnLab = ComponentUtil.GetComponent<UILabel>(string.Format("{0}/G01/B01/L01", ResName));
		mRightBtnLab = ComponentUtil.GetComponent<UILabel>(string.Format("{0}/G01/B02/L01", ResName));
		mBtnGrid = ComponentUtil.GetComponent<UIGrid>(string.Format("{0}/G01", ResName));
		// The custom sort by name keeps B01 before B02 whichever buttons are active.
		mBtnGrid.sorting = UIGrid.Sorting.Custom;
		mBtnGrid.onCustomSort = UIGrid.SortByName;

		mLeftBtnObj = GameObjectUtil.FindChildGameObjectByName(gameObject, "B01");
		mRightBtnObj = GameObjectUtil.FindChildGameObjectByName(gameObject, "B02");

		ComponentUtil.SetButtonClickEvt(this, "B01", "DoLeft");
		ComponentUtil.SetButtonClickEvt(this, "B02", "DoRight");
	}

	protected override void OnShow(bool isShow)
	{
		if (isShow == false)
		{
			return;
		}

		//Setにする
		SetKind();
	}

	public override string ResName { get { return "UI011"; } }
}
