/*
 * Runs any IEnumerator on one hidden, scene-surviving host component and wraps the returned
 * Coroutine for callers to yield on.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 協程管理：在一個跨畫面保留的隱藏物件上執行協程，讓不是 MonoBehaviour 的類別也能啟動協程
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager mHost;

    /// <summary>
    /// 執行協程 (第一次使用時建立執行用的物件)
    /// </summary>
    public static CoroutineEx StartCoroutineEx(IEnumerator routine)
    {
        // A host destroyed by Unity also compares equal to null here, so a new host is then
        // created.
        if (mHost == null)
        {
            GameObject go = new GameObject("CoroutineManager");
            DontDestroyOnLoad(go);
            mHost = go.AddComponent<CoroutineManager>();
        }
        return new CoroutineEx(mHost.StartCoroutine(routine));
    }
}
