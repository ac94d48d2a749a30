/*
 * Wraps the Facebook SDK: logs in, reads the player's id and picture, and reads the friends' ids,
 * names and picture URLs, downloading each picture in a coroutine. After login, FBLogin issues
 * three independent Graph requests whose callbacks fill mMyFBID, mMyFBPic and mFBFriendsInfo in
 * whatever order they return. SendFBList passes the friends' Facebook ids to
 * Protocol.SendGetHeroID, and ReceiveFBList takes the resulting sFriend list, attaches the cached
 * pictures and indexes it for GetFBFriend. LoadFriendsPic is a separate batch download that counts
 * replies down in mFriendSyncCount and reports all pictures through one callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using WelbeTec.DesignPattern;

public class FBManager : Singleton<FBManager> 
{
	private string mMyFBID;
	private Texture2D mMyFBPic;

	/// <summary>
	/// Friends keyed by Facebook id; the Picture field is filled in later by SetFriendInfoPic as
	/// downloads finish.
	/// </summary>
	private Dictionary<string, sFacebookFriend> mFBFriendsInfo = new Dictionary<string, sFacebookFriend>();

	private List<string> mMyFriendsID = new List<string>();
	private Dictionary<string, Texture2D> mMyFriendsPic = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Replies still outstanding in the current LoadFriendsPic batch; the batch callback fires when
	/// it reaches zero.
	/// </summary>
	private int mFriendSyncCount = 0;
	private Action<object> mMyFriendPicCallBack;

	private List<sFriend> mFBFriendList = new List<sFriend>();
	/// <summary>
	/// sFriend.ID to its position in mFBFriendList, rebuilt by ReceiveFBList.
	/// </summary>
	private Dictionary<string, int> mFBFriendIndexToDic = new Dictionary<string, int>();

	#region Properties
	public Texture2D MyFBPic { get { return mMyFBPic; } }
	public string MyFBID { get { return mMyFBID; } }
	public Dictionary<string, sFacebookFriend> FBFriendsInfo { get { return mFBFriendsInfo; } }
	public List<string> MyFriendsID { get { return mMyFriendsID;} }
	public List<sFriend> FBFriendList { get {return mFBFriendList;} set{ mFBFriendList = value; } }

	#endregion

	#region Login
	public void DoFBLogin()
	{
		// Login starts only for these two eFirm values; for any other firm the call does nothing.
		if(GConst.GAME_FIRM == eFirm.DorveLia || GConst.GAME_FIRM == eFirm.Tw)
		{
			FB.Login("public_profile,user_friends", FBLogin);
		}
	}

	public void DoInviteFriends()
	{
		List<object> excludeIds = new List<object>();
		excludeIds.Add("app_non_users");
		FB.AppRequest(GTextConst.Inst[324], null, string.Empty, excludeIds, null, null, string.Empty, GTextConst.Inst[323], null);
	}
	#endregion

	#region GetInfo
	public void LoadFriendsInfo(Action<object> callBack)
	{
		// The reply goes to FriendsInfoCallBack, which rebuilds mFBFriendsInfo.
		FB.API("me/friends?fields=id,name,picture", HttpMethod.GET, FriendsInfoCallBack);
	}

	public void LoadFriendsPic(List<string> idList, Action<object> callBack)
	{
		// An empty list returns at once without ever calling the callback.
		if(idList.Count == 0) return;
		mMyFriendPicCallBack = callBack;
		// The counter is set before any request goes out, so each reply that counts itself brings
		// the batch one step closer to zero.
		mFriendSyncCount = idList.Count;
		for(int i = 0; i < idList.Count; i++)
		{
			string query = string.Format("{0}?fields=id,picture", idList[i]);
			FB.API(query, HttpMethod.GET, FriendsPicCallBack);
		}
	}
	#endregion

	public sFriend GetFBFriend(string heroId)
	{
		// A default sFriend comes back when the id is unknown or its stored index no longer fits
		// the list, for example after FBFriendList was replaced through its setter.
		if(!mFBFriendIndexToDic.ContainsKey(heroId)) return new sFriend();
		
		int index = mFBFriendIndexToDic[heroId];
		if(index < 0 || index >= mFBFriendList.Count) return new sFriend();
		
		return mFBFriendList[index];
	}

	#region Private
	private void FriendsPicCallBack(FBResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			// An error still counts as one reply, so the batch can finish without this picture.
			mFriendSyncCount--;
			D.Err("FriendsPicCallBack Error:{0}",result.Error);
			if(mFriendSyncCount <= 0) mMyFriendPicCallBack(mMyFriendsPic);
		}
		else
		{
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			object obj;
			string id = string.Empty;
			if(dict.TryGetValue("id", out obj))
			{
				id = (string)obj;
			}
			if (dict.TryGetValue("picture", out obj))
			{
				var picture = (Dictionary<string, object>)obj;
				var pictureData = (Dictionary<string, object>)picture["data"];
				string pictureUrl = (string)pictureData["url"];
				// The picture is counted only when SetFriendPic receives the download.
				CoroutineManager.StartCoroutineEx(GetImage(pictureUrl, id, SetFriendPic));
			}
		}
	}

	private void UserPictureCallBack(FBResult result)
	{
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		object obj;
		if (dict != null && dict.TryGetValue("picture", out obj))
		{
			var picture = (Dictionary<string, object>)obj;
			var pictureData = (Dictionary<string, object>)picture["data"];
			string pictureUrl = (string)pictureData["url"];
			CoroutineManager.StartCoroutineEx(GetImage(pictureUrl, SetUserPic));
		}
	}

	private void SetFriendPic(object data)
	{
		object[] _Data = (object[])data;
		string _ID = (string)_Data[0];
		Texture2D _Texture = (Texture2D)_Data[1];
		// Only the first texture for an id is kept; the dictionary is never cleared, so the
		// callback also receives pictures from earlier batches.
		if(!mMyFriendsPic.ContainsKey(_ID)) mMyFriendsPic.Add(_ID, _Texture);
		mFriendSyncCount--;
		if(mFriendSyncCount <= 0)
		{
			mMyFriendPicCallBack(mMyFriendsPic);
		}
	}

	private void SetUserPic(Texture2D texture)
	{
		mMyFBPic = texture;
	}

	private IEnumerator GetImage(string url, Action<Texture2D> act)
	{
		WWW www = new WWW(url);
		yield return www;
		act(www.texture);
		www.Dispose();
	}

	/// <summary>
	/// Tags the texture with its id as object[]{id, texture}, the layout that SetFriendPic and
	/// SetFriendInfoPic unpack.
	/// </summary>
	private IEnumerator GetImage(string url, string id, Action<object> act)
	{
		WWW www = new WWW(url);
		yield return www;
		act(new object[]{id, www.texture});
		www.Dispose();
	}

	private void FBLogin(FBResult result)
	{
		// The login result is not inspected; the three requests go out on every callback.
		FB.API("me?fields=id", HttpMethod.GET, UserIDCallBack);
		FB.API("me?fields=picture", HttpMethod.GET, UserPictureCallBack);
		LoadFriendsInfo(null);
	}

	private void UserIDCallBack(FBResult result)
	{
		Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		object id;
		// The id is kept as a string; SendFBList does nothing until it is set.
		if (dict != null && dict.TryGetValue("id", out id)) mMyFBID = id.ToString();
	}

	private void FriendsCallBack(FBResult result)
	{
		// Rebuilds mMyFriendsID from the reply's "data" array, leaving it empty when that key is
		// missing.
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		object obj;
		List<object> friendsList = new List<object>();
		mMyFriendsID.Clear();
		if (dict != null && dict.TryGetValue("data", out obj))
		{
			friendsList = (List<object>)obj;
			for(int i = 0; i < friendsList.Count; i++)
			{
				Dictionary<string, object> friend = (Dictionary<string, object>)friendsList[i];
				mMyFriendsID.Add((string)friend["id"]);
				D.Log("FB friends id:{0}", friend["id"]);
			}
		}
	}

	private void FriendsInfoCallBack(FBResult result)
	{
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		object obj;
		List<object> friendsList = new List<object>();
		// Cleared first; every entry must carry id, name and picture.data.url, and a repeated id
		// keeps its first entry and starts only one download.
		mFBFriendsInfo.Clear();
		if (dict != null && dict.TryGetValue("data", out obj))
		{
			friendsList = (List<object>)obj;
			for(int i = 0; i < friendsList.Count; i++)
			{
				Dictionary<string, object> friend = (Dictionary<string, object>)friendsList[i];
				sFacebookFriend _FBFriend = new sFacebookFriend(true);
				_FBFriend.ID = (string)friend["id"];
				_FBFriend.Name = (string)friend["name"];

				Dictionary<string, object> pic = (Dictionary<string, object>)friend["picture"];
				Dictionary<string, object> picdata = (Dictionary<string, object>)pic["data"];
				_FBFriend.PictureUrl = (string)picdata["url"];
				if(!mFBFriendsInfo.ContainsKey(_FBFriend.ID)) 
				{
					mFBFriendsInfo.Add(_FBFriend.ID, _FBFriend);
					CoroutineManager.StartCoroutineEx(GetImage(_FBFriend.PictureUrl, _FBFriend.ID, SetFriendInfoPic));
				}
			}
		}
	}

	private void SetFriendInfoPic(object data)
	{
		object[] _Data = (object[])data;
		string _ID = (string)_Data[0];
		Texture2D _Texture = (Texture2D)_Data[1];
		// A picture arriving for an id that a later FriendsInfoCallBack removed is dropped.
		if(!mFBFriendsInfo.ContainsKey(_ID)) return;
		sFacebookFriend _FBFriend = mFBFriendsInfo[_ID];
		_FBFriend.Picture = _Texture;
		// The entry is copied, given its picture and stored back so the dictionary holds the
		// change even when sFacebookFriend is a value type.
		mFBFriendsInfo[_ID] = _FBFriend;
	}

	public void SendFBList()
	{
		// Nothing is sent before UserIDCallBack has stored the player's id, or while no friends
		// are known.
		if(string.IsNullOrEmpty(Singleton<FBManager>.Inst.MyFBID)) return;
		string[] keys = new string[mFBFriendsInfo.Count];
		mFBFriendsInfo.Keys.CopyTo(keys, 0);
		if(keys.Length>0) MonoSingleton<Protocol>.Inst.SendGetHeroID(keys);
	}

	public void ReceiveFBList(List<sFriend> data)
	{
		// Replaces the list, copies a cached picture onto each entry whose SociaID matches a
		// Facebook id, and maps each ID to its first position.
		FBFriendList = data;
		mFBFriendIndexToDic.Clear();
		for(int i = 0; i < FBFriendList.Count; i++)
		{
			if(mFBFriendsInfo.ContainsKey(FBFriendList[i].SociaID))
			{
				sFriend _Sfriend = FBFriendList[i];
				_Sfriend.Texture = mFBFriendsInfo[FBFriendList[i].SociaID].Picture;
				FBFriendList[i] = _Sfriend;
			}

			if(!mFBFriendIndexToDic.ContainsKey(FBFriendList[i].ID)) mFBFriendIndexToDic.Add(FBFriendList[i].ID, i);
		}
	}

	#endregion
}
