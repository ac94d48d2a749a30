using UnityEngine;

/// <summary>
/// 元件單例：場景中已有的實體，或第一次取用 Inst 時建立一個以 T 命名的物件並加上 T；
/// 物件跨畫面保留，實體建立後呼叫一次 Init()，被刪除時呼叫 OnDestroyInst()
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInst;

    private bool mIsInit = false;

    /// <summary>
    /// 建立元件時登記為唯一實體 (子類別可能有自己的 Awake，所以不靠 Awake)
    /// </summary>
    protected MonoSingleton()
    {
        if (mInst == null)
        {
            mInst = this as T;
        }
    }

    /// <summary>
    /// 唯一實體
    /// </summary>
    public static T Inst
    {
        get
        {
            if (mInst == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                mInst = go.AddComponent<T>();
            }
            if (!mInst.mIsInit)
            {
                mInst.mIsInit = true;
                mInst.Init();
            }
            return mInst;
        }
    }

    /// <summary>
    /// 實體建立後呼叫一次
    /// </summary>
    protected virtual void Init()
    {
    }

    /// <summary>
    /// 實體被刪除時呼叫
    /// </summary>
    protected virtual void OnDestroyInst()
    {
    }

    /// <summary>
    /// 物件被刪除時 (Unity 呼叫)
    /// </summary>
    protected void OnDestroy()
    {
        if (mInst == this)
        {
            OnDestroyInst();
            mInst = null;
        }
    }
}
