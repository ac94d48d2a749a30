/*
 * Panel with three buttons: B01 closes it, and B02 and B03 each open a fixed web page through
 * Application.OpenURL.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
/// <summary>
/// 앱 정보
/// </summary>
public class UI070 : BaseUI
{

    protected override void OnLoadComplete()
    {
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoWeb1");
        ComponentUtil.SetButtonClickEvt(this, "B03", "DoWeb2");
    }

    private void DoColse()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(70);
    }

    public override string ResName
    {
        get { return "UI070"; }
    }

    /// <summary>
    /// The panel stays open while the page is opened.
    /// </summary>
    private void DoWeb1()
    {
        Application.OpenURL("http://publisher.example");
    }

    private void DoWeb2()
    {
        Application.OpenURL("http://www.publisher.example");
    }
}
