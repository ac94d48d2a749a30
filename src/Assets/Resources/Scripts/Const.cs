/*
 * Global game constants: throw slots, map coordinates for ten stage slots, board and cube
 * geometry, limits that size the fixed arrays in DataType, and stamina values. VERSION is split on
 * dots to derive a numeric game version, a firm enum and a display string. The firm in turn
 * selects the download path.
 */
using System;
using UnityEngine;

public static class GConst
{
    //動物位置
    public static Vector3[] THROWPOSITION = new Vector3[3] { new Vector3(-185, 370), new Vector3(-90, 300), new Vector3(-30, 300) };
    //地圖關卡位置
    public static int[,] MAPSTAGEPOSITION = new int[,] { { -90, -426 }, { 32, -340 }, { 95, -235 }, { -125, -235 }, { -100, -60 }, { 75, 15 }, { 125, 200 }, { 35, 245 }, { -45, 165 }, { -141, 245 } };
    //地圖船隻位置
    public static int[][] MAPBOATPOSITION = new int[10][] { 
        new int[] {-70, -350}, 
        new int[] {80, -275}, 
        new int[] {40, -210},
        new int[] {-150, -160},
        new int[] {-50, -10},
        new int[] {70, 90},
        new int[] {150, 270},
        new int[] {20, 250},
        new int[] {-100, 210},
        new int[] {-120, 320}
    };
    /// <summary>
    /// Like the stage and boat tables, this holds ten x,y pairs, the same count as MAXPAGESTAGENUM.
    /// </summary>
    public static int[,] MAPFRIENDVIEWPOS = new int[,] { { -16, -383 }, { 107, -297 }, { 170, -192 }, { -51, -192 }, { -26, -16 }, { 150, 59 }, { 200, 243 }, { 110, 289 }, { 24, 165 }, { -67, 287 } };
       
    public const string VERSION = "2.1.0.0";

    #region 遊戲內數值設定
    /// <summary>
    /// Sizes both the column count and each column's length in sNewHandFallList, so one fall list
    /// holds 9 × 9 = 81 entries.
    /// </summary>
    public const int BOARDSIZE = 9;
    public const byte MAXBANANA = 5;
    /// <summary>
    /// Also the length of sStageRandomList.Animal, through MAX_ANIMAL_RANDOM_NO, which has the same
    /// value.
    /// </summary>
    public const int MAXANIMALTYPE = 6;//最後兩種是石頭怪、垃圾桶，要另外亂數決定
    /// <summary>
    /// Matches the three entries of THROWPOSITION and the Kind array of sNewHandThrowList.
    /// </summary>
    public const int THROWOBJNUM = 3;

    /// <summary>
    /// Nine cubes of this width cover 540 units.
    /// </summary>
    public const int CUBEWIDTH = 60;

    public const float ORGX = -240;
    public const float ORGY = 180;

    /// <summary>
    /// A format string whose {0} receives the animal index.
    /// </summary>
    public const string ANIMALFILENAME = "Animal_{0}";

    /// <summary>
    /// A count of configuration items per map stage.
    /// </summary>
    public const byte STAGEATTRIBUTENO = 6;//地圖關卡設定的資料項數
    public const byte MAXFLOORNO = 5;
    /// <summary>
    /// The nine part slots that AnimalTransformer fills from index 0 to 8.
    /// </summary>
    public const byte ANIMALBODYNUMBER = 9;
    public const byte MAXSTAGETARGETNUM = 4;
    public const byte MAXSTAGESTARTNUM = 3;

    //亂數(動物，Evo，石頭)
    //基礎：10000、10004、10005
    //地圖：10-19 - 100；20-29 - 200；30-39 - 300

    public const byte MAX_ANIMAL_RANDOM_NO = 6;
    /// <summary>
    /// Sizes sStageRandomList.Status. MAX_ANIMAL_RANDOM_NO above sizes its Animal array.
    /// </summary>
    public const byte MAX_STATUS_RANDOM_NO = 5;

    #endregion

    #region 體力
    public const byte MAXPOWERVALUE = 5;    //體力最大值
    /// <summary>
    /// Measured in minutes.
    /// </summary>
    public const int MAXPOWERCOOLDOWN = 30; //最大值為30分鐘
    #endregion

    public const byte MAXPAGESTAGENUM = 10;

    #region 取得版本號
    /// <summary>
    /// 取得目前設定檔的的版本號
    /// </summary>
    public static int GAME_VERSION
    {
        get
        {
            string[] verAy = VERSION.Split('.');
            // Combines the second and third version parts. A version of the form x.12.3.y gives 12
            // × 100 + 3 = 1203.
            return Convert.ToInt32(verAy[1]) * 100 + Convert.ToInt32(verAy[2]);
        }
    }

    public static eFirm GAME_FIRM
    {
        get
        {
            string[] verAy = VERSION.Split('.');
            // The first version part is read as the firm enum.
            return EnumUtil.IntToEnum<eFirm>(Convert.ToInt32(verAy[0]));
        }
    }

    /// <summary>
    /// 取得目前設定檔的的版本號
    /// </summary>
    public static string GAME_VERSION_STRING
    {
        get
        {
            // Skips past the first dot, so "x.b.c.d" shows as "ver b.c.d". With no dot, IndexOf
            // gives -1, and adding 1 keeps the whole string.
            int i = VERSION.IndexOf('.', 0) + 1;
            string result = VERSION.Substring(i);
            return string.Format("ver {0}", result);
        }
    }
#endregion

    #region 取得下載資料位置
    public static string GAME_LOADPATH
    {
        get
        {
            switch (GAME_FIRM)
            {
                case eFirm.DorveLia:
                    return "https://play.google.com/store/apps/details?id=com.example.junglegame";
                case eFirm.Tw:
                    return "https://play.google.com/store/apps/details?id=com.example.forestgame_tw";
                // Any other firm gets an empty path.
                default:
                    return string.Empty;
            }
        }
    }
#endregion

    public const string FILE_FB_FRIEND_REQUEST = "FB_FriendRequest.dat";
}
