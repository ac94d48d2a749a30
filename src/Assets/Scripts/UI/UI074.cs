/*
 * Implements an ID-and-password panel: on load it fills its captions from GTextConst, wires
 * buttons B01 and B02, and caches the two input labels. Each show clears both labels. OK sends the
 * pair through Protocol.SendTransform, and the other button closes the panel by its number.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI074 : BaseUI {

    private UILabel mIDLabel;

    private UILabel mPWLabel;

    public UI074()
    {

    }

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(GetPath("S02/L02"), 10001);
        Singleton<GTextConst>.Inst.LabelText(GetPath("S03/L01"), 10000);
        Singleton<GTextConst>.Inst.LabelText(GetPath("S04/L02"), 10002);
        Singleton<GTextConst>.Inst.LabelText(GetPath("B01/L01"), 190);
       
        // Buttons are bound by method-name string, so renaming DoOK or DoColse breaks the click
        // wiring without a compile error.
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoOK");
        ComponentUtil.SetButtonClickEvt(this, "B02", "DoColse");

        this.mIDLabel = ComponentUtil.GetComponent<UILabel>(GetPath("S02/L01"));
        this.mPWLabel = ComponentUtil.GetComponent<UILabel>(GetPath("S04/L01"));

    }

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // Clearing on every show keeps values typed during an earlier visit from being sent
            // again.
            this.mIDLabel.text = string.Empty;
            this.mPWLabel.text = string.Empty;
        }
    }

    public override string ResName
    {
        get
        {
            return "UI074";
        }
    }


    private void DoOK()
    {
        // If either field is empty nothing is sent, and the panel stays open.
        if (string.IsNullOrEmpty(this.mIDLabel.text) || string.IsNullOrEmpty(this.mPWLabel.text))
        {
            return;   
        }
        MonoSingleton<Protocol>.Inst.SendTransform(this.mIDLabel.text, this.mPWLabel.text);
    }

    private void DoColse()
    {
        // 74 is this panel's number; UIManager formats it as "UI074" to find the prefab and the
        // component.
        UIManager.Inst.CloseUI(74);
    }
}
