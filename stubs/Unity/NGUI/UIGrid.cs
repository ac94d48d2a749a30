// Stand-in for NGUI 3.5 (a UI library, not rebuilt): UIGrid lays its children out in cells, in sort order; BetterList only for its compare delegate.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// NGUI's list type; the game uses only its compare delegate.
/// </summary>
public class BetterList<T>
{
    public delegate int CompareFunc(T left, T right);
}

/// <summary>
/// Base of the NGUI scripts that hold widgets.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// Places its children in a row of cells.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Sorting
    {
        None,
        Custom,
    }

    public Sorting sorting = Sorting.None;
    public BetterList<Transform>.CompareFunc onCustomSort;

    public static int SortByName(Transform a, Transform b)
    {
        return string.CompareOrdinal(a.name, b.name);
    }

    private void Start()
    {
        Reposition();
    }

    /// <summary>
    /// Lays the active children out 200 apart along one line.
    /// </summary>
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }

        BetterList<Transform>.CompareFunc compare = sorting == Sorting.Custom ? onCustomSort : null;
        if (compare != null)
        {
            list = list.OrderBy(t => t, Comparer<Transform>.Create((a, b) => compare(a, b))).ToList();
        }

        int x = 0;
        foreach (Transform t in list)
        {
            t.localPosition = new Vector3(200f * x++, 0f, t.localPosition.z);
        }
    }
}
