using UnityEngine;

/// <summary>
/// 動物按鈕：記錄動物上下左右相同動物的數量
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
}
