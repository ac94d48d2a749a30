/*
 * Tracks, separately for power and unlock requests, which friend ids were already asked and which
 * may still be asked, and saves the asked ids to a file. SetFriend fills the can-request lists,
 * AddRequestedPowerID and AddRequestedUnlockID move an id from can-request to requested, and
 * Handle_ChangeDay moves every requested id back. LoadRequest replays saved ids through the same
 * Add methods.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved form of the requested lists; key holds the device's unique identifier.
/// </summary>
public class sFriendRequest
{
	public string key;
	public List<string> RequestedPowerList;
	public List<string> RequestedUnlockList;
}

public class FriendRequest
{
	private List<string> mRequestedPowerList;
	private List<string> mCanRequestPowerList;

	private List<string> mRequestedUnlockList;
	private List<string> mCanRequestUnlockList;
	
	public FriendRequest()
	{
		mRequestedPowerList = new List<string>();
		mCanRequestPowerList = new List<string>();
		mRequestedUnlockList = new List<string>();
		mCanRequestUnlockList = new List<string>();
	}
	
	~FriendRequest()
	{
		mRequestedPowerList.Clear();
		mCanRequestPowerList.Clear();
		mRequestedUnlockList.Clear();
		mCanRequestUnlockList.Clear();
	}

	public List<string> RequestedPowerList
	{
		get
		{
			return mRequestedPowerList;
		}
	}

	public List<string> RequestedUnlockList
	{
		get
		{
			return mRequestedUnlockList;
		}
	}
	
	public int CanRequestPowerNumber
	{
		get { return mCanRequestPowerList.Count; }
	}
	
	public int CanRequestUnlockNumber
	{
		get { return mCanRequestUnlockList.Count; }
	}
	
	public void SetFriend(string id)
	{
		// Only the requested lists are checked, so calling it twice for one id lists that id
		// twice.
		if(mRequestedPowerList.IndexOf(id) < 0) mCanRequestPowerList.Add(id);
		if(mRequestedUnlockList.IndexOf(id) < 0) mCanRequestUnlockList.Add(id);
	}
	
	public void AddRequestedPowerID(string id)
	{
		// The id is recorded even when it was never requestable; List.Remove drops only its first
		// occurrence and does nothing when it is absent.
		mRequestedPowerList.Add(id);
		mCanRequestPowerList.Remove(id);
	}
	
	public void AddRequestedUnlockID(string id)
	{
		mRequestedUnlockList.Add(id);
		mCanRequestUnlockList.Remove(id);
	}
	
	public void DelFriend(string id)
	{
		// The requested lists are left alone, so a removed friend still counts as asked until the
		// day changes.
		mCanRequestPowerList.Remove(id);
		mCanRequestUnlockList.Remove(id);
	}
	
	public string CanRequestPowerList(int index)
	{
		if(index < 0 || index >= mCanRequestPowerList.Count) return string.Empty;	
		return mCanRequestPowerList[index];
	}
	
	public string CanRequestUnlockList(int index)
	{
		if(index < 0 || index >= mCanRequestUnlockList.Count) return string.Empty;
		return mCanRequestUnlockList[index];
	}
	
	/// <summary>
	/// Afterwards every asked id is requestable again and both requested lists are empty.
	/// </summary>
	public void Handle_ChangeDay()
	{
		for(int i = 0; i < mRequestedPowerList.Count; i++)
		{
			mCanRequestPowerList.Add(mRequestedPowerList[i]);
		}
		mRequestedPowerList.Clear();
		for(int j = 0; j < mRequestedUnlockList.Count; j++)
		{
			mCanRequestUnlockList.Add(mRequestedUnlockList[j]);
		}
		mRequestedUnlockList.Clear();
	}

	public void SaveRequest(string fileName)
	{
		sFriendRequest _Request = new sFriendRequest();
		_Request.key = SystemInfo.deviceUniqueIdentifier;
		// The live lists themselves are stored, not copies.
		_Request.RequestedPowerList = mRequestedPowerList;
		_Request.RequestedUnlockList = mRequestedUnlockList;
		DataIOUtil.Save<sFriendRequest>(fileName, _Request);
	}

	/// <summary>
	/// Loading before or after SetFriend gives the same lists: before, SetFriend skips the asked
	/// ids; after, the Add methods remove them from the can-request lists.
	/// </summary>
	public void LoadRequest(string fileName)
	{
		sFriendRequest _Request = new sFriendRequest();
		object _Data;
		bool isFind = DataIOUtil.Load<sFriendRequest>(fileName, out _Data);
		if(isFind)
		{
			_Request = (sFriendRequest)_Data;
			for(int i = 0; i < _Request.RequestedPowerList.Count; i++)
			{
				AddRequestedPowerID(_Request.RequestedPowerList[i]);
			}
			for(int j = 0; j < _Request.RequestedUnlockList.Count; j++)
			{
				AddRequestedUnlockID(_Request.RequestedUnlockList[j]);
			}
		}
		else
		{
			D.Log("{0} does not exist.", fileName);
		}
	}
}
