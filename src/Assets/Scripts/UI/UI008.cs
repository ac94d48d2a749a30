/*
 * Drives a scrolling stage-map screen. On load it finds its child widgets by name, wires its
 * buttons, and builds one map page for each group of GConst.MAXPAGESTAGENUM stages, with one stage
 * point per stage. It then places a boat marker on the player's current stage. Maps, clouds, stage
 * points and trees sit in lists indexed by map or stage number minus one, so InitMap must run
 * before anything indexes them. When a stage ends, HandleStageEnd updates stars and shows a tree,
 * then either scrolls the view (RunScrollViewMove, repeated by InvokeRepeating) or starts the boat
 * tween directly; the tween finishes in HandleBoatMoveComplete. The screen also shows the power
 * count with a per-second countdown, a mail badge, friend markers grouped by stage, and an ad
 * button armed by a countdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelbeTec.DesignPattern;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class UI008 : BaseUI 
{
	/// <summary>
	/// Map number parsed from the clicked cloud's parent name in DoLockClick; kept so
	/// OnBillingResult can unlock the map after it.
	/// </summary>
	ushort mMapNo;
	
	/// <summary>
	/// One sprite per power slot, found as children S11, S12 and so on; SetBanana swaps each sprite
	/// by comparing its index with the player's power.
	/// </summary>
	UISprite[] mBananaSpr = new UISprite[GConst.MAXBANANA];
	UISprite mHeadPic;
	UILabel mMoneyLab,mTimeLab;
	UILabel mMailNumLabel; 		//信件數labal物件
	UIScrollView mScrollView;
	GameObject mScrollViewObj,mMapPfb,mStagePfb,mBoat;
	GameObject mFirstStageBtn;
	GameObject mFriendPfb;
	GameObject mMailNumObj; 	//信件數
	GameObject mInviteGiftBtn;
	/// <summary>
	/// Set by HandleStageEnd and read by HandleBoatMoveComplete, which then opens UI 7 for the
	/// stage the boat reached.
	/// </summary>
	bool mAutoOpenUI007; 		//完成地圖關卡後是否開啟地圖關卡場景
	
	#region for guide map
	/// <summary>
	/// One flag shared by every stage, so each marker click flips it no matter which stage's group
	/// was clicked.
	/// </summary>
	bool mViewFriends;
	/// <summary>
	/// Gates RunPowerTime. It is set true when a countdown starts and false once power is full or
	/// unlimited.
	/// </summary>
	bool mTimeCoolDown = false;
	
	/// <summary>
	/// One-based stage the boat sits on, set by SetBoat and HandleBoatMoveComplete. It stays 0 if
	/// neither SetBoat call in InitMap succeeds.
	/// </summary>
	int mBoatStageNO;
	/// <summary>
	/// Local copy of the remaining cooldown, counted down by RunPowerTime. When both are zero,
	/// UpdatePowerTime knows no countdown is running and restarts the repeating invoke.
	/// </summary>
	int mPowerSeconds,mPowerMinutes;
	/// <summary>
	/// Scroll animation state. The step is the distance divided by 36, so moving from 0 to -720
	/// advances -20 per tick until the target is passed.
	/// </summary>
	float mScrollViewShiftY,mScrollViewDesY;
	
	/// <summary>
	/// Seconds handed to CountDownManager before the ad button becomes available again.
	/// </summary>
	float ADTIME = 300.0f;//5分
	
	/// <summary>
	/// Maps and clouds are indexed by map number minus one; stage points and trees by stage number
	/// minus one. All four are filled in order by InitMap.
	/// </summary>
	List<GameObject> mMapList = new List<GameObject>();
	List<GameObject>	mStagePointList = new List<GameObject>();
	List<GameObject>	mTreeList = new List<GameObject>();
	List<GameObject>	mCloudList = new List<GameObject>();	
	/// <summary>
	/// Friend markers keyed by stage number. The first marker of a stage stays in place and the
	/// rest fan out when opened; AddViewFriendsBox caps each stage at five.
	/// </summary>
	Dictionary<ushort,List<GameObject>> mFriendInfoDic = new Dictionary<ushort, List<GameObject>>();
	/// <summary>
	/// Friend picture widgets still waiting for a texture, keyed by friend ID; SetFriendsTexture
	/// fills them and empties the dictionary.
	/// </summary>
	Dictionary<string,UITexture> mFriendTextureDic = new Dictionary<string,UITexture>();
	
	/// <summary>
	/// Boat path points per page-local stage index, as x,y pairs in map-local units. The path used
	/// is chosen by the index of the stage the boat starts from.
	/// </summary>
	float[][][] PathAy = new float[GConst.MAXPAGESTAGENUM][][];
	
	GameObject mAdBtn;
	#endregion
	
	protected override void OnLoadComplete()
	{
		GameObject obj = null;
		for(int i=0;i<mBananaSpr.Length;i++)
		{
			// The format pads to two digits, so i=0 finds S11 and i=1 finds S12.
			obj = GameObjectUtil.FindChildGameObjectByName(gameObject,string.Format("S{0:00}",i + 11));
			mBananaSpr[i] = obj.GetComponent<UISprite>();
		}
		obj = GameObjectUtil.FindChildGameObjectByName(gameObject,"L12");
		mMoneyLab = obj.GetComponent<UILabel>();
		obj = GameObjectUtil.FindChildGameObjectByName(gameObject,"L11");
		mTimeLab = obj.GetComponent<UILabel>();
		
		mScrollViewObj = GameObjectUtil.FindChildGameObjectByName(gameObject,"P01");
		mScrollView = mScrollViewObj.GetComponent<UIScrollView>();
		mMapPfb = GameObjectUtil.FindChildGameObjectByName(gameObject,"P001");
		mStagePfb = GameObjectUtil.FindChildGameObjectByName(gameObject,"G0001");
		mFriendPfb = GameObjectUtil.FindChildGameObjectByName(gameObject,"B20");
		mBoat = GameObjectUtil.FindChildGameObjectByName(gameObject,"S17");
		// The head sprite is a child of the boat, so the player's picture moves with it.
		obj = GameObjectUtil.FindChildGameObjectByName(mBoat,"S02");
		mHeadPic = obj.GetComponent<UISprite>();
		MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mHeadPic, Singleton<GPlayer>.Inst.HeadKind);
		if(!string.IsNullOrEmpty(Singleton<FBManager>.Inst.MyFBID))
		{
			MonoSingleton<UIManager>.Inst.SetUITexture(GameObjectUtil.FindChildGameObjectByName(mBoat,"T01"), Singleton<FBManager>.Inst.MyFBPic);
		}
		mMailNumObj = GameObjectUtil.FindChildGameObjectByName(gameObject,"S51");
		obj = GameObjectUtil.FindChildGameObjectByName(gameObject,"L51");
		mMailNumLabel = obj.GetComponent<UILabel>();
		mAdBtn = GameObjectUtil.FindChildGameObjectByName(gameObject,"B09");
		ComponentUtil.SetButtonClickEvt(this,"B01","DoEffort");
		ComponentUtil.SetButtonClickEvt(this,"B02","DoConvert");
		ComponentUtil.SetButtonClickEvt(this,"B03","DoLoginGift");
		ComponentUtil.SetButtonClickEvt(this,"B04","DoAddFriend");
		ComponentUtil.SetButtonClickEvt(this,"B05","DoMail");
		ComponentUtil.SetButtonClickEvt(this,"B06","DoShop");
		ComponentUtil.SetButtonClickEvt(this,"B07","DoFriend");
		ComponentUtil.SetButtonClickEvt(this,"B08","DoOption");
		ComponentUtil.SetButtonClickEvt(this,"B09","DoAd");
		ComponentUtil.SetButtonClickEvt(this,"B11","DoBanana");
		ComponentUtil.SetButtonClickEvt(this,"B12","DoBuyMoney");
		// Paths, maps and stage points must exist before the power, mail and invite widgets are
		// refreshed against player data.
		InitPath();
		InitMap();
		InitAd();
		SetBanana();
		// Later power changes and friend texture arrivals call back into this screen.
		Singleton<GPlayer>.Inst.PowerChangeEvt = UpdateBananaInfo;
		Singleton<GPlayer>.Inst.FBTextureUpdateEvt = SetFriendsTexture;	
		SetMailNum(Singleton<GPlayer>.Inst.NewMailNum);
		SetInviteGiftBtnVisible();
	}
	
	/// <summary>
	/// Fills path indices 0 through 9. Because the array length is GConst.MAXPAGESTAGENUM, these
	/// assignments need it to be at least 10; point counts differ per index, for example 15 for
	/// index 0.
	/// </summary>
	void InitPath()
	{
		PathAy[0] = new float[][]
		{
			new float[]{-60,-345},
			new float[]{-50,-340},
			new float[]{-40,-335},
			new float[]{-30,-330},
			new float[]{-20,-325},
			new float[]{-10,-320},
			new float[]{0,-315},
			new float[]{10,-310},
			new float[]{20,-305},
			new float[]{30,-300},
			new float[]{40,-295},
			new float[]{50,-290},
			new float[]{60,-285},
			new float[]{70,-280},
			new float[]{80,-275}
		};
		
		PathAy[1] = new float[][]
		{
			new float[]{90,-270},
			new float[]{100,-265},
			new float[]{110,-260},
			new float[]{120,-255},
			new float[]{119,-250},
			new float[]{118,-245},
			new float[]{117,-240},
			new float[]{116,-235},
			new float[]{115,-230},
			new float[]{100,-225},
			new float[]{90,-220},
			new float[]{80,-215},
			new float[]{70,-210},
			new float[]{60,-200},
			new float[]{50,-200},
			new float[]{40,-210}
		};
		
		PathAy[2] = new float[][]
		{
			new float[]{30,-215},
			new float[]{20,-220},
			new float[]{10,-225},
			new float[]{0,-230},
			new float[]{-10,-235},
			new float[]{-20,-240},
			new float[]{-30,-245},
			new float[]{-40,-240},
			new float[]{-50,-235},
			new float[]{-60,-230},
			new float[]{-70,-225},
			new float[]{-80,-220},
			new float[]{-90,-215},
			new float[]{-100,-210},
			new float[]{-110,-205},
			new float[]{-120,-200},
			new float[]{-130,-195},
			new float[]{-140,-190},
			new float[]{-150,-185},
			new float[]{-150,-180},
			new float[]{-150,-175},
			new float[]{-150,-170},
			new float[]{-150,-165}			
		};
		
		PathAy[3] = new float[][]
		{
			new float[]{-160,-160},
			new float[]{-160,-155},
			new float[]{-160,-150},
			new float[]{-160,-145},
			new float[]{-160,-140},
			new float[]{-160,-135},
			new float[]{-160,-130},
			new float[]{-160,-125},
			new float[]{-160,-120},
			new float[]{-160,-115},
			new float[]{-160,-110},
			new float[]{-160,-100},
			new float[]{-155,-90},
			new float[]{-150,-80},
			new float[]{-145,-70},
			new float[]{-140,-60},
			new float[]{-135,-50},
			new float[]{-130,-40},
			new float[]{-120,-30},
			new float[]{-110,-20},
			new float[]{-100,-10},
			new float[]{-90,-10},
			new float[]{-80,-10},
			new float[]{-70,-10},
			new float[]{-60,-10},
			new float[]{-50,-10}
		};
		
		
		PathAy[4] = new float[][]
		{
			new float[]{-40,-10},
			new float[]{-30,-10},
			new float[]{-20,-5},
			new float[]{-10,-5},
			new float[]{0,-5},
			new float[]{10,0},
			new float[]{20,0},
			new float[]{30,5},
			new float[]{40,10},
			new float[]{50,10},
			new float[]{60,15},
			new float[]{70,20},
			new float[]{70,25},
			new float[]{70,30},
			new float[]{75,35},
			new float[]{75,40},
			new float[]{75,45},
			new float[]{75,50},
			new float[]{75,60},
			new float[]{75,70},
			new float[]{75,80},
			new float[]{70,90}	
		};
		
		PathAy[5] = new float[][]
		{
			new float[]{70,100},
			new float[]{65,110},
			new float[]{60,120},
			new float[]{60,130},
			new float[]{55,140},
			new float[]{55,150},
			new float[]{60,160},
			new float[]{60,170},
			new float[]{65,180},
			new float[]{70,190},
			new float[]{80,200},
			new float[]{90,210},
			new float[]{100,220},
			new float[]{110,230},
			new float[]{120,240},
			new float[]{130,250},
			new float[]{140,260},
			new float[]{150,270}
		};
		
		PathAy[6] = new float[][]
		{	
			new float[]{160,280},
			new float[]{170,290},
			new float[]{180,300},
			new float[]{190,310},
			new float[]{190,320},
			new float[]{190,330},
			new float[]{200,340},
			new float[]{200,350},
			new float[]{190,360},
			new float[]{190,370},
			new float[]{180,380},
			new float[]{170,390},
			new float[]{160,400},
			new float[]{150,410},
			new float[]{140,400},
			new float[]{130,390},
			new float[]{110,380},
			new float[]{100,370},
			new float[]{90,370},
			new float[]{80,360},
			new float[]{80,350},
			new float[]{70,340},
			new float[]{65,330},
			new float[]{60,320},
			new float[]{50,310},
			new float[]{40,300},
			new float[]{30,290},
			new float[]{30,280},
			new float[]{30,270},
			new float[]{20,260},
			new float[]{20,250}
		};
		
		PathAy[7] = new float[][]
		{	
			new float[]{15,240},
			new float[]{5,230},
			new float[]{-5,220},
			new float[]{-15,210},
			new float[]{-20,210},
			new float[]{-25,210},
			new float[]{-30,210},
			new float[]{-35,210},
			new float[]{-40,200},
			new float[]{-45,200},
			new float[]{-50,200},
			new float[]{-60,200},
			new float[]{-70,190},
			new float[]{-80,190},
			new float[]{-90,200},
			new float[]{-100,210}
		};
		
		PathAy[8] = new float[][]
		{	
			new float[]{-110,220},
			new float[]{-120,220},
			new float[]{-130,230},
			new float[]{-140,240},
			new float[]{-140,250},
			new float[]{-140,260},
			new float[]{-140,270},
			new float[]{-140,280},
			new float[]{-140,290},
			new float[]{-140,300},
			new float[]{-130,310},
			new float[]{-120,320}
		};
		
		PathAy[9] = new float[][]
		{	
			new float[]{-110,330},
			new float[]{-110,340},
			new float[]{-110,350},
			new float[]{-100,360},
			new float[]{-100,370},
			new float[]{-100,380},
			new float[]{-100,390},
			new float[]{-100,400},
			new float[]{-100,410},
			new float[]{-100,420},
			new float[]{-100,430},
			new float[]{-110,440},
			new float[]{-110,450},
			new float[]{-120,460},
			new float[]{-130,470},
			new float[]{-140,510},
			new float[]{-130,520},
			new float[]{-120,540},
			new float[]{-110,560},
			new float[]{-100,580},
			new float[]{-90,590},
			new float[]{-80,600},
			new float[]{-60,610},
			new float[]{-50,620}
		};
	}
	
	/// <summary>
	/// Walks stage numbers 1..StageConditionCount. With a page size of 10, stages 1-10 fall on map
	/// 1 and stage 11 starts map 2.
	/// </summary>
	void InitMap()
	{
		int count = Singleton<GData>.Inst.StageConditionCount;
		string objName;
		int mapNO;
		GameObject mapObj = null;
		for(int i=1;i<=count;i++)
		{
			mapNO = (i - 1) / GConst.MAXPAGESTAGENUM + 1;
			// Stages ascend, so mapNO exceeds the list count exactly at the first stage of each
			// page, and each page is created or found once.
			if(mapNO > mMapList.Count)
			{
				objName = string.Format("P{0:000}",mapNO);
				// An existing P### child is reused. P001 is the template found in OnLoadComplete,
				// so map 1 is the template itself.
				mapObj = GameObjectUtil.FindChildGameObjectByName(gameObject,objName);
				if(mapObj == null){
					mapObj = Instantiate(mMapPfb) as GameObject;
					mapObj.name = objName;
					mapObj.transform.parent = mScrollViewObj.transform;
					mapObj.transform.localScale = Vector3.one;
					TransformUtil.SetLocalPositionX(mapObj.transform,mMapPfb.transform.localPosition.x);
					// Each cloned page is stacked 959 units higher in y than the previous one.
					TransformUtil.SetLocalPositionY(mapObj.transform,mMapPfb.transform.localPosition.y + 959 * (mapNO-1));
				}			
				mMapList.Add(mapObj);
				GameObject obj = GameObjectUtil.FindChildGameObjectByName(mapObj,"G01");
				mCloudList.Add(obj);
				UIEventListener.Get(obj).onClick = DoLockClick;
				// Maps below LockMapNO have their cloud hidden; the locked map and those above it
				// keep the cloud.
				if(mapNO < Singleton<GPlayer>.Inst.LockMapNO){
					SetCloudVisible(mapNO,false);
				}else{
					SetCloudVisible(mapNO,true);
				}
			}
			InitStage(i,mapObj);
		}
		// First tries the stage one past StageScoreNum. That fails when it is out of range, or
		// when it opens a page whose map is beyond LockMapNO; the boat then falls back to
		// StageScoreNum.
		if(!SetBoat(Singleton<GPlayer>.Inst.StageScoreNum + 1))
		{
			SetBoat(Singleton<GPlayer>.Inst.StageScoreNum);
		}
		// Every stage up to the boat gets an enabled point, and every stage before the boat gets
		// its tree.
		for (int j =1;j<=mBoatStageNO;j++)
		{
			SetStagePoint(j,true);
			if(j!=mBoatStageNO){
				SetTreeVisible(j,true);
			}
		}
	}
	
	//stageNO 從1開始
	void InitStage(int stageNO,GameObject mapObj)
	{
		// Tree and stage children are looked up by page-local index plus one, so each page reuses
		// names such as TS01 and G0001.
		int index = GetStageIndex(stageNO);
		mTreeList.Add(GameObjectUtil.FindChildGameObjectByName(mapObj,string.Format("TS{0:00}",index + 1)));
		GameObject stageObj = GameObjectUtil.FindChildGameObjectByName(mapObj,string.Format("G{0:0000}",index + 1));
		if(stageObj == null)
		{
			stageObj = Instantiate(mStagePfb) as GameObject;
			stageObj.name = string.Format("G{0:0000}",stageNO);
			stageObj.transform.parent = mapObj.transform;
			stageObj.transform.localScale = Vector3.one;
			TransformUtil.SetLocalPositionX(stageObj.transform,GConst.MAPSTAGEPOSITION[index,0]);
			TransformUtil.SetLocalPositionY(stageObj.transform,GConst.MAPSTAGEPOSITION[index,1]);			
		}
		mStagePointList.Add(stageObj);
		GameObject obj = GameObjectUtil.FindChildGameObjectByName(stageObj,"B01");
		// The tenth point on each page uses icon077 for both its normal and disabled sprite.
		if(index == 9)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			if(btn){
				btn.normalSprite = "icon077";
				btn.disabledSprite = "icon077";
			}
		}
		// Exposed through FirstStageBtn.
		if (stageNO == 1)
		{
			mFirstStageBtn = obj;
		}
		// Star count comes from the stored score for this stage.
		byte star = Singleton<GData>.Inst.GetStageStar((ushort)stageNO, Singleton<GPlayer>.Inst.GetStageScore(stageNO));
		SetStar(stageNO,star);
		UIEventListener.Get(obj).onClick = DoStageClick;
		obj = GameObjectUtil.FindChildGameObjectByName(stageObj,"L01");
		UILabel label = obj.GetComponent<UILabel>();
		// DoStageClick parses this label back, so the label text is the only record of which stage
		// a button opens.
		label.text = stageNO.ToString();	
	}
	
	/// <summary>
	/// Clears pending textures, then adds markers for game friends followed by the FB friend list.
	/// Entries with an empty ID or stage 0 are skipped by AddViewFriendsBox.
	/// </summary>
	public void InitFriends()
	{
		mFriendTextureDic.Clear();
		int count = Singleton<GPlayer>.Inst.FriendNum;
		sFriend data;
		for(int i=0;i<count;i++)
		{
			data = Singleton<GPlayer>.Inst.Friend(i);
			AddViewFriendsBox(data);
		}
		count = Singleton<FBManager>.Inst.FBFriendList.Count;
		for(int i=0;i<count;i++)
		{
			data = Singleton<FBManager>.Inst.FBFriendList[i];
			AddViewFriendsBox(data);
		}
	}
	
	/// <summary>
	/// Ad availability starts false on every load and becomes true only when the countdown calls
	/// NextAd.
	/// </summary>
	void InitAd()
	{
		mAdBtn.SetActive(false);
		Singleton<GPlayer>.Inst.IsHaveAd = false;
	}
	
	/// <summary>
	/// Each time the screen is shown it repaints power, money and timer, then checks the ad state.
	/// </summary>
	protected override void OnShow(bool isShow)
	{
		if(isShow)
		{		
			MonoSingleton<SoundManager>.Inst.PlayBGM(1);
			SetBanana();
			UpdateMoney();
			UpdatePowerTime();
			CheckIsHaveAd();
		}
	}
	
	public override void OnUpdateInfo()
	{
		mMoneyLab.text = Singleton<GPlayer>.Inst.Money.ToString();
		if(mHeadPic != null){
			MonoSingleton<UIManager>.Inst.SetHeadPicSprite(mHeadPic, Singleton<GPlayer>.Inst.HeadKind);
		}		
	}
	
	/// <summary>
	/// Stage 0 maps to map 1; otherwise the map is (NO-1)/N+1. With N=10, stage 10 gives 9/10+1=1
	/// and stage 11 gives 2.
	/// </summary>
	ushort stageNOChangeMapNO(int NO)
	{
		if (NO == 0) //第1關
			return 1;
		
		NO--;
		return (ushort)(NO/GConst.MAXPAGESTAGENUM + 1);
	}
	
	//stageNo上限不超過mStagePointList.Count
	bool CheckStageNoRange(int no)
	{
		// Valid stage numbers run from 1 to the number of stage points built by InitMap.
		if (no <=0 || no > mStagePointList.Count) {
			return false;
		}
		return true;
	}
	
	void CheckIsHaveAd()
	{
		// Returns early when the legacy Network API reports the address 0.0.0.0.
		if(Network.player.ipAddress.ToString().Equals("0.0.0.0"))
			return;
		
		// Only for two GAME_FIRM values: shows the button if an ad is already pending, otherwise
		// schedules NextAd after ADTIME seconds.
		if(GConst.GAME_FIRM == eFirm.DorveLia || GConst.GAME_FIRM == eFirm.Tw)
		{
			if (Singleton<GPlayer>.Inst.IsHaveAd) {
				mAdBtn.SetActive(true);
			} else {
				MonoSingleton<CountDownManager>.Inst.AddCountDownEvent(ADTIME, NextAd);		
			}
		}
	}
	//stageNO 從1開始
	int GetStageIndex(int no)
	{
		// Zero-based position within a page. With N=10, stage 23 gives 22%10=2.
		return (no - 1) % GConst.MAXPAGESTAGENUM;
	}
	
	/// <summary>
	/// Uses the path of the boat's current stage and offsets y by the scroll view and map page
	/// positions, then scales both axes by 1/480. With both offsets 0, the point (-60,-345) becomes
	/// (-0.125,-0.71875).
	/// </summary>
	Vector3[] GetBoatMovePoint(int stageNO)
	{
		int stageIndex = GetStageIndex(stageNO);
		int nodeLength = PathAy[stageIndex].Length;
		ushort mapIndex = (ushort)(stageNOChangeMapNO(mBoatStageNO) - 1);
		Vector3[] path = new Vector3[nodeLength];
		for(int i=0;i<nodeLength;i++)
		{
			float tmpY = PathAy[stageIndex][i][1] + mScrollViewObj.transform.localPosition.y + mMapList[mapIndex].transform.localPosition.y ;
			path[i] = new Vector3(PathAy[stageIndex][i][0]/480f,tmpY/480f);
		}
		return path;
	}
	
	/// <summary>
	/// Builds a two-point path: the first point is the marker's current spot and the second is
	/// shifted by 75*index up when opening, down when closing. Index 2 opening moves +150.
	/// </summary>
	Vector3[] GetViewFriendsMovePath(float x,float y,int stageNO,int index,bool isOpen)
	{
		int stageIndex = GetStageIndex(stageNO);
		ushort mapIndex = (ushort)(stageNOChangeMapNO(stageNO) - 1);//地圖索引从0开始		
		Vector3[] path = new Vector3[2];
		
		int step;
		if (isOpen) {
			step = 75;			
		} else {
			step = -75;
		}
		
		for (int i=0; i<2; i++) {
			float tmpY = y + step * i * index + mScrollViewObj.transform.localPosition.y + mMapList[mapIndex].transform.localPosition.y ;
			path[i] = new Vector3(x/480f,tmpY/480f);
		}	
		return path;
	}	
	
	void DoLockClick (GameObject button)
	{
		if(Singleton<GPlayer>.Inst.IsDataError){
			Singleton<GMessage>.Inst.ShowCentralMsg(309);
			return ;		
		}
		
		// Parses the map number from the cloud's parent object name.
		mMapNo = ushort.Parse(button.transform.parent.name.Substring(this.name.Length - 4));
		if (mMapNo == 10)
		{
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[281]); //無此地圖
			return;
		}
		
		//月光 特例 解鎖訊息
		if (mMapNo == 1 && GConst.GAME_FIRM == eFirm.PeldaTro)
		{
			//解鎖需要迷你狗數量不足。
            Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[319, Singleton<GTextConst>.Inst[153, 4]], DoUnlockBilling, null);
		}
		else
		{
			MonoSingleton<UIManager>.Inst.OpenUI(32); // 開啟解鎖地圖畫面
			UI032 ui032 = MonoSingleton<UIManager>.Inst.GetUIComponent(32) as UI032;
			// Set mapNO
			if (ui032)
				ui032.MapNO = mMapNo;
		}
	}
	
	/// <summary>
	/// Reads the stage number from the sibling label L01, stores it as NowStageNo, opens UI 7 and
	/// advances the NewHandManager step.
	/// </summary>
	void DoStageClick(GameObject button)
	{		
		UILabel label = GameObjectUtil.FindChildGameObjectByName(button.transform.parent.gameObject,"L01").GetComponent<UILabel>();
		if(label == null){
			return ;
		}
		Singleton<AnimalBoard>.Inst.NowStageNo = ushort.Parse(label.text);
		MonoSingleton<UIManager>.Inst.OpenUI(7);
		MonoSingleton<NewHandManager>.Inst.NextStep();
	}
	
	/// <summary>
	/// DoEffort, DoConvert and DoLoginGift each only show central message 146.
	/// </summary>
	void DoEffort()
	{
		Singleton<GMessage>.Inst.ShowCentralMsg(146);
	}
	
	void DoConvert()
	{
		Singleton<GMessage>.Inst.ShowCentralMsg(146);
	}	
	
	void DoLoginGift()
	{
		Singleton<GMessage>.Inst.ShowCentralMsg(146);
	}
		
	/// <summary>
	/// Requires a network connection and a nonzero score on stage 10 before opening UI 20.
	/// </summary>
	void DoAddFriend()
	{
		if(!MonoSingleton<Protocol>.Inst.IsNetConnect){
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);
			return;
		}
		
		if(Singleton<GPlayer>.Inst.GetStageScore(10) == 0)
		{
			Singleton<GMessage>.Inst.ShowCentralMsg(299);
			return;
		}
		MonoSingleton<UIManager>.Inst.OpenUI(20);
	}
	
	/// <summary>
	/// After opening UI 17 the badge is hidden by passing 0.
	/// </summary>
	void DoMail()
	{
		if(Singleton<GPlayer>.Inst.IsDataError){
			Singleton<GMessage>.Inst.ShowCentralMsg(309);
			return ;		
		}
		
		if(MonoSingleton<Protocol>.Inst.IsNetConnect){
			MonoSingleton<UIManager>.Inst.OpenUI(17);
			SetMailNum(0);
		}else{
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);	
		}	
	}
	
	void DoShop()
	{
		if(Singleton<GPlayer>.Inst.IsDataError){
			Singleton<GMessage>.Inst.ShowCentralMsg(309);
			return ;		
		}
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.SHOP);
	}
	
	void DoFriend()
	{
		if(MonoSingleton<Protocol>.Inst.IsNetConnect){
            MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.FIND_SEARCH, eFriendFunction.FriendList);
		}else{
			Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[194]);	
		}			
	}
	
	void DoOption()
	{
          MonoSingleton<UIManager>.Inst.OpenUI(19); 
	}
	
	void DoBanana()
	{
		if(Singleton<GPlayer>.Inst.IsDataError){
			Singleton<GMessage>.Inst.ShowCentralMsg(309);
			return ;		
		}
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.POWER_FULL); //打開補充芭蕉頁面
	}
	
	void DoBuyMoney()
	{
		if(Singleton<GPlayer>.Inst.IsDataError){
			Singleton<GMessage>.Inst.ShowCentralMsg(309);
			return ;		
		}
		MonoSingleton<UIManager>.Inst.OpenUI((int)eUI.BUY_MONEY); //打開補充食糧_進貨頁面
	}
	
	void DoAd()
	{
		if(Singleton<GPlayer>.Inst.IsDataError){
			Singleton<GMessage>.Inst.ShowCentralMsg(309);
			return ;		
		}	
		// The confirm box calls ShowAd on accept.
		Singleton<GMessage>.Inst.ShowMessageBox(Singleton<GTextConst>.Inst[302], ShowAd, null);
	}
	
	/// <summary>
	/// Clears the ad state but does not reschedule. A new countdown starts through
	/// NextCountDownEvent or the next CheckIsHaveAd on show.
	/// </summary>
	void ShowAd(object data)
	{
		Singleton<PluginMgr>.Inst.DoFullAd();
		mAdBtn.SetActive(false);
		Singleton<GPlayer>.Inst.IsHaveAd = false;
	}
	
	void DoViewFriendsClick(GameObject button)
	{
		// The index is the stage number the marker was registered with in AddViewFriendsBox.
		int opBtnStageNo = button.GetComponent<UIBtnMsg>().Index;
		mViewFriends = !mViewFriends;
		SetViewFriendsMove(opBtnStageNo,mViewFriends);
	}
	
	/// <summary>
	/// Stars are children S01..S03, and star i is shown when i&lt;=num; with num=2, S01 and S02
	/// show and S03 hides. Missing star objects are skipped.
	/// </summary>
	void SetStar(int stageNO,byte num)
	{
		if(!CheckStageNoRange(stageNO)){
			return ;
		}
		GameObject star;
		for(byte i=1;i<=3;i++)
		{
			star = GameObjectUtil.FindChildGameObjectByName(mStagePointList[stageNO - 1],string.Format("S{0:00}",i));
			if(star)
			{
				if(i > num){
					star.SetActive(false);
				}else{
					star.SetActive(true);
				}
			}
		}	
	}
	
	void SetScrollViewMove(float des_y)
	{
		mScrollViewDesY = des_y;		
		mScrollViewShiftY = (des_y - mScrollViewObj.transform.localPosition.y) / 36f;
		// Ticks every 0.01 s until RunScrollViewMove detects arrival.
		InvokeRepeating("RunScrollViewMove", 0, 0.01f);
	}
	
	/// <summary>
	/// Snaps to the exact target, because the last step can overshoot, then starts the boat toward
	/// the next stage.
	/// </summary>
	void ScrollViewMoveEnd()
	{
		SetScrollViewY(mScrollViewDesY);
		CancelInvoke("RunScrollViewMove");
		
		SetBoatNextMove(mBoatStageNO + 1);
	}
	
	/// <summary>
	/// The sign of the step picks the arrival test. A zero step counts as upward, so it ends at
	/// once if the view is already at or above the target.
	/// </summary>
	void RunScrollViewMove()
	{
		if(mScrollViewShiftY >= 0.0f)
		{
			if(mScrollViewObj.transform.localPosition.y >= mScrollViewDesY){
				ScrollViewMoveEnd();
				return;
			}
		}else{
			if(mScrollViewObj.transform.localPosition.y <= mScrollViewDesY){
				ScrollViewMoveEnd();
				return;
			}				
		}
		SetScrollViewY(mScrollViewObj.transform.localPosition.y + mScrollViewShiftY);
	}
	
	/// <summary>
	/// The NGUI panel's clip offset is kept as the negative of the y position, so the clipped
	/// window stays fixed while the content moves.
	/// </summary>
	void SetScrollViewY(float value)
	{
		TransformUtil.SetLocalPositionY(mScrollViewObj.transform,value);
		UIPanel panel = mScrollViewObj.GetComponent<UIPanel>();
		if(panel){
			panel.clipOffset = new Vector2(0.0f,-mScrollViewObj.transform.localPosition.y);	
		}		
	}
	
	/// <summary>
	/// The scroll y is the negative of map y plus boat y, clamped to at most 0. A map at 0 with the
	/// boat at -300 gives 300, which clamps to 0.
	/// </summary>
	void SetCameraFollowBoat()
	{
		ushort mapIndex = (ushort)(stageNOChangeMapNO(mBoatStageNO) - 1);

		float scrollY = -(mMapList[mapIndex].transform.localPosition.y + mBoat.transform.localPosition.y);
		if(scrollY > 0.0f){
			scrollY = 0.0f;
		}
		SetScrollViewY(scrollY);
	}
	
	/// <summary>
	/// Fails for out-of-range stages, and for the first stage of a page whose map is beyond
	/// LockMapNO. On success the boat is parented to that stage's page at MAPBOATPOSITION[index]
	/// and the view follows it.
	/// </summary>
	bool SetBoat(int stageNO)
	{		
		if(!CheckStageNoRange(stageNO)){
			return false;
		}
		int index = GetStageIndex(stageNO);
		if (index == 0 && stageNOChangeMapNO(stageNO) > Singleton<GPlayer>.Inst.LockMapNO) 
		{
			return false;
		}		
		mBoat.transform.parent = mStagePointList[stageNO - 1].transform.parent;
		mBoat.transform.localScale = Vector3.one;
		TransformUtil.SetLocalPositionX(mBoat.transform,GConst.MAPBOATPOSITION[index][0]);
		TransformUtil.SetLocalPositionY(mBoat.transform,GConst.MAPBOATPOSITION[index][1]);
		mBoatStageNO = stageNO;
		SetCameraFollowBoat();		
		return true;
	}

	/// <summary>
	/// Scrolling is disabled during the 2 s linear tween. args carries the next stage number, which
	/// HandleBoatMoveComplete reads as args[0].
	/// </summary>
	void SetBoatNextMove(params object[] args)
	{
		mScrollView.enabled = false;
		Vector3[] path = GetBoatMovePoint(mBoatStageNO);		
		iTween.MoveTo(mBoat, iTween.Hash("path",path, "easeType", iTween.EaseType.linear, "time", 2f, "oncompletetarget", this.gameObject, "oncomplete", "HandleBoatMoveComplete", "oncompleteparams", args));
	}	
	
	//setCloudVisible parameter 為 true 時，要判斷地圖上的黑雲是否要改變。
	void SetCloudVisible(int mapNO,bool visible)
	{	
		if(mapNO <= 0 || mapNO > mCloudList.Count) {
			return;
		}
		
		if(mCloudList[mapNO - 1]) {
			mCloudList[mapNO -1].SetActive(visible);
		}	
		
		// The cloud button is enabled only when the cloud is visible and the last stage of that
		// map, mapNO*N, has at least one star.
		int lastStageNO = mapNO * GConst.MAXPAGESTAGENUM;
		if(visible && Singleton<GData>.Inst.GetStageStar((ushort)lastStageNO, Singleton<GPlayer>.Inst.GetStageScore(lastStageNO)) > 0) {			
			SetCloudEnable(mapNO,true);				
		}else{
			SetCloudEnable(mapNO,false);			
		}
	}
	/// <summary>
	/// Does nothing for inactive or missing clouds, so a hidden cloud stays as it was.
	/// </summary>
	void SetCloudEnable(int mapNO,bool enable)
	{	
		if(mapNO <= 0 || mapNO > mCloudList.Count) {
			return;
		}	
		
		if(mCloudList[mapNO - 1] == null || !mCloudList[mapNO -1].activeSelf) {
			return;
		}
		
		UIButton btn = mCloudList[mapNO -1].GetComponent<UIButton>();
		if(btn)
		{
			btn.isEnabled = enable;
		}
	}		
	/// <summary>
	/// Turns the cloud's animator on and schedules CloudAnimatorEnd after 2 s.
	/// </summary>
	void SetCloudAnimatorEnable(int mapNO,bool enable)
	{		
		if(mapNO <= 0 || mapNO > mCloudList.Count) {
			return;
		}	
		
		if(mCloudList[mapNO - 1])
		{
			Animator anim = mCloudList[mapNO -1].GetComponent<Animator>();
			if(anim)
			{
				anim.enabled = true;
				Invoke("CloudAnimatorEnd", 2f);
			}
		}
	}
	
	/// <summary>
	/// Stages that are not the last on a page (stageNO % N &gt; 0) switch to icon075 when enabled.
	/// The collider is toggled for every stage.
	/// </summary>
	void SetStagePoint(int stageNO,bool enable)
	{
		if(stageNO > mStagePointList.Count) {
			return; 
		}
		GameObject obj = GameObjectUtil.FindChildGameObjectByName(mStagePointList[stageNO - 1],"B01");
		if(obj == null) {
			return; 
		}
		if(stageNO % GConst.MAXPAGESTAGENUM > 0)
		{
			UISprite sprite = obj.GetComponent<UISprite>();
			if(sprite && enable){
				sprite.spriteName = "icon075";
			}	
			UIButton btn = obj.GetComponent<UIButton>();
			if(btn && enable){
				btn.normalSprite = "icon075";
				btn.disabledSprite = "icon075";
			}
		}	
		BoxCollider2D boxCollider = obj.GetComponent<BoxCollider2D>();
		if(boxCollider){
			boxCollider.enabled = enable;	
		}				
	}	
	
	void SetTreeVisible(int stageNO,bool tf)
	{
		if(stageNO > mTreeList.Count){
			return;	
		}
		mTreeList[stageNO - 1].SetActive(tf);
	}
	
	/// <summary>
	/// B04 is found lazily. It shows only while InviteID is empty; the same button is also wired to
	/// DoAddFriend.
	/// </summary>
	public void SetInviteGiftBtnVisible()
	{
		if(!mInviteGiftBtn){
			mInviteGiftBtn = GameObjectUtil.FindChildGameObjectByName(gameObject,"B04");
		}
		if(Singleton<GPlayer>.Inst.InviteID == string.Empty){
			mInviteGiftBtn.SetActive(true);
		}else{
			mInviteGiftBtn.SetActive(false);
		}
	}
	
	/// <summary>
	/// Does nothing if the tree is already active. Stage 4 is activated without the animator and
	/// the E036 effect; TreeEffectEnd turns the animator off when the effect finishes.
	/// </summary>
	void ShowTree(int stageNO)
	{
		if(stageNO > mTreeList.Count){
			return;	
		}
		GameObject treeObj = mTreeList[stageNO - 1];
		if(!treeObj || treeObj.activeInHierarchy){
			return ;	
		}
		
		//不是第4關才有顯示，目前除了第四關都會有樹
		if( stageNO != 4)
		{
			Animator anim = treeObj.GetComponent<Animator>();
			if(anim){
				anim.enabled = true;
				MonoSingleton<EffectManager>.Inst.SetEffect("E036",treeObj, Vector3.one, TreeEffectEnd);
			}
		}
		treeObj.SetActive(true);
	}
	
	/// <summary>
	/// Slots with an index below Power get icon033 and the rest get icon137.
	/// </summary>
	public void SetBanana()
	{	
		for(int i=0;i<GConst.MAXBANANA;i++)
		{	
			if(i < Singleton<GPlayer>.Inst.Power)
			{
				mBananaSpr[i].spriteName = "icon033";
			}
			else
			{
				mBananaSpr[i].spriteName = "icon137";
			}
		}		
	}
	
	void UpdateMoney()
	{
		mMoneyLab.text = Singleton<GPlayer>.Inst.Money.ToString();		
	}
	
	/// <summary>
	/// Resyncs the local countdown from GPlayer. The 1 s repeating invoke starts only when the
	/// local counter was 0:00, so a running timer is updated rather than restarted.
	/// </summary>
	public void UpdatePowerTime()
	{
		int reduceMinute = Singleton<GPlayer>.Inst.PowerCooldownMinutes;
		int reduceSecond = Singleton<GPlayer>.Inst.PowerCooldownSeconds;
		
		if (reduceMinute <= 0 && reduceSecond <= 0)
		{
			mPowerMinutes = 0;
			mPowerSeconds = 0;	
			ShowPowerTime(mPowerMinutes,mPowerSeconds);
		}
		else
		{
			if(mPowerMinutes == 0 && mPowerSeconds == 0)
			{
				//更新剩餘芭蕉秒回時間 如果計時已經歸0則需要重新取回計時
				CancelInvoke("RunPowerTime");
				InvokeRepeating("RunPowerTime", 0, 1f);
				mTimeCoolDown = true;
			}
			mPowerMinutes = reduceMinute;
			mPowerSeconds = reduceSecond;
		}		
	}
	/// <summary>
	/// Unlimited shows ∞. At 0:00, power equal to max shows FULL and power above max shows the
	/// excess; below max the label is left as it was. Otherwise m=75, s=5 shows 1:15:05.
	/// </summary>
	void ShowPowerTime(int m,int s)
	{
		if(Singleton<GPlayer>.Inst.IsUnlimited){
			mTimeLab.text = "∞";
			CancelInvoke("RunPowerTime");
			mTimeCoolDown = false;
			return ;
		}
		
		if(m == 0 && s == 0)
		{
			if(Singleton<GPlayer>.Inst.Power >= GConst.MAXPOWERVALUE)
			{	
				if(Singleton<GPlayer>.Inst.Power == GConst.MAXPOWERVALUE)
					mTimeLab.text = "FULL";
				else
					mTimeLab.text = (Singleton<GPlayer>.Inst.Power - GConst.MAXPOWERVALUE).ToString();
				
				CancelInvoke("RunPowerTime");
				mTimeCoolDown = false;
			}
		}else{
			int h = 0;
			if(m >= 60)
			{
				h = m / 60;
				m = m % 60;
			}
			mTimeLab.text = string.Format("{0:0}:{1:00}:{2:00}",h,m,s);
		}
	}
	
	public void SetMailNum(int num)
	{
		if(mMailNumObj == null){
			return ;
		}
		if(num > 0){
			mMailNumObj.SetActive(true);		
			mMailNumLabel.text = num.ToString();
		}else{
			mMailNumObj.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Trace: at 30:01 a tick gives 30:00, which adds power if 30 % MAXPOWERCOOLDOWN == 0. The next
	/// tick gives seconds -1, which rolls over to 29:59. At 0:00 each tick adds one power and stays
	/// at zero.
	/// </summary>
	void RunPowerTime()
	{
		if(!mTimeCoolDown) {
			return;	
		}
		mPowerSeconds --;
		if(mPowerSeconds <=0)
		{
			if(mPowerMinutes <= 0)
			{
				mPowerSeconds = 0;
				Singleton<GPlayer>.Inst.AddPower(1,true);
				SetBanana();
			}else{
				//下一个30分钟发送一個回復的指令
				if(mPowerSeconds == 0)
				{
					if(mPowerMinutes % GConst.MAXPOWERCOOLDOWN == 0)
					{
						Singleton<GPlayer>.Inst.AddPower(1,true);
						SetBanana();
					}
				}else{
					mPowerSeconds = 59;
					mPowerMinutes --;	
				}
			}
		}
		ShowPowerTime(mPowerMinutes,mPowerSeconds);
	}
	
	/// <summary>
	/// Toggles the S01 child, which holds the friend name.
	/// </summary>
	void SetViewFriendsNameVisible(GameObject obj,bool tf)
	{
		if(obj == null){
			return;
		}
		GameObject subObj = GameObjectUtil.FindChildGameObjectByName(obj,"S01");
		if(subObj != null){
			subObj.SetActive(tf);
		}
	}
	
	void SetViewFriendsBoxCollider2D(GameObject obj,bool tf)
	{
		if(obj == null){
			return;
		}
		BoxCollider2D bCollider = obj.GetComponent<BoxCollider2D>();
		if(!bCollider){
			return;
		}
		// The collider is 1200x2800 while open and 100x100 while closed.
		if(tf){
			bCollider.size = new Vector2(1200,2800);
		}else{
			bCollider.size = new Vector2(100,100);
		}
	}
	
	/// <summary>
	/// Names are hidden at once when closing but shown only when each tween completes. Scrolling
	/// stays off until HandleViewFriendComplete turns it back on.
	/// </summary>
	void SetViewFriendsMove(int stageNo,bool isOpen)
	{
		if(!mFriendInfoDic.ContainsKey((ushort)stageNo)){
			return ;	
		}
		List<GameObject> objList = mFriendInfoDic[(ushort)stageNo];
		if(objList.Count == 0) {
			return;
		}else if(objList.Count == 1){
			SetViewFriendsNameVisible(objList[0],isOpen);
			SetViewFriendsBoxCollider2D(objList[0],isOpen);
		}else
		{
			SetViewFriendsNameVisible(objList[0],isOpen);
			SetViewFriendsBoxCollider2D(objList[0],isOpen);
			for(int i = 1;i<objList.Count;i++)
			{
				if(!isOpen){
					SetViewFriendsNameVisible(objList[i],isOpen);
				}
				object[] args = new object[] {objList[i],isOpen};
				Vector3[] path = GetViewFriendsMovePath(objList[i].transform.localPosition.x,objList[i].transform.localPosition.y,stageNo,i,isOpen);
				iTween.MoveTo(objList[i], iTween.Hash("path",path, "easeType", iTween.EaseType.linear, "time", 0.3f, "oncompletetarget", this.gameObject, "oncomplete", "HandleViewFriendComplete", "oncompleteparams", args));
				
			}
            mScrollView.enabled = false;
		}
	}
	
	/// <summary>
	/// Skips empty IDs and stage 0. Each further marker on a stage sits 5 units higher and one
	/// depth step above the last; at five markers new ones are dropped.
	/// </summary>
	public void AddViewFriendsBox(sFriend data)
	{
		if(data.ID == string.Empty || data.StageNo == 0){
			return;	
		}
		
		int stageIndex = GetStageIndex(data.StageNo);
		int mapIndex = stageNOChangeMapNO(data.StageNo) - 1;
		
		GameObject parentObj = mMapList[mapIndex];
		if(parentObj == null){
			return ;
		} 
		List<GameObject> objList;
		if(mFriendInfoDic.ContainsKey((ushort)data.StageNo)){
			objList = mFriendInfoDic[(ushort)data.StageNo];
			if(objList.Count >= 5){
				return ;	
			}						
		}else{
			objList = new List<GameObject>();
			mFriendInfoDic.Add(data.StageNo,objList);
		}
		GameObject obj = Instantiate(mFriendPfb) as GameObject;
		obj.name = data.ID;
		obj.transform.parent = mStagePointList[data.StageNo - 1].transform.parent;
		obj.transform.localScale = new Vector3(0.7f,0.7f);
		TransformUtil.SetLocalPositionX(obj.transform,GConst.MAPFRIENDVIEWPOS[stageIndex,0]);
		TransformUtil.SetLocalPositionY(obj.transform,GConst.MAPFRIENDVIEWPOS[stageIndex,1] + objList.Count * 5);
		objList.Add(obj);
		UISprite pic = obj.GetComponentInChildren<UISprite>();
		pic.depth = 44 + objList.Count;
		UIBtnMsg msg = obj.AddComponent<UIBtnMsg>();
		msg.SetOnClickFunction(this.gameObject,"DoViewFriendsClick",data.StageNo);
		GameObject subObj = GameObjectUtil.FindChildGameObjectByName(obj,"L01");		
		UILabel label = subObj.GetComponentInChildren<UILabel>();
		label.text = data.Name;
		subObj = GameObjectUtil.FindChildGameObjectByName(obj,"S01");			
		subObj.SetActive(false);
		
		subObj = GameObjectUtil.FindChildGameObjectByName(obj,"S02");
		pic = subObj.GetComponentInChildren<UISprite>();
		pic.depth = 44 + objList.Count;
		MonoSingleton<UIManager>.Inst.SetHeadPicSprite(pic, data.HeadPic);
		
		if(!string.IsNullOrEmpty(Singleton<FBManager>.Inst.MyFBID) && !string.IsNullOrEmpty(data.SociaID)){
			
			subObj = GameObjectUtil.FindChildGameObjectByName(obj,"T01");
			UITexture tex = subObj.GetComponentInChildren<UITexture>();
			if(tex)
			{
				tex.depth = 100 + objList.Count;
				// Without a texture yet, the widget waits in mFriendTextureDic. Dictionary.Add
				// throws if the same friend ID is already waiting.
				if(data.Texture == null)
				{
					mFriendTextureDic.Add(data.ID,tex);
				}else{
					MonoSingleton<UIManager>.Inst.SetUITexture(tex, data.Texture);				
				}
			}
		}
	}
	
	/// <summary>
	/// Applies each texture GPlayer now has, then clears every entry, including ones that still had
	/// no texture.
	/// </summary>
	void SetFriendsTexture()
	{
		if(mFriendTextureDic.Count == 0){
			return ;
		}
		foreach (KeyValuePair<string,UITexture> item in mFriendTextureDic)
		{		
			Texture2D tex = Singleton<GPlayer>.Inst.GetFriendTexture(item.Key);
			if(tex != null)
			{
				item.Value.gameObject.transform.localPosition = Vector3.zero;
				MonoSingleton<UIManager>.Inst.SetUITexture(item.Value,tex);
			}
		}
		mFriendTextureDic.Clear();
	}
	
	//下個關卡的地圖移動
	void HandleCameraBoatMoveNextStage()
	{
		int nextStageNO = mBoatStageNO + 1;
		if(stageNOChangeMapNO(nextStageNO) > Singleton<GPlayer>.Inst.LockMapNO) {
			return;
		}
		ushort mapIndex = (ushort)(stageNOChangeMapNO(nextStageNO) - 1);//地圖索引从0开始
		int stageIndex = GetStageIndex(nextStageNO);
		float scrollY = -(mMapList[mapIndex].transform.localPosition.y + GConst.MAPBOATPOSITION[stageIndex][1]);
		if(scrollY < 0.0f)
		{
			SetScrollViewMove(scrollY);			
		}else{
			SetBoatNextMove(nextStageNO);
		}		
	}
	
	/// <summary>
	/// The stage number arrives boxed in args[0] from SetBoatNextMove.
	/// </summary>
	void HandleBoatMoveComplete(object[] args)
	{
		mScrollView.enabled = true;
		mBoatStageNO = (int)args[0];
		SetStagePoint(mBoatStageNO,true);
		if(mAutoOpenUI007){
			Singleton<AnimalBoard>.Inst.NowStageNo = (ushort)mBoatStageNO;
			MonoSingleton<UIManager>.Inst.OpenUI(7);
		}
	}
	void HandleViewFriendComplete(object[] args)
	{
		GameObject obj = args[0] as GameObject;
		bool isOpen = Convert.ToBoolean(args[1]);
		SetViewFriendsNameVisible(obj,isOpen);
		mScrollView.enabled = true;
	}
	
	//完成地圖關卡
	public void HandleStageEnd(int stageNo, uint score, bool autoNext)
	{
		mAutoOpenUI007 = autoNext;
		if(score >= Singleton<GPlayer>.Inst.GetStageScore(stageNo))
		{
			byte star = Singleton<GData>.Inst.GetStageStar((ushort)stageNo,score);
			if(star == 0){
				return;
			}
			SetStar(stageNo,star);
		}
		
		if(stageNo < mBoatStageNO) {
			return ;	
		}
		
		//顯示隱藏地圖
		if(GetStageIndex(stageNo) == 9)
		{
			SetCloudEnable(stageNOChangeMapNO(stageNo),true);
		}
		if(stageNo >= Singleton<GData>.Inst.StageConditionCount){
			return;
		}
		// The tree is shown at the boat's current stage before the boat leaves it.
		ShowTree(mBoatStageNO);//stageNO
		HandleCameraBoatMoveNextStage();
		MonoSingleton<NewHandManager>.Inst.NextStep();
	}
	
	//解鎖地圖
	public void HandleUnlock(ushort mapNO)
	{
		if(mapNO != Singleton<GPlayer>.Inst.LockMapNO + 1) {
			return;
		}
		MonoSingleton<UIManager>.Inst.CloseUI(32);
		SetCloudAnimatorEnable(Singleton<GPlayer>.Inst.LockMapNO,true);
		Singleton<GPlayer>.Inst.LockMapNO += 1;
		//收集資料
		Singleton<GameDataManager>.Inst.Save();
		HandleCameraBoatMoveNextStage();
	}	
	
	#region 
	public void TreeEffectEnd(object args)
	{
		GameObject obj = args as GameObject;
		if(obj == null){	
			return ;
		}
		Animator anim = obj.GetComponent<Animator>();
		if(anim){
			anim.enabled = false;
		}		
	}
	
	/// <summary>
	/// Runs after HandleUnlock has raised LockMapNO. Going from 2 to 3 gives index 2, which hides
	/// the cloud of map 2, the one just animated.
	/// </summary>
	public void CloudAnimatorEnd()
	{
		int index = Singleton<GPlayer>.Inst.LockMapNO - 1;
		SetCloudVisible(index,false);
	}
	#endregion
	
	/// <summary>
	/// Sets the pending flag, and shows the button only while UI 8 is visible.
	/// </summary>
	public void NextAd()
	{
		D.Log("NextAd");
		Singleton<GPlayer>.Inst.IsHaveAd = true;
		if(MonoSingleton<UIManager>.Inst.IsUIVisible(8))
		{
			mAdBtn.SetActive(true);	
		}
	}
	public void NextCountDownEvent()
	{
		MonoSingleton<CountDownManager>.Inst.AddCountDownEvent(ADTIME, NextAd);	
	}
	
	public void DoUnlockBilling(object data)
    {	
		// Passes "021" as the code and names this screen's ResName and OnBillingResult as the
		// result callback.
		CmBillingAndroid.Instance.DoBilling(true, true, string.Format("{0:000}", 21), string.Empty, ResName, "OnBillingResult");
    }
		
	public void OnBillingResult(string result)
    {
		// The second '|'-separated field is the status. "1" unlocks the map after mMapNo; a result
		// with fewer than two fields throws IndexOutOfRangeException.
		string[] sary = result.Split('|');
        switch(sary[1])
        {
            case "1": // 成功
				HandleUnlock((ushort)(mMapNo+1));
                break;
            case "2": // 失敗
                break;
        }
    }
	
	public override string ResName
	{
		get { return "UI008";}
	}
	
	/// <summary>
	/// Power-change callback: resyncs the timer, repaints the slots and saves.
	/// </summary>
	public void UpdateBananaInfo()
	{
		UpdatePowerTime();
		SetBanana();
		Singleton<GameDataManager>.Inst.Save();
	}

	public GameObject FirstStageBtn
	{
		get{return mFirstStageBtn;}
	}	
	
	public bool IsTimeCooldown
	{
		get {return mTimeCoolDown;}
		set {mTimeCoolDown = value;}
	}
}
