using System;
using UnityEngine;

public class VersionInfo{
	public VersionInfo(){}
	
	private int [] mAndroid;
	/// <summary>
	/// Gets or sets the android.
	/// </summary>
	/// <value>The android.</value>
	public int [] Android {
		get { return mAndroid; }
		set { mAndroid = value; }
	}
	
	private int [] mIOS;
	/// <summary>
	/// Gets or sets the I OS.
	/// </summary>
	/// <value>The I OS.</value>
	public int [] IOS {
		get { return mIOS; }
		set { mIOS = value; }
	}

	#region 比對函式
	/// <summary>
	/// 檢查版號
	/// </summary>
	/// <returns><c>true</c>, if version were checked, <c>false</c> otherwise.</returns>
	/// <param name="version">Version.</param>
	public bool CheckVersion(int version){
		bool returnBool = false;
		int compareVersion = 0;
		
		// The iOS array is used on iPhone and the Android array on every other platform.
		int[] ver = Application.platform == RuntimePlatform.IPhonePlayer ? mIOS : mAndroid;
		// Element 0 is ignored, so the array needs at least three entries. For example, [1, 2, 5]
		// gives 205.
		compareVersion = ver[1] * 100 + ver[2];
		
		if (version == compareVersion){
			returnBool = true;
		}
		return returnBool;
	}
	
	/// <summary>
	/// 取得版本數量
	/// </summary>
	/// <returns>The version amount.</returns>
	public int GetVersionNum()
	{
		int returnNum = 1;
	
		// The initial value 1 is always overwritten by the array length.
		returnNum = (Application.platform == RuntimePlatform.IPhonePlayer ? mIOS : mAndroid).Length;
		return returnNum;
	}

	#endregion
}
