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
/// Places its children in rows (or columns) of cells.
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public BetterList<Transform>.CompareFunc onCustomSort;

    public static int SortByName(Transform a, Transform b)
    {
        return string.CompareOrdinal(a.name, b.name);
    }

    public static int SortHorizontal(Transform a, Transform b)
    {
        return a.localPosition.x.CompareTo(b.localPosition.x);
    }

    public static int SortVertical(Transform a, Transform b)
    {
        return b.localPosition.y.CompareTo(a.localPosition.y);
    }

    private void Start()
    {
        Reposition();
    }

    /// <summary>
    /// Lays the (active) children out: cellWidth apart along a line, cellHeight between lines, maxPerLine to a line (0: one line).
    /// </summary>
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }

        BetterList<Transform>.CompareFunc compare = null;
        switch (sorting)
        {
            case Sorting.Alphabetic: compare = SortByName; break;
            case Sorting.Horizontal: compare = SortHorizontal; break;
            case Sorting.Vertical: compare = SortVertical; break;
            case Sorting.Custom: compare = onCustomSort; break;
        }
        if (compare != null)
        {
            list = list.OrderBy(t => t, Comparer<Transform>.Create((a, b) => compare(a, b))).ToList();
        }

        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
