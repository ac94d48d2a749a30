// Stand-in for iTween 2.0 (a tween library, not rebuilt): MoveTo/MoveBy/ScaleTo/ValueTo over engine time with delay and ease, callbacks by SendMessage, the running tweens listed in iTween.tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One running tween: a component on the object it moves, scales, or (ValueTo) reports a value to.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutSine,
        easeInCirc,
        easeOutExpo,
        easeOutBounce,
    }

    /// <summary>
    /// The arguments of every running tween, newest first; "target" is the tweened object.
    /// </summary>
    public static List<Hashtable> tweens = new List<Hashtable>();

    /// <summary>
    /// The tween's "name" argument.
    /// </summary>
    public string _name;

    private Hashtable mArgs;
    private string mType;
    private string mMethod;
    private float mTime;
    private float mDelay;
    private float mRunningTime;
    private EaseType mEase;
    private bool mStarted;
    private bool mDisposed;
    private Vector3[] mPath;
    private Vector3 mFromScale;
    private Vector3 mToScale;
    private float mFromValue;
    private float mToValue;

    /// <summary>
    /// Arguments from name/value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: an odd number of arguments");
            return null;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            table.Add(args[i], args[i + 1]);
        }
        return table;
    }

    /// <summary>
    /// Moves to "position", or to "x"/"y"/"z" (the others kept), or along "path"; world space.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "to");
    }

    /// <summary>
    /// Moves by "x"/"y"/"z" in world space.
    /// </summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "by");
    }

    /// <summary>
    /// Scales (local scale) to "scale".
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "to");
    }

    /// <summary>
    /// Runs a float from "from" to "to", sending it each frame to "onupdate" on "onupdatetarget".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value", "to");
    }

    /// <summary>
    /// Pauses every tween on target (their delay too).
    /// </summary>
    public static void Pause(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = false;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.enabled = true;
        }
    }

    /// <summary>
    /// Stops every tween, without callbacks.
    /// </summary>
    public static void Stop()
    {
        foreach (Hashtable args in tweens.ToArray())
        {
            GameObject target = args["target"] as GameObject;
            if (target != null)
            {
                foreach (iTween tween in target.GetComponents<iTween>())
                {
                    tween.Dispose();
                }
            }
        }
        tweens.Clear();
    }

    /// <summary>
    /// Stops every tween whose "name" is name, without callbacks.
    /// </summary>
    public static void StopByName(string name)
    {
        foreach (Hashtable args in tweens.ToArray())
        {
            GameObject target = args["target"] as GameObject;
            if (target != null)
            {
                foreach (iTween tween in target.GetComponents<iTween>())
                {
                    if (tween._name == name)
                    {
                        tween.Dispose();
                    }
                }
            }
        }
    }

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        // keys in lower case, whole numbers as floats
        Hashtable clean = new Hashtable(args.Count + 3);
        foreach (DictionaryEntry entry in args)
        {
            object value = entry.Value;
            if (value is int || value is double)
            {
                value = Convert.ToSingle(value);
            }
            clean[entry.Key.ToString().ToLowerInvariant()] = value;
        }
        clean["target"] = target;
        clean["type"] = type;
        clean["method"] = method;
        tweens.Insert(0, clean);

        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = clean;
        tween.mType = type;
        tween.mMethod = method;
        tween._name = clean["name"] as string;
        tween.mTime = clean.Contains("time") ? (float)clean["time"] : 1f;
        tween.mDelay = clean.Contains("delay") ? (float)clean["delay"] : 0f;
        tween.mEase = EaseType.easeOutExpo;
        if (clean.Contains("easetype"))
        {
            object ease = clean["easetype"];
            tween.mEase = (ease is EaseType) ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
    }

    private void Update()
    {
        if (mDisposed)
        {
            return;
        }
        if (!mStarted)
        {
            if (mDelay > 0f)
            {
                mDelay -= Time.deltaTime;
                if (mDelay > 0f)
                {
                    return;
                }
            }
            Begin();
        }
        else
        {
            mRunningTime += Time.deltaTime;
        }

        if (mRunningTime >= mTime)
        {
            Complete();
        }
        else
        {
            Apply(Ease(mRunningTime / mTime));
        }
    }

    /// <summary>
    /// Starts after the delay: a newer tween of the same kind replaces a running one on the object; the start values are read now.
    /// </summary>
    private void Begin()
    {
        mStarted = true;
        if (mType != "value")
        {
            foreach (iTween other in GetComponents<iTween>())
            {
                if (other != this && other.mStarted && !other.mDisposed && other.mType == mType)
                {
                    other.Dispose();
                }
            }
        }

        if (mType == "move")
        {
            Vector3 from = transform.position;
            if (mMethod == "by")
            {
                Vector3 amount = new Vector3(Arg("x", 0f), Arg("y", 0f), Arg("z", 0f));
                mPath = new Vector3[] { from, from + amount };
            }
            else if (mArgs.Contains("path"))
            {
                Vector3[] points = (Vector3[])mArgs["path"];
                mPath = new Vector3[points.Length + 1];
                mPath[0] = from;
                Array.Copy(points, 0, mPath, 1, points.Length);
            }
            else
            {
                Vector3 to = mArgs.Contains("position") ? (Vector3)mArgs["position"] : from;
                to = new Vector3(Arg("x", to.x), Arg("y", to.y), Arg("z", to.z));
                mPath = new Vector3[] { from, to };
            }
        }
        else if (mType == "scale")
        {
            mFromScale = transform.localScale;
            Vector3 to = mArgs.Contains("scale") ? (Vector3)mArgs["scale"] : mFromScale;
            mToScale = new Vector3(Arg("x", to.x), Arg("y", to.y), Arg("z", to.z));
        }
        else
        {
            mFromValue = (float)mArgs["from"];
            mToValue = (float)mArgs["to"];
        }
    }

    private float Arg(string key, float otherwise)
    {
        return mArgs.Contains(key) ? (float)mArgs[key] : otherwise;
    }

    /// <summary>
    /// Puts the tween at eased progress t (0 start, 1 end).
    /// </summary>
    private void Apply(float t)
    {
        if (mType == "move")
        {
            transform.position = PointOnPath(t);
        }
        else if (mType == "scale")
        {
            transform.localScale = mFromScale + (mToScale - mFromScale) * t;
        }
        else
        {
            CallBack("onupdate", mFromValue + (mToValue - mFromValue) * t);
        }
    }

    /// <summary>
    /// The point at fraction t of the path's length (straight lines between its points).
    /// </summary>
    private Vector3 PointOnPath(float t)
    {
        if (mPath.Length == 2 || t <= 0f)
        {
            return mPath[0] + (mPath[1] - mPath[0]) * (mPath.Length == 2 ? t : 0f);
        }
        float total = 0f;
        for (int i = 1; i < mPath.Length; i++)
        {
            total += Vector3.Distance(mPath[i - 1], mPath[i]);
        }
        float left = total * t;
        for (int i = 1; i < mPath.Length; i++)
        {
            float length = Vector3.Distance(mPath[i - 1], mPath[i]);
            if (left <= length && length > 0f)
            {
                return mPath[i - 1] + (mPath[i] - mPath[i - 1]) * (left / length);
            }
            left -= length;
        }
        return mPath[mPath.Length - 1];
    }

    private void Complete()
    {
        Apply(1f);
        Dispose();
        CallBack("oncomplete", mArgs["oncompleteparams"]);
    }

    /// <summary>
    /// Sends the method named by key to key + "target" (the tweened object if none).
    /// </summary>
    private void CallBack(string key, object param)
    {
        string method = mArgs[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject target = mArgs.Contains(key + "target") ? mArgs[key + "target"] as GameObject : gameObject;
        if (target != null)
        {
            target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Ends the tween without callbacks: out of tweens, the component destroyed.
    /// </summary>
    private void Dispose()
    {
        if (mDisposed)
        {
            return;
        }
        mDisposed = true;
        tweens.Remove(mArgs);
        Destroy(this);
    }

    private void OnDestroy()
    {
        tweens.Remove(mArgs);
    }

    private float Ease(float t)
    {
        switch (mEase)
        {
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2.0);
            case EaseType.easeInCirc:
                return 1f - (float)Math.Sqrt(1.0 - t * t);
            case EaseType.easeOutExpo:
                return 1f - (float)Math.Pow(2.0, -10.0 * t);
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f)
                {
                    return 7.5625f * t * t;
                }
                if (t < 2f / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}
