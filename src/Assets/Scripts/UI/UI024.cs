/*
 * Panel whose only behaviour is its button B01, which closes the UI_TV panel through UIManager.
 */
using UnityEngine;

/// <summary>
/// 電視廣告
/// </summary>
public class UI024 : BaseUI
{
    #region override
    public override string ResName { get { return "UI024"; } }

    protected override void OnLoadComplete()
    {
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
    }
    #endregion

    #region 按鈕功能
    private void DoClose()
    {
        MonoSingleton<UIManager>.Inst.CloseUI((int)UIManager.UIPanel.UI_TV);
    }
    #endregion
}
