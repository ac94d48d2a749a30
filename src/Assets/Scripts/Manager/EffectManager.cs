/*
 * Pools and plays particle effects loaded from the Resources "Effect" folder, and moves pooled
 * objects along a path with iTween. One-shot particles live in mUsingList, and mIndexDic maps each
 * file name to its positions there. SetEffect reuses an inactive instance of the same name or
 * instantiates a new one. Update deactivates a non-looping particle once it stops playing, runs
 * its callback and so frees it for reuse. Looping particles are never pooled and stay in mLoopList
 * until DelAllLoopEffect; tweened objects live in mITweenList, and each finished move queues its
 * index as idle for the next SetScoreEffect or SetITweenEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeTec.DesignPattern;

public delegate void OnEffectStopEvt(object args);

public class EffectManager : MonoSingleton<EffectManager> 
{
	/// <summary>
	/// One pooled particle and the callback to run when it finishes; because it is a value type,
	/// changing a list entry means copying it out, editing the copy and storing it back, as
	/// SetEffect does.
	/// </summary>
	public struct sUsingData
	{
		public ParticleSystem Particle;
		public OnEffectStopEvt _Event;
	}
	
	/// <summary>
	/// Loaded effect assets by name, filled all at once by LoadAllEffect or one at a time by
	/// GetEffect.
	/// </summary>
	private Dictionary<string, UnityEngine.Object> mEffectList = new Dictionary<string, UnityEngine.Object>();

	public List<sUsingData> mUsingList = new List<sUsingData>();
	/// <summary>
	/// File name to indices in mUsingList; the indices stay valid because entries are only
	/// appended, and CleanUsingEffect clears both collections together.
	/// </summary>
	private Dictionary<string, List<int>> mIndexDic = new Dictionary<string, List<int>>();

	private List<ParticleSystem> mLoopList = new List<ParticleSystem>();

	private List<GameObject> mITweenList = new List<GameObject>();
	/// <summary>
	/// Per object name, indices in mITweenList whose move has finished and whose object is
	/// inactive, oldest first.
	/// </summary>
	private Dictionary<string, List<int>> mIdleITweenEffectIndex = new Dictionary<string, List<int>>();

	private void Update()
	{
		// Looping and already inactive particles are skipped; a one-shot that has stopped is
		// deactivated, which lets FindUsingEffect(name, false) hand it out again.
		int _Count = mUsingList.Count;
		if(_Count == 0) return;
		for(int i = 0; i < _Count; i++)
		{
			if(mUsingList[i].Particle.gameObject.activeSelf==false) continue;
			if(mUsingList[i].Particle.loop) continue;
			if(!mUsingList[i].Particle.isPlaying)
			{
				mUsingList[i].Particle.gameObject.SetActive(false);
				// The callback receives the effect's parent GameObject, the father given to
				// SetEffect, not the particle object.
				if(mUsingList[i]._Event != null) mUsingList[i]._Event(mUsingList[i].Particle.gameObject.transform.parent.gameObject);
			}
		}
	}

	protected override void OnDestroyInst()
	{
		mIndexDic.Clear();
		mUsingList.Clear();
		mEffectList.Clear();
		mLoopList.Clear();
	}

	/// <summary>
	/// Call it at most once and before GetEffect has cached any of the same names, since
	/// Dictionary.Add throws on a duplicate key.
	/// </summary>
	public void LoadAllEffect()
	{
		UnityEngine.Object[] _UnityObj = Resources.LoadAll("Effect");
		for(int i = 0; i < _UnityObj.Length; i++)
		{
			mEffectList.Add(_UnityObj[i].name, _UnityObj[i]);
		}
	}

	/// <summary>
	/// Loads "Effect/&lt;fileName&gt;" on the first request and caches whatever Resources.Load
	/// returned, a null result included, so later calls skip loading.
	/// </summary>
	public UnityEngine.Object GetEffect(string fileName)
	{
		if(!mEffectList.ContainsKey(fileName))
		{
			UnityEngine.Object _UnityObj = Resources.Load(string.Format("Effect/{0}", fileName));
			mEffectList.Add(fileName, _UnityObj);
		}
		return mEffectList[fileName];
	}

	/// <summary>
	/// Does nothing without a father; otherwise takes an idle instance of this name or creates and
	/// indexes a new one, then places, shows and plays it.
	/// </summary>
	public void SetEffect(string fileName, GameObject father, Vector3 position, OnEffectStopEvt evt = null)
	{
		if(father == null) return;

		int _UsingIndex = FindUsingEffect(fileName, false);
		if(_UsingIndex == -1)
		{
			int _Index = AddUsingEffect(fileName, father, position);
			AddIndexDic(fileName, _Index);

			_UsingIndex = _Index;
		}
		else
		{
			// A reused instance may still sit under the father of an earlier call, so it is
			// re-parented and its scale reset before it is positioned.
			mUsingList[_UsingIndex].Particle.gameObject.transform.parent = father.transform;
			mUsingList[_UsingIndex].Particle.gameObject.transform.localScale = Vector3.one;
			mUsingList[_UsingIndex].Particle.gameObject.transform.localPosition = position;
		}

		mUsingList[_UsingIndex].Particle.gameObject.SetActive(true);
		// Activation alone starts a system set to play on awake; any other needs an explicit Play.
		if(!mUsingList[_UsingIndex].Particle.playOnAwake) mUsingList[_UsingIndex].Particle.Play();

		// The callback is replaced on every call, so passing null clears one left from an earlier
		// use.
		sUsingData _Data = mUsingList[_UsingIndex];
		_Data._Event = evt;
		mUsingList[_UsingIndex] = _Data;
	}

	/// <summary>
	/// Destroys every pooled one-shot, active or not, and clears the index map together with the
	/// list so no index outlives its entry.
	/// </summary>
	public void CleanUsingEffect()
	{
		for(int i = 0; i < mUsingList.Count; i++)
		{
			UnityEngine.Object.Destroy(mUsingList[i].Particle.gameObject);
		}
		mUsingList.Clear();
		mIndexDic.Clear();
	}

	/// <summary>
	/// Creates a fresh instance on each call with no reuse; it runs until DelAllLoopEffect destroys
	/// it.
	/// </summary>
	public void SetLoopEffect(string fileName, GameObject father, Vector3 position)
	{
		if(father == null) return;

		ParticleSystem _Particle;
		GameObject _Obj = (GameObject)GameObject.Instantiate(GetEffect(fileName));
		_Obj.name = fileName;
		_Obj.transform.parent = father.transform;
		_Obj.transform.localScale = Vector3.one;
		_Obj.transform.localPosition = position;
		_Particle = _Obj.GetComponent<ParticleSystem>();
		mLoopList.Add(_Particle);
		if(_Particle.playOnAwake) _Particle.gameObject.SetActive(true);
		else _Particle.Play();
	}
	
	public void DelAllLoopEffect()
	{
		// Walks backward so each RemoveAt leaves the entries not yet visited in place.
		for(int i = mLoopList.Count - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(mLoopList[i].gameObject);
			mLoopList.RemoveAt(i);
		}
	}

	/// <summary>
	/// Shows the score in the object's UILabel and moves it in a straight line from start to end
	/// over one second.
	/// </summary>
	public void SetScoreEffect(string fileName, GameObject father, uint score, Vector3 start, Vector3 end)
	{
		if(father == null) return;

		int index = FindUsingITweenEffect(fileName);
		GameObject _Obj = null;
		if(index == -1)
		{
			_Obj = (GameObject)GameObject.Instantiate(GetEffect(fileName));
			_Obj.name = fileName;
			_Obj.transform.parent = father.transform;
			_Obj.transform.localScale = Vector3.one;

			// The new object's index is the count before Add; iTween hands this index back to
			// ITweenEffectMoveComplete.
			index = mITweenList.Count;
			mITweenList.Add(_Obj);
		}
		else
		{
			_Obj = mITweenList[index];
		}
		_Obj.GetComponent<UILabel>().text = score.ToString();
		_Obj.transform.localPosition = start;
		_Obj.SetActive(true);
		float _Time = 1f;
		// When the move ends, iTween calls the method named by "oncomplete" on this GameObject and
		// passes the index, so that string must match the method name.
		iTween.MoveTo(_Obj, iTween.Hash("position", end, "easeType", iTween.EaseType.linear, "oncomplete", "ITweenEffectMoveComplete", "oncompletetarget", this.gameObject, "oncompleteparams", index, "time", _Time));
	}

	public void SetITweenEffect(string fileName, GameObject father, Vector3 start, Vector3 end)
	{
		if(father == null) return;

		int _Index = FindUsingITweenEffect(fileName);
		GameObject _Obj = null;
		if(_Index == -1)
		{
			_Obj = (GameObject)GameObject.Instantiate(GetEffect(fileName));
			_Obj.name = fileName;
			_Obj.transform.parent = father.transform;
			_Obj.transform.localScale = Vector3.one;

			_Index = mITweenList.Count;
			mITweenList.Add(_Obj);
		}
		else
		{
			_Obj = mITweenList[_Index];
		}
		_Obj.transform.localPosition = start;
		_Obj.SetActive(true);
		// A new duration between 0.7 and 1.0 seconds is drawn on every call.
		float _Time = UnityEngine.Random.Range(0.7f, 1.0f);
		iTween.MoveTo(_Obj, iTween.Hash("position", end, "easeType", iTween.EaseType.linear, "oncomplete", "ITweenEffectMoveComplete", "oncompletetarget", this.gameObject, "oncompleteparams", _Index, "time", _Time));
	}

	/// <summary>
	/// Destroys every tweened object and clears the idle map too, so no idle index points past the
	/// emptied list.
	/// </summary>
	public void CleanITweenEffect()
	{
		for(int i = 0; i < mITweenList.Count; i++)
		{
			UnityEngine.Object.Destroy(mITweenList[i]);
		}
		mITweenList.Clear();
		mIdleITweenEffectIndex.Clear();
	}

	private void ITweenEffectMoveComplete(object args)
	{
		// iTween passes the parameter as object, hence Convert.ToInt32; the name lookup works
		// because each object was named after its file name when created.
		int index = System.Convert.ToInt32(args);
		mITweenList[index].SetActive(false);
		string _Name = mITweenList[index].name;
		if(!mIdleITweenEffectIndex.ContainsKey(_Name))
		{
			mIdleITweenEffectIndex.Add(_Name, new List<int>());
		}
		mIdleITweenEffectIndex[_Name].Add(index);
	}

	/// <summary>
	/// Moves the first active instance of this name in index order; with none active, nothing
	/// happens.
	/// </summary>
	public void SetEffectPosition(string fileName, Vector3 position)
	{
		int _Index = FindUsingEffect(fileName, true);
		if(_Index != -1)
		{
			mUsingList[_Index].Particle.gameObject.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Returns the first index of this name whose active state equals isActive: false finds an idle
	/// one for reuse, true a playing one; -1 when there is none.
	/// </summary>
	private int FindUsingEffect(string fileName, bool isActive)
	{
		if(!mIndexDic.ContainsKey(fileName)) return -1;
		
		for(int i = 0; i < mIndexDic[fileName].Count; i++)
		{
			int _Index = mIndexDic[fileName][i];
			if(isActive == mUsingList[_Index].Particle.gameObject.activeSelf)
			{
				return _Index;
			}
		}
		return -1;
	}

	private int FindUsingITweenEffect(string fileName)
	{
		if(!mIdleITweenEffectIndex.ContainsKey(fileName)) return -1;
		if(mIdleITweenEffectIndex[fileName].Count == 0) return -1;
		// Takes the oldest idle index off the queue, so the caller owns that object until its move
		// completes again.
		int _Index = mIdleITweenEffectIndex[fileName][0];
		mIdleITweenEffectIndex[fileName].RemoveAt(0);
		return _Index;
	}

	/// <summary>
	/// Instantiates under the father and returns the new entry's index; its callback stays null
	/// until SetEffect sets it.
	/// </summary>
	private int AddUsingEffect(string fileName, GameObject father, Vector3 position)
	{
		sUsingData _Data = new sUsingData();
		GameObject _Obj = (GameObject)(GameObject.Instantiate(GetEffect(fileName)));
		_Obj.name = fileName;
		_Obj.transform.parent = father.transform;
		_Obj.transform.localScale = Vector3.one;
		_Obj.transform.localPosition = position;
		_Data.Particle = _Obj.GetComponent<ParticleSystem>();
		
		int _Index = mUsingList.Count;
		mUsingList.Add(_Data);
		return _Index;
	}

	private void AddIndexDic(string fileName, int index)
	{
		if(!mIndexDic.ContainsKey(fileName)) mIndexDic.Add(fileName, new List<int>());
		mIndexDic[fileName].Add(index);
	}


}
