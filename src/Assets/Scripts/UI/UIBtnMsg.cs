using UnityEngine;

/// <summary>
/// Button Msg
/// </summary>
public class UIBtnMsg : UIButtonMessage {
    
	private GameObject mSelf;
	private BoxCollider mBoxCollider;
	private UILabel mText;
	private int mIndex;

	public UIBtnMsg(){}
	/// <summary>
	/// Cached here; GOEnable and Text rely on these fields, so they cannot be used before Awake.
	/// </summary>
	private void Awake()
	{
		mSelf = gameObject;
		mBoxCollider = GetComponent<BoxCollider>();
		mText = gameObject.GetComponentInChildren<UILabel>();
	}

	public bool GOEnable
	{
		get{return mSelf.activeSelf;}
		set{mSelf.SetActive(value);}
	}

	/// <summary>
    /// 按扭是否可點選
    /// </summary>
    /// <value><c>true</c> if active.</value>
	public bool Active{
		get{
			// A button without a BoxCollider reads as not clickable, and setting Active does
			// nothing.
			return mBoxCollider?mBoxCollider.enabled:false;
		}
		set{
			if(mBoxCollider)mBoxCollider.enabled = value;	
		}
	}
    /// <summary>
    /// 按扭的index
    /// </summary>
    /// <value>The index.</value>
	public int Index
	{
		get { return mIndex; }
		set { mIndex = value; }
	}
	
	/// <summary>
	/// 按扭文字
	/// </summary>
	public string Text {
		get{
			// Without a child UILabel, reads give an empty string and writes are ignored.
			if(!mText)return string.Empty;
			return mText.text;
		}
		set{
			if(!mText)return;
			mText.text = value;
		}
	}

	/// <summary>
	/// 設定按扭點選後執行的對象函式
	/// </summary>
	/// <param name="go">按扭所有者的 GameObject，用於找 Script</param>
	/// <param name="func">按扭所有者的 Script 的 Function 字串</param>
	/// <param name="index">按扭的index</param>
	public void SetOnClickFunction(GameObject go, string func, int index = 0)
	{
		// NGUI calls the method named func on go's scripts when clicked. Index is only stored and
		// defaults to 0.
		target = go;
		functionName = func;
		Index = index;
	}
}
