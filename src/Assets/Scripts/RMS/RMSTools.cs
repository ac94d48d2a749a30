using System;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

#region ResObj
/// <summary>
/// Holds one loaded object. DelObj hands it back to RMS for reference counting.
/// </summary>
public class ResObj{
	public ResObj(){}

	/// <summary>
	/// 物件
	/// </summary>
	/// <value>The obj.</value>
	public UnityEngine.Object Obj {
		get; 
		set;
	} 

	/// <summary>
	/// 刪除Unity3D物件
	/// </summary>
	public void DelObj(){
		if(Obj == null){
			return ;
		}

		// destroy
		RMS.Inst.DestroyObj(this.Obj);
		// Clearing Obj makes a second DelObj call do nothing.
		Obj = null;
	}
}
#endregion

#region ResByte
/// <summary>
/// data is null when a load failed.
/// </summary>
public class ResBytes{
	public ResBytes(){}
	
	// property
	public byte[] data {
		get;
		set;
	}
	
	public void Clear(){
		data = null;
	}
}
#endregion

/// <summary>
/// 資料類
/// </summary>
[Serializable]
public class ResData
{
	public ResData(){}
	
	public ResData(string main, string respath, string astname, string cn, long size){
		this.Main = main;
		this.ResPath = respath;
		this.AstName = astname;
		this.CN = cn;
		this.Size = size;
	}

	/// <summary>
	/// 名稱
	/// </summary>
	/// <value>The name.</value>
	public string Main {
		get;
		set;
	}

	/// <summary>
	/// 資源Path
	/// </summary>
	/// <value>The path.</value>
	public string ResPath {
		get;
		set;
	}

	/// <summary>
	/// AB名稱
	/// </summary>
	/// <value>The ab name.</value>
	public string AstName {
		get;
		set;
	}

	/// <summary>
	/// CRC
	/// </summary>
	/// <value>The C rc.</value>
	public string CN {
		get;
		set;
	}

	/// <summary>
	/// 大小
	/// </summary>
	/// <value>The size.</value>
	public long Size {
		get;
		set;
	}
}

[Serializable]
/// <summary>
/// 快取類
/// </summary>
public class UseAstData
{
	public UseAstData(){}
	
	/// <summary>
	/// 快取數量
	/// </summary>
	/// <value>The cache num.</value>
	public byte CacheNum {
		get; set;
	}
	
	/// <summary>
	/// ab 讀取狀態
	/// </summary>
	/// <value>The AB loading.</value>
	public ABLoadType ABType {
		get; set;
	}
	
	/// <summary>
	/// assetbundle
	/// </summary>
	/// <value>The bundle.</value>
	public AssetBundle Bundle {
		get; set;
	}
	
	/// <summary>
	/// 清除
	/// </summary>
	public void Clear(bool unLoad){
		// Calling Clear a second time does nothing, because Bundle is already null.
		if(Bundle == null){
			return ;
		}	

		// With unLoad true, assets already loaded from the bundle are destroyed too; with false
		// they stay.
		Bundle.Unload(unLoad);

		Bundle = null;
	}
}

[Serializable]
public class GetData
{
	public GetData(int num, string name){
		UseNum = num;
		AstName = name;
	}
	
	/// <summary>
	/// 使用數量
	/// </summary>
	/// <value>The use number.</value>
	public int UseNum {
		get; set;
	}
	
	/// <summary>
	/// AB的名稱
	/// </summary>
	/// <value>Name of the ast.</value>
	public string AstName {
		get; set;
	}
}

/// <summary>
/// A request that arrived while its bundle was downloading. MainName is the bundle name and AstName
/// the asset inside it.
/// </summary>
public class TempData
{
	public string MainName;
	public string AstName;
	public EndEvent TempEvent;
	
	public TempData(string mName, string aName, EndEvent eEvent){
		MainName = mName;
		AstName = aName;
		TempEvent = eEvent;
	}
}

/// <summary>
/// 資料總表
/// </summary>
public class RMSDataInfo
{
	public RMSDataInfo(){
		// 資料
		mDataList = new Dictionary<string, ResData>();
	}

	int mGameVersion = 0;
	/// <summary>
	/// 遊戲版本
	/// </summary>
	public int GameVersion {
		get { return mGameVersion; }
		set { mGameVersion = value; }
	}

	int mDataVersion = 0;
	/// <summary>
	/// 資料版本
	/// </summary>
	public int DataVersion {
		get { return mDataVersion; }
		set { mDataVersion = value; }
	}

	int mDataNum = 0;
	/// <summary>
	/// 資料數量
	/// </summary>
	public int DataNum {
		get { return mDataNum; }
		set { mDataNum = value; }
	}

	Dictionary<string, ResData> mDataList;
	/// <summary>
	/// 資料清單
	/// </summary>
	public Dictionary<string, ResData> DataList {
		get { return mDataList; }
		set { mDataList = value; }
	} 

	/// <summary>
	/// 清除物件
	/// </summary>
	public void Clear(){
		mDataList.Clear();
		// After Clear, DataList is null until it is assigned again.
		mDataList = null;
	}
}

public class LoadInfo
{
	string mName;
	WWW mWWW;

	public LoadInfo(){
		mName = string.Empty;
		mWWW = null;
	}

	public void Clear(){
		// clear
		mName = string.Empty;
		if(mWWW != null){
			mWWW.Dispose();
		}
		mWWW = null;
	}

	public void SetInfo(string name, WWW www){
		// set ref
		mName = name;

		// clear
		if(mWWW != null){
			// LoadInfo owns its WWW and disposes the previous one before taking the new one.
			mWWW.Dispose();
		}

		// www load
		mWWW = www;
	}

	public string GetName(){
		return mName;
	}

	public float GetProgress(){
		if(mWWW == null){
			return 0;
		}

		return mWWW.progress;
	}
}
