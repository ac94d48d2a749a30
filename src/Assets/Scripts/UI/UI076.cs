/*
 * Shows up to four prize slots laid out by the UIGrid at G01. On load it caches each slot's icon
 * sprite, count label and root object under G01/S01 to G01/S04. ShowPrize fills these slots from
 * an item array and hides the slots it does not use. UIManager.OpenUI076 opens the panel and then
 * calls ShowPrize.
 */
using UnityEngine;
using WelbeTec.DesignPattern;

public class UI076 : BaseUI {

    private struct sGridItem
    {
        public UISprite Spr;
        public UILabel Lab;
        public GameObject Obj;
    }

    private UIGrid mGrid;

    /// <summary>
    /// The fixed length of 4 matches slots S01 to S04, so any array entries past the fourth are
    /// never displayed.
    /// </summary>
    private sGridItem[] mItemObjAy = new sGridItem[4];

    public UI076() {

    }

    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(GetPath("B01/L01"), 190);
        Singleton<GTextConst>.Inst.LabelText(GetPath("S01/L01"), 38);
        Singleton<GTextConst>.Inst.LabelText(GetPath("L01"), 327);

        ComponentUtil.SetButtonClickEvt(this, "B01", "DoOK");

        this.mGrid = ComponentUtil.GetComponent<UIGrid>(GetPath("G01"));
        for (int i = 0; i < this.mItemObjAy.Length; i++)
        {
            // "{0:00}" pads i+1 to two digits; for example, i = 0 gives "G01/S01/S01".
            this.mItemObjAy[i].Spr = ComponentUtil.GetComponent<UISprite>(GetPath(string.Format("G01/S{0:00}/S01", (i+1))));
            this.mItemObjAy[i].Lab = ComponentUtil.GetComponent<UILabel>(GetPath(string.Format("G01/S{0:00}/L01", (i+1))));
            this.mItemObjAy[i].Obj = GameObject.Find(GetPath(string.Format("G01/S{0:00}", (i+1))));
        }
    }

    public override string ResName
    {
        get
        {
            return "UI076";
        }
    }


    private void DoOK()
    {
        UIManager.Inst.CloseUI(76);
    }

    public void ShowPrize(sItemAy[] itemAy)
    {
        for (int i = 0; i < this.mItemObjAy.Length; i++)
        {
            // A slot is shown only if the array has an entry at that index with ID above 0. A
            // shorter array, or an entry with ID 0, hides the slot.
            if (i < itemAy.Length && itemAy[i].ID > 0)
            {
                mItemObjAy[i].Obj.SetActive(true);
                // The icon's atlas and sprite name are chosen by UIManager.SetItemSprite from the
                // item ID.
                UIManager.Inst.SetItemSprite(mItemObjAy[i].Spr, (ushort)itemAy[i].ID);
                mItemObjAy[i].Lab.text = itemAy[i].Num.ToString();
            }
            else
            {
                mItemObjAy[i].Obj.SetActive(false);
            }
        }
        // The grid is laid out again after slots are shown or hidden so that the visible slots are
        // rearranged.
        mGrid.Reposition();
    }
}
