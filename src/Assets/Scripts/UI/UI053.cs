/*
 * Tells the player that power was sent and fills its three labels. The B01 button removes the
 * panel and hands out the extra power once, while GPlayer.NewHandStep is 99.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 신규유저 파워 추가 지급 UI
/// </summary>
public class UI053 : BaseUI
{
    protected override void OnLoadComplete()
    {
        UILabel label = ComponentUtil.GetComponent<UILabel>("UI053/L01");
        label.text = Singleton<GTextConst>.Inst[144]; //파워 10개를 보내드렸습니다!

        label = ComponentUtil.GetComponent<UILabel>("UI053/S02/L01");
        label.text = Singleton<GTextConst>.Inst[145]; //확인

        label = ComponentUtil.GetComponent<UILabel>("UI053/B01/L01");
        label.text = Singleton<GTextConst>.Inst[34]; //확인

        ComponentUtil.SetButtonClickEvt(this, "B01", "DoReceive");
    }

    private void DoReceive()
    {
        // The panel is destroyed before the check, so it goes away whatever the step is.
        MonoSingleton<UIManager>.Inst.DestroyUI(53);
        // Only step 99 grants the 10 power. Moving both GPlayer and NewHandManager to step 100 and
        // saving before the gift is sent means a second call adds nothing.
        if (Singleton<GPlayer>.Inst.NewHandStep == 99)
        {
            Singleton<GPlayer>.Inst.AddPower(10, false);
            Singleton<GPlayer>.Inst.NewHandStep = 100;
            MonoSingleton<NewHandManager>.Inst.Step = 100;
            Singleton<GameDataManager>.Inst.Save();

            MonoSingleton<Protocol>.Inst.SendNewHandGift();
        }
    }

    public override string ResName
    {
        get { return "UI053"; }
    }
}
