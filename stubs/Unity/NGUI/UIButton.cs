// Stand-in for NGUI 3.5 (a UI library, not rebuilt): the click receivers (EventDelegate, UIButton, UIButtonMessage, UIEventListener, UIToggle). Each answers the OnClick that UICamera.Tap sends.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A method named on a script, called without arguments.
/// </summary>
public class EventDelegate
{
    private MonoBehaviour mTarget;
    private string mMethodName;

    public MonoBehaviour target
    {
        get { return mTarget; }
        set { mTarget = value; }
    }

    public string methodName
    {
        get { return mMethodName; }
        set { mMethodName = value; }
    }

    /// <summary>
    /// Calls the method on its target; false if there is no such method or the target is gone.
    /// </summary>
    public bool Execute()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(mTarget, null);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // NGUI also drops a oneShot delegate once it has run; this stub has no oneShot.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}

/// <summary>
/// A button: on a click, when enabled, calls its onClick list. Disabled, it shows its disabled sprite.
/// </summary>
public class UIButton : UIWidgetContainer
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string disabledSprite;
    private string mNormalSprite;

    /// <summary>
    /// The sprite shown while enabled (at first, the sprite the button's UISprite shows).
    /// </summary>
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sprite = GetComponent<UISprite>();
                mNormalSprite = (sprite != null) ? sprite.spriteName : string.Empty;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (isEnabled)
            {
                SetSprite(value);
            }
        }
    }

    /// <summary>
    /// Enabled when the script is enabled and its collider is on; setting it turns the collider on or off.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            if (col != null && col.enabled)
            {
                return true;
            }
            Collider2D col2D = GetComponent<Collider2D>();
            return col2D != null && col2D.enabled;
        }
        set
        {
            if (isEnabled == value)
            {
                return;
            }
            string normal = normalSprite;
            Collider col = GetComponent<Collider>();
            Collider2D col2D = GetComponent<Collider2D>();
            if (col != null)
            {
                col.enabled = value;
            }
            else if (col2D != null)
            {
                col2D.enabled = value;
            }
            else
            {
                enabled = value;
            }
            SetSprite(value ? normal : disabledSprite);
        }
    }

    private void SetSprite(string name)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(name))
        {
            sprite.spriteName = name;
        }
    }

    private void OnClick()
    {
        if (isEnabled)
        {
            // NGUI sets UIButton.current while onClick runs; this stub does not.
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// On a click, sends functionName to target (its own object if none) with the clicked object.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// This stub answers clicks only; NGUI's trigger choice and includeChildren are absent.
    /// </summary>
    private void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>
/// Delegates for the events of one object; Get adds it if missing.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// This stub has only onClick; NGUI's listener also has press, hover, drag and other delegates.
    /// </summary>
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

/// <summary>
/// A check box; in a group (group != 0) at most one enabled toggle is on, and a click does not turn the one that is on off.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    private static List<UIToggle> mList = new List<UIToggle>();

    public int group = 0;
    private bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            // Unlike NGUI, this stub has no optionCanBeNone and raises no onChange.
            if (group == 0 || value)
            {
                Set(value);
            }
        }
    }

    private void Set(bool state)
    {
        if (state && group != 0)
        {
            foreach (UIToggle other in mList.ToArray())
            {
                if (other != this && other.group == group)
                {
                    other.Set(false);
                }
            }
        }
        mIsActive = state;
    }

    private void OnEnable()
    {
        mList.Add(this);
    }

    private void OnDisable()
    {
        mList.Remove(this);
    }

    private void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}
