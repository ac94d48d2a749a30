/*
 * Runs the board side of a puzzle round as a Unity singleton: it owns the grid of AnimalCube
 * cells, the three-slot throw queue, pooled cube and floor GameObjects, and a state machine driven
 * by NowStatus. OnStart loads stage attributes, builds the grid and queue and sets the status to
 * Throw. ChangeCube tweens the front ThrowCube onto a cell, and ThrowComplete rotates the queue;
 * once the round's throws end, the status moves to CountSame. NotifyCube asks cells to
 * ChangeStatus in an order that depends on NowStatus, and completion callbacks count finished
 * cubes and advance Fall to Fall2 to Full, then back to CountSame. Cubes are collected into
 * numbered group paths: groups under three are dropped, special cells claimed by several groups go
 * to the group with the lowest mix number, and the rest evolve through Evolution1 to Evolution4.
 * On pea stages, a FIFO pool of animal types gets one entry per destroyed cube and is seeded with
 * peas up to a board cap.
 */
using WelbeTec.DesignPattern;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeManager : MonoSingleton<CubeManager>
{
    private const float SPEED = 0.3f;

    private const float CONSTSPEED = 1f;

    /// <summary>
    /// Sound identifiers handed to SoundManager.PlayAudio for the normal throw effect, the combo
    /// tiers, item use and the bonus-time fanfare.
    /// </summary>
    private const int NORMALSOUND = 10;

    private const int COMBO_GOOD = 17;

    private const int COMBO_GREAT = 18;

    private const int COMBO_AWESOME = 19;

    private const int COMBO_EXCELLENT = 20;

    private const int COMBO_AMAZING = 21;

    private const int COMBO_UNBELIEVABLE = 22;

    private const int ITEM_UPGRADE = 23;

    private const int ITEM_LION = 25;

    private const int BONUS_SOUND = 26;

    private const int FOURSOUND = 11;

    private const int DOUBLETHREESOUND = 12;

    private const int MONKEYSOUND = 13;

    /// <summary>
    /// Animator state names cross-faded on the UI001 Animator by DoBonusAnimation: the idle state
    /// when bonus is off, the action state while bonus stars fly.
    /// </summary>
    private const string BONUS_IDLE = "UI001";

    private const string BONUS_ACTION = "UI001_bonus";

    /// <summary>
    /// Prefab loaded in LoadResources and cloned by AddAnimalObjDic for every pooled cube object.
    /// </summary>
    private UnityEngine.Object mOrgAnimalCube;

    /// <summary>
    /// Prefab loaded in LoadResources and cloned by AddFloorObjDic and by AddPeaPortal.
    /// </summary>
    private UnityEngine.Object mOrgFloor;

    private GameObject mUIRootCamera;

    private GameObject mUI001;

    private GameObject mThrowMonkey;

    private Animator mThrowMonkeyAnimator;

    /// <summary>
    /// Pooled cube GameObjects keyed by the running index from AddAnimalObjDic; freeing only
    /// deactivates them, and the GameObjects themselves are destroyed only in OnDestroyInst.
    /// </summary>
    private Dictionary<int, GameObject> mAnimalObjDic = new Dictionary<int, GameObject>(81);

    /// <summary>
    /// Portal and pea-portal objects made for the current stage; PortalEffectEnable shows or hides
    /// them together and CleanPortalEffect destroys them.
    /// </summary>
    private List<GameObject> mPortalEffect = new List<GameObject>();

    /// <summary>
    /// Pooled floor GameObjects keyed by the running index from AddFloorObjDic, freed by
    /// deactivation like the cube pool.
    /// </summary>
    private Dictionary<int, GameObject> mFloorObjDic = new Dictionary<int, GameObject>(81);

    /// <summary>
    /// The board, indexed [x, y] with x the column and y the row counted downward from the top;
    /// every cell is recreated in InitCubeAy for each stage.
    /// </summary>
    private AnimalCube[,] mAnimalObjAy = new AnimalCube[GConst.BOARDSIZE, GConst.BOARDSIZE];

    /// <summary>
    /// Throw queue of three cubes; index 0 is thrown next, and ThrowCube moves it to the back after
    /// each throw, so the list order is the queue order.
    /// </summary>
    private List<ThrowCube> mThrowObjAy = new List<ThrowCube>(3);

    /// <summary>
    /// Maps a cube object index to the round's ThrowCount when that cube was hit; only the first
    /// registration for an index is kept.
    /// </summary>
    private Dictionary<int, int> mPriorityIndexDic = new Dictionary<int, int>();

    /// <summary>
    /// Group number to the cubes gathered for that group; GroupPathFilter removes groups that are
    /// too small or produce no evolution.
    /// </summary>
    private Dictionary<int, List<AnimalCube>> mGroupPath = new Dictionary<int, List<AnimalCube>>();

    /// <summary>
    /// Spawn cells: board positions whose floor attribute v1 equals 1, filled in LoadStageData; the
    /// Full step starts only these cells, and CheckIsFullComplete waits for this many.
    /// </summary>
    private List<Vector2> mFallCube = new List<Vector2>();

    /// <summary>
    /// One entry per column taken from row 0 of the stage table, read by GetFullRandomNo.
    /// </summary>
    private List<sStageFloorAttributeType> mFullList = new List<sStageFloorAttributeType>(GConst.BOARDSIZE);

    /// <summary>
    /// Per-column v1 values from row 0 of the stage table.
    /// </summary>
    private byte[] mFallRate = new byte[GConst.BOARDSIZE];

    /// <summary>
    /// Portal data by portal number; AddPortalPosition keeps only the first entry for each number
    /// and ignores number 0.
    /// </summary>
    private Dictionary<byte, sPortalData> mPortalPosition = new Dictionary<byte, sPortalData>();

    /// <summary>
    /// Free list of pooled cube indexes, reused oldest first by ResetAnimalObj before any new
    /// object is created.
    /// </summary>
    private List<int> mDestroyAnimalObjList = new List<int>();

    /// <summary>
    /// Free list of pooled floor indexes, reused oldest first by GetIdleFloorIndex.
    /// </summary>
    private List<int> mDestroyFloorObjList = new List<int>();

    /// <summary>
    /// Cell positions visited in order during Fall and Fall2, built in InitCubeAy from floor
    /// attributes v2 and v11.
    /// </summary>
    private List<Vector2> mSearchCubeOrderList = new List<Vector2>();

    /// <summary>
    /// Pending animal types for pea stages: AddAnimalPool appends one per destroyed cube, the Full
    /// step may turn some into peas, and GetAnimalTypeFromPool takes from the front.
    /// </summary>
    private List<eAnimalType> mAnimalPool = new List<eAnimalType>();

    /// <summary>
    /// Positions of special blocks, rebuilt at each Block step of NotifyCube.
    /// </summary>
    private List<Vector2> mSpecialBlockList = new List<Vector2>();

    /// <summary>
    /// Cells picked for bonus stars; mBonusStar holds the star for each at the same index, and
    /// BonusComplete depends on that pairing.
    /// </summary>
    private List<Vector2> mBonusList = new List<Vector2>();

    private List<GameObject> mBonusStar = new List<GameObject>();

    /// <summary>
    /// Special cells claimed by more than one group: position to the set of group numbers (each key
    /// equals its value); CheckSpecialConflict settles them during Compare.
    /// </summary>
    private Dictionary<Vector2, Dictionary<int, int>> mSpecialTypeConflict = new Dictionary<Vector2, Dictionary<int, int>>();

    /// <summary>
    /// Group number currently being built or filtered; CleanGroupPath resets it to 1 and the
    /// Compare step sets it to each group in turn.
    /// </summary>
    private int mGroup;

    private int mTempGroupIndex;

    private CubeManager.eDoubleThreeShape mTempDoubleThreeShape;

    private bool mIsThreeHorizontal;

    private bool mIsFullEnd;

    private sStageFloorAttributeType[][] mFloorAttributes;

    private int mAnimalObjCount;

    private int mFloorObjCount;

    /// <summary>
    /// Count of evolutions performed; GroupPathFilter compares it before and after evolving a group
    /// to decide whether the group survives.
    /// </summary>
    private int mEvolutionCount;

    private int mFallCount;

    private int mStartFallCount;

    private bool mIsFallComplete;

    private byte mNewHandThrowCount;

    /// <summary>
    /// Fall rate of the last column in row 0 with a nonzero v1, used as the random table number for
    /// pea-stage pool entries.
    /// </summary>
    private byte mPeaFallRate;

    private Animator mBonusAnimation;

    /// <summary>
    /// Stars still in flight during bonus time; the BonusComplete call that brings it to zero ends
    /// the bonus.
    /// </summary>
    private int mBonusCount;

    /// <summary>
    /// Chains reached in the current combo; PlayComboEffect picks the effect and sound tier from
    /// it.
    /// </summary>
    public int ComboCount
    {
        get;
        set;
    }

    public bool IsCanContinue
    {
        get;
        set;
    }

    public bool IsTimeOut
    {
        get;
        set;
    }

    public bool IsBonusTime
    {
        get;
        set;
    }

    public bool IsOilDestroy
    {
        get;
        set;
    }

    public bool IsFireDestroy
    {
        get;
        set;
    }

    public bool IsUseItem
    {
        get;
        set;
    }

    public eItemType UsingItem
    {
        get;
        set;
    }

    public uint Score
    {
        get;
        set;
    }

    public OnNewHandEvent NewHandEvent
    {
        get;
        set;
    }

    /// <summary>
    /// Position in the scripted throw list read by GetNewHandThrowAnimalType; it is reset to zero
    /// at stage start and whenever a round's throws end.
    /// </summary>
    public byte NewHandThrowCount
    {
        get
        {
            return this.mNewHandThrowCount;
        }
        set
        {
            this.mNewHandThrowCount = value;
        }
    }

    /// <summary>
    /// Incremented by every evolution from SetMixAttribute and AllAnimalEvolution; GroupPathFilter
    /// reads it to see whether a group evolved.
    /// </summary>
    public int EvolutionCount
    {
        get
        {
            return this.mEvolutionCount;
        }
        set
        {
            this.mEvolutionCount = value;
        }
    }

    public bool IsHaveShow
    {
        get;
        set;
    }

    /// <summary>
    /// Delay DelayNotify waits before the next NotifyCube; SetMixAttribute raises it to at least
    /// 0.25 seconds and WaitShowTime resets it.
    /// </summary>
    public float ShowTime
    {
        get;
        set;
    }

    public bool IsHaveInternalShow
    {
        get;
        set;
    }

    /// <summary>
    /// Pause the default NotifyCube branch waits after a cell sets IsHaveInternalShow; both are
    /// cleared after that wait.
    /// </summary>
    public float InternalShowTime
    {
        get;
        set;
    }

    public bool IsHaveFull
    {
        get;
        set;
    }

    /// <summary>
    /// Falls finished in the current pass; CompleteFallChangeStatus advances only when this equals
    /// StartFallCount.
    /// </summary>
    public int FallCount
    {
        get
        {
            return this.mFallCount;
        }
        set
        {
            this.mFallCount = value;
        }
    }

    public int StartFallCount
    {
        get
        {
            return this.mStartFallCount;
        }
        set
        {
            this.mStartFallCount = value;
        }
    }

    /// <summary>
    /// Cleared at the start of each NotifyCube pass; CompleteFallChangeStatus does nothing while it
    /// is false.
    /// </summary>
    public bool IsFallComplete
    {
        get
        {
            return this.mIsFallComplete;
        }
        set
        {
            this.mIsFallComplete = value;
        }
    }

    /// <summary>
    /// Spawn cells that have finished filling; CheckIsFullComplete compares it with the number of
    /// spawn cells.
    /// </summary>
    public int FullCount
    {
        get;
        set;
    }

    public eStatus NowStatus
    {
        get;
        set;
    }

    /// <summary>
    /// Cells asked to change status in the current NotifyCube pass: 81 by default, the search-order
    /// length in Fall and Fall2, the special-block count in Block, and 0 in Compare.
    /// </summary>
    public int NotifyCount
    {
        get;
        set;
    }

    public int PeaInBoardCount
    {
        get;
        set;
    }

    /// <summary>
    /// Cap on peas on the board, captured in OnStart from the count present once the board is
    /// built.
    /// </summary>
    public int MAXPeaInBoard
    {
        get;
        set;
    }

    public bool IsFullEnd
    {
        get
        {
            return this.mIsFullEnd;
        }
        set
        {
            this.mIsFullEnd = value;
        }
    }

    public bool IsThrowEnd
    {
        get;
        set;
    }

    public bool IsUILoadComplete
    {
        get;
        set;
    }

    public GameObject Self
    {
        get
        {
            return base.gameObject;
        }
    }

    public GameObject UI001Obj
    {
        get
        {
            return this.mUI001;
        }
        set
        {
            this.mUI001 = value;
        }
    }

    public UnityEngine.Object OrgAnimalCube
    {
        get
        {
            return this.mOrgAnimalCube;
        }
        set
        {
            this.mOrgAnimalCube = value;
        }
    }

    public UnityEngine.Object OrgFloor
    {
        get
        {
            return this.mOrgFloor;
        }
        set
        {
            this.mOrgFloor = value;
        }
    }

    /// <summary>
    /// Stage start. The order matters: the stage data and resources must be loaded before the bonus
    /// Animator and the board are used, and the queue must exist before its animators are switched
    /// off.
    /// </summary>
    public void OnStart()
    {
        // InitData loads the floor attributes InitCubeAy reads and the Animator DoBonusAnimation
        // uses, so it must run first.
        this.InitData();
        this.DoBonusAnimation(false);
        this.InitCubeAy();
        this.InitThrowObj();
        // InitData zeroed PeaInBoardCount, so any nonzero value here was added while building the
        // board and queue, and it becomes the cap.
        this.MAXPeaInBoard = this.PeaInBoardCount;
        // The throw cubes' animators are switched off 0.1 seconds later rather than now.
        CoroutineManager.StartCoroutineEx(this.WaitAnimationLoadComplete());
        this.IsFullEnd = true;
        this.NowStatus = eStatus.Throw;
        this.DoNewHandEvent();
    }

    /// <summary>
    /// Resets per-stage score, counters and flags, then loads the stage table and scene resources.
    /// </summary>
    private void InitData()
    {
        this.Score = 0u;
        this.NewHandThrowCount = 0;
        this.PeaInBoardCount = 0;
        this.MAXPeaInBoard = 0;
        this.ComboCount = 0;
        this.IsThrowEnd = true;
        this.IsUseItem = false;
        this.IsBonusTime = false;
        this.IsTimeOut = false;
        this.IsCanContinue = true;
        this.IsHaveShow = false;
        this.ShowTime = 0f;
        // Started before loading so IsUILoadComplete already reads false while the stage is set
        // up; it turns true two seconds later.
        CoroutineManager.StartCoroutineEx(this.WaitUILoadComplete());
        this.LoadStageData();
        this.LoadResources();
    }

    private IEnumerator WaitUILoadComplete()
    {
        this.IsUILoadComplete = false;
        yield return new WaitForSeconds(2f);
        this.IsUILoadComplete = true;
        yield break;
    }

    /// <summary>
    /// Runs one short frame delay after OnStart before adjusting the throw cubes, so they exist and
    /// have initialised.
    /// </summary>
    private IEnumerator WaitAnimationLoadComplete()
    {
        yield return new WaitForSeconds(0.1f);
        this.EnableThrowObjAnimation();
        yield break;
    }

    /// <summary>
    /// Polling step for CheckIsFullComplete: re-checks 0.1 seconds later while shake tweens are
    /// still running.
    /// </summary>
    private IEnumerator WaitShakeComplete()
    {
        yield return new WaitForSeconds(0.1f);
        this.CheckIsFullComplete();
        yield break;
    }

    /// <summary>
    /// Builds every cell, numbers them row by row, and derives the Fall search order from cells
    /// whose attribute v2 is positive, grouped by v11. It then lets through-cells check their
    /// queue, and pre-warms the cube pool with half as many objects as there are cells.
    /// </summary>
    private void InitCubeAy()
    {
        byte cubeNo = 0;
        Dictionary<byte, List<byte>> searchOrderDic = new Dictionary<byte, List<byte>>();
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            for (int j = 0; j < GConst.BOARDSIZE; j++)
            {
                // Cube numbers grow along each row, so number = y * BOARDSIZE + x; the conversion
                // back below depends on this.
                this.mAnimalObjAy[j, i] = new AnimalCube(new Vector2(j, i));
                this.mAnimalObjAy[j, i].CubeNo = cubeNo++;
                // mFloorAttributes is stored column-first, [x][y], matching the board's [x, y]
                // indexing.
                sStageFloorAttributeType floorAttributes = this.mFloorAttributes[j][i];
                if (floorAttributes.v2 > 0)
                {
                    if (!searchOrderDic.ContainsKey(floorAttributes.v11))
                    {
                        searchOrderDic.Add(floorAttributes.v11, new List<byte>());
                    }
                    searchOrderDic[floorAttributes.v11].Add(this.mAnimalObjAy[j, i].CubeNo);
                }
            }
        }
        // Search order: v11 keys from highest to lowest, and within each key the cube numbers
        // reversed, so later rows come first. For example, keys {1: [3, 12], 2: [5]} give 5, then
        // 12, then 3.
        List<byte> cubeNoList = new List<byte>();
        byte[] searchOrders = new byte[searchOrderDic.Count];
        searchOrderDic.Keys.CopyTo(searchOrders, 0);
        Array.Sort<byte>(searchOrders);
        Array.Reverse(searchOrders);
        for (int k = 0; k < searchOrders.Length; k++)
        {
            searchOrderDic[searchOrders[k]].Reverse();
            cubeNoList.AddRange(searchOrderDic[searchOrders[k]]);
        }
        this.mSearchCubeOrderList.Clear();
        for (int l = 0; l < cubeNoList.Count; l++)
        {
            // Recovers the position from the cube number. On a board nine wide, cube 20 becomes x
            // = 20 % 9 = 2, y = 20 / 9 = 2.
            Vector2 pos = new Vector2(cubeNoList[l] % GConst.BOARDSIZE, cubeNoList[l] / GConst.BOARDSIZE);
            this.mSearchCubeOrderList.Add(pos);
        }
        // Runs after every cell exists, because CheckCanJumpTheQueue may look at neighbouring
        // cells.
        for (int m = 0; m < GConst.BOARDSIZE; m++)
        {
            for (int n = 0; n < GConst.BOARDSIZE; n++)
            {
                if (!this.mAnimalObjAy[n, m].IsCanThrough())
                {
                    continue;
                }
                this.mAnimalObjAy[n, m].CheckCanJumpTheQueue();
            }
        }
        // Takes half as many pooled objects as there are cells and frees them again, so the cube
        // pool starts with that many ready objects on its free list.
        List<int> objIndexList = new List<int>();
        int halfCount = cubeNo / 2;
        for (int i = 0; i < halfCount; i++)
        {
            int objIndex = MonoSingleton<CubeManager>.Inst.ResetAnimalObj();
            objIndexList.Add(objIndex);
        }
        for (int i = 0; i < halfCount; i++)
        {
            this.DestroyAnimalObj(objIndexList[i]);
        }
    }

    /// <summary>
    /// Fills the queue with three new ThrowCubes, indexed 0 to 2; Destroy clears the list so this
    /// starts from empty each stage.
    /// </summary>
    private void InitThrowObj()
    {
        for (int i = 0; i < 3; i++)
        {
            this.mThrowObjAy.Add(new ThrowCube(i));
        }
    }

    /// <summary>
    /// Switches off each throw cube's Animator and sets its scale: 1.3 for the front cube at index
    /// 0, 1 for the other two, the same front scaling MoveThrowObj applies when the queue advances.
    /// </summary>
    private void EnableThrowObjAnimation()
    {
        for (int i = 0; i < 3; i++)
        {
            this.mThrowObjAy[i].AnimalObj.GetComponent<Animator>().enabled = false;
            if (i == 0)
            {
                this.mThrowObjAy[i].AnimalObj.transform.localScale = new Vector3(1.3f, 1.3f);
            }
            else
            {
                this.mThrowObjAy[i].AnimalObj.transform.localScale = new Vector3(1f, 1f);
            }
        }
    }

    /// <summary>
    /// Reads the stage table for the current stage. Row 0 holds per-column data: fall rates and the
    /// entries for mFullList. Rows 1 onward hold the board, which is transposed into
    /// mFloorAttributes[x][y].
    /// </summary>
    private void LoadStageData()
    {
        sStageFloorAttributeType[][] stageFloorAttributes = GData.Inst.GetStageFloorAttributes(AnimalBoard.Inst.NowStageNo);
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            this.mFallRate[i] = stageFloorAttributes[0][i].v1;
            if (stageFloorAttributes[0][i].v1 != 0)
            {
                // Overwritten by each nonzero column, so the last nonzero column's rate wins.
                this.mPeaFallRate = stageFloorAttributes[0][i].v1;
            }
        }
        this.mFallCube.Clear();
        this.mFullList.Clear();
        this.mFloorAttributes = new sStageFloorAttributeType[GConst.BOARDSIZE][];
        for (int j = 0; j < GConst.BOARDSIZE; j++)
        {
            this.mFloorAttributes[j] = new sStageFloorAttributeType[GConst.BOARDSIZE];
            for (int k = 0; k < GConst.BOARDSIZE; k++)
            {
                if (k == 0)
                {
                    // Added only once per column (when k is 0), so mFullList ends with one entry
                    // per column.
                    this.mFullList.Add(stageFloorAttributes[k][j]);
                }
                // Stage row y + 1, column x becomes mFloorAttributes[x][y]; for example,
                // stage[3][5] is stored at [5][2].
                this.mFloorAttributes[j][k] = stageFloorAttributes[k + 1][j];
                if (this.mFloorAttributes[j][k].v1 == 1)
                {
                    this.mFallCube.Add(new Vector2(j, k));
                }
            }
        }
    }

    /// <summary>
    /// Runs once per singleton: later stages find mUIRootCamera already set and keep the objects
    /// and prefabs found the first time.
    /// </summary>
    private void LoadResources()
    {
        if (this.mUIRootCamera != null)
        {
            return;
        }
        this.mUIRootCamera = GameObject.Find("UI Root/Camera");
        this.mUI001 = GameObjectUtil.FindChildGameObjectByName(this.mUIRootCamera, "UI001");
        this.mThrowMonkey = GameObjectUtil.FindChildGameObjectByName(this.mUI001, "G01");
        this.mThrowMonkeyAnimator = this.mThrowMonkey.GetComponent<Animator>();
        this.mOrgAnimalCube = Resources.Load("CoreObject/CommonCube");
        this.mOrgFloor = Resources.Load("CoreObject/FloorCube");
        this.mBonusAnimation = this.mUI001.GetComponent<Animator>();
    }

    /// <summary>
    /// Tears down the current stage: cells and their floors, throw cubes, the animal pool, portal
    /// effects and positions, the search order, active effects and every iTween. The pooled
    /// GameObject dictionaries are left in place for reuse.
    /// </summary>
    public void Destroy()
    {
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            for (int j = 0; j < GConst.BOARDSIZE; j++)
            {
                this.mAnimalObjAy[j, i].Destroy();
                this.mAnimalObjAy[j, i].DestroyFloorObj();
            }
        }
        for (int count = this.mThrowObjAy.Count, i = 0; i < count; i++)
        {
            this.mThrowObjAy[i].Destroy();
        }
        this.CleanAnimalPool();
        this.mThrowObjAy.Clear();
        this.CleanPortalEffect();
        this.mPortalPosition.Clear();
        this.mSearchCubeOrderList.Clear();
        MonoSingleton<EffectManager>.Inst.CleanUsingEffect();
        MonoSingleton<EffectManager>.Inst.CleanITweenEffect();
        iTween.Stop();
        // Resets to Throw so the next stage starts in the same state as OnStart.
        this.NowStatus = eStatus.Throw;
    }

    /// <summary>
    /// Final teardown of the singleton: destroys every pooled cube GameObject and any remaining
    /// portal objects.
    /// </summary>
    protected override void OnDestroyInst()
    {
        // Keys are copied first because removing entries while enumerating the dictionary's Keys
        // would throw.
        int[] objIndexes = new int[this.mAnimalObjDic.Count];
        this.mAnimalObjDic.Keys.CopyTo(objIndexes, 0);
        for (int i = 0; i < objIndexes.Length; i++)
        {
            GameObject animalObj = this.mAnimalObjDic[objIndexes[i]];
            UnityEngine.Object.Destroy(animalObj);
            this.mAnimalObjDic.Remove(objIndexes[i]);
        }
        // Each pass destroys and removes the front element, so the count is taken once beforehand
        // and the loop always reads index 0.
        for (int count = this.mPortalEffect.Count, i = 0; i < count; i++)
        {
            GameObject portalEffect = this.mPortalEffect[0].gameObject;
            UnityEngine.Object.Destroy(portalEffect);
            this.mPortalEffect.RemoveAt(0);
        }
    }

    public sStageFloorAttributeType GetFloorAttributes(int i, int j)
    {
        return this.mFloorAttributes[i][j];
    }

    public void AddPortalPosition(byte portalNo, sPortalData data)
    {
        if (portalNo == 0)
        {
            return;
        }
        if (!this.mPortalPosition.ContainsKey(portalNo))
        {
            this.mPortalPosition.Add(portalNo, data);
        }
    }

    /// <summary>
    /// Unknown portal numbers return the default sPortalData rather than throwing.
    /// </summary>
    public sPortalData FindPortal(byte portalNo)
    {
        if (!this.mPortalPosition.ContainsKey(portalNo))
        {
            return default(sPortalData);
        }
        return this.mPortalPosition[portalNo];
    }

    /// <summary>
    /// Creates a floor-prefab clone under UI001 at the given local position, shows it with sprite
    /// "floor214" at 60 by 30, and tracks it with the portal effects so it is hidden and destroyed
    /// with them.
    /// </summary>
    public void AddPeaPortal(int no, Vector3 pos)
    {
        GameObject peaPortal = UnityEngine.Object.Instantiate(this.OrgFloor) as GameObject;
        peaPortal.name = string.Format("PeaPortal_{0}", no);
        peaPortal.transform.parent = this.mUI001.transform;
        peaPortal.transform.localScale = Vector3.one;
        peaPortal.transform.localPosition = pos;
        UISprite sprite = peaPortal.GetComponent<UISprite>();
        sprite.spriteName = "floor214";
        sprite.SetDimensions(60, 30);
        this.mPortalEffect.Add(peaPortal);
    }

    /// <summary>
    /// Picks an effect name from the portal number. The range picks the family (10–25, 30–45,
    /// 50–65, 70–85, anything else falls back to E019), and the remainder of no mod 5 picks the
    /// letter: 0 gives b, 4 gives a, anything else gives c. For example, 34 gives E016a and 27
    /// gives E019c.
    /// </summary>
    public void AddPortalEffect(int no, Vector3 pos)
    {
        string effName;
        if (no % 5 == 0)
        {
            if (no >= 10 && no <= 25)
            {
                effName = "E015b";
            }
            else if (no >= 30 && no <= 45)
            {
                effName = "E016b";
            }
            else if (no >= 50 && no <= 65)
            {
                effName = "E017b";
            }
            else if (no >= 70 && no <= 85)
            {
                effName = "E018b";
            }
            else
            {
                effName = "E019b";
            }
        }
        else if (no % 5 == 4)
        {
            if (no >= 10 && no <= 25)
            {
                effName = "E015a";
            }
            else if (no >= 30 && no <= 45)
            {
                effName = "E016a";
            }
            else if (no >= 50 && no <= 65)
            {
                effName = "E017a";
            }
            else if (no >= 70 && no <= 85)
            {
                effName = "E018a";
            }
            else
            {
                effName = "E019a";
            }
        }
        else if (no >= 10 && no <= 25)
        {
            effName = "E015c";
        }
        else if (no >= 30 && no <= 45)
        {
            effName = "E016c";
        }
        else if (no >= 50 && no <= 65)
        {
            effName = "E017c";
        }
        else if (no >= 70 && no <= 85)
        {
            effName = "E018c";
        }
        else
        {
            effName = "E019c";
        }
        GameObject effect = UnityEngine.Object.Instantiate(MonoSingleton<EffectManager>.Inst.GetEffect(effName)) as GameObject;
        effect.name = effName;
        effect.transform.parent = this.mUI001.transform;
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = pos;
        this.mPortalEffect.Add(effect);
    }

    private void CleanPortalEffect()
    {
        if (this.mPortalEffect.Count == 0)
        {
            return;
        }
        for (int count = this.mPortalEffect.Count, i = 0; i < count; i++)
        {
            GameObject effect = this.mPortalEffect[i];
            UnityEngine.Object.Destroy(effect);
        }
        this.mPortalEffect.Clear();
    }

    /// <summary>
    /// Shows or hides every portal object together; on time stages it also shows or hides the
    /// countdown first, even when there are no portal objects.
    /// </summary>
    public void PortalEffectEnable(bool enable)
    {
        if (MonoSingleton<RoundManager>.Inst.IsTimeStage)
        {
            MonoSingleton<RoundManager>.Inst.EnableCountDown(enable);
        }
        if (this.mPortalEffect.Count == 0)
        {
            return;
        }
        for (int count = this.mPortalEffect.Count, i = 0; i < count; i++)
        {
            this.mPortalEffect[i].SetActive(enable);
        }
    }

    /// <summary>
    /// Settles special cells claimed by several groups. A cell with one claimant joins it.
    /// Otherwise each claiming group's best line through the cell is scored by GetGroupMaxMix, and
    /// the group with the lowest valid mix number takes the cell and the special cubes on that
    /// line.
    /// </summary>
    private void CheckSpecialConflict()
    {
        Vector2[] positions = new Vector2[this.mSpecialTypeConflict.Count];
        this.mSpecialTypeConflict.Keys.CopyTo(positions, 0);
        for (int i = 0; i < positions.Length; i++)
        {
            AnimalCube animalCube = this.GetAnimalCube((int)positions[i].x, (int)positions[i].y);
            // Cells already assigned a group keep it.
            if (animalCube.Group != 0)
            {
                continue;
            }
            if (this.mSpecialTypeConflict[positions[i]].Count == 1)
            {
                int[] groups = new int[this.mSpecialTypeConflict[positions[i]].Keys.Count];
                this.mSpecialTypeConflict[positions[i]].Keys.CopyTo(groups, 0);
                animalCube.Group = this.mSpecialTypeConflict[positions[i]][groups[0]];
            }
            else
            {
                int[] groups = new int[this.mSpecialTypeConflict[positions[i]].Count];
                this.mSpecialTypeConflict[positions[i]].Keys.CopyTo(groups, 0);

                Dictionary<int, int> groupMixNo = new Dictionary<int, int>();
                Dictionary<int, List<AnimalCube>> groupSpecialList = new Dictionary<int, List<AnimalCube>>();
                for (int j = 0; j < groups.Length; j++)
                {
                    int group = groups[j];

                    List<AnimalCube> specialList;
                    int groupMaxMix = this.GetGroupMaxMix(group, animalCube, out specialList);

                    groupSpecialList.Add(group, specialList);
                    groupMixNo.Add(group, groupMaxMix);
                }
                int[] groupKeys = new int[groupMixNo.Keys.Count];
                groupMixNo.Keys.CopyTo(groupKeys, 0);
                // 100 acts as "nothing found yet". If every group returns -1, the first group key
                // wins by default.
                int minMixNo = 100;
                int minGroup = groupKeys[0];
                for (int k = 0; k < groupKeys.Length; k++)
                {
                    if (groupMixNo[groupKeys[k]] != -1 && groupMixNo[groupKeys[k]] < minMixNo)
                    {
                        minMixNo = groupMixNo[groupKeys[k]];
                        minGroup = groupKeys[k];
                    }
                }
                // The list includes the contested cell itself (GetGroupMaxMix adds it first), so
                // the cell is assigned along with the special cubes on the winning line.
                for (int l = 0; l < groupSpecialList[minGroup].Count; l++)
                {
                    AnimalCube specialCube = this.GetAnimalCube((int)groupSpecialList[minGroup][l].CubePosition.x, (int)groupSpecialList[minGroup][l].CubePosition.y);
                    specialCube.Group = minGroup;
                }
            }
        }
    }

    /// <summary>
    /// Scores the best line of group groupno through a cell. It walks outward up, down, left and
    /// right while FindSameGroup returns 1, counting line lengths (the cell counts as 1), tallying
    /// evolution types and collecting special cubes per axis. Each axis of length three or more is
    /// scored, and the lower mix number wins. It returns -1 when neither axis qualifies.
    /// </summary>
    private int GetGroupMaxMix(int groupno, AnimalCube monkeycube, out List<AnimalCube> specialList)
    {
        List<AnimalCube> verticalSpecialList = new List<AnimalCube>();
        List<AnimalCube> horizontalSpecialList = new List<AnimalCube>();
        Dictionary<eEvolutionType, int> verticalEvolutionCount = new Dictionary<eEvolutionType, int>();
        Dictionary<eEvolutionType, int> horizontalEvolutionCount = new Dictionary<eEvolutionType, int>();
        // The starting cell enters the tallies as Monkey if it is one, otherwise as None, whatever
        // its real evolution type.
        if (monkeycube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
        {
            verticalEvolutionCount.Add(eEvolutionType.Monkey, 1);
            horizontalEvolutionCount.Add(eEvolutionType.Monkey, 1);
        }
        else
        {
            verticalEvolutionCount.Add(eEvolutionType.None, 1);
            horizontalEvolutionCount.Add(eEvolutionType.None, 1);
        }
        verticalSpecialList.Add(monkeycube);
        horizontalSpecialList.Add(monkeycube);
        int horizontalCount = 1;
        int verticalCount = 1;
        int stopLeftIndex = 1;
        int stopDownIndex = 1;
        int stopUpIndex = 1;
        int stopRightIndex = 1;
        // Each direction stops for good at its first non-1 result from FindSameGroup; the loop
        // ends when all four have stopped or after BOARDSIZE − 1 steps.
        for (int i = 1; i < GConst.BOARDSIZE; i++)
        {
            if (stopUpIndex == 1)
            {
                stopUpIndex = monkeycube.FindSameGroup(eDirection.Up, i, groupno, false);
                if (stopUpIndex == 1)
                {
                    verticalCount++;
                    // Up means a smaller y, because rows are counted downward from the top.
                    AnimalCube upCube = this.GetAnimalCube((int)monkeycube.CubePosition.x, (int)monkeycube.CubePosition.y - i);
                    if (upCube.IsEnableSpecialType())
                    {
                        verticalSpecialList.Add(upCube);
                    }
                    eEvolutionType upEvolution = upCube.GetEvolutionType();
                    if (!verticalEvolutionCount.ContainsKey(upEvolution))
                    {
                        verticalEvolutionCount.Add(upEvolution, 1);
                    }
                    else
                    {
                        verticalEvolutionCount[upEvolution]++;
                    }
                }
            }
            if (stopDownIndex == 1)
            {
                stopDownIndex = monkeycube.FindSameGroup(eDirection.Down, i, groupno, false);
                if (stopDownIndex == 1)
                {
                    verticalCount++;
                    AnimalCube downCube = this.GetAnimalCube((int)monkeycube.CubePosition.x, (int)monkeycube.CubePosition.y + i);
                    if (downCube.IsEnableSpecialType())
                    {
                        verticalSpecialList.Add(downCube);
                    }
                    eEvolutionType downEvolution = downCube.GetEvolutionType();
                    if (!verticalEvolutionCount.ContainsKey(downEvolution))
                    {
                        verticalEvolutionCount.Add(downEvolution, 1);
                    }
                    else
                    {
                        verticalEvolutionCount[downEvolution]++;
                    }
                }
            }
            if (stopLeftIndex == 1)
            {
                stopLeftIndex = monkeycube.FindSameGroup(eDirection.Left, i, groupno, false);
                if (stopLeftIndex == 1)
                {
                    horizontalCount++;
                    AnimalCube leftCube = this.GetAnimalCube((int)monkeycube.CubePosition.x - i, (int)monkeycube.CubePosition.y);
                    if (leftCube.IsEnableSpecialType())
                    {
                        horizontalSpecialList.Add(leftCube);
                    }
                    eEvolutionType leftEvolution = leftCube.GetEvolutionType();
                    if (!horizontalEvolutionCount.ContainsKey(leftEvolution))
                    {
                        horizontalEvolutionCount.Add(leftEvolution, 1);
                    }
                    else
                    {
                        horizontalEvolutionCount[leftEvolution]++;
                    }
                }
            }
            if (stopRightIndex == 1)
            {
                stopRightIndex = monkeycube.FindSameGroup(eDirection.Right, i, groupno, false);
                if (stopRightIndex == 1)
                {
                    horizontalCount++;
                    AnimalCube rightCube = this.GetAnimalCube((int)monkeycube.CubePosition.x + i, (int)monkeycube.CubePosition.y);
                    if (rightCube.IsEnableSpecialType())
                    {
                        horizontalSpecialList.Add(rightCube);
                    }
                    eEvolutionType rightEvolution = rightCube.GetEvolutionType();
                    if (!horizontalEvolutionCount.ContainsKey(rightEvolution))
                    {
                        horizontalEvolutionCount.Add(rightEvolution, 1);
                    }
                    else
                    {
                        horizontalEvolutionCount[rightEvolution]++;
                    }
                }
            }
            if (stopUpIndex != 1 && stopDownIndex != 1 && stopLeftIndex != 1 && stopRightIndex != 1)
            {
                break;
            }
        }
        // An axis is looked up in the mix list first and, only if there is no match, in the
        // evolution list. Lower numbers are preferred. For example, horizontal 2 and vertical 7
        // returns 2 with the horizontal special cubes.
        int mixNo = -1;
        int verticalMixNo = -1;
        // The vertical list is the default, so it is returned on a tie, or when only the vertical
        // axis qualifies.
        specialList = verticalSpecialList;
        if (verticalCount >= 3)
        {
            verticalMixNo = GData.Inst.CompareMixList(verticalEvolutionCount);
            if (verticalMixNo == -1)
            {
                verticalMixNo = GData.Inst.CompareEvolutionList(verticalEvolutionCount);
            }
        }
        if (horizontalCount >= 3)
        {
            mixNo = GData.Inst.CompareMixList(horizontalEvolutionCount);
            if (mixNo == -1)
            {
                mixNo = GData.Inst.CompareEvolutionList(horizontalEvolutionCount);
            }
            if (mixNo == -1)
            {
                mixNo = verticalMixNo;
            }
            else if (verticalMixNo != -1)
            {
                // On equal numbers neither branch fires: mixNo keeps the shared value and the
                // vertical list stays selected.
                if (mixNo < verticalMixNo)
                {
                    specialList = horizontalSpecialList;
                }
                if (verticalMixNo < mixNo)
                {
                    mixNo = verticalMixNo;
                }
            }
            else
            {
                specialList = horizontalSpecialList;
            }
        }
        else if (verticalCount >= 3)
        {
            mixNo = verticalMixNo;
        }
        return mixNo;
    }

    /// <summary>
    /// Entry point for each state step; the work runs as a coroutine so the default branch can
    /// pause between cells.
    /// </summary>
    public void NotifyCube()
    {
        CoroutineManager.StartCoroutineEx(this.CoroutineNotifyCube());
    }

    /// <summary>
    /// Dispatches one pass on NowStatus: it picks which cells get ChangeStatus and sets NotifyCount
    /// to how many, and clears the fall counters first so the callbacks count only this pass.
    /// </summary>
    public IEnumerator CoroutineNotifyCube()
    {
        this.NotifyCount = 81;
        this.IsFallComplete = false;
        this.StartFallCount = 0;
        this.FallCount = 0;
        // Fall and Fall2 visit only the precomputed search order, so cells are processed from
        // later rows toward earlier ones.
        if (this.NowStatus == eStatus.Fall || this.NowStatus == eStatus.Fall2)
        {
            this.NotifyCount = this.mSearchCubeOrderList.Count;
            for (int i = 0; i < this.mSearchCubeOrderList.Count; i++)
            {
                Vector2 pos = this.mSearchCubeOrderList[i];
                this.mAnimalObjAy[(int)pos.x, (int)pos.y].ChangeStatus();
            }
        }
        else if (this.NowStatus == eStatus.Full)
        {
            // Before spawning on a pea stage, pool entries become peas up to the cap while the
            // round and board are short of peas; otherwise, in a danger round, ForceRandomPea may
            // turn one entry into a pea.
            if (MonoSingleton<RoundManager>.Inst.IsPeaStage && !MonoSingleton<RoundManager>.Inst.IsPeaEnough() && !this.IsPeaInBoardEnough())
            {
                this.RandomPeaFromPool();
            }
            else if (MonoSingleton<RoundManager>.Inst.IsPeaStage && MonoSingleton<RoundManager>.Inst.IsPeaDangerRound())
            {
                this.ForceRandomPea();
            }
            // Only spawn cells are started, each with its scripted fill counter reset to zero.
            for (int k = 0; k < this.mFallCube.Count; k++)
            {
                int x = (int)this.mFallCube[k].x;
                int y = (int)this.mFallCube[k].y;
                this.mAnimalObjAy[x, y].NewHandFullCount = 0;
                this.mAnimalObjAy[x, y].ChangeStatus();
            }
        }
        else if (this.NowStatus == eStatus.Throw)
        {
            // Throw, and Block or Compare passes with nothing to do, poke only cell (0, 0), and
            // that single call drives the next step.
            this.mAnimalObjAy[0, 0].ChangeStatus();
        }
        else if (this.NowStatus == eStatus.Block)
        {
            // Block collects every non-empty cell that is a special block and starts each one;
            // NotifyCount tells the cells how many replies to expect.
            this.mSpecialBlockList.Clear();
            for (int l = 0; l < GConst.BOARDSIZE; l++)
            {
                for (int m = 0; m < GConst.BOARDSIZE; m++)
                {
                    if (!this.mAnimalObjAy[m, l].IsEmptyFloor() && this.mAnimalObjAy[m, l].IsSpecialBlock())
                    {
                        this.mSpecialBlockList.Add(new Vector2(m, l));
                    }
                }
            }
            this.NotifyCount = this.mSpecialBlockList.Count;
            if (this.NotifyCount == 0)
            {
                this.mAnimalObjAy[0, 0].ChangeStatus();
            }
            else
            {
                for (int n = 0; n < this.mSpecialBlockList.Count; n++)
                {
                    int x = (int)this.mSpecialBlockList[n].x;
                    int y = (int)this.mSpecialBlockList[n].y;
                    this.mAnimalObjAy[x, y].ChangeStatus();
                }
            }
        }
        else if (this.NowStatus == eStatus.Compare)
        {
            // Compare first settles contested special cells, then filters every group; groups are
            // snapshotted because GroupPathFilter removes entries from mGroupPath.
            if (this.mSpecialTypeConflict.Count > 0)
            {
                this.CheckSpecialConflict();
            }
            int[] groups = new int[this.mGroupPath.Keys.Count];
            this.mGroupPath.Keys.CopyTo(groups, 0);
            for (int i = 0; i < groups.Length; i++)
            {
                this.mGroup = groups[i];
                this.GroupPathFilter();
            }
            this.NotifyCount = 0;
            this.mAnimalObjAy[0, 0].ChangeStatus();
        }
        else
        {
            // Every other status visits all cells row by row. When a cell asks for an internal
            // show, the loop waits InternalShowTime before the next cell, and the request is
            // cleared.
            for (int i = 0; i < GConst.BOARDSIZE; i++)
            {
                for (int j = 0; j < GConst.BOARDSIZE; j++)
                {
                    this.mAnimalObjAy[j, i].ChangeStatus();
                    if (this.IsHaveInternalShow)
                    {
                        yield return new WaitForSeconds(this.InternalShowTime);
                        this.IsHaveInternalShow = false;
                        this.InternalShowTime = 0f;
                    }
                }
            }
        }
        yield return null;
    }

    public void DelayNotify()
    {
        CoroutineManager.StartCoroutineEx(this.WaitShowTime());
    }

    /// <summary>
    /// Waits the accumulated ShowTime before the next NotifyCube and clears the show request, so
    /// shows queued during a pass delay only the next one.
    /// </summary>
    private IEnumerator WaitShowTime()
    {
        D.Log("WaitShowTime:{0}", new object[] {
			this.ShowTime
		});
        yield return new WaitForSeconds(this.ShowTime);
        this.ShowTime = 0f;
        this.IsHaveShow = false;
        this.NotifyCube();
        yield break;
    }

    /// <summary>
    /// Plays the bonus-time effect and sound, waits 2.5 seconds, then runs the star phase; the end
    /// of bonus time is driven later by BonusComplete, not by this coroutine.
    /// </summary>
    public IEnumerator DoShowBonusTime()
    {
        MonoSingleton<EffectManager>.Inst.SetEffect("E007", this.UI001Obj, Vector3.zero, null);
        MonoSingleton<SoundManager>.Inst.PlayAudio(BONUS_SOUND);
        yield return new WaitForSeconds(2.5f);
        yield return CoroutineManager.StartCoroutineEx(this.DoBonusTimeBomb());
        yield break;
    }

    /// <summary>
    /// Marks every evolved, throwable cube on the board for destruction. It then sends one star per
    /// remaining plain cube, up to RemainValue stars, to turn that cube into a line evolution. With
    /// no plain cubes it skips straight to the Destroy step.
    /// </summary>
    private IEnumerator DoBonusTimeBomb()
    {
        this.DoBonusAnimation(true);
        List<Vector2> tempBonusList = new List<Vector2>();
        for (int j = 0; j < GConst.BOARDSIZE; j++)
        {
            for (int i = 0; i < GConst.BOARDSIZE; i++)
            {
                // Skips empty floors, blocks, cells with no animal, cubes already marked and cubes
                // that cannot be thrown.
                if (this.mAnimalObjAy[i, j].IsEmptyFloor())
                {
                    continue;
                }
                if (this.mAnimalObjAy[i, j].IsBlock())
                {
                    continue;
                }
                if (this.mAnimalObjAy[i, j].IsAnimalTypeEqual(eAnimalType.None))
                {
                    continue;
                }
                if (this.mAnimalObjAy[i, j].IsBeDestroy)
                {
                    continue;
                }
                if (!this.mAnimalObjAy[i, j].IsAnimalCanBeThrow())
                {
                    continue;
                }
                if (!this.mAnimalObjAy[i, j].IsEvolutionTypeEqual(eEvolutionType.None))
                {
                    this.mAnimalObjAy[i, j].IsBeDestroy = true;
                }
                else
                {
                    tempBonusList.Add(new Vector2(i, j));
                }
            }
        }
        if (tempBonusList.Count == 0)
        {
            this.DoBonusAnimation(false);
            CoroutineManager.StartCoroutineEx(this.WaitTransform());
            yield break;
        }
        this.mBonusList.Clear();
        // Draws distinct random candidates: each pick is removed, so a cell is chosen at most
        // once. For example, 5 candidates and RemainValue 3 give 3 stars.
        for (int i = 0; i < MonoSingleton<RoundManager>.Inst.RemainValue; i++)
        {
            if (tempBonusList.Count == 0)
            {
                break;
            }
            int index = UnityEngine.Random.Range(0, tempBonusList.Count);
            this.mBonusList.Add(tempBonusList[index]);
            tempBonusList.RemoveAt(index);
        }
        this.mBonusStar.Clear();
        for (int i = 0; i < this.mBonusList.Count; i++)
        {
            GameObject star = UnityEngine.Object.Instantiate(MonoSingleton<EffectManager>.Inst.GetEffect("E023")) as GameObject;
            star.transform.parent = this.mUI001.transform;
            star.transform.localScale = Vector3.one;
            // Every star starts at the same fixed local position on UI001 before flying to its
            // cell.
            star.transform.localPosition = new Vector3(215f, 390f);
            this.mBonusStar.Add(star);
        }
        // Set before any tween starts, so BonusComplete can count down to zero however the tweens
        // finish.
        this.mBonusCount = this.mBonusStar.Count;
        for (int i = 0; i < this.mBonusStar.Count; i++)
        {
            int x = (int)this.mBonusList[i].x;
            int y = (int)this.mBonusList[i].y;
            AnimalCube cube = this.mAnimalObjAy[x, y];
            // Same board-to-screen formula as ShowScore, divided by 480 for the position handed to
            // iTween. Stars launch 0.2 seconds apart, and each carries its index for
            // BonusComplete.
            Vector3 pos = new Vector3((GConst.ORGX + GConst.CUBEWIDTH * cube.CubePosition.x) / 480f, (GConst.ORGY - GConst.CUBEWIDTH * cube.CubePosition.y) / 480f);
            yield return new WaitForSeconds(0.2f);
            iTween.MoveTo(this.mBonusStar[i], iTween.Hash(new object[] {
				"position",
				pos,
				"easeType",
				iTween.EaseType.linear,
				"oncomplete",
				"BonusComplete",
				"oncompletetarget",
				this.Self,
				"oncompleteparams",
				i,
				"time",
				0.5f
			}));
            MonoSingleton<SoundManager>.Inst.PlayAudio(34);
        }
        yield return null;
    }

    /// <summary>
    /// Called by iTween by name when star index lands: it turns the cube into a random horizontal
    /// or vertical line, marks it as a main evolution to be destroyed, and awards 2000 points while
    /// spending one RemainValue. The last landing star ends bonus time.
    /// </summary>
    private void BonusComplete(object args)
    {
        int index = Convert.ToInt32(args);
        int x = (int)this.mBonusList[index].x;
        int y = (int)this.mBonusList[index].y;
        AnimalCube animalCube = this.mAnimalObjAy[x, y];
        // Random.Range with integer bounds excludes the upper bound, so this is a 50/50 choice.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            animalCube.SetEvolutionType(eEvolutionType.Horizontal);
        }
        else
        {
            animalCube.SetEvolutionType(eEvolutionType.Vertical);
        }
        animalCube.SetMixSprite();
        animalCube.IsMainEvolution = true;
        animalCube.IsBeDestroy = true;
        this.mBonusStar[index].SetActive(false);
        MonoSingleton<RoundManager>.Inst.RemainValue--;
        this.mBonusCount--;
        this.ShowScore(2000, animalCube.CubePosition);
        // Only the final star refreshes the score label, removes the stars, resets the animation
        // and schedules the Destroy step.
        if (this.mBonusCount == 0)
        {
            UI001 ui = MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001) as UI001;
            ui.SetScoreLabel(this.Score);
            this.DestroyBonusStar();
            this.mBonusList.Clear();
            this.DoBonusAnimation(false);
            CoroutineManager.StartCoroutineEx(this.WaitTransform());
        }
    }

    /// <summary>
    /// After 1.5 seconds, switches to Destroy and starts the next pass.
    /// </summary>
    private IEnumerator WaitTransform()
    {
        yield return new WaitForSeconds(1.5f);
        this.NowStatus = eStatus.Destroy;
        this.NotifyCube();
        yield break;
    }

    private void DoBonusAnimation(bool enable)
    {
        if (enable)
        {
            this.mBonusAnimation.CrossFade(BONUS_ACTION, 0f);
        }
        else
        {
            this.mBonusAnimation.CrossFade(BONUS_IDLE, 0f);
        }
    }

    /// <summary>
    /// Destroys and removes the front star each pass, with the count taken once beforehand.
    /// </summary>
    private void DestroyBonusStar()
    {
        for (int count = this.mBonusStar.Count, i = 0; i < count; i++)
        {
            GameObject star = this.mBonusStar[0];
            UnityEngine.Object.Destroy(star);
            this.mBonusStar.RemoveAt(0);
        }
    }

    public void DoNewHandEvent()
    {
        if (this.NewHandEvent != null)
        {
            this.NewHandEvent();
        }
    }

    /// <summary>
    /// Clamps a board index: negatives give 0 and values of BOARDSIZE or more give 8, each with a
    /// warning.
    /// </summary>
    private int CheckCubeIndex(int p)
    {
        if (p < 0)
        {
            D.Warn("Index is out of rang!!!!!!!!!!!!!!!!!!   ,{0}", new object[] {
				p
			});
            return 0;
        }
        if (p >= GConst.BOARDSIZE)
        {
            D.Warn("Index is out of rang!!!!!!!!!!!!!!!!!!   ,{0}", new object[] {
				p
			});
            return 8;
        }
        return p;
    }

    /// <summary>
    /// Rounds the position to the nearest cell (for example, 2.6 gives 3), clamps it and answers
    /// whether that cube can be thrown onto. As a side effect, a Monkey cube toggles its enabled
    /// state and triggers the new-hand event.
    /// </summary>
    public bool IsCanBeThrow(Vector2 pos)
    {
        int x = this.CheckCubeIndex((int)Math.Truncate(pos.x + 0.5f));
        int y = this.CheckCubeIndex((int)Math.Truncate(pos.y + 0.5f));
        AnimalCube animalCube = this.mAnimalObjAy[x, y];
        if (animalCube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
        {
            animalCube.IsMonkeyEnable = !animalCube.IsMonkeyEnable;
            this.DoNewHandEvent();
            AnimalTransformer.Inst.MonkeyEnable(animalCube.AnimalObj, animalCube.IsMonkeyEnable);
        }
        return animalCube.IsCanBeThrow();
    }

    public bool IsHaveEvolution()
    {
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            for (int j = 0; j < GConst.BOARDSIZE; j++)
            {
                if (!this.mAnimalObjAy[j, i].IsEvolutionTypeEqual(eEvolutionType.None))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True, and IsCanContinue set, when any non-empty cell holds a throwable animal other than
    /// None or Pea. Otherwise both become false.
    /// </summary>
    public bool IsAlive()
    {
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            for (int j = 0; j < GConst.BOARDSIZE; j++)
            {
                if (!this.mAnimalObjAy[j, i].IsEmptyFloor() && !this.mAnimalObjAy[j, i].IsAnimalTypeEqual(eAnimalType.None) && !this.mAnimalObjAy[j, i].IsAnimalTypeEqual(eAnimalType.Pea) && this.mAnimalObjAy[j, i].IsCanBeThrow())
                {
                    this.IsCanContinue = true;
                    return true;
                }
            }
        }
        this.IsCanContinue = false;
        return false;
    }

    /// <summary>
    /// Rounds to the nearest cell like IsCanBeThrow, but without clamping.
    /// </summary>
    public bool IsPeaType(Vector2 pos)
    {
        return this.mAnimalObjAy[(int)Math.Truncate(pos.x + 0.5f), (int)Math.Truncate(pos.y + 0.5f)].IsPeaType();
    }

    /// <summary>
    /// Applies the evolution item to the rounded cell, plays its sound and ends item use.
    /// </summary>
    public void ItemEvolution(Vector2 pos)
    {
        AnimalCube animalCube = this.mAnimalObjAy[(int)Math.Truncate(pos.x + 0.5f), (int)Math.Truncate(pos.y + 0.5f)];
        animalCube.ItemEvolution();
        MonoSingleton<SoundManager>.Inst.PlayAudio(ITEM_UPGRADE);
        this.IsUseItem = false;
    }

    /// <summary>
    /// Turns the rounded cell into a plain Lion, refreshes its sprite, tells UI001 the item is used
    /// up, plays the sound and ends item use.
    /// </summary>
    public void ItemLion(Vector2 pos)
    {
        AnimalCube animalCube = this.mAnimalObjAy[(int)Math.Truncate(pos.x + 0.5f), (int)Math.Truncate(pos.y + 0.5f)];
        animalCube.SetEvolutionType(eEvolutionType.None);
        animalCube.SetAnimalType(eAnimalType.Lion);
        animalCube.SetMixSprite();
        UI001 ui = MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001) as UI001;
        ui.HandleItemUseEnd(4);
        MonoSingleton<SoundManager>.Inst.PlayAudio(ITEM_LION);
        this.IsUseItem = false;
    }

    /// <summary>
    /// Throws the front queue cube onto the rounded cell. It registers the target's priority,
    /// raises the cube's draw depth, tweens it over 0.5 seconds to ThrowComplete and advances the
    /// two waiting cubes. IsThrowEnd stays false until ThrowComplete runs.
    /// </summary>
    public void ChangeCube(Vector2 pos)
    {
        AnimalCube animalCube = this.mAnimalObjAy[(int)Math.Truncate(pos.x + 0.5f), (int)Math.Truncate(pos.y + 0.5f)];
        this.AddPriorityCube(animalCube.GetObjIndex(), MonoSingleton<RoundManager>.Inst.ThrowCount);
        this.mThrowObjAy[0].AnimalObj.GetComponent<Animator>().enabled = false;
        // The array holds the current front cube; it stays valid because ThrowCube rotates the
        // queue only in ThrowComplete.
        BaseCube[] args = new BaseCube[]
        {
			this.mThrowObjAy[0],
			animalCube
		};
        AnimalTransformer.Inst.ChangeDepth(this.mThrowObjAy[0].AnimalObj, this.mThrowObjAy[0].GetAnimalType(), true);
        this.IsThrowEnd = false;
        // Targets use the board-to-screen formula divided by 480, which keeps the cube on the
        // target cell's spot.
        iTween.MoveTo(this.mThrowObjAy[0].AnimalObj, iTween.Hash(new object[] {
			"x",
			(GConst.ORGX + GConst.CUBEWIDTH * pos.x) / 480f,
			"y",
			(GConst.ORGY - GConst.CUBEWIDTH * pos.y) / 480f,
			"easeType",
			iTween.EaseType.easeOutSine,
			"oncomplete",
			"ThrowComplete",
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			args,
			"time",
			0.5f
		}));
        // Cubes 1 and 2 move to slots 0 and 1 while the throw is in flight; the thrown cube is
        // sent to the back afterwards.
        this.MoveThrowObj(1);
        this.MoveThrowObj(2);
    }

    private void PlayChangeEffect(Vector3 pos)
    {
        MonoSingleton<SoundManager>.Inst.PlayAudio(NORMALSOUND);
        MonoSingleton<EffectManager>.Inst.SetEffect("E039", this.UI001Obj, pos, null);
    }

    /// <summary>
    /// Ends the combo display and plays the tier for ComboCount 1 to 4. Any other value, including
    /// 0, plays the top sound and starts fever time.
    /// </summary>
    public void PlayComboEffect()
    {
        UI001 ui = MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001) as UI001;
        ui.ShowComboEnd();
        switch (this.ComboCount)
        {
            case 1:
                MonoSingleton<EffectManager>.Inst.SetEffect("E001", this.UI001Obj, Vector3.zero, null);
                MonoSingleton<SoundManager>.Inst.PlayAudio(COMBO_GOOD);
                break;
            case 2:
                MonoSingleton<EffectManager>.Inst.SetEffect("E003", this.UI001Obj, Vector3.zero, null);
                MonoSingleton<SoundManager>.Inst.PlayAudio(COMBO_AWESOME);
                break;
            case 3:
                MonoSingleton<EffectManager>.Inst.SetEffect("E004", this.UI001Obj, Vector3.zero, null);
                MonoSingleton<SoundManager>.Inst.PlayAudio(COMBO_EXCELLENT);
                break;
            case 4:
                MonoSingleton<EffectManager>.Inst.SetEffect("E005", this.UI001Obj, Vector3.zero, null);
                MonoSingleton<SoundManager>.Inst.PlayAudio(COMBO_AMAZING);
                break;
            default:
                MonoSingleton<SoundManager>.Inst.PlayAudio(COMBO_UNBELIEVABLE);
                MonoSingleton<RoundManager>.Inst.StartFeverTime();
                break;
        }
    }

    /// <summary>
    /// Finishes a throw: the board cell takes the thrown cube's animal and evolution (becoming a
    /// main evolution if it has one), the effect plays, the queue rotates, and the end-of-round
    /// check runs.
    /// </summary>
    public void ThrowComplete(object args)
    {
        BaseCube[] cubes = args as BaseCube[];
        ThrowCube throwCube = cubes[0] as ThrowCube;
        AnimalCube animalCube = cubes[1] as AnimalCube;
        throwCube.AnimalObj.GetComponent<Animator>().enabled = true;
        animalCube.SetAttribute(throwCube.GetAnimalType(), throwCube.GetEvolutionType());
        if (throwCube.GetEvolutionType() != eEvolutionType.None)
        {
            animalCube.IsMainEvolution = true;
        }
        this.PlayChangeEffect(animalCube.AnimalObj.transform.localPosition);
        this.ThrowCube();
        this.IsThrowEnd = true;
        this.DoNewHandEvent();
        this.DoThrowComplete();
    }

    /// <summary>
    /// Acts only when the round's throws are used up or the countdown expired. It resets throw
    /// counters and the timeout flag, spends one RemainValue, refills the queue (fever variant
    /// during fever time) and moves to CountSame.
    /// </summary>
    public void DoThrowComplete()
    {
        UI001 ui = MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001) as UI001;
        if (MonoSingleton<RoundManager>.Inst.IsThrowEnd || ui.IsCountDownTimeOut)
        {
            ui.IsCountDownTimeOut = false;
            this.IsFullEnd = false;
            this.NewHandThrowCount = 0;
            MonoSingleton<RoundManager>.Inst.InitThrowCount();
            MonoSingleton<RoundManager>.Inst.DecRemainValue();
            if (MonoSingleton<RoundManager>.Inst.IsFeverTime)
            {
                this.ResetFeverThrowCube();
            }
            else
            {
                this.ResetThrowCube();
            }
            this.NowStatus = eStatus.CountSame;
            this.NotifyCube();
        }
    }

    /// <summary>
    /// Rotates the queue: the front cube gets its normal depth back, is hidden, is parked at the
    /// third throw position and moves to the end of the list.
    /// </summary>
    public void ThrowCube()
    {
        AnimalTransformer.Inst.ChangeDepth(this.mThrowObjAy[0].AnimalObj, this.mThrowObjAy[0].GetAnimalType(), false);
        ThrowCube throwCube = this.mThrowObjAy[0];
        throwCube.SetAnimalVisible(false);
        throwCube.SetAnimalPosition(GConst.THROWPOSITION[2]);
        this.mThrowObjAy.RemoveAt(0);
        this.mThrowObjAy.Add(throwCube);
    }

    /// <summary>
    /// Moves queue cube index to slot index − 1: active cubes tween there after a 0.33-second
    /// delay, and inactive ones snap. The cube becoming the front is scaled to 1.3, matching
    /// EnableThrowObjAnimation.
    /// </summary>
    private void MoveThrowObj(int index)
    {
        if (this.mThrowObjAy[index].AnimalObj.activeSelf)
        {
            if (index == 1)
            {
                this.mThrowObjAy[index].AnimalObj.transform.localScale = new Vector3(1.3f, 1.3f);
            }
            iTween.MoveTo(this.mThrowObjAy[index].AnimalObj, iTween.Hash(new object[] {
				"x",
				GConst.THROWPOSITION[index - 1].x / 480f,
				"y",
				GConst.THROWPOSITION[index - 1].y / 480f,
				"easeType",
				iTween.EaseType.linear,
				"delay",
				0.33f,
				"time",
				0.2f
			}));
        }
        else
        {
            this.mThrowObjAy[index].SetAnimalPosition(GConst.THROWPOSITION[index - 1]);
        }
    }

    public void MonkeyThrowAnimation()
    {
        this.mThrowMonkeyAnimator.CrossFade("UI001_monkey_throw", 0f);
    }

    /// <summary>
    /// Re-rolls each queue cube with its slot index; ResetFeverThrowCube does the same with the
    /// fever variant.
    /// </summary>
    public void ResetThrowCube()
    {
        for (int i = 0; i < this.mThrowObjAy.Count; i++)
        {
            this.mThrowObjAy[i].ResetCube(i);
        }
    }

    public void ResetFeverThrowCube()
    {
        for (int i = 0; i < this.mThrowObjAy.Count; i++)
        {
            this.mThrowObjAy[i].FeverCube(i);
        }
    }

    public void ResetFirstThrowCube()
    {
        this.mThrowObjAy[0].ItemChangeCube_Start();
    }

    public AnimalCube GetAnimalCube(int x, int y)
    {
        return this.mAnimalObjAy[x, y];
    }

    public GameObject GetAnimalGameObject(int x, int y)
    {
        return this.mAnimalObjAy[x, y].AnimalObj;
    }

    /// <summary>
    /// An index past the end of mFullList reads entry 0 instead of throwing.
    /// </summary>
    public byte GetFullRandomNo(int x)
    {
        if (this.mFullList.Count <= x)
        {
            return this.mFullList[0].v1;
        }
        return this.mFullList[x].v1;
    }

    /// <summary>
    /// Table 100 always gives a Pea. Otherwise the table's animal weights get the special-object
    /// rate appended, and the weighted index + 1 becomes the enum value. Picking the appended slot
    /// gives SpecialObjectNo instead. For example, with 5 animal weights, index 5 gives 6, which is
    /// replaced by SpecialObjectNo.
    /// </summary>
    public eAnimalType GetRandomAnimalType(ushort randomNo)
    {
        sStageRandomList stageRandom = GData.Inst.GetStageRandom(randomNo);
        int enumValueWithRandom;
        if (randomNo == 100)
        {
            enumValueWithRandom = (int)eAnimalType.Pea;
        }
        else
        {
            byte[] rates = new byte[stageRandom.Animal.Length + 1];
            stageRandom.Animal.CopyTo(rates, 0);
            rates[stageRandom.Animal.Length] = stageRandom.Rate;
            enumValueWithRandom = GFunction.GetRandomIndex(rates) + 1;
            if (enumValueWithRandom == stageRandom.Animal.Length + 1)
            {
                enumValueWithRandom = stageRandom.SpecialObjectNo;
            }
        }
        return EnumUtil.IntToEnum<eAnimalType>(enumValueWithRandom);
    }

    /// <summary>
    /// Passes the weights with the current type's slot (nowType − 1) and maps the chosen index + 1
    /// back to an animal type.
    /// </summary>
    public eAnimalType GetItemResetType(ushort randomNo, eAnimalType nowType)
    {
        sStageRandomList stageRandom = GData.Inst.GetStageRandom(randomNo);
        byte emptyValue = (byte)((int)nowType - 1);
        int enumValueWithRandom = GFunction.GetRandomIndex(stageRandom.Animal, emptyValue) + 1;
        return EnumUtil.IntToEnum<eAnimalType>(enumValueWithRandom);
    }

    /// <summary>
    /// Weighted status index: 1 gives Square, 2 Horizontal, 3 Vertical, and anything else None.
    /// </summary>
    public eEvolutionType GetRandomEvolutionType(ushort randomNo)
    {
        sStageRandomList stageRandom = GData.Inst.GetStageRandom(randomNo);
        int statusIndex = GFunction.GetRandomIndex(stageRandom.Status);
        eEvolutionType result = eEvolutionType.None;
        switch (statusIndex)
        {
            case 1:
                result = eEvolutionType.Square;
                break;
            case 2:
                result = eEvolutionType.Horizontal;
                break;
            case 3:
                result = eEvolutionType.Vertical;
                break;
            default:
                result = eEvolutionType.None;
                break;
        }
        return result;
    }

    /// <summary>
    /// If a scripted throw list exists for this stage and round, the next entry is used and the
    /// counter advances. Otherwise it draws from table 1000 + stage number.
    /// </summary>
    public eAnimalType GetNewHandThrowAnimalType()
    {
        sNewHandThrowList throwList = new sNewHandThrowList(true);
        if (GData.Inst.GetNewHandThrowList(AnimalBoard.Inst.NowStageNo, MonoSingleton<RoundManager>.Inst.RoundCount, ref throwList))
        {
            return EnumUtil.IntToEnum<eAnimalType>(throwList.Kind[this.NewHandThrowCount++]);
        }
        return this.GetRandomAnimalType((ushort)(1000 + AnimalBoard.Inst.NowStageNo));
    }

    /// <summary>
    /// A scripted fall list, when present, gives the type for this column's fullCount-th fill;
    /// otherwise the column's random table is used.
    /// </summary>
    public eAnimalType GetNewHandFallAnimalType(byte columnNo, byte fullCount, byte randomNo)
    {
        sNewHandFallList fallList = new sNewHandFallList(true);
        if (GData.Inst.GetNewHandFallList(AnimalBoard.Inst.NowStageNo, MonoSingleton<RoundManager>.Inst.RoundCount, ref fallList))
        {
            return EnumUtil.IntToEnum<eAnimalType>(fallList.Column[columnNo].FallAy[fullCount]);
        }
        return this.GetRandomAnimalType(randomNo);
    }

    /// <summary>
    /// Tween callback for the item change: ScaleToZeroComplete lets the throw cube swap its
    /// contents, and ScaleToOneComplete ends item use.
    /// </summary>
    public void ScaleToZeroComplete(object args)
    {
        ThrowCube throwCube = (ThrowCube)args;
        throwCube.ItemChangeCube_End();
    }

    public void ScaleToOneComplete(object args)
    {
        this.IsUseItem = false;
    }

    public void GetScore(ushort score)
    {
        this.Score += score;
    }

    /// <summary>
    /// Shows the score popup above the cell and adds the points. localPos uses the board formula 20
    /// units up; the tween position is 40 units up divided by 480.
    /// </summary>
    public void ShowScore(ushort score, Vector2 pos)
    {
        Vector3 localPos = new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * pos.y + 20f);
        Vector3 position = new Vector3((GConst.ORGX + GConst.CUBEWIDTH * pos.x) / 480f, (GConst.ORGY - GConst.CUBEWIDTH * pos.y + 40f) / 480f);
        MonoSingleton<EffectManager>.Inst.SetScoreEffect("E044", this.UI001Obj, score, localPos, position);
        this.GetScore(score);
    }

    /// <summary>
    /// Only pea stages keep a pool; each destroyed cube adds one type drawn from the pea fall
    /// table.
    /// </summary>
    public void AddAnimalPool()
    {
        if (MonoSingleton<RoundManager>.Inst.IsPeaStage)
        {
            this.mAnimalPool.Add(this.GetRandomAnimalType(this.mPeaFallRate));
        }
    }

    /// <summary>
    /// FIFO: returns the oldest pending type, or a fresh draw from the pea fall table when the pool
    /// is empty.
    /// </summary>
    public eAnimalType GetAnimalTypeFromPool()
    {
        if (this.mAnimalPool.Count == 0)
        {
            return this.GetRandomAnimalType(this.mPeaFallRate);
        }
        eAnimalType result = this.mAnimalPool[0];
        this.mAnimalPool.RemoveAt(0);
        return result;
    }

    private void CleanAnimalPool()
    {
        this.mAnimalPool.Clear();
    }

    /// <summary>
    /// Turns pool entries into peas so the board can reach its cap without passing the round's pea
    /// value.
    /// </summary>
    private void RandomPeaFromPool()
    {
        if (this.mAnimalPool.Count == 0)
        {
            return;
        }
        int peaValue = MonoSingleton<RoundManager>.Inst.GetPeaValue();
        if (peaValue == 0)
        {
            return;
        }
        // For example, cap 5, 2 on board and pea value 4: 5 − 2 = 3, but 3 + 2 > 4, so only 4 − 2
        // = 2 entries change.
        int peaCount = this.MAXPeaInBoard - this.PeaInBoardCount;
        if (peaCount + this.PeaInBoardCount > peaValue)
        {
            peaCount = peaValue - this.PeaInBoardCount;
        }
        if (peaCount <= 0)
        {
            return;
        }
        // A pool no larger than the needed count turns entirely into peas.
        if (this.mAnimalPool.Count <= peaCount)
        {
            for (int i = 0; i < this.mAnimalPool.Count; i++)
            {
                this.mAnimalPool[i] = eAnimalType.Pea;
            }
            return;
        }
        // Otherwise the indexes are picked at random without repeats, by removing each chosen
        // index from the remaining set.
        Dictionary<int, int> indexDic = new Dictionary<int, int>();
        for (int j = 0; j < this.mAnimalPool.Count; j++)
        {
            indexDic.Add(j, j);
        }
        for (int k = 0; k < peaCount; k++)
        {
            int[] indexes = new int[indexDic.Count];
            indexDic.Keys.CopyTo(indexes, 0);
            int index = UnityEngine.Random.Range(0, indexes.Length);
            this.mAnimalPool[indexes[index]] = eAnimalType.Pea;
            indexDic.Remove(indexes[index]);
        }
    }

    /// <summary>
    /// While the board holds fewer peas than the pea value, there is a one-in-three chance that one
    /// random pool entry becomes a pea.
    /// </summary>
    private void ForceRandomPea()
    {
        if (this.mAnimalPool.Count == 0)
        {
            return;
        }
        int peaValue = MonoSingleton<RoundManager>.Inst.GetPeaValue();
        if (peaValue == 0)
        {
            return;
        }
        if (this.PeaInBoardCount >= peaValue)
        {
            return;
        }
        if (UnityEngine.Random.Range(0, 3) != 0)
        {
            return;
        }
        int index = UnityEngine.Random.Range(0, this.mAnimalPool.Count);
        this.mAnimalPool[index] = eAnimalType.Pea;
    }

    /// <summary>
    /// Enough when the board is at its cap, the pea value is 0, or the board already holds exactly
    /// the pea value.
    /// </summary>
    private bool IsPeaInBoardEnough()
    {
        if (this.PeaInBoardCount >= this.MAXPeaInBoard)
        {
            return true;
        }
        int peaValue = MonoSingleton<RoundManager>.Inst.GetPeaValue();
        return peaValue == 0 || peaValue == this.PeaInBoardCount;
    }

    /// <summary>
    /// Always advances the running index; a new GameObject is made under UI001 only when that index
    /// has none yet.
    /// </summary>
    public int AddAnimalObjDic()
    {
        this.mAnimalObjCount++;
        if (!this.mAnimalObjDic.ContainsKey(this.mAnimalObjCount))
        {
            GameObject animalObj = UnityEngine.Object.Instantiate(this.OrgAnimalCube) as GameObject;
            animalObj.transform.parent = this.UI001Obj.transform;
            animalObj.transform.localScale = Vector3.one;
            animalObj.name = string.Format("cube{0}", this.mAnimalObjCount);
            this.mAnimalObjDic.Add(this.mAnimalObjCount, animalObj);
        }
        return this.mAnimalObjCount;
    }

    public GameObject GetAnimalObj(int index)
    {
        if (!this.mAnimalObjDic.ContainsKey(index))
        {
            return null;
        }
        return this.mAnimalObjDic[index];
    }

    /// <summary>
    /// Unknown indexes are ignored. Otherwise the object is hidden, moved to local y 300 and queued
    /// for reuse.
    /// </summary>
    public void DestroyAnimalObj(int index)
    {
        if (!this.mAnimalObjDic.ContainsKey(index))
        {
            return;
        }
        this.mAnimalObjDic[index].SetActive(false);
        TransformUtil.SetLocalPositionY(this.mAnimalObjDic[index].transform, 300f);
        this.mDestroyAnimalObjList.Add(index);
    }

    /// <summary>
    /// Returns the oldest freed index or a newly made one; the object is not reactivated or
    /// repositioned here, so the caller must do that.
    /// </summary>
    public int ResetAnimalObj()
    {
        if (this.mDestroyAnimalObjList.Count > 0)
        {
            int result = this.mDestroyAnimalObjList[0];
            this.mDestroyAnimalObjList.RemoveAt(0);
            return result;
        }
        return this.AddAnimalObjDic();
    }

    public int AddFloorObjDic()
    {
        this.mFloorObjCount++;
        if (!this.mFloorObjDic.ContainsKey(this.mFloorObjCount))
        {
            GameObject floorObj = UnityEngine.Object.Instantiate(this.OrgFloor) as GameObject;
            floorObj.transform.parent = this.UI001Obj.transform;
            floorObj.transform.localScale = Vector3.one;
            floorObj.name = string.Format("floor{0}", this.mFloorObjCount);
            this.mFloorObjDic.Add(this.mFloorObjCount, floorObj);
        }
        return this.mFloorObjCount;
    }

    public GameObject GetFloorObj(int index)
    {
        if (!this.mFloorObjDic.ContainsKey(index))
        {
            return null;
        }
        return this.mFloorObjDic[index];
    }

    /// <summary>
    /// Unknown indexes are ignored; known ones are hidden and queued for reuse by
    /// GetIdleFloorIndex.
    /// </summary>
    public void DestroyFloorObj(int index)
    {
        if (!this.mFloorObjDic.ContainsKey(index))
        {
            return;
        }
        this.mFloorObjDic[index].SetActive(false);
        this.mDestroyFloorObjList.Add(index);
    }

    public int GetIdleFloorIndex()
    {
        if (this.mDestroyFloorObjList.Count > 0)
        {
            int result = this.mDestroyFloorObjList[0];
            this.mDestroyFloorObjList.RemoveAt(0);
            return result;
        }
        return this.AddFloorObjDic();
    }

    /// <summary>
    /// Starts grouping from scratch at group 1.
    /// </summary>
    public void CleanGroupPath()
    {
        this.mGroupPath.Clear();
        this.mGroup = 1;
    }

    /// <summary>
    /// Opens a list for the current group; Dictionary.Add throws on a repeated key, so
    /// IncGroupIndex must run before opening another group.
    /// </summary>
    public void AddNewGroupPath()
    {
        this.mGroupPath.Add(this.mGroup, new List<AnimalCube>());
    }

    public void AddGroupPath(AnimalCube data)
    {
        this.mGroupPath[this.mGroup].Add(data);
    }

    /// <summary>
    /// Releases every special-type member of the current group by setting its Group to 0.
    /// </summary>
    public void CleanSpecialTypeGroup()
    {
        for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
        {
            if (this.mGroupPath[this.mGroup][i].IsEnableSpecialType())
            {
                this.mGroupPath[this.mGroup][i].Group = 0;
            }
        }
    }

    public bool IsGroupExist(int index)
    {
        return this.mGroupPath.ContainsKey(index);
    }

    public bool IsGroupPathEmpty()
    {
        return this.mGroupPath.Count == 0;
    }

    public int GetGroupIndex()
    {
        return this.mGroup;
    }

    public void IncGroupIndex()
    {
        this.mGroup++;
    }

    /// <summary>
    /// Decides whether the current group survives. Groups under three are dropped. Special members
    /// now owned by another group are removed and the rest recounted. The group is sorted and
    /// mixed, then evolved, and it is dropped if no evolution happened.
    /// </summary>
    public void GroupPathFilter()
    {
        if (this.mGroupPath[this.mGroup].Count < 3)
        {
            this.mGroupPath.Remove(this.mGroup);
            return;
        }
        // A special member whose Group differs from this group lost a conflict and leaves; one
        // that stayed counts its special neighbours.
        List<int> removeIndexList = new List<int>();
        for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
        {
            if (this.mGroupPath[this.mGroup][i].IsEnableSpecialType())
            {
                AnimalCube animalCube = this.GetAnimalCube((int)this.mGroupPath[this.mGroup][i].CubePosition.x, (int)this.mGroupPath[this.mGroup][i].CubePosition.y);
                if (animalCube.Group == this.mGroup)
                {
                    animalCube.CountSpecialSameCube();
                }
                else
                {
                    removeIndexList.Add(i);
                }
            }
        }
        if (removeIndexList.Count > 0)
        {
            // Indexes are removed from highest to lowest so earlier removals don't shift later
            // ones; for example, [1, 4] is removed as 4, then 1.
            removeIndexList.Reverse();
            for (int j = 0; j < removeIndexList.Count; j++)
            {
                this.mGroupPath[this.mGroup].RemoveAt(removeIndexList[j]);
            }
            for (int k = 0; k < this.mGroupPath[this.mGroup].Count; k++)
            {
                this.mGroupPath[this.mGroup][k].CountSameGroup();
            }
        }
        // Sorting with AnimalComparer fixes the order CheckMix and the evolution passes see.
        this.mGroupPath[this.mGroup].Sort(new AnimalComparer());
        for (int l = 0; l < this.mGroupPath[this.mGroup].Count; l++)
        {
            this.mGroupPath[this.mGroup][l].CheckMix();
        }
        int evolutionCount = this.EvolutionCount;
        // A group of exactly three runs only the Evolution4 pass. Larger groups run all four
        // passes, each finishing for every member before the next starts.
        if (this.mGroupPath[this.mGroup].Count == 3)
        {
            for (int m = 0; m < this.mGroupPath[this.mGroup].Count; m++)
            {
                this.mGroupPath[this.mGroup][m].Evolution4();
            }
        }
        else
        {
            for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
            {
                this.mGroupPath[this.mGroup][i].Evolution1();
            }
            for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
            {
                this.mGroupPath[this.mGroup][i].Evolution2();
            }
            for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
            {
                this.mGroupPath[this.mGroup][i].Evolution3();
            }
            for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
            {
                this.mGroupPath[this.mGroup][i].Evolution4();
            }
        }
        // The EvolutionCount snapshot taken before the passes shows whether any member evolved; if
        // none did, the group is removed.
        if (evolutionCount == this.EvolutionCount)
        {
            this.mGroupPath.Remove(this.mGroup);
        }
    }

    /// <summary>
    /// First member that is neither Pea nor Lion and not a Monkey evolution; None when every member
    /// is excluded.
    /// </summary>
    public eAnimalType GetGroupNormalAnimalType()
    {
        eAnimalType result = eAnimalType.None;
        for (int i = 0; i < this.mGroupPath[this.mGroup].Count; i++)
        {
            AnimalCube animalCube = this.mGroupPath[this.mGroup][i];
            eAnimalType animalType = animalCube.GetAnimalType();
            if (animalType != eAnimalType.Pea && animalType != eAnimalType.Lion)
            {
                if (animalCube.GetEvolutionType() != eEvolutionType.Monkey)
                {
                    result = animalType;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Merges a matched group into its first position. Every member is marked for destruction, adds
    /// a pool entry and gets BeUseCount 2. The first member becomes the main cube with MixType
    /// mixIndex + 1 and scores. The others drop their evolution (Monkeys keep it until after the
    /// sprite step) and animate toward it over 0.2 seconds.
    /// </summary>
    public void SetMixAttribute(List<Vector2> groupIndex, int mixIndex)
    {
        eAnimalType aniType = eAnimalType.None;
        // Only mix indexes 0 to 11 recolour the main cube to the group's normal animal; other
        // mixes keep its type.
        if (mixIndex >= 0 && mixIndex <= 11)
        {
            aniType = this.GetGroupNormalAnimalType();
        }
        this.IsHaveShow = true;
        // Ensures the next NotifyCube waits at least 0.25 seconds for the merge to play.
        if (this.ShowTime < 0.25f)
        {
            this.ShowTime = 0.25f;
        }
        Vector2 mainPos = Vector2.zero;
        for (int i = 0; i < groupIndex.Count; i++)
        {
            AnimalCube animalCube = this.GetAnimalCube((int)groupIndex[i].x, (int)groupIndex[i].y);
            animalCube.IsBeDestroy = true;
            this.AddAnimalPool();
            animalCube.BeUseCount = 2;
            if (i == 0)
            {
                animalCube.MixType = EnumUtil.IntToEnum<eMixType>(mixIndex + 1);
                animalCube.IsMainEvolution = true;
                mainPos.x = (GConst.ORGX + GConst.CUBEWIDTH * animalCube.CubePosition.x) / 480f;
                mainPos.y = (GConst.ORGY - GConst.CUBEWIDTH * animalCube.CubePosition.y) / 480f;
                this.EvolutionCount++;
                if (aniType != eAnimalType.None)
                {
                    animalCube.SetAnimalType(aniType);
                }
                animalCube.SetMixSprite();
                animalCube.AddScore(animalCube.GetEvolutionType(), animalCube.MixType, eScoreType.EvoScore);
            }
            else
            {
                if (!animalCube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
                {
                    animalCube.SetEvolutionType(eEvolutionType.None);
                }
                animalCube.IsMainEvolution = false;
            }
            // Monkey members keep their sprite; a non-main Monkey loses its evolution only after
            // this step.
            if (!animalCube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
            {
                animalCube.SetMixSprite();
            }
            if (animalCube.IsEvolutionTypeEqual(eEvolutionType.Monkey) && !animalCube.IsMainEvolution)
            {
                animalCube.SetEvolutionType(eEvolutionType.None);
            }
            if (i != 0)
            {
                animalCube.MixAnimation(mainPos.x, mainPos.y, 0.2f);
            }
        }
    }

    /// <summary>
    /// Spreads a mix across the board. Mix1 bombs every non-Monkey cube. Other mixes target cubes
    /// of aniType and Lions that aren't Monkeys, and give plain ones either an evolution (Mix9
    /// Square, Mix11 Vertical, Mix12 Horizontal) or the matching board-wide mix (Mix2–Mix8 to
    /// Mix13–Mix19, Mix10 to Mix20).
    /// </summary>
    public void AllAnimalEvolution(eAnimalType aniType, eMixType mixType)
    {
        eEvolutionType evolutionType = eEvolutionType.None;
        eMixType allMixType = eMixType.none;
        switch (mixType)
        {
            case eMixType.Mix2:
                allMixType = eMixType.Mix13;
                break;
            case eMixType.Mix3:
                allMixType = eMixType.Mix14;
                break;
            case eMixType.Mix4:
                allMixType = eMixType.Mix15;
                break;
            case eMixType.Mix5:
                allMixType = eMixType.Mix16;
                break;
            case eMixType.Mix6:
                allMixType = eMixType.Mix17;
                break;
            case eMixType.Mix7:
                allMixType = eMixType.Mix18;
                break;
            case eMixType.Mix8:
                allMixType = eMixType.Mix19;
                break;
            case eMixType.Mix9:
                evolutionType = eEvolutionType.Square;
                break;
            case eMixType.Mix10:
                allMixType = eMixType.Mix20;
                break;
            case eMixType.Mix11:
                evolutionType = eEvolutionType.Vertical;
                break;
            case eMixType.Mix12:
                evolutionType = eEvolutionType.Horizontal;
                break;
        }
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            for (int j = 0; j < GConst.BOARDSIZE; j++)
            {
                if (!this.mAnimalObjAy[j, i].IsBeDestroy)
                {
                    if (!this.mAnimalObjAy[j, i].IsPeaType())
                    {
                        eAnimalType animalType = this.mAnimalObjAy[j, i].GetAnimalType();
                        // Under any mix except Mix1, a cube stays a target if it has aniType, or
                        // if it is a Lion without Monkey evolution.
                        if (mixType != eMixType.Mix1)
                        {
                            if (animalType != aniType && (animalType != eAnimalType.Lion || this.mAnimalObjAy[j, i].GetEvolutionType() == eEvolutionType.Monkey))
                            {
                                continue;
                            }
                        }
                        else if (this.mAnimalObjAy[j, i].GetEvolutionType() == eEvolutionType.Monkey)
                        {
                            continue;
                        }
                        ushort floorNo = this.mAnimalObjAy[j, i].GetFloorNo();
                        // Only cubes on floor numbers 1, 2, 3, 4, 5, 10 or 12 are affected.
                        if (floorNo == 1 || floorNo == 2 || floorNo == 3 || floorNo == 4 || floorNo == 5 || floorNo == 10 || floorNo == 12)
                        {
                            this.mAnimalObjAy[j, i].IsBeDestroy = true;
                            this.AddAnimalPool();
                            // Every affected cube is marked and pooled, but only cubes without an
                            // evolution get the bomb or evolution treatment below.
                            if (this.mAnimalObjAy[j, i].GetEvolutionType() == eEvolutionType.None)
                            {
                                // Mix1 damages and destroys the floor and plays the bomb
                                // animation; the bomb score goes only to cubes with no evolution
                                // and no mix.
                                if (mixType == eMixType.Mix1)
                                {
                                    this.mAnimalObjAy[j, i].DecreaseFloorHP();
                                    this.mAnimalObjAy[j, i].DestroyFloor();
                                    if (this.mAnimalObjAy[j, i].GetAnimatorEnable())
                                    {
                                        this.mAnimalObjAy[j, i].ShowBombAnimation();
                                    }
                                    if (this.mAnimalObjAy[j, i].IsEvolutionTypeEqual(eEvolutionType.None) && this.mAnimalObjAy[j, i].IsMixTypeEqual(eMixType.none))
                                    {
                                        this.mAnimalObjAy[j, i].AddScore(this.mAnimalObjAy[j, i].GetEvolutionType(), this.mAnimalObjAy[j, i].MixType, eScoreType.BombScore);
                                    }
                                }
                                else
                                {
                                    if (evolutionType != eEvolutionType.None)
                                    {
                                        this.mAnimalObjAy[j, i].SetEvolutionType(evolutionType);
                                        if (this.mAnimalObjAy[j, i].GetAnimatorEnable())
                                        {
                                            this.mAnimalObjAy[j, i].SetMixSprite();
                                        }
                                        this.mAnimalObjAy[j, i].IsMainEvolution = true;
                                        MonoSingleton<CubeManager>.Inst.EvolutionCount++;
                                    }
                                    if (allMixType != eMixType.none)
                                    {
                                        this.mAnimalObjAy[j, i].MixType = allMixType;
                                        if (this.mAnimalObjAy[j, i].GetAnimatorEnable())
                                        {
                                            this.mAnimalObjAy[j, i].SetMixSprite();
                                        }
                                        this.mAnimalObjAy[j, i].IsMainEvolution = true;
                                        MonoSingleton<CubeManager>.Inst.EvolutionCount++;
                                    }
                                    this.mAnimalObjAy[j, i].AddScore(this.mAnimalObjAy[j, i].GetEvolutionType(), this.mAnimalObjAy[j, i].MixType, eScoreType.EvoScore);
                                    if (this.mAnimalObjAy[j, i].GetAnimatorEnable())
                                    {
                                        this.mAnimalObjAy[j, i].ShowBombAnimation();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Bombs every unmarked, non-Monkey cube of aniType or Lion on floor numbers 1, 2, 3, 4, 5, 10
    /// or 12. Each scores, damages its floor when IsFloorBombDestroy allows and adds a pool entry.
    /// </summary>
    public void MonkeyDestroyAll(eAnimalType aniType)
    {
        for (int i = 0; i < GConst.BOARDSIZE; i++)
        {
            for (int j = 0; j < GConst.BOARDSIZE; j++)
            {
                if (!this.mAnimalObjAy[j, i].IsBeDestroy)
                {
                    if (this.mAnimalObjAy[j, i].GetEvolutionType() != eEvolutionType.Monkey)
                    {
                        eAnimalType animalType = this.mAnimalObjAy[j, i].GetAnimalType();
                        if (animalType == aniType || animalType == eAnimalType.Lion)
                        {
                            ushort floorNo = this.mAnimalObjAy[j, i].GetFloorNo();
                            if (floorNo == 1 || floorNo == 2 || floorNo == 3 || floorNo == 4 || floorNo == 5 || floorNo == 10 || floorNo == 12)
                            {
                                this.mAnimalObjAy[j, i].IsBeDestroy = true;
                                this.mAnimalObjAy[j, i].ShowBombAnimation();
                                this.mAnimalObjAy[j, i].AddScore(this.mAnimalObjAy[j, i].GetEvolutionType(), this.mAnimalObjAy[j, i].MixType, eScoreType.BombScore);
                                if (this.mAnimalObjAy[j, i].IsFloorBombDestroy())
                                {
                                    this.mAnimalObjAy[j, i].DecreaseFloorHP();
                                    this.mAnimalObjAy[j, i].DestroyFloor();
                                }
                                this.AddAnimalPool();
                            }
                        }
                    }
                }
            }
        }
    }

    public void CleanSpecialTypeConflict()
    {
        this.mSpecialTypeConflict.Clear();
    }

    /// <summary>
    /// Records that group claims the special cell at pos; repeated claims by the same group are
    /// kept once.
    /// </summary>
    public void AddSpecialTypeConflict(Vector2 pos, int group)
    {
        if (!this.mSpecialTypeConflict.ContainsKey(pos))
        {
            this.mSpecialTypeConflict.Add(pos, new Dictionary<int, int>(4));
        }
        if (!this.mSpecialTypeConflict[pos].ContainsKey(group))
        {
            this.mSpecialTypeConflict[pos].Add(group, group);
        }
    }

    public void CleanPriorityDic()
    {
        this.mPriorityIndexDic.Clear();
    }

    public void AddPriorityCube(int index, int priority)
    {
        if (this.mPriorityIndexDic.ContainsKey(index))
        {
            return;
        }
        this.mPriorityIndexDic.Add(index, priority);
    }

    public void RemovePriorityCube(int index)
    {
        if (!this.mPriorityIndexDic.ContainsKey(index))
        {
            return;
        }
        this.mPriorityIndexDic.Remove(index);
    }

    /// <summary>
    /// Returns 0 for a cube with no registered priority.
    /// </summary>
    public int GetPriorityCube(int index)
    {
        if (!this.mPriorityIndexDic.ContainsKey(index))
        {
            return 0;
        }
        return this.mPriorityIndexDic[index];
    }

    public bool CheckIsPriorityCube(int index)
    {
        return this.mPriorityIndexDic.ContainsKey(index);
    }

    /// <summary>
    /// Called with the falling AnimalCube when one fall step ends. A cube that can go no further
    /// plays its landing shake (if it has an object), which ends in ShakeComplete. Otherwise
    /// StartFallCount is decremented before the cube falls again.
    /// </summary>
    private void FallComplete(object args)
    {
        AnimalCube animalCube = (AnimalCube)args;
        if (!animalCube.CheckNextHaveSpace())
        {
            if (animalCube.GetObjIndex() != -1)
            {
                animalCube.MoveShakeAnimation(this.Self, "ShakeComplete", animalCube);
            }
            return;
        }
        MonoSingleton<CubeManager>.Inst.StartFallCount--;
        animalCube.Fall();
    }

    /// <summary>
    /// Counts the finished fall, snaps the object onto its exact grid position after the shake, and
    /// checks whether the pass is over.
    /// </summary>
    private void ShakeComplete(object args)
    {
        this.FallCount++;
        AnimalCube animalCube = (AnimalCube)args;
        if (animalCube.AnimalObj != null)
        {
            animalCube.AnimalObj.transform.localPosition = new Vector3(GConst.ORGX + GConst.CUBEWIDTH * animalCube.CubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * animalCube.CubePosition.y);
        }
        this.CompleteFallChangeStatus();
    }

    /// <summary>
    /// Ends a pea's portal fall: removes the Portalable component, restores the scale, returns the
    /// temporary object to the pool and counts the fall as finished.
    /// </summary>
    private void PeaPortalFallComplete(object args)
    {
        AnimalCube animalCube = (AnimalCube)args;
        if (animalCube.TempAnimalObj != null)
        {
            Portalable portalable = animalCube.TempAnimalObj.GetComponent<Portalable>();
            UnityEngine.Object.Destroy(portalable);
            animalCube.TempAnimalObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        this.DestroyAnimalObj(animalCube.TempObjIndex);
        animalCube.TempObjIndex = 0;
        this.FallCount++;
        this.CompleteFallChangeStatus();
    }

    /// <summary>
    /// The argument is an int array whose first element is the pooled index of the object entering
    /// the portal. That object is restored and freed.
    /// </summary>
    private void PortalFallEnterComplete(object args)
    {
        int[] objs = (int[])args;
        int objIndex = objs[0];
        GameObject animalObj = this.GetAnimalObj(objIndex);
        if (animalObj != null)
        {
            Portalable portalable = animalObj.GetComponent<Portalable>();
            UnityEngine.Object.Destroy(portalable);
            animalObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        this.DestroyAnimalObj(objIndex);
    }

    /// <summary>
    /// The cube leaving a portal gets its Animator back (Monkey state for Monkeys), then either
    /// counts as finished or keeps falling like FallComplete.
    /// </summary>
    private void PortalFallExitComplete(object args)
    {
        AnimalCube animalCube = (AnimalCube)args;
        animalCube.SetAnimatorEnable(true);
        if (animalCube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
        {
            AnimalTransformer.Inst.MonkeyEnable(animalCube.AnimalObj, animalCube.IsMonkeyEnable);
        }
        else
        {
            AnimalTransformer.Inst.ChangeAnimator(animalCube.AnimalObj, animalCube.GetEvolutionType());
        }
        if (!animalCube.CheckNextHaveSpace())
        {
            this.FallCount++;
            this.CompleteFallChangeStatus();
            return;
        }
        MonoSingleton<CubeManager>.Inst.StartFallCount--;
        animalCube.Fall();
    }

    /// <summary>
    /// Advances only when the pass has been released (IsFallComplete), every started fall has
    /// finished, and the status is not Full. Fall moves to Fall2 and Fall2 to Full; any other
    /// status re-runs NotifyCube unchanged.
    /// </summary>
    private void CompleteFallChangeStatus()
    {
        if (!this.IsFallComplete)
        {
            return;
        }
        if (this.FallCount != this.StartFallCount)
        {
            return;
        }
        if (this.NowStatus == eStatus.Full)
        {
            return;
        }
        if (this.NowStatus == eStatus.Fall)
        {
            this.NowStatus = eStatus.Fall2;
        }
        else if (this.NowStatus == eStatus.Fall2)
        {
            this.NowStatus = eStatus.Full;
        }
        this.NotifyCube();
    }

    /// <summary>
    /// Runs when a spawned cube finishes a fill step. Peas keep their Animator off and other cubes
    /// switch it on. A cube that can't move further counts toward FullCount; otherwise it falls and
    /// fills again.
    /// </summary>
    private void FullComplete(object args)
    {
        AnimalCube animalCube = (AnimalCube)args;
        if (animalCube.AnimalObj == null)
        {
            return;
        }
        if (animalCube.IsPeaType())
        {
            animalCube.SetAnimatorEnable(false);
        }
        else
        {
            animalCube.SetAnimatorEnable(true);
        }
        if (!animalCube.CheckNextHaveSpace())
        {
            this.FullCount++;
            this.CheckIsFullComplete();
            return;
        }
        animalCube.Fall();
        animalCube.Full();
    }

    /// <summary>
    /// Waits in 0.1-second steps while any tween named Shake is running. Once FullCount equals the
    /// number of spawn cells, it moves to CountSame and starts the next pass.
    /// </summary>
    public void CheckIsFullComplete()
    {
        int shakeCount = GameObjectUtil.iTweenCountByName("Shake");
        if (shakeCount != 0)
        {
            CoroutineManager.StartCoroutineEx(this.WaitShakeComplete());
            return;
        }
        if (this.FullCount == this.mFallCube.Count)
        {
            this.NowStatus = eStatus.CountSame;
            this.NotifyCube();
        }
    }

	/// <summary>
	/// Nine positions for a double-three shape, used as the type of mTempDoubleThreeShape.
	/// </summary>
	public enum eDoubleThreeShape : int
	{
		LU,
		UM,
		RU,
		LM,
		MM,
		RM,
		LD,
		DM,
		RD
	}

	/// <summary>
	/// Line and cross shapes by length and orientation.
	/// </summary>
	public enum eShape : int
	{
		FiveStraightLine_Horizontal,
		FiveStraightLine_Vertical,
		FourStraightLine_Horizontal,
		FourStraightLine_Vertical,
		DoubleThree,
		Three
	}
}
