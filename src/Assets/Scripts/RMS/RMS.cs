using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using WelbeTec.DesignPattern;
using System;

/// <summary>
/// Resources Management System.
/// </summary>
public class RMS : Singleton<RMS>
{
	// clear assets timer
	float mClearTime = 0;

	/// <summary>
	/// Format slots: {0} is the RMS root, {1} the file name and {2} a query value. Time.time is
	/// passed as {2} so each request URL differs and a cached copy is not served.
	/// </summary>
	private static string mLoadSharePath = "{0}{1}.txt?{2}";
	/// <summary>
	/// Same slots as mLoadSharePath, but the path also carries GConst.GAME_VERSION,
	/// RMSGlobal.DATA_PATH and RMSGlobal.DATA_EXT.
	/// </summary>
	private static string mLoadPath = "{0}" + GConst.GAME_VERSION.ToString() + "/" + RMSGlobal.DATA_PATH + "{1}" + RMSGlobal.DATA_EXT + "?{2}";

	// 目標物
	string mLoadingTarget = null;

	// 讀取數量
	Observable<float> mWWWProgress = new Observable<float>();

	// RMSData
	RMSData mRD = new RMSData();
	public RMSData RD
	{
		get
		{
			return mRD;
		}
	}

	// 資源用的WWW Dic
	Dictionary<string, WWW> mWWWList = new Dictionary<string, WWW>();

	// Bundle List
	Dictionary<string, UseAstData> mABList = new Dictionary<string, UseAstData>();

	// Temp Data List
	List<TempData> mTempList = new List<TempData>();

	// 使用的物件列表
	Dictionary<UnityEngine.Object, GetData> mGetList = new Dictionary<UnityEngine.Object, GetData>();

	// 加鎖物件
	Dictionary<string, int> mLockList = new Dictionary<string, int>();

	// 初始化
	protected override void Init()
	{
		if (RMSGlobal.IsUseWWWCache)
		{
			Caching.Authorize(
				RMSGlobal.CACHING_NAME, 
				RMSGlobal.CACHING_DOMAIN, 
				RMSGlobal.CACHING_SIZE, 
				RMSGlobal.CACHING_EXPIRATION, 
				RMSGlobal.CACHING_SIGNATURE);
		}

		mLockList = new Dictionary<string, int>();
	}

	/// <summary>
	/// 匯出VersionInfo
	/// </summary>
	public IEnumerator LoadVersionData(){
		string urlPath = RMSGlobal.GetRMSPath();
		urlPath = string.Format(mLoadSharePath, urlPath, RMSGlobal.VERSIONDATA_PATH, Time.time.ToString());

		WWW www = new WWW(urlPath);
		yield return www;

		if(string.IsNullOrEmpty(www.error))
		{
			mRD.Version = JsonConvert.DeserializeObject<VersionInfo>(www.text);
		}else{
			// On failure a default VersionInfo with no arrays is stored, so mRD.Version is still
			// set once this coroutine ends.
			mRD.Version = new VersionInfo();
		}

		www.Dispose();
		www = null;
	}

	/// <summary>
	/// load all resources
	/// </summary>
	public IEnumerator LoadData(string name, ResBytes rb, bool isShare = false){
		string urlPath = RMSGlobal.GetRMSPath();

		if(isShare){
			urlPath = string.Format(mLoadSharePath, urlPath, name, Time.time.ToString());
		}else{
			urlPath = string.Format(mLoadPath, urlPath, name, Time.time.ToString());
		}

		WWW www = new WWW(urlPath);
		yield return www;

		if(string.IsNullOrEmpty(www.error)) 
		{
			rb.data = www.bytes;
		}else{
			// A null data field is how callers tell that the load failed.
			rb.data = null;
			D.Warn(string.Format("LoadDataError : {0}", name));
		}
		
		www.Dispose();
		www = null;
	}

	/// <summary>
	/// load all resources
	/// </summary>
	public IEnumerator LoadDataEx(string name, ResBytes rb){
		ResObj obj = new ResObj();

		yield return CoroutineManager.StartCoroutineEx(LoadEx(name, obj, null, null)).coroutine;
		
		TextAsset ta = obj.Obj as TextAsset;
		// Null when the load failed or the asset is not a TextAsset.
		rb.data = ta != null ? ta.bytes : null;
	}

	#region Load func

	/// <summary>
	/// 實際載入資源的函示，會回圖查看Res表中是否有讀到，應該讀取合體檔內或是外部
	/// </summary>
	/// <param name="name">Name.</param>
	public void LoadEx(string name, EndEvent endevent)
	{
		CoroutineManager.StartCoroutineEx(LoadEx(name, null, endevent, null));
	}

	/// <summary>
	/// 實際載入資源的函示，會回圖查看Res表中是否有讀到，應該讀取合體檔內或是外部
	/// </summary>
	/// <param name="name">Name.</param>
	public void LoadEx(string name, EndEvent endevent, ErrorEvent errorevent)
	{
		CoroutineManager.StartCoroutineEx(LoadEx(name, null, endevent, errorevent));
	}

	/// <summary>
	/// 實際載入資源的函示，會回圖查看Res表中是否有讀到，應該讀取合體檔內或是外部
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="name">Name.</param>
	public IEnumerator LoadEx(string name, ResObj obj){
		yield return LoadEx(name, obj, null, null);
	}
	
	/// <summary>
	/// 實際載入資源的函示，會回圖查看Res表中是否有讀到，應該讀取合體檔內或是外部
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="name">Name.</param>
	public IEnumerator LoadEx(string name, ResObj obj, EndEvent endevent, ErrorEvent errorevent){
		// if name is empty then ret
		if(name == string.Empty){yield break;}

		// check start
		if(!mRD.IsStartLoad){
			yield return CoroutineManager.StartCoroutineEx(mRD.StartLoad()).coroutine;
		}
		
		// is start is done
		while(!mRD.IsLoadEnd){
			yield return null;
		}
		
		// get path
		string path = string.Empty;
		
		// reobj
		UnityEngine.Object reObj = null;
		
		// setup loadtype
		LoadType loadType = RMSGlobal.GetLoadType();
		
		switch(loadType){
		case LoadType.Res:
			// Waits one frame before loading from Resources.
			yield return 0;
			
			path = FindResPath(name);

			// end case
			if(path == string.Empty){
				if(errorevent != null) errorevent(ERROR.RES_PATH);
				yield break;
			}
			
			D.Log("RMS_Resources {0}", name);
			reObj = Resources.Load(path);
			break;
		case LoadType.Ast:
			// get abname
			path = FindABName(name);
			
			// end case
			if(path == string.Empty){
				if(errorevent != null) errorevent(ERROR.RES_PATH);
				yield break;
			}
			
			// use ab data
			UseAstData ab = FindABData(path);
			
			switch(ab.ABType){
			case ABLoadType.New:			// 沒讀過
				D.Log("RMS_New {0}", name);
				
				// is loading now
				ab.ABType = ABLoadType.Loading;
				
				// add ab to list
				mABList.Add(path, ab);
				
				// ab www
				WWW www = null;
				
				if(RMSGlobal.ChkWebPlayer() && RMSGlobal.IsUseWWWCache){
					www = WWW.LoadFromCacheOrDownload(RMSGlobal.GetUrlPath( path + RMSGlobal.ASSETBUNDLE_EXT ), 1);
				}else{
					www = new WWW(RMSGlobal.GetUrlPath( path + RMSGlobal.ASSETBUNDLE_EXT ));
				}
				
				// add dic list
				mWWWList.Add(path, www);
				
				// wait for load
				yield return www;
				
				// loading ok remove dic list
				mWWWList.Remove(path);
				
				// 讀取失敗
				if(!string.IsNullOrEmpty(www.error)){
					// The entry is reset and dropped so a later call starts a fresh download;
					// errorevent is not called here.
					ab.ABType = ABLoadType.New;
					mABList.Remove(path);
					www.Dispose();
					yield break;
				}
				
				// set asset bundle
				ab.Bundle = www.assetBundle;
				
				// ok
				ab.ABType = ABLoadType.Ok;
				
				// end www 
				www.Dispose();
				www = null;
				
				// load asset
				reObj = ab.Bundle.Load(name);
				
				// 讀取中加入的事件
				SendTempData(path);
				
				// 如果沒被鎖定，又不是網頁模式
				if(!ChkLock(path) && !RMSGlobal.ChkWebPlayer()){
					// 清除 ab
					ab.Clear(false);
					
					// 清空 ab clas
					ab = null;
					
					// 清除 ab 列表
					mABList.Remove(path);
				}
				
				// 增加取得的物件
				AddGetObj(path, reObj);
				
				break;
			case ABLoadType.Loading:		// loading now
				D.Log("RMS_Loading {0}", name);
				
				// 如果有事件
				if(endevent != null){
					// 加入列表中
					mTempList.Add(new TempData(path, name, endevent));
				}else{
					// 等待讀取
					while(ab.ABType == ABLoadType.Loading){yield return null;}
					
					// 讀取失敗
					if(ab.ABType != ABLoadType.Ok){yield break;}
					
					// 非網頁模式已卸除ab：重新讀取
					if(!ab.Bundle){
						yield return CoroutineManager.StartCoroutineEx(LoadEx(name, obj, endevent, errorevent)).coroutine;
						yield break;
					}
					
					// ok and load
					reObj = ab.Bundle.Load(name);
					
					// 增加取得的物件
					AddGetObj(path, reObj);
				}
				break;
			case ABLoadType.Ok:
				D.Log("RMS_OK {0}", name);
				
				// asset load ok
				reObj = ab.Bundle.Load(name);

				// 增加取得的物件
				AddGetObj(path, reObj);
				
				break;
			}
			break;
		}
		
		// 如果沒有讀取到ref object
		if(reObj == null){yield break;}
		
		// 有事件的話呼叫事件
		if(endevent != null){
			endevent(reObj);
		}
		
		// obj != null
		if(obj != null){
			obj.Obj = reObj;
		}
		
		// web player
		if(RMSGlobal.ChkWebPlayer()){
			SendTempData(path);
		}
		
		yield return null;
	}

	/// <summary>
	/// 傳送暫存資料
	/// </summary>
	/// <param name="str">String.</param>
	private void SendTempData(string str){
		// Runs backwards so that removing an entry does not shift the ones still to be visited.
		for(int i=mTempList.Count-1; i>=0; i--){
			// 暫存資料對象
			if(mTempList[i].MainName == str){
				UnityEngine.Object obj = FindABData(str).Bundle.Load(mTempList[i].AstName);
				
				// return event
				mTempList[i].TempEvent(obj);
				
				// 增加取得的物件
				AddGetObj(mTempList[i].MainName, obj);
				
				// remove temp dataadd
				mTempList.Remove(mTempList[i]);
			}
		}
	}

	/// <summary>
	/// 增加取得的物件
	/// </summary>
	/// <returns>The get object.</returns>
	/// <param name="str">String.</param>
	private void AddGetObj(string str, UnityEngine.Object obj){
		// not web player
		if(!RMSGlobal.ChkWebPlayer()){
			return ;
		}

		// check null
		if(obj != null){
			// 增加紀錄列表
			if(mGetList.ContainsKey(obj)){
				mGetList[obj].UseNum++;
			}else{
				mGetList.Add(obj, new GetData(1, str));
			}
		}else{
			D.Err("AddUseObj Error : " + str);
		}
	}
	
	/// <summary>
	/// 檢查ab有沒有被使用
	/// </summary>
	/// <returns><c>true</c>, if AB not use, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	private bool ChkABUse(string str){
		GetData[] temp = new GetData[mGetList.Values.Count];
		mGetList.Values.CopyTo(temp, 0);
		for(int i=0; i<temp.Length; i++){
			if(temp[i].AstName == str){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 取得資源路徑
	/// </summary>
	/// <returns>The res path.</returns>
	/// <param name="name">Name.</param>
	private string FindResPath(string name){
		string path = string.Empty;
		if(mRD.ResDataAy().ContainsKey(name)){
			path = mRD.ResDataAy()[name].ResPath;
		}else{
			D.Warn("GetResPath Error Not Find : " + name);
		}
		return path;
	}

	/// <summary>
	/// 取得ab名稱
	/// </summary>
	/// <returns>The AB name.</returns>
	/// <param name="name">Name.</param>
	private string FindABName(string name){
		string abname = string.Empty;
		if(mRD.ResDataAy().ContainsKey(name)){
			abname = mRD.ResDataAy()[name].AstName;
		}else{
			D.Warn("GetAstName Error Not Find : " + name);
		}
		return abname;
	}
	
	/// <summary>
	/// 取得使用的ab物件
	/// </summary>
	/// <returns>The AB data.</returns>
	/// <param name="str">String.</param>
	private UseAstData FindABData(string str){
		if(str != string.Empty && mABList.ContainsKey(str)){
			// A lookup resets CacheNum to 0, which marks the bundle as in use and removes it from
			// the cache order.
			mABList[str].CacheNum = 0;
			return mABList[str];
		}
		// A missing key gives a fresh instance that is not added to mABList.
		return new UseAstData();
	}
	
	/// <summary>
	/// 檢查資源存不存在
	/// </summary>
	/// <returns><c>true</c>, if resource exsist was checked, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	public bool CheckResourceExist(string name){
		LoadType loadType = RMSGlobal.GetLoadType();
		string reStr = string.Empty;
		switch(loadType){
		case LoadType.Res:
			reStr = FindResPath(name);
			break;
		default:
			reStr = FindABName(name);
			break;
		}
		// FindResPath and FindABName return an empty string when the name is missing from the
		// table.
		return !reStr.Equals(string.Empty);
	}

	#region destroy

	/// <summary>
	/// 卸除物件
	/// </summary>
	/// <param name="obj">Object.</param>
	public void DestroyObj(UnityEngine.Object obj){
		// ref astname
		string str = string.Empty;
		
		// check loadtype
		LoadType loadType = RMSGlobal.GetLoadType();
		
		// check object
		if(loadType != LoadType.Res && mGetList.ContainsKey(obj)){
			// sub use number
			GetData data = mGetList[obj];
			// The object is released only when its last handle is destroyed; the bundle is
			// released only when no other tracked object comes from it.
			if(--data.UseNum <= 0){
				// get astname
				str = mGetList[obj].AstName;
				
				// remove from list
				mGetList.Remove(obj);
				
				if(ChkABUse(str)){
					// check cache use
					if(RMSGlobal.IsUseAstCache && mABList.ContainsKey(str)){
						// 加入暫存
						AddToCache(str);
					}else{
						// cache not use
						// delete ab data
						DelAstData(str);
					}
				}
			}
		}else if(RMSGlobal.GetLoadType() == LoadType.Ast && RMSGlobal.ChkWebPlayer()){
			D.Log("ResourcesMag DestroyObj Not Find : " + obj.name);
		}
		
		// clear obj
		obj = null;
	}

	/// <summary>
	/// real delete ab
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public IEnumerator DelAstDataByName(string name, bool unLoad){
		// wait ab load
		while(mWWWList.Count > 0){yield return null;}

		// has data
		if(mABList.ContainsKey(name)){
			mABList[name].Clear(unLoad);
			mABList[name].Bundle = null;
			mABList.Remove(name);
		}
	}
	
	/// <summary>
	/// 加入暫存
	/// </summary>
	/// <param name="str">String.</param>
	void AddToCache(string str){
		D.Log("AddToCache " + str);
		
		// 使用過的ab則加1計數
		CountCacheNum();
		
		// 加入此快取
		mABList[str].CacheNum = 1;
		
		// 快取完計算剩餘內容
		string[] keyAy = new string[mABList.Keys.Count];
		mABList.Keys.CopyTo(keyAy, 0);
		for(int i=0; i<keyAy.Length; i++){
			if(mABList[keyAy[i]].CacheNum > 0){
				D.Log(keyAy[i] + "  Num " + mABList[keyAy[i]].CacheNum);
			}
		}
		D.Log("End");
		
		ShowDataCount();
	}
	
	/// <summary>
	/// 刪除ab data
	/// </summary>
	void DelAstData(string str){
		// has data
		if(mABList.ContainsKey(str)){
			mABList[str].Clear(true);
			mABList[str] = null;
			mABList.Remove(str);
		}
	}
	
	/// <summary>
	/// 計算暫存數
	/// </summary>
	void CountCacheNum(){
		// 快取ab list
		List<string> tempList = new List<string>();
		
		string[] keyAy = new string[mABList.Keys.Count];
		mABList.Keys.CopyTo(keyAy, 0);
		for(int i=0; i<keyAy.Length; i++){
			// 列出快取過的物件
			if(mABList[keyAy[i]].CacheNum > 0){
				tempList.Add(keyAy[i]);
			}
		}
		
		// 有暫存才作事
		if(tempList.Count > 0){
			if(tempList.Count >= RMSGlobal.MAX_CACHE_NUM){
				// 將快取數量+1
				for(int i=0; i<tempList.Count; i++){
					UseAstData useABData = mABList[tempList[i]];
					
					// 快取加1
					if(++useABData.CacheNum > RMSGlobal.MAX_CACHE_NUM){
						// remove cache
						DelAstData(tempList[i]);
						
						// remove list
						tempList.RemoveAt(i);
						// Steps back so the element moved into slot i by RemoveAt is not skipped.
						i--;
					}
				}
			}
			
			// 排序
			tempList.Sort((a, b) => mABList[a].CacheNum.CompareTo(mABList[b].CacheNum));
			
			// 然後一個一個慢慢加計數
			byte num = 1;
			for(int i=0; i<tempList.Count; i++){
				mABList[tempList[i]].CacheNum = ++num;
			}
		}
	}
	
	#endregion

	#region AddLock
	
	/// <summary>
	/// 檢查是否鎖定
	/// </summary>
	bool ChkLock(string str){
		return mLockList.ContainsKey(str);
	}
	
	/// <summary>
	/// 加入鎖定
	/// </summary>
	/// <param name="str">String.</param>
	public void AddRMSLock(string str){
		if(!ChkLock(str)){
			mLockList.Add(str, 0);
		}
	}
	
	/// <summary>
	/// 刪除鎖定
	/// </summary>
	/// <param name="str">String.</param>
	public void DelRMSLock(string str){
		if(ChkLock(str)){
			// get data
			UseAstData useABData = FindABData(str);
			
			// clear
			useABData.Clear(false);
			useABData = null;
			
			// remove list
			mABList.Remove(str);
			
			// remove lock
			mLockList.Remove(str);
		}
	}
	#endregion

	#endregion

	#region show count

	#region loading

	public Observable<float> WWWProgress {
		get{return mWWWProgress;}
		set{mWWWProgress=value;}
	}

	#endregion

	/// <summary>
	/// 更新數量
	/// </summary>
	/// <param name="observable">Observable.</param>
	/// <param name="progress">Progress.</param>
	void UpdateResCount(Observable<float> observable, float progress){
		// notify reschanged
		observable.Notify(progress);
		
		// a little complete check
		if(progress == 1){
			observable.NotifyComplete();
		}
	}
	
	/// <summary>
	/// 查看讀取狀態
	/// </summary>
	/// <returns><c>true</c>, if load end was checked, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	public bool ChkLoadEnd(string name){
		if(RMSGlobal.GetLoadType() == LoadType.Res){
			return true;
		}
		
		// get path
		string abName = FindABName(name);
		
		// if  ab not contains key
		if(!mABList.ContainsKey(abName)){
			return false;
		}
		
		// loading ok
		return mABList[abName].ABType == ABLoadType.Ok;
	}
	
	/// <summary>
	/// 顯示資料
	/// </summary>
	public void ShowDataCount(){
		D.Log("ABList Num : " + mABList.Count);
		D.Log("GetList Num : " + mGetList.Count);
	}
	
	/// <summary>
	/// 顯示bundle資料
	/// </summary>
	public void ShowAssetsInfo(){
		UnityEngine.Object[] keyAy = new UnityEngine.Object[mGetList.Keys.Count];
		mGetList.Keys.CopyTo(keyAy, 0);
		for(int i=0; i<keyAy.Length; i++){
			D.Log("GetList: " + keyAy[i] + " ,AstName: " + mGetList[keyAy[i]].AstName);
		}
		
		string[] keyAb = new string[mABList.Keys.Count];
		mABList.Keys.CopyTo(keyAb, 0);
		for(int i=0; i<keyAb.Length; i++){
			D.Log("ABList: " + keyAb[i] + " ,Bundle: " + mABList[keyAb[i]].Bundle.name);
		}
		
		ShowDataCount();
	}

	#endregion 

	/// <summary>
	/// just clear
	/// </summary>
	void UnloadTrue(){
		UseAstData[] temp = new UseAstData[mABList.Values.Count];
		mABList.Values.CopyTo(temp, 0);
		for(int i=0; i<temp.Length; i++){
			temp[i].Clear(true);
			temp[i] = null;
		}
		mGetList.Clear();
	}

	#region check unuse

	/// <summary>
	/// 清除沒有使用的資源
	/// </summary>
	public IEnumerator ClearUnUseData(){
		// time clear
		mClearTime = 0;
		
		// 卸除資源
		yield return Resources.UnloadUnusedAssets();
		
		yield return null;
	}
	
	/// <summary>
	/// 清除沒使用的物件
	/// </summary>
	void CheckClearUnUseData(){
		if(mClearTime < RMSGlobal.MAX_CLEAR_TIME){
			mClearTime += Time.deltaTime;
		}else{
			// ClearUnUseData resets mClearTime, so the timer starts counting again from 0.
			CoroutineManager.StartCoroutineEx(ClearUnUseData());
		}
	}

	#endregion

	#region update

	// Update is called once per frame
	void Update(){
		// check wwwprogress
		CalWWWProgress();
		
		// check unuse data
		CheckClearUnUseData();
	}

	/// <summary>
	/// 計算讀取進度
	/// </summary>
	void CalWWWProgress(){
		// Runs only while downloads are pending and a LoadingTarget is set. This also keeps the
		// division below from being by zero.
		if(mWWWList.Count <= 0 || string.IsNullOrEmpty(mLoadingTarget)){
			return ;
		}
		
		// count www
		float count = 0;

		string[] keyAy = new string[mWWWList.Keys.Count];
		mWWWList.Keys.CopyTo(keyAy, 0);
		for(int i=0; i<keyAy.Length; i++){
			WWW www = mWWWList[keyAy[i]];
			if(keyAy[i] != null){
				count += www.progress;
			}
		}
		
		// update count
		UpdateResCount(mWWWProgress, count/mWWWList.Count);
	}
	#endregion
	/// <summary>
	/// 設定讀取目標物
	/// </summary>
	public string LoadingTarget {
		set { mLoadingTarget = value; }
		get { return mLoadingTarget; }
	}
}
