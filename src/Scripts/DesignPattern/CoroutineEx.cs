using UnityEngine;

/// <summary>
/// CoroutineManager.StartCoroutineEx 的結果：coroutine 可在另一個協程中 yield return 等它結束
/// </summary>
public class CoroutineEx
{
    /// <summary>
    /// Unity 的協程
    /// </summary>
    public Coroutine coroutine;

    public CoroutineEx(Coroutine co)
    {
        coroutine = co;
    }
}
