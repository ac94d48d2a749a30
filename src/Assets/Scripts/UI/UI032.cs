/*
 * Map unlock dialog that offers three routes: enough stars, paying money, or friends. The MapNO
 * setter must run after load, because it writes to the star label found in OnLoadComplete, and it
 * also sets the map number the unlock handlers send. Each handler calls SendUnlockState with that
 * map number and a route code. When the call returns false, the star and money routes unlock map
 * mMapNo + 1 directly through HandleUnlock.
 */
using WelbeTec.DesignPattern;
using System.Collections.Generic;
using UnityEngine;

public class UI032 : BaseUI {
	#region Value
	private UILabel mStarLabel;

	private int mTotalStarNum;
	private int mNeedStarNum;
	private uint mNeedMoneyNum;

	private ushort mMapNo;

	/// <summary>
	/// Two friend slots; their widget paths come from the index, so slot 1 reads "UI032/G01/S01",
	/// "UI032/G01/L01" and "UI032/G01/T01".
	/// </summary>
	private sFriendObj[] mFriendObjAy = new sFriendObj[2];
	#endregion

	protected override void OnLoadComplete() {
		// The money cost depends on the firm the build targets: 1 for PeldaTro, 50 otherwise. The
		// same value is formatted into text 88 below.
		if (GConst.GAME_FIRM == eFirm.PeldaTro) {
			mNeedMoneyNum = 1;
		} else {
			mNeedMoneyNum = 50;
		}

		ComponentUtil.SetButtonClickEvt(this, "B01", "DoClose");
		ComponentUtil.SetButtonClickEvt(this, "B03", "DoStarUnlock");
		ComponentUtil.SetButtonClickEvt(this, "B04", "DoMoneyUnlock");
		ComponentUtil.SetButtonClickEvt(this, "B05", "DoFriendUnlock");

		mStarLabel = ComponentUtil.GetComponent<UILabel>("UI032/B03/L01");

		Singleton<GTextConst>.Inst.LabelText("UI032/S02/L01", 86);
		Singleton<GTextConst>.Inst.LabelText("UI032/B03/L02", 87);
		Singleton<GTextConst>.Inst.LabelText("UI032/B04/L01", 88, mNeedMoneyNum);
		Singleton<GTextConst>.Inst.LabelText("UI032/B05/L01", 89);

		for (int i = 0; i < mFriendObjAy.Length; i++) {
			mFriendObjAy[i].HeadPic = ComponentUtil.GetComponent<UISprite>(string.Format("UI032/G{0:00}/S01", i));
			mFriendObjAy[i].Name = ComponentUtil.GetComponent<UILabel>(string.Format("UI032/G{0:00}/L01", i));
			mFriendObjAy[i].HeadTexture = ComponentUtil.GetComponent<UITexture>(string.Format("UI032/G{0:00}/T01", i));
		}
	}

	#region Override
	public override string ResName { get { return "UI032"; } }
	protected override void OnShow(bool isShow) {
		if (isShow) {
			ShowFriendData();
		}
	}
	#endregion

	#region Function
	private void ShowFriendData() {
		List<string> friendAy = Singleton<GPlayer>.Inst.GetUnlockFriend;

		if (friendAy.Count == 0) { return; }

		// At most two friends are shown. The loop stops at the first friend whose ID is empty, and
		// any later slots keep their earlier content.
		for (int i = 0; i < friendAy.Count; i++) {
			if (i >= mFriendObjAy.Length) { break; }

			sFriend friend = Singleton<GPlayer>.Inst.Friend(friendAy[i]);

			if (friend.ID == string.Empty) { break; }

			MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mFriendObjAy[i].HeadPic, friend.HeadPic);
			mFriendObjAy[i].HeadPic.MakePixelPerfect();
			mFriendObjAy[i].Name.text = friend.Name;
			MonoSingleton<UIManager>.Inst.SetUITexture(mFriendObjAy[i].HeadTexture, friend.Texture);
		}
	} 
	#endregion

	#region Property
	public ushort MapNO {
		set {
			mMapNo = value;
			mTotalStarNum = Singleton<GPlayer>.Inst.TotalStar;

			// The requirement grows with the map number: map 3 needs 75 stars in PeldaTro builds
			// and 81 otherwise, and the label then reads, for example, "60/81".
			if (GConst.GAME_FIRM == eFirm.PeldaTro) {
				mNeedStarNum = mMapNo * 25;
			} else {
				mNeedStarNum = mMapNo * 27;
			}
			
			mStarLabel.text = string.Format("{0}/{1}", mTotalStarNum, mNeedStarNum);
		}
	}
	#endregion

	#region Event
	private void DoClose() {
		MonoSingleton<UIManager>.Inst.CloseUI(32);
	}

	private void DoStarUnlock() {
		// Without enough stars the button does nothing.
		if (mTotalStarNum < mNeedStarNum) { return; }

		if (!MonoSingleton<Protocol>.Inst.SendUnlockState(mMapNo, 1)) {
			MonoSingleton<UIManager>.Inst.HandleUnlock((ushort)(mMapNo + 1));
		}
	}

	private void DoMoneyUnlock() {
		// Both network routes check the connection first and show text 194 when it is down.
		if (!MonoSingleton<Protocol>.Inst.IsNetConnect) {
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);
			return;
		}

		if (Singleton<GPlayer>.Inst.Money < mNeedMoneyNum) {
			MonoSingleton<UIManager>.Inst.OpenUI010(154, false);
			return;
		}

		if (!MonoSingleton<Protocol>.Inst.SendUnlockState(mMapNo, 2)) {
			// Money is deducted only when SendUnlockState returns false, and the unlock and save
			// happen only if DecMoney succeeds.
			if (Singleton<GPlayer>.Inst.DecMoney(mNeedMoneyNum)) {
				MonoSingleton<UIManager>.Inst.HandleUnlock((ushort)(mMapNo + 1));
				Singleton<GameDataManager>.Inst.Save();
			}
		}
	}

	private void DoFriendUnlock() {
		if (!MonoSingleton<Protocol>.Inst.IsNetConnect) {
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);
			return;
		}

		List<string> unlockFriend = Singleton<GPlayer>.Inst.GetUnlockFriend;

		// With fewer than two unlock friends the dialog closes and UI 6 opens in Unlock mode;
		// otherwise the friend route is sent with code 3.
		if (unlockFriend.Count < 2) {
			DoClose();
			MonoSingleton<UIManager>.Inst.OpenUI(6, eFriendFunction.Unlock);
		} else {
			MonoSingleton<Protocol>.Inst.SendUnlockState(mMapNo, 3);
		}
	}
	#endregion
}
