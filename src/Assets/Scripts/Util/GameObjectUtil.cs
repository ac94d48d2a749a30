/*
 * Extension and static helpers for GameObjects. They count running iTween components by name,
 * build hierarchy path names, find descendants by name, and set layers recursively.
 */
using System.Collections;
using UnityEngine;

public static class GameObjectUtil
{
    public static int iTweenCountByName(string name)
    {
        int result = 0;
        // Goes through every entry in iTween's global tween list and counts the components on each
        // entry's target whose _name equals name.
        for (int i = 0; i < iTween.tweens.Count; i++)
        {
            Hashtable hashRef = iTween.tweens[i];
            GameObject target = (GameObject)hashRef["target"];
            // Entries whose target is gone are skipped.
            if (target == null)
                continue;
            iTween[] ios = target.GetComponents<iTween>();
            for (int j = 0; j < ios.Length; j++)
            {
                if (ios[j]._name == name)
                {
                    result++;
                }
            }
        }
        return result;
    }

    public static string GetPathName(this GameObject g)
    {
        if (g.transform.parent == null)
        {
            return g.name;
        }
        // Includes only one parent level; for example, a button under Root/Panel gives
        // "Panel/Button".
        return g.transform.parent.name + "/" + g.name;
    }

    public static string GetFullPathName(this GameObject g)
    {
        if (g.transform.parent == null)
        {
            return g.name;
        }
        // Recurses up to the root, giving for example "Root/Panel/Button".
        return g.transform.parent.gameObject.GetFullPathName() + "/" + g.name;
    }

    public static GameObject FindChildGameObjectByName(this GameObject g, string name)
    {
        // All direct children are checked first. After that, each child's subtree is searched
        // fully in order, so a direct child wins over any deeper match, and the first subtree that
        // matches wins.
        foreach (Transform t in g.transform)//先查找当前级别下
        {
            if (t.gameObject.name == name)
            {
                return t.gameObject;
            }
        }

        foreach (Transform t in g.transform)//需要遍历完当前级别所有，如果没找到，则查找子级别的
        {
            GameObject result = FindChildGameObjectByName(t.gameObject, name);
            if (result != null)
            {
                return result;
            }
        }

        // Returns null when there is no match; SetButtonClickEvt depends on a non-null result.
        return null;
    }

    /// <summary>
    /// 设置Layer
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="layer"></param>
    public static void SetLayerRecursively(GameObject obj, LayerMask layer)
    {
        if (null == obj)
        {
            return;
        }

        // Sets the layer on this object and then on every descendant through recursion.
        obj.layer = layer;
        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    public static GameObject FindBoxInChildGameObjectByName(GameObject parent)
    {
        // GetComponentsInChildren includes the parent itself and returns the first object named
        // exactly "BOX" in hierarchy order.
        Transform[] ts = parent.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            if (t.name == "BOX")
            {
                return t.gameObject;
            }
        }
        return null;
    }


}
