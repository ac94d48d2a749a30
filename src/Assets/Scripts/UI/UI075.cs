/*
 * Shows one label whose text is taken from GTextConst entry 315 when the panel finishes loading.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI075 : BaseUI
{

    public UI075()
    {

    }

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(GetPath("L01"), 315);
    }

    public override string ResName
    {
        get
        {
            return "UI075";
        }
    }
}
