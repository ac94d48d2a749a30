using System;

namespace WelbeTec.DesignPattern
{
    /// <summary>
    /// 可被觀察的值：Notify 通知每個觀察者新值，NotifyComplete 通知結束
    /// </summary>
    public class Observable<T>
    {
        /// <summary>
        /// 收到新值時
        /// </summary>
        public event Action<T> OnNotify;

        /// <summary>
        /// 結束時
        /// </summary>
        public event Action OnComplete;

        /// <summary>
        /// 通知新值
        /// </summary>
        public void Notify(T value)
        {
            if (OnNotify != null)
            {
                OnNotify(value);
            }
        }

        /// <summary>
        /// 通知結束
        /// </summary>
        public void NotifyComplete()
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }
}
