// Stand-in for the native plug-in bridge of Unity (UnitySendMessage and friends), shared by the plug-in stand-ins:
// answers come back on a later frame, and a plug-in wrapper reaches the game's own scripts by their names.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A hidden object in the scene that runs the plug-ins' answers on the next frame, as a native plug-in's
/// message arrives in Unity on a later frame. An exception in an answer is logged and the game goes on.
/// </summary>
internal sealed class PluginHost : MonoBehaviour
{
    private static PluginHost mHost;

    /// <summary>Runs act on the next frame, or after that many seconds of game time.</summary>
    internal static void Later(Action act, float seconds = 0f)
    {
        if (mHost == null)
        {
            GameObject go = new GameObject("PluginHost");
            DontDestroyOnLoad(go);
            mHost = go.AddComponent<PluginHost>();
        }
        mHost.StartCoroutine(RunLater(act, seconds));
    }

    private static IEnumerator RunLater(Action act, float seconds)
    {
        yield return seconds > 0f ? new WaitForSeconds(seconds) : null;
        act();
    }

    /// <summary>
    /// Calls a public method of the game's singleton of the given class (its static Inst), as the game's own
    /// plug-in wrappers do; the stand-ins cannot reference the game's assembly.
    /// </summary>
    internal static object CallGame(string className, string methodName, params object[] args)
    {
        Type type = FindGameType(className);
        if (type == null)
        {
            throw new InvalidOperationException("PluginHost: no class " + className + " in the game");
        }
        PropertyInfo inst = type.GetProperty("Inst", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        object target = inst != null ? inst.GetValue(null) : null;
        MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
        if (target == null || method == null)
        {
            throw new InvalidOperationException("PluginHost: no " + className + ".Inst." + methodName);
        }
        return method.Invoke(target, args);
    }

    private static Type FindGameType(string className)
    {
        Assembly own = typeof(PluginHost).Assembly;
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (a == own || a.IsDynamic)
            {
                continue;
            }
            Type t = a.GetType(className, false);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }
}
