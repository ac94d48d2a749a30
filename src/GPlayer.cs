/*
 * Holds the signed-in player's state as one shared instance: the sPlayer record with money, power,
 * items and profile behind pass-through properties, best scores per stage with a running star
 * total, offline leaderboard entries, and friend lists kept in step across a dictionary and
 * several ID lists. Power is timed through PowerFullTime, the moment power will be full again:
 * DecPower pushes it later, a manual AddPower pulls it earlier, and AdjPower turns elapsed time
 * back into points after reconnecting. Money, item and power changes notify UIManager or
 * PowerChangeEvt, and friend pictures are loaded in one batch once the last friend of a list is
 * registered.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeTec.DesignPattern;
using System;

public class GPlayer : Singleton<GPlayer>
{
    public GPlayer()
    {

    }
    /// <summary>
    /// Running sum of stars over mStageScoreDic, kept current by SetStageScore rather than
    /// recomputed.
    /// </summary>
    private int mTotalStar;
    private bool mIsHaveAd;

    private sPlayer mPlayer = new sPlayer(true);
    //關卡分數表
    private Dictionary<int, uint> mStageScoreDic = new Dictionary<int, uint>();
    /// <summary>
    /// One entry per StageID, holding the best score reached while offline.
    /// </summary>
    private List<sStageScore> mTempScoreList = new List<sStageScore>();//離線時排行榜記錄
    private bool mIsBGMEnable = true;
    private bool mIsAudioEnable = true;

    /// <summary>
    /// Friend records keyed by ID; mFriendIDList holds the same IDs in the order they were first
    /// added so friends can be reached by index.
    /// </summary>
    private Dictionary<string, sFriend> mFriendDic = new Dictionary<string, sFriend>();
    /// <summary>
    /// Groups friend IDs under their SociaID so one loaded picture can go to every friend sharing
    /// it; emptied after each picture batch.
    /// </summary>
    private Dictionary<string, List<string>> mAccountDic = new Dictionary<string, List<string>>();
    private List<string> mFriendIDList = new List<string>();//所有好友清單ID
    /// <summary>
    /// mInvitePowerIDList and mBananaIDList split friends by whether power was sent today;
    /// AddInvitePowerID moves an ID across and Handle_ChangeDay moves them back.
    /// </summary>
    private List<string> mInvitePowerIDList = new List<string>();//送過體力名單
    private List<string> mBananaIDList = new List<string>();//還沒送過體力名單

    /// <summary>
    /// These two lists split friends the same way for unlock sends, moved by AddUseUnlockID and
    /// Handle_ChangeDay.
    /// </summary>
    private List<string> mUseUnlockIDList = new List<string>();
    private List<string> mCanUnlockIDList = new List<string>();

    /// <summary>
    /// Holds at most the two most recent IDs passed to AddUnlockFriend.
    /// </summary>
    private List<string> mUnlockIDList = new List<string>();

    /// <summary>
    /// SociaIDs waiting for the next picture load; SetFriend fills it and empties it when the last
    /// friend of a list arrives.
    /// </summary>
    private List<string> mFindList = new List<string>();
    /// <summary>
    /// Empties every collection, the unlock list through ClearUnlockFriend; the sPlayer record and
    /// the flag properties are left as they are.
    /// </summary>
    protected void OnDestroyInst()
    {
        mStageScoreDic.Clear();
        mTempScoreList.Clear();
        mFriendIDList.Clear();
        mInvitePowerIDList.Clear();
        mBananaIDList.Clear();
        mUseUnlockIDList.Clear();
        mCanUnlockIDList.Clear();
        mFriendDic.Clear();
        mAccountDic.Clear();
        mFindList.Clear();
        ClearUnlockFriend();
    }

    public void InitData(bool isAllReset)
    {
        // Only a full reset replaces the sPlayer record; otherwise just the star total, the sound
        // flags and the collections are reset.
        if (isAllReset)
        {
            mPlayer = new sPlayer(true);
        }
        mTotalStar = 0;
        mIsAudioEnable = true;
        mIsBGMEnable = true;
        OnDestroyInst();
    }
    /// <summary>
    /// 是否有變動到資料
    /// </summary>
    public bool IsUpdateToServer
    {
        get;
        set;
    }
    /// <summary>
    /// 是否已購買貨幣商城20倍貨幣
    /// </summary>
    public bool IsBuyDayMoney
    {
        get;
        set;
    }
    /// <summary>
    /// 是否無制力
    /// </summary>
    public bool IsUnlimited
    {
        get;
        set;
    }

    /// <summary>
    /// 本次戰鬥的臨時體力
    /// </summary>
    public int TempPower
    {
        get;
        set;
    }
    public sPlayer Data
    {
        get
        {
            return mPlayer;
        }
        set
        {
            mPlayer = value;
        }
    }

    public bool IsDataError
    {
        get { return mPlayer.IsDataError; }
        set { mPlayer.IsDataError = value; }
    }

    public byte Power
    {
        get
        {
            return mPlayer.Power;
        }
    }
    public uint Money
    {
        get
        {
            // The combined spendable balance; TMoney and VMoney expose the two parts.
            return mPlayer.Money + mPlayer.VMoney;
        }
    }

    public uint TMoney
    {
        get
        {
            return mPlayer.Money;
        }
    }

    public uint VMoney
    {
        get
        {
            return mPlayer.VMoney;
        }
    }
    /// <summary>
    /// 關卡中暫時加減的金錢
    /// </summary>
    public int TempMoney
    {
        get;
        set;
    }

    public string Name
    {
        get
        {
            return mPlayer.Name;
        }
        set
        {
            mPlayer.Name = value;
        }
    }
    public string SociaID //<====新帳號
    {
        get
        {
            return mPlayer.SociaID;
        }
        set
        {
            mPlayer.SociaID = value;
        }
    }
    /// <summary>
    /// 完成的最後一關
    /// </summary>
    public ushort LockMapNO
    {
        get
        {
            return mPlayer.LockMapNO;
        }
        set
        {
            mPlayer.LockMapNO = value;
        }
    }
    /// <summary>
    /// 最近登入時間
    /// </summary>
    public byte TodayDate
    {
        get { return mPlayer.TodayDate; }
        set { mPlayer.TodayDate = value; }
    }
    /// <summary>
    /// 玩家ID
    /// </summary>
    public string ID
    {
        get
        {
            return mPlayer.ID;
        }
        set
        {
            mPlayer.ID = value;
        }
    }

    /// <summary>
    /// 邀請碼
    /// </summary>
    public string InviteID
    {
        get
        {
            return mPlayer.InviteID;
        }
        set
        {
            mPlayer.InviteID = value;
        }
    }

    /// <summary>
    /// 玩家體力回滿秒數
    /// </summary>
    public int PowerCooldownSeconds
    {
        get
        {
            // Seconds is only the 0–59 seconds part of the remaining time; PowerCooldownMinutes
            // carries the larger units.
            TimeSpan timeToFull = TimeZoneInfo.ConvertTimeToUtc(mPlayer.PowerFullTime) - TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
            return timeToFull.Seconds;
        }
    }
    /// <summary>
    /// 玩家體力回滿分鐘數
    /// </summary>
    public int PowerCooldownMinutes
    {
        get
        {
            TimeSpan timeToFull = TimeZoneInfo.ConvertTimeToUtc(mPlayer.PowerFullTime) - TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
            // Hours and minutes are folded into whole minutes; 1 h 25 min remaining gives 85.
            return timeToFull.Hours * 60 + timeToFull.Minutes;
        }
    }

    /// <summary>
    /// 關卡得分表的數量
    /// </summary>
    public int StageScoreNum
    {
        get
        {
            return mStageScoreDic.Count;
        }
    }
    /// <summary>
    /// 總得星星數
    /// </summary>
    public int TotalStar
    {
        get
        {
            return mTotalStar;
        }
    }

    /// <summary>
    /// 體力改變事件
    /// </summary>
    public OnTriggerEvt PowerChangeEvt
    {
        get;
        set;
    }

    public OnTriggerEvt FBTextureUpdateEvt
    {
        get;
        set;
    }

    FriendRequest mFBFriendRequest = new FriendRequest();
    public FriendRequest FBFriendRequest
    {
        get
        {
            return mFBFriendRequest;
        }
        set
        {
            mFBFriendRequest = value;
        }
    }
    /// <summary>
    /// 增加玩家金錢
    /// </summary>
    /// <param name="value"></param>
    /// <param name="isReal"></param> 
    public void AddMoney(uint value, bool isReal)
    {
        // Real money goes to Money and anything else to VMoney; both paths refresh the UI money
        // display.
        if (isReal)
        {
            mPlayer.Money += value;
        }
        else
        {
            mPlayer.VMoney += value;
        }
        MonoSingleton<UIManager>.Inst.HandleMoneyUpdate();
    }
    /// <summary>
    /// 減少玩家金錢
    /// </summary>
    /// <param name="value"></param>
    public bool DecMoney(uint value)
    {
        // Fails without changing anything when the combined balance is short.
        if (Money < value)
        {
            return false;
        }
        // VMoney is spent first and only the remainder comes out of Money. Example: VMoney 30,
        // Money 100, value 50 leaves VMoney 0 and Money 80. When VMoney equals value the else
        // branch runs with a remainder of 0.
        if (mPlayer.VMoney > value)
        {
            mPlayer.VMoney -= value;
        }
        else
        {
            uint restValue = value - mPlayer.VMoney;
            mPlayer.VMoney = 0;
            if (mPlayer.Money > restValue)
            {
                mPlayer.Money -= restValue;
            }
            else
            {
                mPlayer.Money = 0;
            }
        }
        MonoSingleton<UIManager>.Inst.HandleMoneyUpdate();
        return true;
    }
    /// <summary>
    /// 新手引導步驟記錄
    /// </summary>
    public byte NewHandStep
    {
        get
        {
            return mPlayer.NewHandStep;
        }
        set
        {
            mPlayer.NewHandStep = value;
        }
    }

    /// <summary>
    /// 是否開啟背景音樂
    /// </summary>
    public bool IsBGMEnable
    {
        get
        {
            return mIsBGMEnable;
        }
        set
        {
            mIsBGMEnable = value;
        }
    }
    /// <summary>
    /// 是否開啟音效
    /// </summary>
    public bool IsAudioEnable
    {
        get
        {
            return mIsAudioEnable;
        }
        set
        {
            mIsAudioEnable = value;
        }
    }

    /// <summary>
    /// 是否擁有廣告權限
    /// </summary>
    public bool IsHaveAd
    {
        get
        {
            return mIsHaveAd;
        }
        set
        {
            mIsHaveAd = value;
        }
    }

    /// <summary>
    /// 回滿體力
    /// </summary>
    public void PowerFull()
    {
        if (IsUnlimited) return;
        // Tops power up through a manual AddPower, so the full time, the UI cooldown flag and
        // PowerChangeEvt are updated too.
        if (mPlayer.Power >= GConst.MAXPOWERVALUE) return;
        AddPower((byte)(GConst.MAXPOWERVALUE - Power), false);
    }
    /// <summary>
    /// 記錄關卡分數
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="score"></param>
    public void SetStageScore(int stageNo, uint score)
    {
        if (mStageScoreDic.ContainsKey(stageNo))
        {
            // Stars of the old score are taken off before it is overwritten, keeping mTotalStar
            // equal to the sum over all stages; a lower score still replaces a higher one.
            // Example: rescoring a 2-star stage to 3 stars raises the total by 1.
            mTotalStar -= GData.Inst.GetStageStar((ushort)stageNo, mStageScoreDic[stageNo]);
            mStageScoreDic[stageNo] = score;
        }
        else
        {
            mStageScoreDic.Add(stageNo, score);
        }
        mTotalStar += GData.Inst.GetStageStar((ushort)stageNo, score);
    }

    /// <summary>
    /// 取得關卡得分
    /// </summary>
    /// <param name="stageNo"></param>
    /// <returns></returns>
    public uint GetStageScore(int stageNo)
    {
        if (mStageScoreDic.ContainsKey(stageNo))
        {
            return mStageScoreDic[stageNo];
        }
        return 0;
    }
    #region 離線時排行榜記錄相關設定
    /// <summary>
    /// 設置離線時排行榜記錄
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="score"></param>
    public void SetTempScore(int stageNo, uint score)
    {
        // sStageScore is a struct: a found entry is copied, changed and written back, and a new
        // one is filled field by field.
        sStageScore ss;
        for (int i = 0; i < mTempScoreList.Count; i++)
        {
            if (mTempScoreList[i].StageID == stageNo)
            {
                // Only a better score replaces the stored one, and either way the method returns
                // here; IsUpdateToServer is raised only when a new stage entry is appended.
                if (mTempScoreList[i].Score < score)
                {
                    ss = mTempScoreList[i];
                    ss.Score = score;
                    ss.Date = System.DateTime.Now;
                    mTempScoreList[i] = ss;
                }
                return;
            }
        }
        ss.StageID = stageNo;
        ss.Score = score;
        ss.Date = System.DateTime.Now;
        mTempScoreList.Add(ss);
        IsUpdateToServer = true;
    }

    /// <summary>
    /// 增加離線資訊
    /// </summary>
    /// <param name="data"></param>
    public void AddTempScore(sStageScore data)
    {
        // Appends as given, with no check for an entry of the same stage.
        mTempScoreList.Add(data);
    }
    /// <summary>
    /// 取得離線的排行榜
    /// </summary>
    public sStageScore[] GetTempScoreList
    {
        get
        {
            // Returns a copy, so changing the array does not alter the stored list.
            return mTempScoreList.ToArray();
        }
    }
    #endregion

    #region 玩家道具相關
    /// <summary>
    /// 獲取的道具加入玩家帳號
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void AddGift(int id, int num)
    {
        // Only ids 1000–2000 are gifts, and a gift whose item record has ID 0 adds nothing.
        if (id < 1000 || id > 2000) return;
        sItemType giftItem = GData.Inst.Item((ushort)id);
        if (giftItem.ID == 0) return;
        for (int i = 0; i < 5; i++)
        {
            // ArgAy holds five (item id, count) pairs at indexes 0–9; each count is multiplied by
            // num and every positive id goes through AddItem, which opens nested gifts in turn.
            // Example: num 2 with the pair (5, 3) adds six of item 5.
            int itemId = giftItem.ArgAy[i * 2];
            int itemNum = num * giftItem.ArgAy[i * 2 + 1];
            if (itemId > 0)
            {
                AddItem(itemId, itemNum);
            }
        }
    }

    /// <summary>
    /// 獲取的道具加入玩家帳號
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    public void AddItem(int id, int num)
    {
        // Some ids are not stored as items: 2013 credits VMoney, 3013 adds power and raises
        // BuySuccessEvent, and 1000–2000 are opened as gifts.
        if (id == 2013)
        {
            AddMoney((uint)num, false);
        }
        else if (id == 3013)
        {
            AddPower((byte)num, false);
            if (Protocol.Inst.BuySuccessEvent != null) Protocol.Inst.BuySuccessEvent();
        }
        else if (id >= 1000 && id <= 2000)
        {
            AddGift(id, num);
        }
        else
        {
            // Otherwise the first entry with this id gains num; an unknown id grows ItemAy by one
            // slot and is stored there.
            int itemnum = mPlayer.ItemAy.Length;
            for (int i = 0; i < itemnum; i++)
            {
                if (mPlayer.ItemAy[i].ID == id)
                {
                    mPlayer.ItemAy[i].Num += num;
                    MonoSingleton<UIManager>.Inst.HandleItemNumUpdate();
                    return;
                }
            }
            Array.Resize(ref mPlayer.ItemAy, itemnum + 1);
            mPlayer.ItemAy[itemnum].ID = id;
            mPlayer.ItemAy[itemnum].Num = num;
            MonoSingleton<UIManager>.Inst.HandleItemNumUpdate();

        }
    }
    /// <summary>
    /// 從玩家道具裡刪除道具
    /// </summary>
    /// <param name="id"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool DelItem(int id, int num)
    {
        int itemnum = mPlayer.ItemAy.Length;
        for (int i = 0; i < itemnum; i++)
        {
            if (mPlayer.ItemAy[i].ID == id)
            {
                // If the first matching entry holds fewer than num, nothing is removed and false
                // is returned; an entry that reaches 0 stays in ItemAy.
                if (mPlayer.ItemAy[i].Num >= num)
                {
                    mPlayer.ItemAy[i].Num -= num;
                    return true;
                }
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// 道具的數量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int ItemNum(int id)
    {
        int itemnum = mPlayer.ItemAy.Length;
        for (int i = 0; i < itemnum; i++)
        {
            if (mPlayer.ItemAy[i].ID == id)
            {
                return mPlayer.ItemAy[i].Num;
            }
        }
        return 0;
    }

    #endregion

    /// <summary>
    /// 玩家的頭像圖片編號
    /// </summary>
    public int HeadKind
    {
        get
        {
            // HeadPic is kept as text, and int.Parse throws if it does not hold a whole number.
            return int.Parse(mPlayer.HeadPic);
        }
        set
        {
            mPlayer.HeadPic = value.ToString();
        }
    }

    /// <summary>
    /// 新郵件的數量
    /// </summary>
    public int NewMailNum
    {
        get
        {
            return mPlayer.NewMailNum;
        }
        set
        {
            mPlayer.NewMailNum = value;
        }
    }

    /// <summary>
    /// 增加體力
    /// </summary>
    /// <param name="value"></param>
    public void AddPower(byte value, bool autoAdd)
    {
        if (IsUnlimited) return;
        // The sum is capped at 255 because Power is a byte.
        if (mPlayer.Power + value > 255)
        {
            mPlayer.Power = 255;
        }
        else
        {
            mPlayer.Power += value;
        }

        // At or above MAXPOWERVALUE the full time is set to now, so the cooldown counts as
        // finished; a manual add also clears the main UI's cooldown display flag.
        if (mPlayer.Power >= GConst.MAXPOWERVALUE)
        {
            if (!autoAdd)
            {
                Component map = MonoSingleton<UIManager>.Inst.GetUIComponent((int)eUIKind.Main);
                if (map != null)
                {
                    (map as UI008).IsTimeCooldown = false;
                }
            }
            mPlayer.PowerFullTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
        }
        else if (!autoAdd)
        {
            // Below the maximum, a manual add moves the full time earlier by one MAXPOWERCOOLDOWN
            // period per point; were that 10 minutes, adding 2 would bring it 20 minutes forward.
            // Automatic adds from AdjPower leave the time alone, since it already reflects the
            // time that passed.
            TimeSpan ts = new TimeSpan(0, GConst.MAXPOWERCOOLDOWN * value, 0);
            mPlayer.PowerFullTime = mPlayer.PowerFullTime - ts;
        }
        // Automatic adds stay silent; only manual adds raise PowerChangeEvt.
        if (PowerChangeEvt != null && !autoAdd)
            PowerChangeEvt();
    }
    /// <summary>
    /// 減少體力
    /// </summary>
    /// <returns></returns>
    public bool DecPower()
    {
        // Unlimited mode reports success without spending power.
        if (IsUnlimited) return true;
        if (Power == 0)
        {
            return false;
        }
        mPlayer.Power--;
        if (mPlayer.Power < GConst.MAXPOWERVALUE)
        {
            // If the full time has already passed, the timer restarts from now plus one period;
            // otherwise one period is added on, so each missing point costs one MAXPOWERCOOLDOWN
            // of waiting.
            if (TimeZoneInfo.ConvertTimeToUtc(mPlayer.PowerFullTime) < TimeZoneInfo.ConvertTimeToUtc(DateTime.Now))
            {
                mPlayer.PowerFullTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.Now.AddMinutes(GConst.MAXPOWERCOOLDOWN));
            }
            else
            {
                mPlayer.PowerFullTime = TimeZoneInfo.ConvertTimeToUtc(mPlayer.PowerFullTime).AddMinutes(GConst.MAXPOWERCOOLDOWN);
            }

        }
        if (PowerChangeEvt != null)
            PowerChangeEvt();
        return true;
    }

    /// <summary>
    /// 重算體力
    /// </summary>
    public void AdjPower()
    {
        //連線後  重新設置離線時體力
        if (mPlayer.Power < GConst.MAXPOWERVALUE)
        {
            // Once the full time has passed, power is filled straight to the maximum.
            if (TimeZoneInfo.ConvertTimeToUtc(mPlayer.PowerFullTime) < TimeZoneInfo.ConvertTimeToUtc(DateTime.Now))
            {
                byte tempbyte = (byte)(GConst.MAXPOWERVALUE - mPlayer.Power);
                AddPower(tempbyte, true);
            }
            else
            {
                TimeSpan timeToFull = TimeZoneInfo.ConvertTimeToUtc(mPlayer.PowerFullTime) - TimeZoneInfo.ConvertTimeToUtc(DateTime.Now);
                // The remaining minutes divided by the period give the points still missing, and
                // the maximum minus that is what power should be now, cut down by the byte cast.
                // With a maximum of 5, a period of 10 and 25 minutes left: 5 − 2.5 = 2.5 becomes
                // 2, so power 1 gains 1.
                byte tempbyte = (byte)(GConst.MAXPOWERVALUE - (timeToFull.TotalMinutes / GConst.MAXPOWERCOOLDOWN));
                if (tempbyte > mPlayer.Power)
                {
                    tempbyte -= mPlayer.Power;
                    AddPower(tempbyte, true);
                }
            }
        }
    }

    /// <summary>
    /// 每星期清除離線記錄
    /// </summary>
    public void ClearTempData()
    {
        mTempScoreList.Clear();
    }

    /// <summary>
    /// 設定玩家FB朋友
    /// </summary>
    /// <param name="list">如果有存在就更新資訊</param>
    public void SetAllFriends(List<sFriend> list)
    {
        // Only the last friend is passed with isLast true, so the queued picture load starts once,
        // after every friend is registered.
        if (list.Count == 0) return;
        int count = list.Count;
        bool isLast = false;
        for (int i = 0; i < count; i++)
        {
            if (i == count - 1)
            { isLast = true; }
            SetFriend(list[i], isLast);
        }
    }
    /// <summary>
    /// 設定玩家FB朋友 異步更新
    /// </summary>
    /// <param name="data">如果有存在就更新資訊</param>
    public void SetFriend(sFriend data, bool isStartFind = false)
    {
        // A known ID only has its record replaced; list placement happens the first time an ID is
        // seen.
        if (mFriendDic.ContainsKey(data.ID))
        {
            mFriendDic[data.ID] = data;
        }
        else
        {
            mFriendIDList.Add(data.ID);
            // A new friend is open for power unless already in the sent list, and for unlock sends
            // unless already in the used list.
            if (mInvitePowerIDList.IndexOf(data.ID) < 0)
            { mBananaIDList.Add(data.ID); }
            if (mUseUnlockIDList.IndexOf(data.ID) < 0)
            { mCanUnlockIDList.Add(data.ID); }
            mFriendDic.Add(data.ID, data);

            // Grouping runs only while MyFBID is set and the friend has a SociaID; each SociaID is
            // queued once and gathers every friend ID that shares it.
            if (!string.IsNullOrEmpty(FBManager.Inst.MyFBID))
            {
                if (!string.IsNullOrEmpty(data.SociaID))
                {
                    if (!mAccountDic.ContainsKey(data.SociaID))
                    {
                        mFindList.Add(data.SociaID);
                        mAccountDic.Add(data.SociaID, new List<string>());
                    }
                    mAccountDic[data.SociaID].Add(data.ID);
                }
            }
        }
        // Only the call flagged isStartFind sends the queued SociaIDs to LoadFriendsPic with
        // SetFriendsTexture as callback, then empties the queue.
        if (isStartFind)
        {
            //如果最後一個
            if (mFindList.Count > 0)
            {
                FBManager.Inst.LoadFriendsPic(mFindList, SetFriendsTexture);
                mFindList.Clear();
            }
        }
    }

    private void SetFriendsTexture(object obj)
    {
        // The callback result is a dictionary of pictures keyed by SociaID.
        Dictionary<string, Texture2D> pictures = (Dictionary<string, Texture2D>)obj;
        // An empty result returns early, leaving mAccountDic filled and FBTextureUpdateEvt
        // unraised.
        if (pictures.Count == 0) return;
        foreach (KeyValuePair<string, Texture2D> pair in pictures)
        {
            if (mAccountDic.ContainsKey(pair.Key))
            {
                for (int i = 0; i < mAccountDic[pair.Key].Count; i++)
                {
                    GPlayer.Inst.SetFriendTexture(mAccountDic[pair.Key][i], pair.Value);
                }
            }
        }
        // Groups are dropped after each batch; friends added later start new groups.
        mAccountDic.Clear();
        if (FBTextureUpdateEvt != null)
        {
            FBTextureUpdateEvt();
        }
    }

    public bool SetFriendTexture(string id, Texture2D texture)
    {
        if (mFriendDic.ContainsKey(id))
        {
            // The entry is read, given the texture and stored back under the same key.
            sFriend data = mFriendDic[id];
            data.Texture = texture;
            mFriendDic[id] = data;
            return true;
        }
        return false;
    }
    public Texture2D GetFriendTexture(string id)
    {
        if (mFriendDic.ContainsKey(id))
        {
            return mFriendDic[id].Texture;
        }
        return null;
    }

    #region 玩家朋友的紀錄
    /// <summary>
    /// 好友的數量
    /// </summary>
    public int FriendNum
    {
        get
        {
            return mFriendIDList.Count;
        }
    }
    /// <summary>
    /// 還沒送過體力名單的數量
    /// </summary>
    public int SendBananaNum
    {
        get
        {
            return mBananaIDList.Count;
        }
    }
    /// <summary>
    /// 還沒送過解鎖名單的數量
    /// </summary>
    public int SendUnlockNum
    {
        get
        {
            return mCanUnlockIDList.Count;
        }
    }

    /// <summary>
    /// 根據好友的索引取得ID
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetFriendID(int index)
    {
        // Indexes past the end give an empty ID.
        if (index >= FriendNum)
        {
            return string.Empty;
        }
        return mFriendIDList[index];
    }

    /// <summary>
    /// 根據好友的索引取得個人資訊
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public sFriend Friend(int index)
    {
        if (index >= FriendNum)
        {
            // Past the end a default sFriend comes back, as for an unknown ID.
            return new sFriend();
        }
        return Friend(mFriendIDList[index]);
    }

    /// <summary>
    /// 根據好友的ID取得個人資訊
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public sFriend Friend(string id)
    {
        if (mFriendDic.ContainsKey(id))
        {
            return mFriendDic[id];
        }
        return new sFriend();
    }

    /// <summary>
    /// 刪除玩家朋友
    /// </summary>
    /// <param name="id"></param>
    public void DelFriend(string id)
    {
        // The sent lists keep the ID; only the dictionary, the index list and the two open lists
        // drop it.
        mFriendDic.Remove(id);
        mFriendIDList.Remove(id);
        mBananaIDList.Remove(id);
        mCanUnlockIDList.Remove(id);
    }

    /// <summary>
    /// 增加送過體力名單裡
    /// </summary>
    /// <param name="id"></param>
    public void AddInvitePowerID(string id)
    {
        // The ID is added to the sent list even when it is not a friend.
        mInvitePowerIDList.Add(id);
        mBananaIDList.Remove(id);
    }

    /// <summary>
    /// 送過體力名單
    /// </summary>
    public List<string> GetInvitePowerIDList
    {
        get
        {
            // Returns the live list, so callers that change it change this player's state;
            // GetUseUnlockIDList and GetUnlockFriend behave the same.
            return mInvitePowerIDList;
        }
    }

    /// <summary>
    /// 根據index取得還沒送過體力的IDlist
    /// </summary>
    /// <param name="index"></param>
    public string BananaList(int index)
    {
        if (index < 0 || index >= mBananaIDList.Count)
        {
            return string.Empty;
        }
        return mBananaIDList[index];
    }

    /// <summary>
    /// 增加送過解鎖名單
    /// </summary>
    /// <param name="id"></param>
    public void AddUseUnlockID(string id)
    {
        mUseUnlockIDList.Add(id);
        mCanUnlockIDList.Remove(id);
    }

    /// <summary>
    /// 送過解鎖名單
    /// </summary>
    public List<string> GetUseUnlockIDList
    {
        get
        {
            return mUseUnlockIDList;
        }
    }

    /// <summary>
    /// 根據index取得還沒送過解鎖名單的IDlist
    /// </summary>
    /// <param name="index"></param>
    public string UnlockIDList(int index)
    {
        if (index < 0 || index >= mCanUnlockIDList.Count)
        {
            return string.Empty;
        }
        return mCanUnlockIDList[index];
    }

    /// <summary>
    /// 增加送過解鎖關卡ID
    /// </summary>
    /// <param name="id"></param>
    public void AddUnlockFriend(string id)
    {
        // Empty or already held IDs are ignored, and the oldest is dropped once two are held.
        // Example: holding [a, b], adding c gives [b, c].
        if (mUnlockIDList.IndexOf(id) >= 0 || id == string.Empty) return;
        if (mUnlockIDList.Count >= 2)
        {
            mUnlockIDList.RemoveAt(0);
        }
        mUnlockIDList.Add(id);
    }
    /// <summary>
    /// 送過解鎖關卡ID
    /// </summary>
    public List<string> GetUnlockFriend
    {
        get
        {
            return mUnlockIDList;
        }
    }

    /// <summary>
    /// 清除送過解鎖關卡
    /// </summary>
    public void ClearUnlockFriend()
    {
        mUnlockIDList.Clear();
    }
    #endregion

    public void Handle_ChangeDay()
    {
        // At a day change each sent ID that is still a friend becomes open again, and both sent
        // lists are emptied.
        for (int i = 0; i < mInvitePowerIDList.Count; i++)
        {
            if (mFriendDic.ContainsKey(mInvitePowerIDList[i]))
            { mBananaIDList.Add(mInvitePowerIDList[i]); }
        }
        mInvitePowerIDList.Clear();
        for (int i = 0; i < mUseUnlockIDList.Count; i++)
        {
            if (mFriendDic.ContainsKey(mUseUnlockIDList[i]))
            { mCanUnlockIDList.Add(mUseUnlockIDList[i]); }
        }
        mUseUnlockIDList.Clear();
    }

}
