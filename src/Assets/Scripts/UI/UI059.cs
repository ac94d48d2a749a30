/*
 * Places a text panel whose child S01 moves NewHandManager to its next step when clicked. OnShow
 * takes x, y and a text number, and L02 gets the fixed entry 141 on load.
 */
using System;
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 튜토리얼 텍스트
/// </summary>
public class UI059 : BaseUI
{
    private UILabel mTextLabel;

    private void DoUIClick(GameObject go)
    {
        MonoSingleton<NewHandManager>.Inst.NextStep();
    }

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText("UI059/L02", 141);
        mTextLabel = ComponentUtil.GetComponent<UILabel>("UI059/L01");

        GameObject go = GameObjectUtil.FindChildGameObjectByName(gameObject, "S01");
        // Assignment replaces any earlier onClick handler on S01 instead of adding another one.
        UIEventListener.Get(go).onClick = DoUIClick;
    }

    protected override void OnShow(params object[] args)
    {
        float x = Convert.ToSingle(args[0]);
        float y = Convert.ToSingle(args[1]);
        uint textNo = Convert.ToUInt32(args[2]);

        // Here z becomes 0, so the panel lies at (x, y) on its parent's plane.
        gameObject.transform.localPosition = new Vector3(x, y);

        SetText(textNo);
    }

    public override string ResName
    {
        get { return "UI059"; }
    }

    /// <summary>
    /// 텍스트 세팅 한다.
    /// </summary>
    /// <param name="textNo"></param>
    public void SetText(uint textNo)
    {
        if (mTextLabel)
        {
            mTextLabel.text = Singleton<GTextConst>.Inst[textNo];
        }
    }
}
