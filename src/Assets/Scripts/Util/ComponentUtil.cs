/*
 * Static helpers that find scene objects by name or path and then get, add or raycast for
 * components. SetButtonClickEvt binds NGUI button clicks to a method by name. If a lookup fails,
 * it is passed to D.Log and null is returned.
 */
using UnityEngine;


/// <summary>
/// 用来在GameObject上获取相应组件
/// </summary>
public class ComponentUtil
{
    public static T GetComponent<T>(string gameObjectName) where T : Component
    {
        GameObject go = GameObject.Find(gameObjectName);
        if (go == null)
        {
            D.Log("Can not find " + gameObjectName);
            return null;
        }

        // The object's own component is tried first, and only then its children.
        T component = go.GetComponent<T>();
        if (component != null)
            return component;

        component = go.GetComponentInChildren<T>();
        if (component == null)
        {
            D.Log("can not get component " + typeof(T).Name);
        }
        return component;
    }

    public static T AddComponent<T>(string gameObjectName) where T : Component
    {
        GameObject go = GameObject.Find(gameObjectName);
        if (go == null)
        {
            D.Log("Can not find " + gameObjectName);
            return null;
        }
        return go.AddComponent<T>();
    }

    /// <param name="mousePosition">Mouse position.</param>
    /// <param name="distance">射线检测的距离</param>
    public static T GetComponentByTouchedPos<T>(Vector3 mousePosition, float distance) where T : Component
    {
        // Casts from Camera.main and returns the component on the hit collider's object only, or
        // null if nothing is hit within distance.
        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, distance))
        {
            return hit.collider.gameObject.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// 为UI button设置点击事件
    /// </summary>
    /// <param name="ui">Ui.</param>
    /// <param name="btnName">Button name.</param>
    /// <param name="methodName">Method name.</param>
    public static GameObject SetButtonClickEvt(BaseUI ui, string btnName, string methodName)
    {
        // The child must exist and carry a UIButton; the search returns null when it is not found,
        // and that null is used directly.
        GameObject go = ui.gameObject.FindChildGameObjectByName(btnName);
        UIButton btnComponent = go.GetComponent<UIButton>();
        EventDelegate ed = new EventDelegate();
        ed.target = ui;
        // The handler is resolved by this name on ui, so the string must match one of the panel's
        // methods.
        ed.methodName = methodName;
        btnComponent.onClick.Add(ed);
        return go;
    }
}
