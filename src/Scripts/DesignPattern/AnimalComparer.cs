/*
 * Sorts animal cubes by ascending CubeNo; equal numbers compare as equal.
 */
using System.Collections.Generic;

/// <summary>
/// 動物排序：依盤面位置 (由上而下、由左而右，即格子編號)，形狀比對從左上的格子開始
/// </summary>
public class AnimalComparer : IComparer<AnimalCube>
{
    public int Compare(AnimalCube x, AnimalCube y)
    {
        return x.CubeNo.CompareTo(y.CubeNo);
    }
}
