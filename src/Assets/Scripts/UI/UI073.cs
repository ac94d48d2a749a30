/*
 * Panel for a code switch. Labels are filled on load, L02 is set from the first OnShow argument,
 * and B01 sends the text of S04/L01 through Protocol.SendSetTransformCode. B02 closes the panel.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
/// <summary>
/// 계정 전환
/// </summary>
public class UI073 : BaseUI
{
    UILabel mLabel;
    UILabel mDateLabel;

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(GetPath("S01/L01"), 316);
        Singleton<GTextConst>.Inst.LabelText(GetPath("S03/L01"), 310);
        Singleton<GTextConst>.Inst.LabelText(GetPath("B01/L01"), 190);
        Singleton<GTextConst>.Inst.LabelText(GetPath("S02/S02/L01"), 317);
        Singleton<GTextConst>.Inst.LabelText(GetPath("L01"), 325);

        mLabel = ComponentUtil.GetComponent<UILabel>(GetPath("S04/L01"));
        mDateLabel = ComponentUtil.GetComponent<UILabel>(GetPath("L02"));

        ComponentUtil.SetButtonClickEvt(this, "B01", "DoTransform");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoColse");
    }

    public override string ResName
    {
        get { return "UI073"; }
    }

    protected override void OnShow(params object[] args)
    {
        // args[0] must be a string or null; any other type fails the cast.
        mDateLabel.text = (string)args[0];
    }

    private void DoTransform()
    {
        // Null or empty text sends nothing. After a send, the panel stays open.
        if (string.IsNullOrEmpty(mLabel.text))
        {
            return;
        }

        // 계정 전환 코드 전달
        MonoSingleton<Protocol>.Inst.SendSetTransformCode(mLabel.text);
    }

    private void DoColse()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(73);
    }
}
