// Stand-in for UnityEngine (a whole engine, not rebuilt): MonoBehaviour — the lifecycle messages, coroutines
// and Invoke, driven by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwakeCalled;
        internal bool mEnableCalled;
        internal bool mStartCalled;

        internal override void ResetForCopy(GameObject owner)
        {
            base.ResetForCopy(owner);
            mAwakeCalled = false;
            mEnableCalled = false;
            mStartCalled = false;
        }

        /// Called when the object is (or becomes) active in the hierarchy: Awake once, then OnEnable if enabled.
        internal void ActivateInternal()
        {
            if (mDestroyed) return;
            if (!mAwakeCalled)
            {
                mAwakeCalled = true;
                Messages.Call(this, "Awake");
            }
            if (enabled && !mEnableCalled && !mDestroyed && mGameObject.activeInHierarchy)
            {
                mEnableCalled = true;
                Messages.Call(this, "OnEnable");
            }
        }

        /// Called when the object stops being active in the hierarchy: OnDisable, coroutines stop.
        internal void DeactivateInternal()
        {
            if (mEnableCalled)
            {
                mEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
            StopAllCoroutines();
        }

        internal override void OnEnabledChanged()
        {
            if (mDestroyed || mGameObject == null || !mGameObject.mInScene || !mGameObject.activeInHierarchy) return;
            if (enabled) ActivateInternal();
            else if (mEnableCalled)
            {
                mEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (mDestroyed || mGameObject == null || !mGameObject.mInScene || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.AddCoroutine(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.CoroutinesOf(this)) c.Stop();
        }

        // ---- Invoke (scaled time) ----

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(new InvokeEntry(this, methodName, Time.time + time, -1f));
        }

        /// <summary>
        /// The repeat rate is not checked here, so zero or a negative rate is accepted; Unity
        /// throws for a rate that is not above zero.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(new InvokeEntry(this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return EngineLoop.IsInvoking(this, methodName);
        }
    }

    internal sealed class InvokeEntry
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly string mMethod;
        internal float mDue;
        internal readonly float mRepeat;
        internal bool mCancelled;

        internal InvokeEntry(MonoBehaviour owner, string method, float due, float repeat)
        {
            mOwner = owner;
            mMethod = method;
            mDue = due;
            mRepeat = repeat;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    /// A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        object mWait;
        int mYieldFrame;
        float mResumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal void Stop()
        {
            mDone = true;
            mStack.Clear();
        }

        internal bool IsReady()
        {
            if (mDone) return false;
            if (mWait == null) return Time.frameCount > mYieldFrame;
            if (mWait is WaitForSeconds) return Time.frameCount > mYieldFrame && Time.time >= mResumeTime;
            Coroutine c = mWait as Coroutine;
            if (c != null) return c.mDone;
            WWW www = mWait as WWW;
            if (www != null) return www.isDone;
            AsyncOperation op = mWait as AsyncOperation;
            if (op != null) return op.isDone && Time.frameCount > mYieldFrame;
            return Time.frameCount > mYieldFrame;
        }

        /// Runs the routine until it yields something to wait for, or ends.
        internal void Step()
        {
            while (!mDone && mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (mDone) return;
                if (!more)
                {
                    mStack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    mStack.Push(nested);
                    continue;
                }
                mWait = y;
                mYieldFrame = Time.frameCount;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) mResumeTime = Time.time + ws.mSeconds;
                return;
            }
            mDone = true;
        }
    }
}
