/*
 * Shows the gene conversion info screen. OnLoadComplete binds B01 to DoClose and fills the fixed
 * labels. OnShow turns AnimalBoard stage control off while the screen is shown and back on when it
 * is hidden.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 基因轉換UI
/// </summary>
public class UI005 : BaseUI {
    protected override void OnLoadComplete() {
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
        GTextConst.Inst.LabelText("UI005/S03/L01", 8);
        GTextConst.Inst.LabelText("UI005/G02/L01", 148);
        GTextConst.Inst.LabelText("UI005/G02/L02", 218);
        GTextConst.Inst.LabelText("UI005/G02/L03", 219);
        GTextConst.Inst.LabelText("UI005/G03/L01", 151);
        GTextConst.Inst.LabelText("UI005/G03/L02", 220);
        GTextConst.Inst.LabelText("UI005/G03/L03", 219);
        GTextConst.Inst.LabelText("UI005/G04/L01", 149);
        GTextConst.Inst.LabelText("UI005/G04/L02", 221);
        GTextConst.Inst.LabelText("UI005/G04/L03", 222);
        GTextConst.Inst.LabelText("UI005/G05/L01", 152);
        GTextConst.Inst.LabelText("UI005/G05/L02", 223);
        GTextConst.Inst.LabelText("UI005/G05/L03", 224);
    }

    /// <summary>
    /// Stage control stays off from a show call until a matching hide call arrives.
    /// </summary>
    protected override void OnShow(bool isShow)
    {
        if(isShow){
            AnimalBoard.Inst.StageControlEnable(false);
        } else {
            AnimalBoard.Inst.StageControlEnable(true);
        }
	}

    public void DoClose() {
        UIManager.Inst.CloseUI(5);
    }
	
	public override string ResName { get { return "UI005"; } }
}
