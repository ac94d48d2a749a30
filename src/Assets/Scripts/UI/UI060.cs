/*
 * Text panel with two click behaviours chosen by the text number. In help mode a click closes the
 * panel; otherwise it moves NewHandManager to its next step. OnShow takes x, y and a text number,
 * and L03 gets entry 270 on load.
 */
using System;
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 튜토리얼 텍스트
/// </summary>
public class UI060 : BaseUI
{
    /// <summary>
    /// Set only in SetText, and only when L02 was found; otherwise it keeps its earlier value.
    /// </summary>
    private bool mIsHelpMode;

    private UILabel mTextLabel;
    private UILabel mNextLabel;

    private void OnClick()
    {
        if (mIsHelpMode)
        {
            MonoSingleton<UIManager>.Inst.CloseUI(60);
        }
        else
        {
            MonoSingleton<NewHandManager>.Inst.NextStep();
        }
    }

    protected override void OnLoadComplete()
    {
        mTextLabel = ComponentUtil.GetComponent<UILabel>(ResName + "/L01");
        mNextLabel = ComponentUtil.GetComponent<UILabel>(ResName + "/L02");

        Singleton<GTextConst>.Inst.LabelText("UI060/L03", 270u);
    }

    protected override void OnShow(params object[] args)
    {
        float x = Convert.ToSingle(args[0]);
        float y = Convert.ToSingle(args[1]);
        uint textNo = Convert.ToUInt32(args[2]);

        gameObject.transform.localPosition = new Vector3(x, y);

        SetText(textNo);
    }

    public override string ResName
    {
        get { return "UI060"; }
    }

    /// <summary>
    /// 텍스트 세팅 한다. 
    /// </summary>
    /// <param name="textNo"></param>
    public void SetText(uint textNo)
    {
        if (mTextLabel)
        {
            mTextLabel.text = Singleton<GTextConst>.Inst[textNo];
        }

        if (mNextLabel)
        {
            // UI067 opens this panel with entry 225, so from there the hint shows entry 226 and a
            // click closes the panel. Any other number shows 141, and a click moves the tutorial
            // on.
            if (textNo == 225u)
            {
                mNextLabel.text = Singleton<GTextConst>.Inst[226u];
                mIsHelpMode = true;
            }
            else
            {
                mNextLabel.text = Singleton<GTextConst>.Inst[141u];
                mIsHelpMode = false;
            }
        }
    }
}
