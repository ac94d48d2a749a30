/*
 * Turns a tap on a board cell into a move. After the gating checks, it converts the button's local
 * position into a cell and then either applies the selected Evolution or Lion item or throws
 * there. Every branch first requires IsCanBeThrow on that cell.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

/// <summary>
/// 動物按鈕：盤面上每顆動物的點擊 (投擲第一顆待投動物到此格，或使用選好的道具)，並記錄上下左右相同動物的數量
/// </summary>
public class AnimalBtn : MonoBehaviour
{
    private int mUpCount = 0;
    private int mDownCount = 0;
    private int mLeftCount = 0;
    private int mRightCount = 0;

    /// <summary>
    /// 設定上下左右相同動物的數量
    /// </summary>
    public void SetCount(int up, int down, int left, int right)
    {
        mUpCount = up;
        mDownCount = down;
        mLeftCount = left;
        mRightCount = right;
    }

    /// <summary>
    /// 點擊此格
    /// </summary>
    private void OnClick()
    {
        CubeManager cm = MonoSingleton<CubeManager>.Inst;
        RoundManager rm = MonoSingleton<RoundManager>.Inst;
        // 新手教學的提示框關閉關卡操作時，亮起 (NewHand layer) 的格子仍可點
        if (!AnimalBoard.Inst.IsStageControlEnable && gameObject.layer != MonoSingleton<UIManager>.Inst.NewHandLayer) { return; }
        // Taps are dropped until CubeManager has finished filling and throwing, and also during
        // bonus time or once RoundManager reports IsThrowEnd.
        if (!cm.IsFullEnd || !cm.IsThrowEnd || cm.IsBonusTime || rm.IsThrowEnd) { return; }

        // 由物件位置換算格子 (x: -240 + 60 * 行, y: 180 - 60 * 列)；待投的動物不在盤面上
        Vector3 local = transform.localPosition;
        // Local (-120, 60) gives ((-120 + 240) / 60, (180 - 60) / 60) = cell (2, 2). The result is
        // not rounded.
        Vector2 pos = new Vector2((local.x + 240f) / 60f, (180f - local.y) / 60f);
        // The bounds accept columns and rows 0 to 8 with half a cell of slack; a waiting animal at
        // x = 300 maps to column 9 and is ignored.
        if (pos.x < -0.5f || pos.x > 8.5f || pos.y < -0.5f || pos.y > 8.5f) { return; }

        // A selected item replaces the normal throw and consumes the tap.
        if (cm.IsUseItem && cm.UsingItem == eItemType.Evolution)
        {
            if (!cm.IsCanBeThrow(pos)) { return; }
            cm.ItemEvolution(pos);
            ResetItemBtn();
            return;
        }
        if (cm.IsUseItem && cm.UsingItem == eItemType.Lion)
        {
            if (!cm.IsCanBeThrow(pos)) { return; }
            cm.ItemLion(pos);
            ResetItemBtn();
            return;
        }

        if (!cm.IsCanBeThrow(pos)) { return; }
        // The throw is counted before the monkey animation and the cube change.
        rm.IncThrow();
        cm.MonkeyThrowAnimation();
        cm.ChangeCube(pos);
    }

    private void ResetItemBtn()
    {
        UI001 ui = MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001) as UI001;
        ui.ResetItemBtnStatus();
    }
}
