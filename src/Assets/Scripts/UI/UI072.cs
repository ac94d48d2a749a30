/*
 * Panel that fills five labels from fixed GTextConst entries and wires two buttons. B01 and B02
 * both end by closing the panel.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
/// <summary>
/// 문의하기
/// </summary>
public class UI072 : BaseUI
{
    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(ResName + "/S02/L01", 273);
        Singleton<GTextConst>.Inst.LabelText(ResName + "/L01", 275);
        Singleton<GTextConst>.Inst.LabelText(ResName + "/S03/L01", 280);

        Singleton<GTextConst>.Inst.LabelText(ResName + "/S04/L01", 276);

        Singleton<GTextConst>.Inst.LabelText(ResName + "/B02/L01", 75);


        ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoSend");
    }

    public override string ResName
    {
        get { return "UI072"; }
    }

    private void DoColse()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(72);
    }

    /// <summary>
    /// Sends nothing and closes the panel the same way B01 does.
    /// </summary>
    private void DoSend()
    {
        DoColse();
    }
}
