/*
 * Help menu. Section titles come from fixed GTextConst entries, and each existing button named B11
 * to B69 gets a UIBtnMsg holding its number plus a label text. A click reads that number back in
 * DoHelpClick and opens the matching help panel with a position and text number. The same button
 * number picks both the label in SetBtnLabel and the panel in DoHelpClick, so a new entry needs a
 * case in both.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 튜토리얼 도움말 메뉴
/// </summary>
public class UI067 : BaseUI
{

    protected override void OnLoadComplete()
    {
        ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");

        Singleton<GTextConst>.Inst.LabelText(ResName + "/S02/L01", 242u); //도와줌
        Singleton<GTextConst>.Inst.LabelText(ResName + "/Table/S01/L01", 243u); //기본조작
        Singleton<GTextConst>.Inst.LabelText(ResName + "/Table/S02/L01", 245u); //아이템
        Singleton<GTextConst>.Inst.LabelText(ResName + "/Table/S03/L01", 249u); //특수돌
        Singleton<GTextConst>.Inst.LabelText(ResName + "/Table/S04/L01", 252u); //방해돌
        Singleton<GTextConst>.Inst.LabelText(ResName + "/Table/S05/L01", 254u); //미션
        Singleton<GTextConst>.Inst.LabelText(ResName + "/Table/S06/L01", 257u); //퍼즐월드

        GameObject go;
        UIBtnMsg btnMsg;
        // The scan covers 11 to 69 with two-digit names, so i = 11 finds "B11". Numbers with no
        // button, such as 12, are skipped.
        for (int i = 11; i < 70; i++)
        {
            go = GameObjectUtil.FindChildGameObjectByName(gameObject, string.Format("B{0:00}", i));
            if (go != null)
            {
                btnMsg = go.AddComponent<UIBtnMsg>();
                btnMsg.SetOnClickFunction(gameObject, "DoHelpClick", i);

                // Each button found is expected to have a child L01. SetBtnLabel returns early
                // when that child has no UILabel.
                SetBtnLabel(i, GameObjectUtil.FindChildGameObjectByName(go, "L01").GetComponent<UILabel>());
            }
        }
    }

    private void SetBtnLabel(int index, UILabel label)
    {
        if (!label) return;
        // Numbers without a case, such as 24, keep the label's current text. Cases 41 and 42 share
        // entry 253.
        switch (index)
        {
            case 11: //튜토리얼
                label.text = Singleton<GTextConst>.Inst[244u]; //튜토리얼
                break;
            case 21: //초코콩
                label.text = Singleton<GTextConst>.Inst[246u]; //초코콩
                break;
            case 22: //얼음짜기
                label.text = Singleton<GTextConst>.Inst[247u]; //얼음짜기
                break;
            case 23: //크리스탈스위치
                label.text = Singleton<GTextConst>.Inst[248u]; //크리스탈스위치
                break;
            case 31: //롤리팝돌
                label.text = Singleton<GTextConst>.Inst[250u]; //롤리팝돌
                break;
            case 32: //젤리돌
                label.text = Singleton<GTextConst>.Inst[251u]; //젤리돌
                break;
            case 41: //초코몬스터
                label.text = Singleton<GTextConst>.Inst[253u]; //초코몬스터
                break;
            case 42: //초코몬스터
                label.text = Singleton<GTextConst>.Inst[253u]; //초코몬스터
                break;
            case 51: //거미줄
                label.text = Singleton<GTextConst>.Inst[255u]; //거미줄
                break;
            case 52: //돌캐릭터
                label.text = Singleton<GTextConst>.Inst[256u]; //돌캐릭터
                break;
            case 61: //퍼즐월드
                label.text = Singleton<GTextConst>.Inst[257u]; //퍼즐월드
                break;
            default:
                break;
        }
    }
    private void DoColse()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(67);
    }

    public override string ResName
    {
        get { return "UI067"; }
    }

    private void DoHelpClick(GameObject button)
    {
        int index = button.GetComponent<UIBtnMsg>().Index;
        // The arguments after the panel id follow the order the opened panels read in OnShow: x,
        // y, text number, then a flag. True for UI061 to UI066 puts them in help mode, so a click
        // closes them. Unlisted numbers open nothing.
        switch (index)
        {
            case 11: //튜토리얼
                // Text 225 is the value that switches UI060 into help mode, where a click closes
                // it.
                MonoSingleton<UIManager>.Inst.OpenUI(60, 0, -140, 225);
                break;
            case 21: //초코콩
                MonoSingleton<UIManager>.Inst.OpenUI(43, 0, 0, 227);
                break;
            case 22: //얼음짜기
                MonoSingleton<UIManager>.Inst.OpenUI(44, 0, 0, 228);
                break;
            case 23: //크리스탈스위치
                MonoSingleton<UIManager>.Inst.OpenUI(47, 0, 0, 229);
                break;
            case 31: //롤리팝돌
                MonoSingleton<UIManager>.Inst.OpenUI(61, 0, 0, 230, true);
                break;
            case 32: //젤리돌
                MonoSingleton<UIManager>.Inst.OpenUI(62, 0, 0, 231, true);
                break;
            case 41: //초코몬스터
                MonoSingleton<UIManager>.Inst.OpenUI(63, 0, 0, 232, true);
                break;
            case 42: //초코몬스터
                MonoSingleton<UIManager>.Inst.OpenUI(64, 0, 0, 233, true);
                break;
            case 51: //거미줄
                MonoSingleton<UIManager>.Inst.OpenUI(65, 0, 0, 234, true);
                break;
            case 52: //돌캐릭터
                MonoSingleton<UIManager>.Inst.OpenUI(66, 0, 0, 235, true);
                break;
            case 61: //퍼즐월드
                // UI069 is opened with no position or text arguments.
                MonoSingleton<UIManager>.Inst.OpenUI(69);
                break;
        }
    }
}
