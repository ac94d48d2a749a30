/*
 * Fixed help page. Labels L11 to L16 get entries 236 to 241, L17 gets entry 226, and a click
 * closes the panel.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 퍼즐월드 도움말
/// </summary>
public class UI069 : BaseUI
{

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(ResName + "/L17", 226);

        for (int i = 11; i < 17; i++)
        {
            // Each index maps to entry index + 225, so L11 shows 236 and L16 shows 241. Each label
            // L11 to L16 has to exist, because the lookup result is used directly.
            SetBtnLabel(i, GameObjectUtil.FindChildGameObjectByName(gameObject, string.Format("L{0:00}", i)).GetComponent<UILabel>());
        }
    }

    private void SetBtnLabel(int index, UILabel label)
    {
        if (!label) return;
        switch (index)
        {
            case 11:
                label.text = Singleton<GTextConst>.Inst[236u];
                break;
            case 12:
                label.text = Singleton<GTextConst>.Inst[237u];
                break;
            case 13:
                label.text = Singleton<GTextConst>.Inst[238u];
                break;
            case 14:
                label.text = Singleton<GTextConst>.Inst[239u];
                break;
            case 15:
                label.text = Singleton<GTextConst>.Inst[240u];
                break;
            case 16:
                label.text = Singleton<GTextConst>.Inst[241u];
                break;
            default:
                break;
        }
    }

    private void OnClick()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(69);
    }

    public override string ResName
    {
        get { return "UI069"; }
    }
}
