using System.Collections.Generic;

/// <summary>
/// 動物排序：依物件編號
/// </summary>
public class AnimalComparer : IComparer<AnimalCube>
{
    public int Compare(AnimalCube x, AnimalCube y)
    {
        return x.GetObjIndex().CompareTo(y.GetObjIndex());
    }
}
