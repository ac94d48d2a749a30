/*
 * Value types that carry game data. Most constructors copy a flat table row with numbered fields
 * into fixed-length arrays sized by GConst or by literals. The constructors that take a bool exist
 * to allocate arrays and set defaults, because a struct's default value leaves every array null.
 * Their bool argument is not read.
 */
using System;
using UnityEngine;

/// <summary>
/// Three nine-slot part sets that AnimalTransformer selects by motion or bomb.
/// </summary>
public struct sAnimalBodyInfo
{
    public sBodyInfo[] Normal;
    public sBodyInfo[] Red;
    public sBodyInfo[] Yellow;

    /// <summary>
    /// Without this constructor, default(sAnimalBodyInfo) leaves all three arrays null, and
    /// AnimalTransformer would fail on indexing.
    /// </summary>
    public sAnimalBodyInfo(bool flag)
    {
        Normal = new sBodyInfo[GConst.ANIMALBODYNUMBER];
        Red = new sBodyInfo[GConst.ANIMALBODYNUMBER];
        Yellow = new sBodyInfo[GConst.ANIMALBODYNUMBER];
    }
}

[Serializable]
public struct sStageCondition
{
	public sStageTarget	Condition;
	public sStageTarget[] 	TargetAy;		//最多四個目標
	public uint[] 			ScoreAy;		//分數門檻
	public sItem[]			PrizeAy;		//獎品
	public uint				StringNo;
	public ushort			ThrowTime;

	/// <summary>
	/// A struct constructor must assign every field, and this one assigns each field or each member
	/// of Condition before returning.
	/// </summary>
	public sStageCondition(sStageConditionType data)
	{
		Condition.Kind	= data.ConditionKind;
		Condition.Value	= data.ConditionValue;

		// Four targets come from MAXSTAGETARGETNUM, while scores and prizes use a literal 3, which
		// equals MAXSTAGESTARTNUM.
		TargetAy		= new sStageTarget[GConst.MAXSTAGETARGETNUM];
		TargetAy[0].Kind= data.TargetKind1;
		TargetAy[1].Kind= data.TargetKind2;
		TargetAy[2].Kind= data.TargetKind3;
		TargetAy[3].Kind= data.TargetKind4;
		TargetAy[0].Value= data.TargetValue1;
		TargetAy[1].Value= data.TargetValue2;
		TargetAy[2].Value= data.TargetValue3;
		TargetAy[3].Value= data.TargetValue4;

		ScoreAy			= new uint[3];
		ScoreAy[0]		= data.Score1;
		ScoreAy[1]		= data.Score2;
		ScoreAy[2]		= data.Score3;

		// Each prize slot pairs PrizeN with NumberN.
		PrizeAy			= new sItem[3];
		PrizeAy[0].ID	= data.Prize1;
		PrizeAy[0].Num	= data.Number1;
		PrizeAy[1].ID	= data.Prize2;
		PrizeAy[1].Num	= data.Number2;
		PrizeAy[2].ID	= data.Prize3;
		PrizeAy[2].Num	= data.Number3;

		StringNo		= data.StringNo;
		ThrowTime		= data.ThrowTime;
	}
}

/// <summary>
/// A random table that holds six animal entries and five status entries.
/// </summary>
public struct sStageRandomList
{
	public ushort No;
	public byte[] Animal;
	public byte[] Status;
    public byte SpecialObjectNo;
    public byte Rate;

	public sStageRandomList(sStageRandomListType data)
	{
		No		= data.No;

		Animal 	= new byte[GConst.MAX_ANIMAL_RANDOM_NO];
		Animal[0]= data.Animal1;
		Animal[1]= data.Animal2;
		Animal[2]= data.Animal3;
		Animal[3]= data.Animal4;
		Animal[4]= data.Animal5;
		Animal[5]= data.Animal6;

		Status	= new byte[GConst.MAX_STATUS_RANDOM_NO];
		Status[0]= data.Status1;
		Status[1]= data.Status2;
		Status[2]= data.Status3;
		Status[3]= data.Status4;
		Status[4]= data.Status5;

		SpecialObjectNo = data.SpecialObject;
		Rate 	= data.Rate;
	}
}

public struct sMixList
{
	public eEvolutionType	EvolutionType;
	public byte				Num;
	
	public sMixList(eEvolutionType evoType, byte num)
	{
		EvolutionType = evoType;
		Num = num;
	}
}

/// <summary>
/// One Kind per throw slot.
/// </summary>
public struct sNewHandThrowList
{
	public ushort StageNo;
	public byte Round;
	public byte[] Kind;
	
	public sNewHandThrowList(bool flag)
	{
		StageNo = 0;
		Round = 0;
		Kind = new byte[GConst.THROWOBJNUM];
	}
}

/// <summary>
/// Holds a single board column with BOARDSIZE entries.
/// </summary>
public struct sFallColumn
{
	public byte[] FallAy;
	
	public sFallColumn(bool flag)
	{
		FallAy = new byte[GConst.BOARDSIZE];
	}
}

public struct sNewHandFallList
{
	public ushort StageNo;
	public byte Round;
	public sFallColumn[] Column;

	/// <summary>
	/// new sFallColumn[n] yields structs whose FallAy is null, so the loop constructs each column
	/// to allocate its array.
	/// </summary>
	public sNewHandFallList(bool flag)
	{
		StageNo = 0;
		Round = 0;
		Column = new sFallColumn[GConst.BOARDSIZE];
		for(int i=0; i<GConst.BOARDSIZE; ++i)
		{
			Column[i] = new sFallColumn(true);
		}
	}
}

[Serializable]
public struct sItemType
{
	public ushort ID;
	public uint Icon;
	public uint NameID;
	public int[] ArgAy;

	public sItemType(sItemDataType data)
	{
		ID 			= data.ID;
		Icon		= data.Icon;
		NameID 		= data.NameID;
		// Holds a fixed ten arguments, copied one-to-one from Arg1 to Arg10.
		ArgAy 		= new int[10];
		ArgAy[0]	= data.Arg1;
		ArgAy[1]	= data.Arg2;
		ArgAy[2]	= data.Arg3;
		ArgAy[3]	= data.Arg4;
		ArgAy[4]	= data.Arg5;
		ArgAy[5]	= data.Arg6;
		ArgAy[6]	= data.Arg7;
		ArgAy[7]	= data.Arg8;
		ArgAy[8]	= data.Arg9;
		ArgAy[9]	= data.Arg10;
	}
}

/// <summary>
/// Defaults to happy, with no callback.
/// </summary>
public struct sCentralMsgContent
{
	public uint TextNo;
	public bool IsHappy;
	public Action Act;
	
	public sCentralMsgContent(bool flag)
	{
		TextNo = 0;
		IsHappy = true;
		Act = null;
	}
}

public struct sFacebookFriend
{
	public string ID;
	public string Name;
	public string PictureUrl;
	public Texture2D Picture;
	
	public sFacebookFriend(bool flag)
	{
		ID = string.Empty;
		Name = string.Empty;
		PictureUrl = string.Empty;
		Picture = null;
	}
}

/// <summary>
/// Default player state is built by the bool constructor.
/// </summary>
[Serializable]
public struct sPlayer
{
    public string ID;
	public string SociaID;	//社交帳號ID
    public string Name;
	public string HeadPic;
	public string InviteID;
	public byte TodayDate;
	public uint Money;
	public uint VMoney;
	public byte NewHandStep;
    public byte Power;
    public DateTime PowerFullTime;
	public ushort LockMapNO;
    public int LoginNum;
	public int DayAwardKind;
	public sItem[] ItemAy;
	public int NewMailNum;
	public bool IsDataError;
	
	public sPlayer(bool tf)
	{
		ID = string.Empty;
		SociaID = string.Empty;
		Name = string.Empty;
		HeadPic = "7";
		InviteID = string.Empty;
		// The day of the month (1–31) fits in a byte.
		TodayDate = (byte)DateTime.Now.Day;
		Money = 0;
		VMoney = 0;
		NewHandStep = 0;
        // A new player starts at full power, with the full-power time set to creation.
        Power = GConst.MAXPOWERVALUE;
        PowerFullTime = DateTime.Now;
		LockMapNO = 1;
		DayAwardKind = 1;
        LoginNum = 0;
		// An empty array rather than null, so the item list can be iterated directly.
		ItemAy = new sItem[0];
		NewMailNum = 0;
		IsDataError = false;
	}
}
