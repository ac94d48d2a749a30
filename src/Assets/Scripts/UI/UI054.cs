/*
 * Lets the player pick one of nine head pictures. On load, buttons B11 to B19 each get a UIBtnMsg
 * holding 1 to 9, and the button that matches the current HeadKind has its toggle turned on. A
 * click stores that index, sends it through Protocol, runs HeadPicChangeEvt and closes the panel.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 프로필 이미지 선택 UI
/// </summary>
public class UI054 : BaseUI
{

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText("UI054/S02/L01", 159);

        ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");

        int headKind = Singleton<GPlayer>.Inst.HeadKind;

        for (int i = 1; i <= 9; i++)
        {
            // i + 10 with two digits: i = 1 finds "B11" and i = 9 finds "B19". Buttons that are
            // not found are skipped.
            GameObject go = GameObjectUtil.FindChildGameObjectByName(gameObject, string.Format("B{0:00}", i + 10));
            if (go != null)
            {
                UIBtnMsg btnMsg = go.AddComponent<UIBtnMsg>();
                btnMsg.SetOnClickFunction(gameObject, "DoClick", i);

                if (headKind == i)
                {
                    UIToggle toggle = go.GetComponent<UIToggle>();
                    if (toggle != null)
                        toggle.value = true;
                }
            }
        }
    }

    public override string ResName
    {
        get { return "UI054"; }
    }

    private void DoClick(GameObject button)
    {
        int headKind = button.GetComponent<UIBtnMsg>().Index;
        Singleton<GPlayer>.Inst.HeadKind = headKind;

        MonoSingleton<Protocol>.Inst.SendSetHeadPic(headKind);
        //선택 했으니깐 보내삼

        if (HeadPicChangeEvt != null)
            HeadPicChangeEvt.Invoke();

        DoColse();
    }
    private void DoColse()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(54);
    }

    /// <summary>
    /// Optional handler run after a picture is chosen. When it is null, DoClick skips it.
    /// </summary>
    public OnHeadPicChangeEvt HeadPicChangeEvt
    {
        get;
        set;
    }
}
