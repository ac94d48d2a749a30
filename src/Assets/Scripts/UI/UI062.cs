/*
 * Text panel placed at a given position that closes itself on click only while in help mode.
 * OnShow takes x, y, a text number and a flag. The flag sets help mode and also picks the hint
 * under the text.
 */
using System;
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 튜토리얼 도움말
/// </summary>
public class UI062 : BaseUI
{

    /// <summary>
    /// Copied from the SetText flag. While it is false, a click leaves the panel open.
    /// </summary>
    private bool mIsHelpMode;

    private UILabel mTextLabel;
    private UILabel mNextLabel;

    private void OnClick()
    {
        if (mIsHelpMode)
        {
            MonoSingleton<UIManager>.Inst.CloseUI(62);
        }
    }

    protected override void OnLoadComplete()
    {
        mTextLabel = ComponentUtil.GetComponent<UILabel>(ResName + "/L01");
        mNextLabel = ComponentUtil.GetComponent<UILabel>(ResName + "/L02");
    }

    protected override void OnShow(params object[] args)
    {
        float x = Convert.ToSingle(args[0]);
        float y = Convert.ToSingle(args[1]);
        uint textNo = Convert.ToUInt32(args[2]);
        bool isAnyWhereNext = Convert.ToBoolean(args[3]);

        // The two-argument Vector3 leaves z at 0.
        gameObject.transform.localPosition = new Vector3(x, y);

        SetText(textNo, isAnyWhereNext);
    }

    public override string ResName
    {
        get { return "UI062"; }
    }

    /// <summary>
    /// 텍스트 세팅 한다.
    /// </summary>
    /// <param name="textNo"></param>
    public void SetText(uint textNo, bool isAnyWhereNext = true)
    {
        if (mTextLabel)
        {
            mTextLabel.text = Singleton<GTextConst>.Inst[textNo];
        }

        mIsHelpMode = isAnyWhereNext;
        // True shows entry 226, and UI067 opens this panel with true. False shows entry 101.
        if (isAnyWhereNext)
        {
            mNextLabel.text = Singleton<GTextConst>.Inst[226u];
        }
        else
        {
            mNextLabel.text = Singleton<GTextConst>.Inst[101u];
        }
    }
}
