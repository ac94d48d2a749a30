/*
 * Shows the loading screen. OnLoadComplete caches the progress label, and SetLoadingProcess writes
 * the two counts into format text 259, so (3, 10) fills its {0} and {1} with 3 and 10.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 正在讀取
/// </summary>
public class UI003 : BaseUI {
    UILabel mProcess;
    protected override void OnLoadComplete() {
        InitData();
    }

    void InitData() {
        mProcess = ComponentUtil.GetComponent<UILabel>("UI003/L01");
        GTextConst.Inst.LabelText("UI003/L02", 287);
    }

    public override string ResName { get { return "UI003"; } }

    /// <summary>
    /// 設定讀取的進度.
    /// </summary>
    /// <param name="process"></param>
    public void SetLoadingProcess(int process, int all) {
        mProcess.text = string.Format(GTextConst.Inst[259], process, all);
    }
}
