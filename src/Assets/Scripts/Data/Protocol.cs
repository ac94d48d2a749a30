/*
 * Client side of the game's HTTP protocol. Each Send method fills the shared mPostDic and calls
 * POST, which builds a form with the device identifier, the player ID and, when asked, a hash.
 * POST then starts the matching Wait coroutine, which yields on the request. Each Wait coroutine
 * passes the reply through checkResponse, which handles error texts and reserved server replies.
 * Only when checkResponse returns true does the coroutine parse the body and update GPlayer,
 * GameDataManager and the UI. Requests sent with isConnect also start a ten-second watchdog that
 * can offer a resend, and many replies carry a new key that resets HashKey and so the hash sent
 * with the next hashed request.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Derives from MonoSingleton, so the rest of the game reaches it through Protocol.Inst. It must be
/// a component because every request handler runs through its StartCoroutine.
/// </summary>
public class Protocol : MonoSingleton<Protocol>  
{
    /// <summary>
    /// Shared signature for all response handlers. POST and GET call it with the new WWW and run
    /// the returned enumerator as a coroutine, and RePost casts it back out of the saved parameter
    /// array.
    /// </summary>
    public delegate IEnumerator OnWaitHttp(WWW www);

    /// <summary>
    /// Read only by CheckNetworkDisconnect, which puts it into the timeout message for MoneyOrder
    /// requests; nothing in this class assigns it.
    /// </summary>
    public string OrderID { get; set; }
    public OnBuySuccessEvent BuySuccessEvent { get; set; }

    /// <summary>
    /// Set once in Init. POST sends nothing while this is null or empty, and it is appended to
    /// every key before hashing.
    /// </summary>
    private string mDeviceID;
    private string mServerURL;

    private string mHashKey = string.Empty;
    /// <summary>
    /// Setting the key also recomputes mHash from key plus device ID, so replies that carry a Key
    /// assign it here. WaitUpdateDataRequest is the only place that writes mHash without going
    /// through this setter.
    /// </summary>
    public string HashKey
    {
        get { return mHashKey; }
        set { mHashKey = value; mHash = GFunction.SetHash(value + mDeviceID); }
    }
    /// <summary>
    /// Sent as the Hash form field only when POST is called with isHash true; it stays empty until
    /// a key or UpdateData reply arrives.
    /// </summary>
    private string mHash = string.Empty;

    /// <summary>
    /// One dictionary reused by all Send methods: each clears it, fills it and hands it to POST.
    /// POST copies the pairs into the form at once and copies the dictionary again for a retry, so
    /// a later Send clearing it does not change a request already built.
    /// </summary>
    private Dictionary<string, string> mPostDic = new Dictionary<string, string>();

    /// <summary>
    /// Passed as the header table of every POST; no entries are added to it in this class.
    /// </summary>
    private Hashtable mCookieHeaders = new Hashtable();

    /// <summary>
    /// Set by WaitTransformCodeRequest to the server date, converted by GFunction.UTCTransformLocal
    /// and formatted with the ja-JP short date and time pattern.
    /// </summary>
    public string TransformDate { get; set; }

    /// <summary>
    /// Offline mode counts as connected, so in GET and POST it is the earlier IsOnlineMode check
    /// that stops requests. Online, the device counts as disconnected when Unity reports its player
    /// IP as 0.0.0.0.
    /// </summary>
    public bool IsNetConnect
    {
        get
        {
            if (!IsOnlineMode()) return true;
            return !Network.player.ipAddress.ToString().Equals("0.0.0.0");
        }
    }

    /// <summary>
    /// Chooses the server host and port for the build's GAME_FIRM, then caches the device
    /// identifier that POST requires and that salts every hash.
    /// </summary>
    protected override void Init()
    {
        switch (GConst.GAME_FIRM)
        {
            case eFirm.PeldaTro:
                mServerURL = "game-server.example:3000";
                break;
            case eFirm.DorveLia:
                mServerURL = "203.0.113.10:3000";
                break;
            case eFirm.Tw:
                mServerURL = "203.0.113.20:3000";
                break;
        }
        mDeviceID = SystemInfo.deviceUniqueIdentifier.ToString();
    }


    /// <summary>
    /// Bare request: unlike POST it adds no Identifier, ID or Hash fields and starts no watchdog.
    /// It returns null in offline mode or without a network, otherwise the started request.
    /// </summary>
    public WWW GET(string url,OnWaitHttp waitHttp)
    {
        if (!IsOnlineMode()) return null;
        if (!IsNetConnect) return null;
        WWW www = new WWW(url);
        // The handler runs as a coroutine on this component and must yield on the WWW itself
        // before reading its result.
        StartCoroutine(waitHttp(www));
        return www;
    }

    /// <summary>
    /// Returns null without sending when offline, when there is no network or when there is no
    /// device ID. SendStartStage and SendUpdateScore treat null as "keep the change locally for a
    /// later UpdateData". isHash adds the Hash field, and isConnect turns on retry tracking.
    /// </summary>
    public WWW POST(string url, Dictionary<string, string> post,OnWaitHttp waitHttp,bool isHash = false,bool isConnect = false)
    {
        if (!IsOnlineMode()) return null;
        if (!IsNetConnect) return null;
        if (string.IsNullOrEmpty(mDeviceID)) return null;
        WWWForm form = new WWWForm();
        // A null dictionary adds no caller fields; the fixed Identifier and ID fields are still
        // added after this block.
        if (post != null)
        {
            foreach (KeyValuePair<string, string> pair in post)
            {
                form.AddField(pair.Key, pair.Value);
            }            
        }
        form.AddField("Identifier", mDeviceID);
        form.AddField("ID", GPlayer.Inst.ID);
        if (isHash)
        {
            form.AddField("Hash", mHash);
        }
        WWW www;
        // Passing form data makes this a POST request, with mCookieHeaders as its extra headers.
        www = new WWW(url, form.data, mCookieHeaders);
        // Handlers may be null for requests whose reply nothing reads, such as delItemEvt,
        // newHandGift and delFriendData.
        if (waitHttp != null)
            StartCoroutine(waitHttp(www));

        if (isConnect)
        {
            // The copy keeps the saved request and any retry intact after the next Send clears
            // mPostDic. The request is then registered with WaitHttpManager, and the watchdog
            // starts.
            Dictionary<string, string> postTemp = new Dictionary<string,string>(post);
            WaitHttpManager.Inst.SaveProtocol(url, postTemp, waitHttp, isHash, isConnect);
            StartCoroutine(CheckNetworkDisconnect(www, url, postTemp, waitHttp, isHash));
        }

        return www;
    }

    /// <summary>
    /// Watchdog for isConnect requests: it opens the Waiting UI, waits ten seconds, then reads the
    /// shared WaitHttpManager status. NotTimeout (set by checkResponse on a good reply) ends the
    /// watchdog silently. NotConnect is turned into Timeout, and NotConnect or any other value
    /// leads to the retry prompt.
    /// </summary>
    IEnumerator CheckNetworkDisconnect(WWW www,string url, Dictionary<string, string> post, OnWaitHttp waitHttp, bool isHash)
    {
        UIManager.Inst.OpenUI((int)eUIKind.Waiting);
        yield return new WaitForSeconds(10);

        D.Log("CheckNetworkDisconnect:{0}", WaitHttpManager.Inst.TimeOutStatus);
        if (WaitHttpManager.Inst.TimeOutStatus == eHttpTimeout.NotConnect)
        {
            WaitHttpManager.Inst.TimeOutStatus = eHttpTimeout.Timeout;       
        }
        else if (WaitHttpManager.Inst.TimeOutStatus == eHttpTimeout.NotTimeout)
        {
            yield break;
        }

        // checkResponse may already have closed Waiting, so it is closed here only if still shown.
        if (UIManager.Inst.IsUIVisible((int)eUIKind.Waiting))
        {
            UIManager.Inst.CloseUI((int)eUIKind.Waiting);
        }

        D.Log("is timeout");
        // Packs the request in the exact order RePost unpacks it: url, fields, handler, isHash.
        object[] param = { url, post, waitHttp, isHash };

        // MoneyOrder requests get message 308 with OrderID filled in; every other request gets
        // 307. Both use RePost as the callback and pass it the packed parameters.
        if (url.Contains("MoneyOrder"))
        {
            GMessage.Inst.ShowMessageBox(string.Format(GTextConst.Inst[308],OrderID), RePost,param,190);
        }
        else
        {
            GMessage.Inst.ShowMessageBox(GTextConst.Inst[307], RePost, param, 190);
        }
    }

    /// <summary>
    /// Resends with isConnect forced true, so the retry is registered again and gets its own
    /// ten-second watchdog. The Waiting UI is reopened after the new request starts.
    /// </summary>
    void RePost(object data)
    {
        object[] param = (object[])data;
        string url = (string)param[0];
        Dictionary<string, string> dictionary = (Dictionary<string,string>)param[1];
        OnWaitHttp func = (OnWaitHttp)param[2];
        bool isHash = (bool)param[3];
        POST(url,dictionary,func,isHash,true);
        UIManager.Inst.OpenUI((int)eUIKind.Waiting);
    }

    /// <summary>
    /// Runs when the server replies "Transform". It resets the player data, saves both the main and
    /// the temp store, and returns the UI to the SNS screen alone.
    /// </summary>
    public void HandleTransform()
    {
        GPlayer.Inst.InitData(true);
        GameDataManager.Inst.Save();
        GameDataManager.Inst.SaveTemp();
        UIManager.Inst.CloseAllUI();
        UIManager.Inst.OpenUI((int)eUIKind.SNS);
    }

    private bool checkResponse(WWW www)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            if (WaitHttpManager.Inst.IsConnect)
            {
                WaitHttpManager.Inst.TimeOutStatus = eHttpTimeout.NotTimeout;
                D.Log("checkResponse: not time out");
                UIManager.Inst.CloseUI((int)eUIKind.Waiting);
            }
            
            // Reserved replies are handled here and make the method return false. "err:" is logged
            // and "msg:" carries a numeric message ID. The three literal words start role
            // creation, the account transform or the data-error path.
            if (www.text.StartsWith("err:"))
            {
                D.Log(www.text.Substring(5, www.text.Length - 5));
            }
            else if (www.text.StartsWith("msg:"))
            {
                GMessage.Inst.ShowCentralMsg(uint.Parse(www.text.Substring(5, www.text.Length - 5)));
            }
            else if (www.text == "CreateRole")
            {
                // A "CreateRole" reply chains a Create request that uploads the current local
                // player data.
                SendCreate();
            }
            else if (www.text == "Transform")
            {
                HandleTransform();
            }
            else if (www.text == "GameDataError")
            {
                // Flags the local data as bad and saves the flag; WaitLoginRequest clears it after
                // a login that reaches the Main UI.
                GPlayer.Inst.IsDataError = true;
                GameDataManager.Inst.Save();
                GMessage.Inst.ShowCentralMsg(309);
            }
            else
            {
                return true;
            }
        }
        else if (www.error == "couldn't connect to host")
        {
            GMessage.Inst.ShowCentralMsg(303);
        }
        else
        {
            // Error texts matching these network-like words mark a tracked request as Timeout, so
            // the watchdog shows the retry prompt. Every error is logged, and the method returns
            // false.
            if (www.error.Contains("java") || www.error.Contains("parse") || www.error.Contains("key") || www.error.Contains("host")
                || www.error.Contains("time out") || www.error.Contains("request") || www.error.Contains("connect")
                || www.error.Contains("Connection") || www.error == "Empty reply from server")
            {
                if (WaitHttpManager.Inst.IsConnect)
                {
                    WaitHttpManager.Inst.TimeOutStatus = eHttpTimeout.Timeout;
                    D.Log("is not timeout but error");
                }
            }
            D.Log(www.error);
        }
        return false;
    }

    /// <summary>
    /// Generic handler that only logs the body or the error once the request finishes.
    /// </summary>
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            D.Log("WWW Ok!: " + www.text);
        }
        else
        {
            D.Log("WWW Error: " + www.error);
        }
    }

    private string PostUrl(string routeName)
    {
        return string.Format("http://{0}/{1}", mServerURL, routeName);
    }
     //取得網頁是否在線上驗證模式
    bool IsOnlineMode()
     {
         // PeldaTro and DorveLia builds run offline, so GET and POST return null for them. Every
         // other firm value counts as online.
         if (GConst.GAME_FIRM == eFirm.PeldaTro || GConst.GAME_FIRM == eFirm.DorveLia) return false;
         return true;
     }

    #region polling
        /// <summary>
        /// The polling loop keeps itself going: each successful reply sends the next poll and an
        /// UpdateData. An error or a reserved reply therefore ends the loop until login or create
        /// calls SendPolling again.
        /// </summary>
        public void SendPolling()
        {
            mPostDic.Clear();
            POST(PostUrl("polling"), mPostDic, WaitPollingRequest);
        }

        IEnumerator WaitPollingRequest(WWW www)
        {
            yield return www;
            if (checkResponse(www))
            {
                try
                {
                    // Rescheduled before parsing, so an exception while parsing below does not
                    // break the polling chain.
                    SendPolling();
                    SendUpdateData();

                    if (www.text != string.Empty)
                    {
                        sPollingResult result = (sPollingResult)JsonConvert.DeserializeObject(www.text, typeof(sPollingResult));
                        #region mail
                        GPlayer.Inst.NewMailNum = result.NewMailNum;
                        #endregion

                        #region GetFriends

                        // A new server day runs the day rollover for the player and the
                        // friend-request list before the new date is stored.
                        if (GPlayer.Inst.TodayDate != result.Today)
                        {
                            GPlayer.Inst.Handle_ChangeDay();
                            GPlayer.Inst.FBFriendRequest.Handle_ChangeDay();
                            GPlayer.Inst.TodayDate = result.Today;
                        }

                        bool isMainOpen = false;
                        // UI008 is updated only when the Main UI component currently exists.
                        Component ui = UIManager.Inst.GetUIComponent((int)eUIKind.Main);
                        if (ui != null)
                        {
                            isMainOpen = true;
                        }
                        if (result.AddFriendAy.Length > 0)
                        {
                            // isLast is true only for the final friend, so SetFriend gets one
                            // end-of-batch signal per reply; with three friends the calls get
                            // false, false, true.
                            bool isLast = false;
                            for (int i = 0; i < result.AddFriendAy.Length; i++)
                            {
                                if (i == result.AddFriendAy.Length - 1)
                                {
                                    isLast = true;
                                }
                                GPlayer.Inst.SetFriend(result.AddFriendAy[i], isLast);
                                if (isMainOpen)
                                {
                                    (ui as UI008).AddViewFriendsBox(result.AddFriendAy[i]);
                                }
                            }
                        }
                        if (result.DelIDAy.Length > 0)
                        {
                            for (int i = 0; i < result.DelIDAy.Length; i++)
                            {
                                GPlayer.Inst.DelFriend(result.DelIDAy[i]);
                            }
                        }
                        // Each unlock ID from the reply is added to the player's unlock-friend
                        // list, which WaitUnlockStateRequest clears after an unlock.
                        if (result.UnlockIDAy.Length > 0)
                        {
                            for (int i = 0; i < result.UnlockIDAy.Length; i++)
                            {
                                GPlayer.Inst.AddUnlockFriend(result.UnlockIDAy[i]);   
                            }
                        }
                        #endregion
                        if (isMainOpen)
                        {
                            (ui as UI008).SetMailNum(result.NewMailNum);
                        }
                        // Saved once, after mail count, day change and friend changes are all
                        // applied.
                        GameDataManager.Inst.Save();
                    }                    
                }
                catch (Exception e)
                {
                    D.Log("WaitPollingRequest:" + e.Message);
                }
            }
        }
    #endregion

    #region login

    /// <summary>
    /// A new account (Create true) stores only the server ID and key and refreshes the hero-code
    /// UI. An existing account takes the server's player data and stage scores instead.
    /// </summary>
    private void HandleLoginData(sLoginData data)
    {
        if (data.Create)
        {
            GPlayer.Inst.ID = data.ID;
            UIManager.Inst.HandleUpdateHeroCode();
            HashKey = data.Key;
        }
        else
        {
            GPlayer.Inst.Data = data.Player;
            for (int i = 0; i < data.ScoreAy.Length; i++)
            {
                // Array index is stage number minus one: ScoreAy[0] goes to stage 1 and ScoreAy[4]
                // to stage 5.
                GPlayer.Inst.SetStageScore(i + 1, data.ScoreAy[i]);
            }   
        }
    }

    /// <summary>
    /// Uploads the whole local player data as JSON in the Data field; this is sent when the server
    /// answers "CreateRole".
    /// </summary>
    public void SendCreate()
    {
        mPostDic.Clear();
        mPostDic.Add("Data", JsonConvert.SerializeObject(GPlayer.Inst.Data));
        POST(PostUrl("Create"), mPostDic, WaitCreateRequest);
    }

    /// <summary>
    /// After creation the new ID and key are saved and polling starts; the Main UI is not opened
    /// here.
    /// </summary>
    IEnumerator WaitCreateRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sLoginData loginData = (sLoginData)JsonConvert.DeserializeObject(www.text, typeof(sLoginData));
                #region after login
                HandleLoginData(loginData);
                GameDataManager.Inst.Save();
                SendPolling();
                #endregion

            }
            catch (Exception e)
            {
                D.Log("WaitCreateRequest:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Sends no fields beyond the Identifier and ID that POST always adds. It returns the request,
    /// or null when POST declined.
    /// </summary>
    public WWW SendLogin()
    {
        mPostDic.Clear();
        return POST(PostUrl("deviceLogin"), mPostDic, WaitLoginRequest);
    }

    IEnumerator WaitLoginRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sLoginData loginData = (sLoginData)JsonConvert.DeserializeObject(www.text, typeof(sLoginData));
                #region after login

                HandleLoginData(loginData);

                // Restores the tutorial step from server data before choosing the first screen.
                MonoSingleton<NewHandManager>.Inst.Step = GPlayer.Inst.Data.NewHandStep;
                // Players without a name get the Prologue UI and skip everything else in this
                // branch, including polling and account linking.
                if (GPlayer.Inst.Name == string.Empty)
                {
                    UIManager.Inst.OpenUI((int)eUIKind.Prologue);
                }
                else
                {                   
                    UIManager.Inst.OpenUI((int)eUIKind.Main);

                    // When InNewHand(1) holds, the stored tutorial step starts instead of the
                    // friend-list fetch.
                    if(MonoSingleton<NewHandManager>.Inst.InNewHand(1))
                    {
                        MonoSingleton<NewHandManager>.Inst.StartStep(MonoSingleton<NewHandManager>.Inst.Step);
                    }
                    else
                    {
                        SendFriendsList();
                    }

                    // Marks the game as started on the Main component of "Main Camera", if that
                    // object is found.
                    Main main = ComponentUtil.GetComponent<Main>("Main Camera");
                    if (main) main.IsGameStart = true;

                    // Clears the data-error flag set by a "GameDataError" reply and saves it.
                    GPlayer.Inst.IsDataError = false;
                    GameDataManager.Inst.Save();

                    // Polling starts first, then the social account link is attempted.
                    SendPolling();

                    SendSetAccount();
                }
                #endregion

            }
            catch (Exception e)
            {
                D.Log("WaitLoginRequest:" + e.Message);
            }
        }
    }

    #endregion
    #region Social

    /// <summary>
    /// Sent with isConnect, so a lost reply brings up the retry prompt. The handler passes the
    /// reply text to the UI and then asks FBManager to send its list.
    /// </summary>
    public WWW SendSetPlayerName(string name)
    {
        mPostDic.Clear();
        mPostDic.Add("Name", name);
        return POST(PostUrl("SetPlayerName"), mPostDic, WaitSetPlayerNameRequest,false,true);
    }

    IEnumerator WaitSetPlayerNameRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                UIManager.Inst.HandleSetName(www.text);
                FBManager.Inst.SendFBList();
            }
            catch (Exception e)
            {
                D.Log("WaitLoginRequest:" + e.Message);
            }
        }
    }

    #endregion

    #region Fackbook
    public void SendSetAccount()
    {
        // Returns early when the player already has a SociaID, when FBManager has no ID, or when
        // the two IDs match; otherwise MyFBID is posted as SociaID.
        if ((GPlayer.Inst.SociaID != null && GPlayer.Inst.SociaID != string.Empty) ||
            FBManager.Inst.MyFBID == null || FBManager.Inst.MyFBID == string.Empty || GPlayer.Inst.SociaID == FBManager.Inst.MyFBID)
        {
            return;
        }
        mPostDic.Clear();
        mPostDic.Add("SociaID", FBManager.Inst.MyFBID);
        POST(PostUrl("SetSociaID"), mPostDic, WaitSetSociaIDRequest);
    }

    IEnumerator WaitSetSociaIDRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                // Whatever text the server returns is stored as the SociaID and saved.
                GPlayer.Inst.SociaID = www.text;
                GameDataManager.Inst.Save();
            }
            catch (Exception e)
            {
                D.Log("WaitLoginRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region transform

    /// <summary>
    /// Posts HeroID and Code with retry tracking; WaitTransformRequest acts on the Kind in the
    /// reply.
    /// </summary>
    public void SendTransform(string id,string code)
    {
        mPostDic.Clear();
        mPostDic.Add("HeroID", id);
        mPostDic.Add("Code", code);

        POST(PostUrl("DoTransform"), mPostDic, WaitTransformRequest,false,true);
    }

    IEnumerator WaitTransformRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sTransformResult result = (sTransformResult)JsonConvert.DeserializeObject(www.text, typeof(sTransformResult));
                // Kind 1 resets local data, adopts the returned ID and key, saves and closes
                // TransID. Kinds 2 and 3 only show messages 10005 and 10004, and any other Kind
                // does nothing.
                switch (result.Kind)
                {
                    case 1 :
                        GPlayer.Inst.InitData(true);
                        // Assigned after InitData(true), so the returned ID and key are what
                        // remain after the reset.
                        GPlayer.Inst.ID = result.ID;
                        HashKey = result.Key;
                        GameDataManager.Inst.Save();
                        UIManager.Inst.CloseUI((int)eUIKind.TransID);
                        GMessage.Inst.ShowCentralMsg(10003,true);
                        break;
                    case 2:
                        GMessage.Inst.ShowCentralMsg(10005);
                        break;
                    case 3:
                        GMessage.Inst.ShowCentralMsg(10004);
                        break;
                }                
            }
            catch (Exception e)
            {
                D.Log("WaitTransformRequest:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Hashed and tracked with isConnect; the reply is a JSON date that WaitTransformCodeRequest
    /// formats for display.
    /// </summary>
    public void SendSetTransformCode(string code)
    {
        mPostDic.Clear();
        mPostDic.Add("TransformCode", code);
        POST(PostUrl("SetTransformCode"), mPostDic, 
            WaitTransformCodeRequest,true,true);
    }

    IEnumerator WaitTransformCodeRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                // The date is passed through GFunction.UTCTransformLocal, stored as TransformDate
                // in ja-JP "g" format, shown in TransCodeInf and then saved.
                DateTime date = (DateTime)JsonConvert.DeserializeObject(www.text, typeof(DateTime));
                date = GFunction.UTCTransformLocal(date);
                TransformDate = date.ToString("g", CultureInfo.CreateSpecificCulture("ja-JP"));

                UIManager.Inst.OpenUI((int)eUIKind.TransCodeInf,TransformDate);
                GameDataManager.Inst.Save();
            }
            catch (Exception e)
            {
                D.Log("WaitTransformCodeRequest:" + e.Message);
            }
        }
    }

    /// <summary>
    /// No handler is given, so nothing here reads the reply.
    /// </summary>
    public void SendNewHandGift()
    {
        mPostDic.Clear();
        POST(PostUrl("newHandGift"), mPostDic, null);
    }
    #endregion
    #region headpic
    /// <summary>
    /// The head-picture kind is sent as its number in text. The handler does no more than check the
    /// reply through checkResponse.
    /// </summary>
    public void SendSetHeadPic(int kind)
    {
        mPostDic.Clear();
        mPostDic.Add("HeadPic", kind.ToString());
        POST(PostUrl("setHeadPic"), mPostDic, WaitSetHeadPicRequest);
    }

    IEnumerator WaitSetHeadPicRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {

            }
            catch (Exception e)
            {
                D.Log("WaitSetHeadPicRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region update data

    /// <summary>
    /// Sends values kept while offline, and does nothing unless IsUpdateToServer is set. It posts
    /// the temp power, the current power and power-full time, the temp scores and the temp money.
    /// </summary>
    public void SendUpdateData()
    {
        if (!GPlayer.Inst.IsUpdateToServer) return;

        sStartResult pd;
        pd.Power = GPlayer.Inst.Power;
        pd.FullTime = GPlayer.Inst.Data.PowerFullTime;
        pd.Key = string.Empty;

        sStageScore[] scoreAry = GPlayer.Inst.GetTempScoreList;

        mPostDic.Clear();
        mPostDic.Add("TP", GPlayer.Inst.TempPower.ToString());
        mPostDic.Add("PD", JsonConvert.SerializeObject(pd));
        mPostDic.Add("ScoreList", JsonConvert.SerializeObject(scoreAry));
        mPostDic.Add("TM", GPlayer.Inst.TempMoney.ToString());
        // The flag clears only when POST actually sends. An offline or disconnected attempt keeps
        // it set, so the next poll tries again.
        if (POST(PostUrl("UpdateData"), mPostDic, WaitUpdateDataRequest,true,true) != null)
            GPlayer.Inst.IsUpdateToServer = false;
    }

    IEnumerator WaitUpdateDataRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                // The reply text seeds the hash directly, not through HashKey, so HashKey keeps
                // its old value. The temp power, money and scores are then cleared and the temp
                // store saved.
                mHash = GFunction.SetHash(www.text + mDeviceID);
                GPlayer.Inst.ClearTempData();
                GPlayer.Inst.TempPower = 0;
                GPlayer.Inst.TempMoney = 0;
                GameDataManager.Inst.SaveTemp();
            }
            catch (Exception e)
            {
                D.Log("WaitUpdateDataRequest:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Only a score above the stored one is handled, and uint.Parse throws on text that is not a
    /// number. The score is always applied locally and saved. When POST declines, it is also kept
    /// as a temp score for SendUpdateData.
    /// </summary>
    public void SendUpdateScore(ushort stageNo, string scoreStr)
    {
        uint score = uint.Parse(scoreStr);
        uint beforeScore = GPlayer.Inst.GetStageScore(stageNo);
        if (score > beforeScore)
        {
            mPostDic.Clear();
            mPostDic.Add("StageNo", stageNo.ToString());
            mPostDic.Add("Score", scoreStr);
            WWW res = POST(PostUrl("updateScore"), mPostDic, WaitUpdateScoreRequest,true,true);
            if (res == null)
            {
                GPlayer.Inst.SetTempScore(stageNo, score);
                GameDataManager.Inst.SaveTemp();
            }

            // The stage prize is granted locally only when the score first reaches three stars: an
            // old score at 2 stars and a new one at 3 grants it, but an old score already at 3
            // does not.
            if (GData.Inst.GetStageStar(stageNo, beforeScore) != (int)eStageStar.eStageStar_3 && GData.Inst.GetStageStar(stageNo, score) == (int)eStageStar.eStageStar_3)
            {
                sItem[] prize = GData.Inst.GetStagePrize(stageNo);
                if (prize != null)
                {
                    for (int i = 0; i < prize.Length; i++)
                    {
                        // Prize slots with ID 0 or less are skipped.
                        if (prize[i].ID > 0)
                        {
                            GPlayer.Inst.AddItem(prize[i].ID, prize[i].Num);
                        }
                    }
                    UIManager.Inst.IsStagePerfectPrize = true;
                }
            }
            GPlayer.Inst.SetStageScore(stageNo, score);
            GameDataManager.Inst.Save();
        }
    }

    IEnumerator WaitUpdateScoreRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                // The whole reply text is the next key.
                HashKey = www.text;
            }
            catch (Exception e)
            {
                D.Log("WaitUpdateScoreRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region rank
    public void SendGlobalRank(ushort stageNo)
    {
        mPostDic.Clear();
        mPostDic.Add("StageNo", stageNo.ToString());
        POST(PostUrl("rankGlobal"), mPostDic, WaitGlobalRankRequest);
    }

    IEnumerator WaitGlobalRankRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sGetRankResult result = (sGetRankResult)JsonConvert.DeserializeObject(www.text, typeof(sGetRankResult));
                // A reply whose Ver differs from GAME_VERSION starts the new-game download, and
                // the rank list is still shown if the Rank UI is open.
                if (result.Ver != GConst.GAME_VERSION)
                {
                    RMS.Inst.RD.VersionDownloadNewGame();
                }
                Component p;
                p = UIManager.Inst.GetUIComponent((int)eUIKind.Rank);
                if (p != null)
                {
                    (p as UI007).ShowRankData(result.RList);
                }
            }
            catch (Exception e)
            {
                D.Log("WaitGlobalRankRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region friend
    public void SendFriendsList()
    {
        // Sends null fields, which POST skips when building the form. FBManager's own list is sent
        // at the same time.
        POST(PostUrl("friendList"), null, WaitFriendsListRequest);
        FBManager.Inst.SendFBList();
    }

    IEnumerator WaitFriendsListRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sGetFriendResult result = (sGetFriendResult)JsonConvert.DeserializeObject(www.text, typeof(sGetFriendResult));
                // Replaces the whole friend list with the server's and adopts the returned key.
                GPlayer.Inst.SetAllFriends(result.FList);
                HashKey = result.Key;
            }
            catch (Exception e)
            {
                D.Log("WaitFriendsListRequest:" + e.Message);
            }
        }
    }

    public void SendDelFriend(string[] idAy)
    {
        mPostDic.Clear();
        // An empty array sends nothing. Otherwise the IDs go as a JSON array with no handler.
        if (idAy.Length == 0) return;

        mPostDic.Add("DelList", JsonConvert.SerializeObject(idAy));
        POST(PostUrl("delFriendData"), mPostDic, null);
    }

    public void SendSearchHeroCode(string code)
    {
        mPostDic.Clear();
        mPostDic.Add("HeroCode", code);
        // The raw reply text goes to the Add_Friend UI when that UI is open.
        POST(PostUrl("searchHeroCode"), mPostDic, WaitSearchHeroCodeRequest);
    }

    IEnumerator WaitSearchHeroCodeRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                Component p = UIManager.Inst.GetUIComponent((int)eUIKind.Add_Friend);
                if (p != null)
                {
                    (p as UI022).SetHeroInfo(www.text);
                }
            }
            catch (Exception e)
            {
                D.Log("WaitSearchHeroCodeRequest:" + e.Message);
            }
        }
    }

    public void SendInviteGift(string code)
    {
        mPostDic.Clear();
        mPostDic.Add("HeroCode", code);
        POST(PostUrl("InviteGift"), mPostDic, WaitInviteGiftRequest);
    }

    IEnumerator WaitInviteGiftRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                // An empty reply shows message 300. Otherwise the invite ID and money reward are
                // stored, InviteFriend closes, and Main refreshes its invite-gift button.
                if (www.text == string.Empty)
                {
                    GMessage.Inst.ShowCentralMsg(300);
                }
                else
                {
                    sInviteGiftResult res;
                    res = (sInviteGiftResult)JsonConvert.DeserializeObject(www.text, typeof(sInviteGiftResult));
                    GPlayer.Inst.InviteID = res.InviteID;
                    GPlayer.Inst.AddMoney(res.Value, false);
                    UIManager.Inst.CloseUI((int)eUIKind.InviteFriend);
                    GMessage.Inst.ShowCentralMsg(301, true);
                    GameDataManager.Inst.Save();

                    Component p = UIManager.Inst.GetUIComponent((int)eUIKind.Main);
                    if (p != null)
                    {
                        (p as UI008).SetInviteGiftBtnVisible();
                    }
                }
            }
            catch (Exception e)
            {
                D.Log("WaitSearchHeroCodeRequest:" + e.Message);
            }
        }
    }    
    #endregion

    #region get hero id

    public void SendGetHeroID(string[] idAy)
    {
        mPostDic.Clear();
        // An empty array sends nothing. Otherwise the reply's sFriend list goes to FBManager,
        // friend requests are reloaded, and Main rebuilds its friends.
        if (idAy.Length == 0) return;

        mPostDic.Add("IDList", JsonConvert.SerializeObject(idAy));
        POST(PostUrl("GetHeroID"), mPostDic, WaitGetHeroIDRequest, false, true);
    }

    IEnumerator WaitGetHeroIDRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
               List<sFriend> res = (List<sFriend>)JsonConvert.DeserializeObject(www.text, typeof(List<sFriend>));
               FBManager.Inst.ReceiveFBList(res);
               GameDataManager.Inst.LoadFBFriendRequest();
               Component p = UIManager.Inst.GetUIComponent((int)eUIKind.Main);
               if (p != null)
               {
                   (p as UI008).InitFriends();
               }
            }
            catch (Exception e)
            {
                D.Log("WaitGetHeroIDRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region start stage
    public void SendStartStage(ushort no)
    {
        mPostDic.Clear();
        mPostDic.Add("StageNO", no.ToString());
        // When POST declines, the spent power is counted in TempPower and IsUpdateToServer is set,
        // so the next SendUpdateData reports it.
        WWW res = POST(PostUrl("startStage"), mPostDic, WaitStartStageRequest);
        if (res == null)
        {
            GPlayer.Inst.TempPower++;
            GPlayer.Inst.IsUpdateToServer = true;
        }
    }

    IEnumerator WaitStartStageRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sStartResult res;
                res = JsonConvert.DeserializeObject<sStartResult>(www.text);
                // Only the new key is taken from the reply.
                HashKey = res.Key;
            }
            catch (Exception e)
            {
                D.Log("WaitStartStageRequest:" + e.Message);
            }
        }
    }
    #endregion
    #region unlock stage/kind
    /// <summary>
    /// Returns false only when POST declined, so the caller knows nothing was sent; the unlock
    /// itself is applied in the handler.
    /// </summary>
    public bool SendUnlockState(ushort mapNO, byte kind)
    {
        mPostDic.Clear();

        mPostDic.Add("unlockNO", mapNO.ToString());
        mPostDic.Add("kind", kind.ToString());
        WWW res = POST(PostUrl("unlockStage"), mPostDic, WaitUnlockStateRequest,true,true);
        if (res == null) return false;
        return true;
    }
    IEnumerator WaitUnlockStateRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sUnlockResult res = (sUnlockResult)JsonConvert.DeserializeObject(www.text, typeof(sUnlockResult));
                HashKey = res.Key;

                // Money is deducted only for a positive charge. A mismatch with the server's TM or
                // VM totals is logged, and the local values are kept.
                if (res.MoneyRes.Value > 0)
                {
                    GPlayer.Inst.DecMoney(res.MoneyRes.Value);
                    if (GPlayer.Inst.TMoney != res.MoneyRes.TM || GPlayer.Inst.VMoney != res.MoneyRes.VM)
                    {
                        D.Log("DecMoney Differ");
                    }                    
                }

                // Unlock-friend records are cleared before the UI unlocks MapNO and the data is
                // saved.
                GPlayer.Inst.ClearUnlockFriend();

                UIManager.Inst.HandleUnlock(res.MapNO);

                GameDataManager.Inst.Save();               
            }
            catch (Exception e)
            {
                D.Log("WaitUnlockStateRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region buy item
    public bool SendBuyItem(int pos, int num)
    {
        mPostDic.Clear();
        mPostDic.Add("Pos", pos.ToString());
        mPostDic.Add("ItemNum", num.ToString());
        // The return value tells only whether the request was sent; money and items change when
        // the reply arrives.
        WWW res = POST(PostUrl("buyStoreItem"), mPostDic, WaitBuyItemRequest,true,true);
        if (res == null) return false;
        return true;
    }

    IEnumerator WaitBuyItemRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sBuyResult res = (sBuyResult)JsonConvert.DeserializeObject(www.text, typeof(sBuyResult));
                HashKey = res.Key;
                // Money and items come from the server's reply, not from the pos and num given to
                // SendBuyItem.
                GPlayer.Inst.DecMoney(res.MoneyRes.Value );
                //add item
                for (int i = 0; i < res.ItemAy.Length; i++)
                {
                    GPlayer.Inst.AddItem(res.ItemAy[i].ID, res.ItemAy[i].Num);
                }

                GameDataManager.Inst.Save();

                // Message 214 is shown with DoStageControlEvt as its callback.
                GMessage.Inst.ShowCentralMsg(214, DoStageControlEvt, true);

                if (GPlayer.Inst.TMoney != res.MoneyRes.TM || GPlayer.Inst.VMoney != res.MoneyRes.VM)
                {
                    D.Log("DecMoney Differ");
                }
            }
            catch (Exception e)
            {
                D.Log("WaitBuyItemRequest:" + e.Message);
            }
        }
    }

    /// <summary>
    /// Re-enables stage control on AnimalBoard only while the Stage UI is visible.
    /// </summary>
    void DoStageControlEvt()
    {
        if (UIManager.Inst.IsUIVisible((int)eUIKind.Stage))
        {
            AnimalBoard.Inst.StageControlEnable(true);
        }
    }
    #endregion

    #region del item

    /// <summary>
    /// No handler is given and nothing local changes here.
    /// </summary>
    public void SendDelItem(int id, int num)
    {
        mPostDic.Clear();
        mPostDic.Add("ID", id.ToString());
        mPostDic.Add("ItemNum", num.ToString());
        POST(PostUrl("delItemEvt"), mPostDic, null);
    }
    #endregion

    #region buy power full
    public bool SendBuyPowerFull(int money)
    {
        mPostDic.Clear();
        mPostDic.Add("Money", money.ToString());
        // The money amount goes to the server. The handler deducts result.Value, refills power,
        // closes Power and shows the PowerFull message.
        WWW res = POST(PostUrl("buyPowerFull"), mPostDic, WaitBuyPowerFullRequest, true, true);
        if (res == null) return false;
        return true;
    }

    IEnumerator WaitBuyPowerFullRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sMoneyResult result = (sMoneyResult)JsonConvert.DeserializeObject(www.text, typeof(sMoneyResult));
                HashKey = result.Key;
                GPlayer.Inst.DecMoney(result.Value);
                GPlayer.Inst.PowerFull();

                UIManager.Inst.CloseUI((int)eUIKind.Power);
                UIManager.Inst.OpenUI010((uint)eUI010MessageKind.PowerFull, true);
                GameDataManager.Inst.Save();

                if (GPlayer.Inst.TMoney != result.TM || GPlayer.Inst.VMoney != result.VM)
                {
                    D.Log("DecMoney Differ");
                }
            }
            catch (Exception e)
            {
                D.Log("WaitBuyPowerFullRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region exchange gift
    public void SendExchangeGift(string code)
    {
        mPostDic.Clear();
        mPostDic.Add("Code", code);
        POST(PostUrl("ExchangeCode"), mPostDic, WaitExchangeGiftRequest, true, true);
    }

    IEnumerator WaitExchangeGiftRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sExchangeResult result = (sExchangeResult)JsonConvert.DeserializeObject(www.text, typeof(sExchangeResult));
                HashKey = result.Key;
                // Kind 1 grants the items, shows them through OpenUI076 and closes Gift. Kind 2
                // shows message 326, and any other Kind only updates the key.
                switch (result.Kind)
                {
                    case 1:
                        for (int i = 0; i < result.ItemAy.Length; i++)
                        {
                            GPlayer.Inst.AddItem(result.ItemAy[i].ID, result.ItemAy[i].Num);
                        }
                        GameDataManager.Inst.Save();
                        UIManager.Inst.OpenUI076(result.ItemAy);
                        UIManager.Inst.CloseUI((int)eUIKind.Gift);
                        break;
                    case 2:
                        GMessage.Inst.ShowCentralMsg(326);
                        break;
                }
            }
            catch (Exception e)
            {
                D.Log("WaitExchangeGiftRequest:" + e.Message);
            }
        }
    }
    #endregion

    #region Friend Mail
    void HandleAgreeMailResult(string wwwtext)
    { 
        int kind = 0;
        string info = string.Empty;
        // Expects "Kind:" then one digit, then the payload; "Kind:3,abc" gives kind 3 and info
        // ",abc". Text without "Kind:" leaves kind 0, which no case handles.
        if (wwwtext.Contains("Kind:"))
        {
            kind = int.Parse(wwwtext.Substring(5, 1));
            info = wwwtext.Substring(6, wwwtext.Length - 6);
        }
        Component p;
        p = UIManager.Inst.GetUIComponent((int)eUIKind.MailBox);
        switch (kind)
        {
            case 2://接受代用人Mail
                sAddFriendResult addFriendResult = JsonConvert.DeserializeObject<sAddFriendResult>(info);             
                GPlayer.Inst.SetFriend(addFriendResult.FriendInfo, true);
                if (p != null)
                {
                    (p as UI017).DelMail(addFriendResult.MailID);
                }
                break;
            case 3://删除代用人Mail
                // For kinds 3 to 5 the first payload character is dropped before the mail ID, so
                // info ",abc" deletes mail "abc". Kind 4 also adds one power even when MailBox is
                // closed.
                if (info.Contains(",") && p != null)
                {
                    (p as UI017).DelMail(info.Substring(1, info.Length - 1));
                }
                break;
            case 4:
                if (info.Contains(",") && p != null)
                {
                    (p as UI017).DelMail(info.Substring(1, info.Length - 1));
                }
                GPlayer.Inst.AddPower(1,false);
                break;
            case 5:
                if (info.Contains(",") && p != null)
                {
                    (p as UI017).DelMail(info.Substring(1, info.Length - 1));
                }
                break;
        }
        return;
    }

    public void InviteMail(string id)
    {
        mPostDic.Clear();
        // Sends the target and the player's own ID. The reply text goes to Add_Friend's
        // InviteResult.
        mPostDic.Add("TargetID", id);
        mPostDic.Add("SendID", GPlayer.Inst.Data.ID);
        POST(PostUrl("InviteMail"), mPostDic, WaitInviteMailRequest);
    }

    IEnumerator WaitInviteMailRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                Component p = UIManager.Inst.GetUIComponent((int)eUIKind.Add_Friend);
                if (p != null)
                {
                    (p as UI022).InviteResult(www.text);
                }
            }
            catch (Exception e)
            {
                D.Log("WaitInviteMailRequest:" + e.Message);
            }
        }
    }

    public void SendHelpMail(int kind, string[] idAy)
    {
        mPostDic.Clear();
        // An empty array sends nothing. A reply that parses as the integer 1 opens the Requested
        // message, and any other reply is ignored.
        if (idAy.Length == 0) return;

        mPostDic.Add("SendID", GPlayer.Inst.Data.ID);
        mPostDic.Add("Kind", kind.ToString());
        mPostDic.Add("IDList", JsonConvert.SerializeObject(idAy));
        POST(PostUrl("HelpMail"), mPostDic, WaitHelpMailRequest);
    }

    IEnumerator WaitHelpMailRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                int res;
                if (int.TryParse(www.text, out res))
                {
                    if (res == 1)
                    {
                        UIManager.Inst.OpenUI010((uint)eUI010MessageKind.Requested, true);
                    }
                }
            }
            catch (Exception e)
            {
                D.Log("WaitHelpMailRequest:" + e.Message);
            }
        }
    }

    public void SendGetMail()
    {
        mPostDic.Clear();
        POST(PostUrl("getMail"), mPostDic, WaitGetMailRequest);
    }

    IEnumerator WaitGetMailRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                Component p = UIManager.Inst.GetUIComponent((int)eUIKind.MailBox);
                if (p != null)
                {
                    (p as UI017).ShowAllMailData(www.text);
                }
                // The unread count resets to 0 and is saved even when MailBox is not open.
                GPlayer.Inst.NewMailNum = 0;
                GameDataManager.Inst.Save();
            }
            catch (Exception e)
            {
                D.Log("WaitGetMailRequest:" + e.Message);
            }
        }
    }

    public void SendAgreeMail(string mailid)
    {
        mPostDic.Clear();
        mPostDic.Add("MailID", mailid);
        POST(PostUrl("AgreeMail"), mPostDic, WaitAgreeMailRequest);
    }

    IEnumerator WaitAgreeMailRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sAgreeMailResult res = (sAgreeMailResult)JsonConvert.DeserializeObject(www.text, typeof(sAgreeMailResult));
                // Kind 11 adds ItemNum of ItemID and kind 41 adds one power; any other Kind
                // changes nothing but still saves.
                switch (res.Kind)
                {
                    case 11://get item
                        GPlayer.Inst.AddItem(res.ItemID, res.ItemNum);
                        break;
                    case 41://get power
                        GPlayer.Inst.AddPower(1, false);
                        break;
                }
                GameDataManager.Inst.Save();
            }
            catch (Exception e)
            {
                D.Log("WaitAgreeMailRequest:" + e.Message);
            }
        }
    }

    public void SendDelMail(string id)
    {
        mPostDic.Clear();
        mPostDic.Add("MailID", id);
        // The handler only checks the reply through checkResponse.
        POST(PostUrl("delMail"), mPostDic, WaitDelMailRequest);
    }

    IEnumerator WaitDelMailRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
            }
            catch (Exception e)
            {
                D.Log("WaitDelMailRequest:" + e.Message);
            }
        }
    }

    public void SendHandelAllMail(int kind)
    {
        mPostDic.Clear();
        mPostDic.Add("PlayerID", GPlayer.Inst.Data.ID);
        mPostDic.Add("Kind", kind.ToString());
        POST(PostUrl("HandelAllMail"), mPostDic, WaitHandelAllMailRequest);
    }

    IEnumerator WaitHandelAllMailRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                // An empty reply changes nothing. Otherwise every item in ItemAy is added and the
                // data saved.
                if (www.text != string.Empty)
                {
                    sAgreeAllMailResult res = (sAgreeAllMailResult)JsonConvert.DeserializeObject(www.text, typeof(sAgreeAllMailResult));
                    if (res.ItemAy.Length > 0)
                    {
                        for (int i = 0; i < res.ItemAy.Length; i++)
                        {
                            GPlayer.Inst.AddItem(res.ItemAy[i].ID, res.ItemAy[i].Num);
                        }
                    }                 
                    GameDataManager.Inst.Save();
                }
            }
            catch (Exception e)
            {
                D.Log("WaitHandelAllMailRequest:" + e.Message);
            }
        }
    }
    #endregion
    #region buy money
    public void SendBuyMoney(uint value, string originalJson, string signature)
    {
        mPostDic.Clear();
        // Sends the firm number as Kind along with the OriginalJson and Signature strings as
        // given. isConnect is set and the route contains MoneyOrder, so a timeout shows the
        // OrderID message.
        mPostDic.Add("Kind", ((int)GConst.GAME_FIRM).ToString());
        mPostDic.Add("Value", value.ToString());
        mPostDic.Add("OriginalJson", originalJson);
        mPostDic.Add("Signature", signature);
        POST(PostUrl("MoneyOrder"), mPostDic, WaitBuyMoneyRequest, false, true);
    }

    IEnumerator WaitBuyMoneyRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sMoneyResult result = (sMoneyResult)JsonConvert.DeserializeObject(www.text, typeof(sMoneyResult));
                
                // Money is added locally, but Save runs only when the new TMoney equals the
                // server's TM. A mismatch is logged and not saved.
                GPlayer.Inst.AddMoney(result.Value, true);
                if (GPlayer.Inst.TMoney != result.TM)
                {
                    D.Log("BuyMoney Differ");
                }
                else
                {
                    GameDataManager.Inst.Save();
                }
            }
            catch (Exception e)
            {
                D.Log("WaitBuyMoneyRequest:" + e.Message);
            }
        }
    }
    #endregion
    #region decrease money

    public bool SendDecMoney(uint value, int cause)
    {
        mPostDic.Clear();
        mPostDic.Add("Money", value.ToString());
        mPostDic.Add("Cause", cause.ToString());
        // Hashed but without isConnect, so there is no watchdog or retry. The handler only
        // compares totals and does not change local money.
        WWW res = POST(PostUrl("DecMoney"), mPostDic, WaitDecMoneyRequest, true);
        if (res == null) return false;
        return true;
    }

    IEnumerator WaitDecMoneyRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sMoneyResult result = (sMoneyResult)JsonConvert.DeserializeObject(www.text, typeof(sMoneyResult));
                if (GPlayer.Inst.TMoney != result.TM || GPlayer.Inst.VMoney != result.VM)
                {
                    D.Log("DecMoney Differ");
                }
            }
            catch (Exception e)
            {
                D.Log("WaitDecMoneyRequest:" + e.Message);
            }
        }
    }

    #endregion
    #region add money

    public bool SendAddMoney(uint value,int cause)
    {
        mPostDic.Clear();
        mPostDic.Add("Money", value.ToString());
        mPostDic.Add("Cause", cause.ToString());
        // Tracked with isConnect. The handler adds result.Value from the reply, not the requested
        // value, and saves before comparing totals.
        WWW res = POST(PostUrl("AddMoney"), mPostDic, WaitAddMoneyRequest, true, true);
        if (res == null) return false;
        return true;
    }

    IEnumerator WaitAddMoneyRequest(WWW www)
    {
        yield return www;
        if (checkResponse(www))
        {
            try
            {
                sMoneyResult result = (sMoneyResult)JsonConvert.DeserializeObject(www.text, typeof(sMoneyResult));

                GPlayer.Inst.AddMoney(result.Value,false);
                GameDataManager.Inst.Save();

                if (GPlayer.Inst.TMoney != result.TM || GPlayer.Inst.VMoney != result.VM)
                {
                    D.Log("DecMoney Differ");
                }
            }
            catch (Exception e)
            {
                D.Log("WaitAddMoneyRequest:" + e.Message);
            }
        }
    }
    #endregion
}
