/*
 * Lazily creates one shared T with its parameterless constructor on the first Inst access, and
 * calls Init once, only when T derives from Singleton<T>.
 */
namespace WelbeTec.DesignPattern
{
    /// <summary>
    /// 單例：第一次取用 Inst 時建立實體，若實體是 Singleton 則呼叫一次 Init()
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T mInst;

        /// <summary>
        /// 唯一實體
        /// </summary>
        public static T Inst
        {
            get
            {
                if (mInst == null)
                {
                    mInst = new T();
                    // For types unrelated to Singleton<T> the cast gives null, so they get no Init
                    // call.
                    Singleton<T> s = mInst as Singleton<T>;
                    if (s != null)
                    {
                        s.Init();
                    }
                }
                return mInst;
            }
        }

        /// <summary>
        /// 建立實體後呼叫一次
        /// </summary>
        protected virtual void Init()
        {
        }
    }
}
