/*
 * Base for UI panels. Show switches the GameObject on or off, records the visible flag, and hands
 * control to one of two OnShow hooks depending on whether arguments were passed. ReSetTransform
 * resets the panel's local transform, runs OnLoadComplete and then shows it with the given
 * arguments. GetFocus reports whether the UI camera's last hit lies inside this panel's hierarchy.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
    /// <summary>
    /// Changed only by the Show overloads, so it can differ from activeSelf if another caller
    /// toggles the object directly.
    /// </summary>
    private bool mVisible;

    public UIFunction CloseEvt { get; set; }

    /// <summary>
    /// 輸出目前此物件的顯示狀態
    /// </summary>
    public bool Visible { get { return mVisible; } }

    /// <summary>
    /// 目前使用的UI的路徑名稱
    /// </summary>
    public virtual string ResName { get { return string.Empty; } }

    public virtual void OnUpdateInfo() { }

    /// <summary>
    /// 取得UI中子物件的路徑名稱
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public string GetPath(string path)
    {
        // With ResName "Shop" and path "Btn", this gives "Shop/Btn". The base ResName is empty, so
        // the result is "/Btn".
        return string.Format("{0}/{1}", ResName, path);
    }

    /// <summary>
    /// 顯示整個UI的物件
    /// </summary>
    /// <param name="isShow"></param>
    public virtual void Show(bool isShow, params object[] args)
    {
        // A destroyed Unity object compares equal to null, so calls on a destroyed panel return
        // here without touching anything.
        if (gameObject == null)
            return;

        gameObject.SetActive(isShow);
        mVisible = isShow;

        // A call such as Show(true) passes an empty args array and reaches OnShow(bool). Any
        // argument routes to OnShow(object[]) instead, and isShow is then not passed on.
        if (args.Length == 0)
            OnShow(isShow);
        else
            OnShow(args);
    }

    /// <summary>
    /// Always shows and always raises OnShow(true), never the argument overload.
    /// </summary>
    public virtual void Show()
    {
        if (gameObject == null)
            return;

        gameObject.SetActive(true);
        mVisible = true;
        OnShow(true);
    }

    /// <summary>
    /// 檢查滑鼠是否有點擊此UI的物件
    /// </summary>
    /// <returns></returns>
    public bool GetFocus()
    {
        Transform hittransform = UICamera.lastHit.transform;

        if (hittransform == null)
        {
            return false;
        }

        // Transform.IsChildOf is also true when the hit is the panel's own transform.
        if (hittransform.IsChildOf(gameObject.transform))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 屬性相同作用的函式
    /// </summary>
    public bool Focus { get { return GetFocus(); } }

    /// <summary>
    /// 設定轉換
    /// </summary>
    public void ReSetTransform(params object[] args)
    {
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;

        // Subclasses see OnLoadComplete before any OnShow hook.
        OnLoadComplete();
        Show(true, args);
    }

    /// <summary>
    /// 通知子類UI已經開啟了，顯示
    /// </summary>
    /// <param name="isShow"></param>
    protected virtual void OnShow(bool isShow) { }
    
    /// <summary>
    /// 通知子類UI已經開啟了，顯示(多參數)
    /// </summary>
    protected virtual void OnShow(params object[] args) { }

    /// <summary>
    /// 載入資源的函式，一般放在此函式
    /// </summary>
    protected virtual void LoadResources() { }
    protected virtual void OnLoadComplete() { } //載入完成後執行
    protected virtual void OnDestroy() {}
}
