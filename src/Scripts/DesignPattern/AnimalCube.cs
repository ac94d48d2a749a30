/*
 * Models one cell of a square board of animals: a depth-sorted stack of floor layers built from
 * stage data, the animal on it with its evolution and mix kinds, and scene objects fetched by
 * index from the CubeManager singleton. CubeManager calls ChangeStatus on cells. Each call does
 * this cell's part for the shared NowStatus and lowers the shared NotifyCount, and the call that
 * reaches zero moves the board to its next status: from CountSame and FindPath through Compare,
 * then either Block and Throw, or Destroy, PowerDestroy, DestroyFloor, CheckJumpQueue, Fall, Fall2
 * and Full. Counting fills the Up/Down/Left/Right run lengths that the flood fill, the
 * Evolution1–4 shape tests and the mix tests all read. Destruction spreads through
 * CheckPowerDestroy rays and areas and through floor HP hits on this cell and its neighbors, and
 * falls move animal state and object indexes from cell to cell.
 */
using System;
using System.Collections.Generic;
using WelbeTec.DesignPattern;
using UnityEngine;

public class AnimalCube : BaseCube
{
    /// <summary>
    /// Duration in seconds handed to iTween as "time" by the scale, move, shake and portal
    /// animations and by the normal fall, so every one-cell fall or refill step takes this long.
    /// </summary>
    private const float SPEED = 0.1f;
    private const float CONSTSPEED = 1f;
    /// <summary>
    /// Audio ids that PlayBombEffect passes to SoundManager.PlayAudio: NORMALSOUND for a plain
    /// blast, FOURSOUND for line and cross effects, and DOUBLETHREESOUND for square and area
    /// effects.
    /// </summary>
    private const int NORMALSOUND = 10;
    private const int FOURSOUND = 11;
    private const int DOUBLETHREESOUND = 12;
    private const int MONKEYSOUND = 13;
    private byte mCubeNo;
    /// <summary>
    /// Hits left on the top floor layer. It is -1 when the top layer has FileNo 1 or 12, which
    /// DecreaseFloorHP and DestroyFloor never change or remove. At 0, the next DestroyFloor call
    /// removes the top layer and reloads this value from the layer beneath it.
    /// </summary>
    private int mNowFloorHP;
    /// <summary>
    /// Kind of combined bomb this cell holds; eMixType.none means none. PowerDestroy,
    /// PlayBombEffect and AddScore test it before they look at EvolutionType, so a mix overrides
    /// any evolution on the same cell.
    /// </summary>
    private eMixType mMixType;
    /// <summary>
    /// Column in x and row in y, with y growing downward: screen position is ORGX + CUBEWIDTH*x,
    /// ORGY - CUBEWIDTH*y, and every "up" neighbor is read at y - 1.
    /// </summary>
    private Vector2 mCubePosition;
    private int mRowCount;
    private int mColumnCount;
    /// <summary>
    /// Stage row for this cell. Its fields decide the floor stack (InitFloor), the portal
    /// (InitPortal, Fall, CheckCanJumpTheQueue) and the first animal (RandomNo).
    /// </summary>
    private sStageFloorAttributeType mFloorAttributes;
    /// <summary>
    /// Flood-fill group number written by DFS during FindPath; 0 means the cell is in no group.
    /// CountSameGroup, FindSameGroup and DecreaseAroundFloor compare it between cells.
    /// </summary>
    private int mGroup;
    /// <summary>
    /// Number of shapes or mixes that have claimed this cell in the current round. IsCanUseCube
    /// allows one claim, or two at a turning point, and SetMixStraight sets it to 2 so a merged
    /// cell can't be claimed again.
    /// </summary>
    private int mBeUseCount;
    /// <summary>
    /// Marks the cell that keeps the new evolved animal when a shape is consumed; the other cells
    /// of the shape are destroyed and animate toward it. It also makes CheckPowerDestroy chain into
    /// PowerDestroy instead of clearing the cell.
    /// </summary>
    private bool mIsMainEvolution;
    /// <summary>
    /// True once the animal has been removed or has left, so Fall, Full, GetFallPosition and
    /// CheckNextHaveSpace treat the cell as a free slot to move or refill into.
    /// </summary>
    private bool mIsBeDestroy;
    /// <summary>
    /// Set by CheckCanJumpTheQueue during the CheckJumpQueue phase. GetFallPosition lets an animal
    /// slide diagonally only into a cell where this is true.
    /// </summary>
    private bool mCanJumpTheQueue;
    /// <summary>
    /// A Monkey-evolved cell counts as a wildcard in matching (IsEnableSpecialType) and may take
    /// part in shapes only while this is true. ResetCube clears it, CountSameCube clears it on
    /// cells that are not Monkey, and a fall carries it to the receiving cell.
    /// </summary>
    private bool mIsMonkeyEnable;
    /// <summary>
    /// Floor layers kept in descending depth order. Index 0 is the top layer, which every floor
    /// predicate reads, and each entry's Index field is the pooled floor object index inside
    /// CubeManager.
    /// </summary>
    private List<sFloorData> mFloorIndexList = new List<sFloorData>();

    /// <summary>
    /// Builds a cell from stage data. Floors are stacked first because SetNowFloorHP and the
    /// IsCanThrough/IsStuck/IsOil test read mFloorIndexList. A nonzero v2 also guarantees floor 1
    /// was added, so the test has a layer to read. An animal object is taken only when v2 and
    /// RandomNo are nonzero and the top floor passes one of those three tests. Otherwise the cell
    /// starts empty: ObjIndex -1, AnimalType None and IsBeDestroy true, which Fall and Full treat
    /// as a hole to fill.
    /// </summary>
    public AnimalCube(Vector2 pos)
    {
        mCubePosition = pos;
        mFloorAttributes = MonoSingleton<CubeManager>.Inst.GetFloorAttributes((int)mCubePosition.x, (int)mCubePosition.y);
        // RandomNo feeds both the animal and the evolution choice in RandomAnimalType. IsPea tests
        // the same v10 field against 100 before any type has been chosen.
        RandomNo = mFloorAttributes.v10;

        InitFloor();
        SetNowFloorHP();
        if (mFloorAttributes.v2 != 0 && RandomNo != 0 && (IsCanThrough() || IsStuck() || IsOil()))
        {
            ObjIndex = MonoSingleton<CubeManager>.Inst.ResetAnimalObj();
            AddAnimalBtn();
            // A pea starts with its Animator switched off and raises PeaInBoardCount. The
            // PeaPortal branch of Fall lowers that count again when the pea leaves the board.
            if (IsPea())
            {
                SetAnimatorEnable(false);
                MonoSingleton<CubeManager>.Inst.PeaInBoardCount++;
            }
            // Same grid-to-local conversion used by SetFloor, PlayBombEffect and the fall code.
            // For example, cell (2,3) lands at ORGX + 2*CUBEWIDTH and ORGY - 3*CUBEWIDTH.
            AnimalObj.transform.localPosition = new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y);
        }
        else
        {
            ObjIndex = -1;
        }

        CubeType = eCubeType.Animal;

        // ObjIndex -1 is the sentinel for "no animal object"; CleanBombCubeData and the fall code
        // restore it whenever a cell gives up its object.
        if (ObjIndex != -1)
        {
            RandomAnimalType();
            IsBeDestroy = false;
        }
        else
        {
            AnimalType = eAnimalType.None;
            IsBeDestroy = true;
        }

        SetSprite();
        InitCount();
        // Portals are registered after the animal is set up. For v2 in 10..109 or 160..170, this
        // adds the cell's portal data, which Fall and CheckCanJumpTheQueue later look up by
        // number.
        InitPortal();
        Group = 0;
        BeUseCount = 0;
        IsMainEvolution = false;
    }

    /// <summary>
    /// Builds a hidden cell that owns only a fresh pooled object from AddAnimalObjDic, with an
    /// AnimalBtn attached. Position, floors and types stay at their defaults.
    /// </summary>
    public AnimalCube(int index)
    {
        ObjIndex = MonoSingleton<CubeManager>.Inst.AddAnimalObjDic();
        AddAnimalBtn();
        CubeType = eCubeType.Animal;
        AnimalObj.SetActive(false);
    }

    /// <summary>
    /// Picks AnimalType and EvolutionType. Initial placement (isFull false) uses RandomNo from
    /// stage data, while a refill (isFull true, from ResetCube in Full) draws a number per column
    /// with GetFullRandomNo. On a refill, an InNewHand stage takes its type from
    /// GetNewHandFallAnimalType by column and NewHandFullCount, which then advances, and a pea
    /// stage takes its type from GetAnimalTypeFromPool. In every other case, and always for
    /// EvolutionType, CubeManager maps the number.
    /// </summary>
    private void RandomAnimalType(bool isFull = false)
    {
        ushort rn = 0;
        if (isFull)
        {
            rn = MonoSingleton<CubeManager>.Inst.GetFullRandomNo((int)CubePosition.x);
        }
        else
        {
            rn = RandomNo;
        }

        if (MonoSingleton<NewHandManager>.Inst.InNewHand(AnimalBoard.Inst.NowStageNo) && isFull)
        {
            AnimalType = MonoSingleton<CubeManager>.Inst.GetNewHandFallAnimalType((byte)CubePosition.x, NewHandFullCount, (byte)rn);
            NewHandFullCount++;
        }
        else if (MonoSingleton<RoundManager>.Inst.IsPeaStage && isFull)
        {
            AnimalType = MonoSingleton<CubeManager>.Inst.GetAnimalTypeFromPool();
        }
        else
        {
            AnimalType = MonoSingleton<CubeManager>.Inst.GetRandomAnimalType(rn);
        }
        EvolutionType = MonoSingleton<CubeManager>.Inst.GetRandomEvolutionType(rn);
    }

    /// <summary>
    /// Stacks floor layers: none when v2 is 0, otherwise floor 1 followed by v5, v6, v7, v8 and v9
    /// in turn, stopping at the first zero. For example, v5=3, v6=0, v7=4 adds floors 1 and 3 only.
    /// AddFloorIndex sorts each layer by depth, so the order of adding does not decide which layer
    /// is on top.
    /// </summary>
    private void InitFloor()
    {
        if (mFloorAttributes.v2 == 0)
        {
            return;
        }

        SetFloor(1);

        if (mFloorAttributes.v5 == 0)
        {
            return;
        }
        SetFloor(mFloorAttributes.v5);

        if (mFloorAttributes.v6 == 0)
        {
            return;
        }
        SetFloor(mFloorAttributes.v6);

        if (mFloorAttributes.v7 == 0)
        {
            return;
        }
        SetFloor(mFloorAttributes.v7);

        if (mFloorAttributes.v8 == 0)
        {
            return;
        }
        SetFloor(mFloorAttributes.v8);

        if (mFloorAttributes.v9 == 0)
        {
            return;
        }
        SetFloor(mFloorAttributes.v9);
    }

    /// <summary>
    /// Takes an idle pooled floor object, activates it, records it in mFloorIndexList, and puts it
    /// under UI001Obj at unit scale on this cell. Its sprite depth and name come from floorNo,
    /// padded to three digits: floorNo 10 gives "floor010". CheckBlock also calls this to lay a new
    /// layer on a neighbor, and must then call SetNowFloorHP because the new layer may now be on
    /// top.
    /// </summary>
    private void SetFloor(ushort floorNo)
    {
        int index = MonoSingleton<CubeManager>.Inst.GetIdleFloorIndex();
        MonoSingleton<CubeManager>.Inst.GetFloorObj(index).SetActive(true);
        AddFloorIndex(index, floorNo);
        GameObject floorObj = MonoSingleton<CubeManager>.Inst.GetFloorObj(index);
        floorObj.transform.parent = MonoSingleton<CubeManager>.Inst.UI001Obj.transform;
        floorObj.transform.localScale = Vector3.one;
        floorObj.transform.localPosition = new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y);
        UISprite floorSprite = floorObj.GetComponent<UISprite>();
        floorSprite.depth = GData.Inst.GetStageBlock(floorNo).Depth;
        floorSprite.spriteName = String.Format("floor{0:000}", floorNo);
    }

    /// <summary>
    /// Reloads mNowFloorHP from the top layer: -1 for FileNo 1 or 12, otherwise the layer's HP.
    /// With no layers it returns and keeps the old value, which is harmless because DestroyFloor
    /// checks for an empty list first.
    /// </summary>
    private void SetNowFloorHP()
    {
        if (mFloorIndexList.Count == 0)
        {
            return;
        }
        sStageBlockType sb = mFloorIndexList[0].Floor;
        if (sb.FileNo == 1 || sb.FileNo == 12)
        {
            mNowFloorHP = -1;
        }
        else
        {
            mNowFloorHP = sb.HP;
        }
    }

    /// <summary>
    /// Inserts the new layer before the first layer of strictly smaller depth, keeping the list in
    /// descending depth with index 0 as the deepest-numbered layer. For example, depths [50, 20]
    /// plus 30 give [50, 30, 20], and a second 50 goes after the existing 50 because the test is
    /// strict.
    /// </summary>
    private void AddFloorIndex(int index, ushort floorNo)
    {
        sFloorData sData = new sFloorData();
        sData.Index = index;
        sData.Floor = GData.Inst.GetStageBlock(floorNo);
        if (mFloorIndexList.Count == 0)
        {
            mFloorIndexList.Add(sData);
        }
        else
        {
            // The count is taken once before the loop. This is safe because the only Insert is
            // followed at once by return, so the list never changes while it is being walked.
            int listCount = mFloorIndexList.Count;
            for (int i = 0; i < listCount; i++)
            {
                byte depth = sData.Floor.Depth;
                sFloorData mData = mFloorIndexList[i];
                if (depth > mData.Floor.Depth)
                {
                    mFloorIndexList.Insert(i, sData);
                    return;
                }
            }
            mFloorIndexList.Add(sData);
        }
    }

    /// <summary>
    /// Scene object of the top layer, or null when the cell has no floors; FloorScaleAnimation
    /// relies on that null.
    /// </summary>
    private GameObject GetNowFloorObj()
    {
        if (mFloorIndexList.Count == 0)
        {
            return null;
        }
        int nowFloorIndex = mFloorIndexList[0].Index;
        return MonoSingleton<CubeManager>.Inst.GetFloorObj(nowFloorIndex);
    }

    /// <summary>
    /// A v2 in 10..109 creates a kind 1 portal and a v2 in 160..170 a kind 2 portal. The ranges
    /// don't overlap, so a cell gets at most one.
    /// </summary>
    private void InitPortal()
    {
        if (mFloorAttributes.v2 > 0)
        {
            if (mFloorAttributes.v2 >= 10 && mFloorAttributes.v2 <= 109)
            {
                CreatePortal(1);
            }
            if (mFloorAttributes.v2 >= 160 && mFloorAttributes.v2 <= 170)
            {
                CreatePortal(2);
            }
        }
    }

    /// <summary>
    /// Kind 1 takes an animal object index from ResetAnimalObj, hands it straight back with
    /// DestroyAnimalObj, and adds a portal effect on the cell. Kind 2 adds a pea portal drawn 45
    /// units lower. Both record v2 as the number, v3 as pre and v4 as next, along with this
    /// position. Fall and CheckNextHaveSpace later look up the next portal by v4, and
    /// CheckCanJumpTheQueue looks up the previous one by v3.
    /// </summary>
    private void CreatePortal(byte kind)
    {
        if (kind == 1)
        {
            int createIndex = MonoSingleton<CubeManager>.Inst.ResetAnimalObj();
            MonoSingleton<CubeManager>.Inst.DestroyAnimalObj(createIndex);
            MonoSingleton<CubeManager>.Inst.AddPortalEffect(mFloorAttributes.v2, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y, 0f));
        }
        else if (kind == 2)
        {
            MonoSingleton<CubeManager>.Inst.AddPeaPortal(mFloorAttributes.v2, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y - 45.0f, 0f));
        }
        sPortalData pData = new sPortalData();
        pData.no = mFloorAttributes.v2;
        pData.pre = mFloorAttributes.v3;
        pData.next = mFloorAttributes.v4;
        pData.position = mCubePosition;
        MonoSingleton<CubeManager>.Inst.AddPortalPosition(pData.no, pData);
    }

    /// <summary>
    /// Overwrites type and evolution, clears the per-round matching state (counts, Group,
    /// BeUseCount, IsMainEvolution) and marks the cell occupied. Unlike ResetCube, it keeps the
    /// current ObjIndex and the animator setting.
    /// </summary>
    public void SetAttribute(eAnimalType aniType, eEvolutionType evoType)
    {
        AnimalType = aniType;
        EvolutionType = evoType;
        SetSprite();
        InitCount();
        Group = 0;
        BeUseCount = 0;
        IsMainEvolution = false;
        IsBeDestroy = false;
    }

    /// <summary>
    /// Refills this cell: a new random type, a fresh object index, the cell marked occupied with
    /// its Monkey flag off, and the sprite set. Peas get their animator turned off and raise
    /// PeaInBoardCount, matching the constructor. Every other type turns the animator on, so it is
    /// set explicitly either way on the new object.
    /// </summary>
    public void ResetCube(bool isFull = false)
    {
        RandomAnimalType(isFull);
        ObjIndex = MonoSingleton<CubeManager>.Inst.ResetAnimalObj();
        IsBeDestroy = false;
        IsMonkeyEnable = false;
        SetSprite();
        if (AnimalType == eAnimalType.Pea)
        {
            MonoSingleton<CubeManager>.Inst.PeaInBoardCount++;
            SetAnimatorEnable(false);
        }
        else
        {
            SetAnimatorEnable(true);
        }
    }

    /// <summary>
    /// Adds AnimalBtn only when the object lacks one. Callers run it after giving a cell a new
    /// ObjIndex, and CountSameCube and CountSameGroup later push run counts into it.
    /// </summary>
    public void AddAnimalBtn()
    {
        AnimalBtn animalBtn = AnimalObj.GetComponent<AnimalBtn>();
        if (animalBtn == null)
        {
            AnimalObj.AddComponent<AnimalBtn>();
        }
    }

    /// <summary>
    /// ShowBombAnimation crossfades only while this is on. Peas, and animals that MixAnimation is
    /// shrinking, therefore skip the "MyBomb" state.
    /// </summary>
    public void SetAnimatorEnable(bool enable)
    {
        AnimalObj.GetComponent<Animator>().enabled = enable;
    }

    public bool GetAnimatorEnable()
    {
        return AnimalObj.GetComponent<Animator>().enabled;
    }

    /// <summary>
    /// Same switch for the object parked in TempObjIndex while it leaves through a portal.
    /// </summary>
    public void SetTempObjAnimatorEnable(bool enable)
    {
        TempAnimalObj.GetComponent<Animator>().enabled = enable;
    }

    /// <summary>
    /// True only when both the top floor and the animal's feature row allow throwing; a cell with
    /// no floor gives false.
    /// </summary>
    public bool IsCanBeThrow()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.CanBeThrow == 1 && IsAnimalCanBeThrow())
        {
            return true;
        }

        return false;
    }

    public bool IsPeaType()
    {
        return AnimalType == eAnimalType.Pea;
    }

    /// <summary>
    /// Zeroes the four run lengths. The counting methods call it first so that runs from the
    /// previous round can't leak into new matches.
    /// </summary>
    public void InitCount()
    {
        UpCount = 0;
        DownCount = 0;
        RightCount = 0;
        LeftCount = 0;
    }

    /// <summary>
    /// One step of the board state machine for this cell. Each case does this cell's part, and
    /// where it lowers the shared NotifyCount, the call that reaches zero moves NowStatus on and
    /// resets round state. Throw, Compare and Full do not lower the count here, so the notify after
    /// the switch fires for them only if the count is already zero. That notify is NotifyCube at
    /// once, or DelayNotify when IsHaveShow asks for time to show effects.
    /// </summary>
    public void ChangeStatus()
    {
        switch (MonoSingleton<CubeManager>.Inst.NowStatus)
        {
            case eStatus.Throw:
                {
                    // Ends a round: marks refilling finished, clears priority cubes, and runs the
                    // score and new-hand checks. In bonus time it returns before the notify at the
                    // end; otherwise any pending combo is played and its count reset.
                    MonoSingleton<CubeManager>.Inst.IsFullEnd = true;
                    MonoSingleton<CubeManager>.Inst.CleanPriorityDic();
                    MonoSingleton<RoundManager>.Inst.CheckScore();
                    MonoSingleton<CubeManager>.Inst.DoNewHandEvent();
                    if (MonoSingleton<CubeManager>.Inst.IsBonusTime)
                    {
                        return;
                    }
                    if (MonoSingleton<CubeManager>.Inst.ComboCount > 0)
                    {
                        MonoSingleton<CubeManager>.Inst.PlayComboEffect();
                        MonoSingleton<CubeManager>.Inst.ComboCount = 0;
                    }
                    break;
                }
            case eStatus.CountSame:
                {
                    // Every cell must finish CountSameCube before FindPath reads the run counts,
                    // which is why the status only advances when the last call brings NotifyCount
                    // to zero.
                    CountSameCube();
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        // Group paths, special-type conflicts, EvolutionCount and IsHaveShow are
                        // reset once, by the last counting cell, so FindPath and the shape tests
                        // start from clean shared state.
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.FindPath;
                        MonoSingleton<CubeManager>.Inst.CleanGroupPath();
                        MonoSingleton<CubeManager>.Inst.CleanSpecialTypeConflict();
                        MonoSingleton<CubeManager>.Inst.EvolutionCount = 0;
                        MonoSingleton<CubeManager>.Inst.IsHaveShow = false;
                    }
                    break;
                }
            case eStatus.FindPath:
                {
                    FindPath();
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Compare;
                    }
                    break;
                }
            case eStatus.Compare:
                {
                    // Chooses the next phase from EvolutionCount, which was reset at the end of
                    // CountSame. Any nonzero count leads to Destroy. A zero count leads to Block,
                    // except after time-out with evolved animals still on the board, when Destroy
                    // is chosen so PowerDestroy can fire them. FullCount is cleared for the coming
                    // refill.
                    UpdateScore();
                    MonoSingleton<CubeManager>.Inst.FullCount = 0;
                    if (MonoSingleton<CubeManager>.Inst.EvolutionCount == 0)
                    {
                        if (MonoSingleton<CubeManager>.Inst.IsTimeOut && MonoSingleton<CubeManager>.Inst.IsHaveEvolution())
                        {
                            MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Destroy;
                        }
                        else
                        {
                            MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Block;
                        }
                    }
                    else
                    {
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Destroy;
                    }
                    break;
                }
            case eStatus.Destroy:
                {
                    // Plain destroyed animals are cleared here, and evolved or mixed ones detonate
                    // in the following PowerDestroy phase. A blast there that reaches a cell
                    // DestroyCube has already emptied finds AnimalType None and does not score it
                    // again.
                    DestroyCube();
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        UpdateScore();
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.PowerDestroy;
                    }
                    break;
                }
            case eStatus.PowerDestroy:
                {
                    PowerDestroy();
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        UpdateScore();
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.DestroyFloor;
                    }
                    break;
                }
            case eStatus.DestroyFloor:
                {
                    // Cells without floors still lower NotifyCount, so the phase can only end once
                    // every cell has checked in.
                    if (mFloorIndexList.Count != 0)
                    {
                        DestroyFloor();
                    }
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.CheckJumpQueue;
                    }
                    break;
                }
            case eStatus.CheckJumpQueue:
                {
                    // Cells with no floor are skipped. All the others decide CanJumpTheQueue
                    // before any fall starts, so GetFallPosition reads this round's values.
                    if (!IsEmptyFloor())
                    {
                        CheckCanJumpTheQueue();
                    }
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        MonoSingleton<CubeManager>.Inst.IsHaveShow = true;
                        // IsHaveShow with a ShowTime of 0.25 makes the step into Fall go through
                        // DelayNotify rather than NotifyCube.
                        MonoSingleton<CubeManager>.Inst.ShowTime = 0.25f;
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Fall;
                    }
                    break;
                }
            case eStatus.Fall:
                {
                    // Each cell that launches a move raises StartFallCount. When the last call
                    // arrives and moves are still pending, it returns without notifying and the
                    // status stays Fall. Only a pass that starts no move leads to Fall2, and Fall2
                    // leads to Full in the same way.
                    Fall();
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        MonoSingleton<CubeManager>.Inst.IsFallComplete = true;
                        MonoSingleton<CubeManager>.Inst.IsHaveFull = false;
                        if (MonoSingleton<CubeManager>.Inst.StartFallCount == 0)
                        {
                            MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Fall2;
                        }
                        else
                        {
                            return;
                        }
                    }
                    break;
                }
            case eStatus.Fall2:
                {
                    Fall();
                    MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        MonoSingleton<CubeManager>.Inst.IsFallComplete = true;
                        if (MonoSingleton<CubeManager>.Inst.StartFallCount == 0)
                        {
                            MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Full;
                        }
                        else
                        {
                            return;
                        }
                    }
                    break;
                }
            case eStatus.Full:
                {
                    // Full keeps its own count through FullCount and CheckIsFullComplete instead
                    // of NotifyCount.
                    Full();
                    break;
                }
            case eStatus.Block:
                {
                    // The count check keeps CheckBlock and the decrement from running once the
                    // count is already zero. The last cell clears IsOilDestroy and IsFireDestroy,
                    // which DestroyFloor sets and CheckBlock reads, so destroying such a layer
                    // holds back spreading of that kind for one round only.
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount != 0)
                    {
                        CheckBlock();
                        MonoSingleton<CubeManager>.Inst.NotifyCount--;
                    }
                    if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
                    {
                        MonoSingleton<CubeManager>.Inst.IsOilDestroy = false;
                        MonoSingleton<CubeManager>.Inst.IsFireDestroy = false;
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.Throw;
                    }
                    break;
                }
        }
        if (MonoSingleton<CubeManager>.Inst.NotifyCount == 0)
        {
            D.Log("<-------NowStatus:{0}-------->", MonoSingleton<CubeManager>.Inst.NowStatus);
            if (!MonoSingleton<CubeManager>.Inst.IsHaveShow)
            {
                MonoSingleton<CubeManager>.Inst.NotifyCube();
            }
            else
            {
                MonoSingleton<CubeManager>.Inst.DelayNotify();
            }
        }
    }

    /// <summary>
    /// Copies CubeManager.Score into the UI001 score label. ChangeStatus calls it after the
    /// Compare, Destroy and PowerDestroy phases.
    /// </summary>
    private void UpdateScore()
    {
        UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
        i001.SetScoreLabel(MonoSingleton<CubeManager>.Inst.Score);
    }

    /// <summary>
    /// Looks up a score in GData's table by a row number and the eScoreType value, then shows it at
    /// this cell. A mixed cell uses its mix value as the row. Otherwise Monkey, Vertical,
    /// Horizontal, Square and Three map to rows 21 to 25, and any other evolution, None included,
    /// maps to row 26.
    /// </summary>
    public void AddScore(eEvolutionType evoType, eMixType mixType, eScoreType kind)
    {
        ushort kindNo = (ushort)kind;
        ushort score = 0;
        if (mixType != eMixType.none)
        {
            ushort mixTypeNo = (ushort)mixType;
            score = GData.Inst.GetAnimalScore(mixTypeNo, kindNo);
        }
        else
        {
            switch (evoType)
            {
                case eEvolutionType.Monkey:
                    {
                        score = GData.Inst.GetAnimalScore(21, kindNo);
                        break;
                    }
                case eEvolutionType.Vertical:
                    {
                        score = GData.Inst.GetAnimalScore(22, kindNo);
                        break;
                    }
                case eEvolutionType.Horizontal:
                    {
                        score = GData.Inst.GetAnimalScore(23, kindNo);
                        break;
                    }
                case eEvolutionType.Square:
                    {
                        score = GData.Inst.GetAnimalScore(24, kindNo);
                        break;
                    }
                case eEvolutionType.Three:
                    {
                        score = GData.Inst.GetAnimalScore(25, kindNo);
                        break;
                    }
                default:
                    {
                        score = GData.Inst.GetAnimalScore(26, kindNo);
                        break;
                    }
            }
        }

        MonoSingleton<CubeManager>.Inst.ShowScore(score, CubePosition);
    }

    /// <summary>
    /// Item effect: a cell with no evolution becomes the main Square evolution, with sprite and
    /// sound, and UI001 is told the item use has ended. An already evolved cell ignores the item,
    /// and no UI call is made.
    /// </summary>
    public void ItemEvolution()
    {
        if (EvolutionType != eEvolutionType.None)
        {
            return;
        }
        SetEvolutionType(eEvolutionType.Square);
        IsMainEvolution = true;
        SetSprite();
        MonoSingleton<SoundManager>.Inst.PlayAudio(35);
        UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
        i001.HandleItemUseEnd(1);
    }

    /// <summary>
    /// Tests five in a line with this cell leftmost or topmost. Each match turns the line into one
    /// Monkey evolution, scores it, and raises EvolutionCount and the combo shown in UI001. Both
    /// directions are tested; the second test sees BeUseCount already raised by the first, so a
    /// crossing cell joins both only when IsTurningPoint lets it be used twice.
    /// </summary>
    public void Evolution1()
    {
        if (CompareShape(eShape.Horizontal_Five))
        {
            SetShapeAttribute(eShape.Horizontal_Five);
            AddScore(eEvolutionType.Monkey, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.Vertical_Five))
        {
            SetShapeAttribute(eShape.Vertical_Five);
            AddScore(eEvolutionType.Monkey, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
    }

    /// <summary>
    /// Four in a line with this cell leftmost or topmost. A horizontal line becomes a Horizontal
    /// evolution and a vertical one a Vertical evolution, each scored and counted like Evolution1.
    /// </summary>
    public void Evolution2()
    {
        if (CompareShape(eShape.Horizontal_Four))
        {
            SetShapeAttribute(eShape.Horizontal_Four);
            AddScore(eEvolutionType.Horizontal, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.Vertical_Four))
        {
            SetShapeAttribute(eShape.Vertical_Four);
            AddScore(eEvolutionType.Vertical, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
    }

    /// <summary>
    /// Nine L, T and cross shapes, each needing two matching cells along each axis (IsTurningPoint)
    /// with this cell at the corner, junction or crossing of two three-cell arms. Every match
    /// becomes a Square evolution. A cell can be claimed at most twice in a round, so when shapes
    /// overlap, the ones tested earlier in this list win.
    /// </summary>
    public void Evolution3()
    {
        if (CompareShape(eShape.LU))
        {
            SetShapeAttribute(eShape.LU);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.MU))
        {
            SetShapeAttribute(eShape.MU);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.RU))
        {
            SetShapeAttribute(eShape.RU);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.LM))
        {
            SetShapeAttribute(eShape.LM);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.MM))
        {
            SetShapeAttribute(eShape.MM);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.RM))
        {
            SetShapeAttribute(eShape.RM);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.LD))
        {
            SetShapeAttribute(eShape.LD);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.MD))
        {
            SetShapeAttribute(eShape.MD);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
        if (CompareShape(eShape.RD))
        {
            SetShapeAttribute(eShape.RD);
            AddScore(eEvolutionType.Square, eMixType.none, eScoreType.EvoScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount++;
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        }
    }

    /// <summary>
    /// Three in a line, scored as BombScore. SetMainEvolution marks no main cell for these shapes,
    /// so every cell of the line takes the destroy path in SetListAttribute rather than one being
    /// kept as an evolution.
    /// </summary>
    public void Evolution4()
    {
        if (CompareShape(eShape.Horizontal_Three))
        {
            SetShapeAttribute(eShape.Horizontal_Three);
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
            AddScore(eEvolutionType.Three, eMixType.none, eScoreType.BombScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount += 1;
        }
        if (CompareShape(eShape.Vertical_Three))
        {
            SetShapeAttribute(eShape.Vertical_Three);
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
            AddScore(eEvolutionType.Three, eMixType.none, eScoreType.BombScore);
            MonoSingleton<CubeManager>.Inst.EvolutionCount += 1;
        }
    }

    /// <summary>
    /// Walks up the column from pos. It gives false at the top edge or at a stuck or impassable
    /// floor, and true at the first cell still holding an animal. Empty cells are stepped over.
    /// GetFallPosition uses it to allow a diagonal slide only when nothing in the target's column
    /// can come straight down first.
    /// </summary>
    private bool CheckUpHaveCube(Vector2 pos)
    {
        if (pos.y < 0)
        {
            return false;
        }
        AnimalCube result = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)pos.x, (int)pos.y);
        if (result.IsStuck())
        {
            return false;
        }
        if (!result.IsCanThrough())
        {
            return false;
        }
        if (!result.IsBeDestroy && !result.IsStuck())
        {
            return true;
        }
        else
        {
            return CheckUpHaveCube(new Vector2(pos.x, pos.y - 1));
        }
    }

    /// <summary>
    /// Sets whether an animal may slide diagonally into this cell. For v2 above 1 on an impassable
    /// floor it stays false. For v2 of 10 or more with v2 % 5 nonzero, it is true only if the cell
    /// of portal v3 is impassable. Otherwise a top-row cell takes true when v1 is 0, and a lower
    /// cell is false when v1 is 1, true when the cell above is impassable, and else copies the flag
    /// of the cell above.
    /// </summary>
    public void CheckCanJumpTheQueue()
    {
        CanJumpTheQueue = false;
        if (mFloorAttributes.v2 > 1)
        {
            if (!IsCanThrough())
            {
                return;
            }
            if (mFloorAttributes.v2 >= 10 && mFloorAttributes.v2 % 5 > 0)
            {
                sPortalData pData = MonoSingleton<CubeManager>.Inst.FindPortal(mFloorAttributes.v3);
                AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)pData.position.x, (int)pData.position.y);
                if (!mCube.IsCanThrough())
                {
                    CanJumpTheQueue = true;
                }
                return;
            }
        }
        if (CubePosition.y - 1 < 0)
        {
            if (mFloorAttributes.v1 == 0)
            {
                CanJumpTheQueue = true;
            }
            return;
        }
        else
        {
            if (mFloorAttributes.v1 == 1)
            {
                CanJumpTheQueue = false;
                return;
            }
            AnimalCube frontCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y - 1));
            if (!frontCube.IsCanThrough())
            {
                CanJumpTheQueue = true;
            }
            else
            {
                // Copying from the cell above only propagates down a column if that cell was
                // evaluated earlier in the same pass. Example: an impassable floor at row 2 makes
                // row 3 true, and a passable row 3 then makes row 4 true.
                if (frontCube.CanJumpTheQueue)
                {
                    CanJumpTheQueue = true;
                }
            }
        }
    }

    /// <summary>
    /// Redraws a mixed animal with AnimalTransformer. Mix2–Mix12 show as Monkey and Mix13–Mix20
    /// keep AnimalType. The two flags and bomb color match the isHorizontal/isVertical and area
    /// arguments that PowerDestroy uses for the same mix: Red goes with 5, Yellow with 3 and None
    /// with 1, and two false flags mean a square area. An unlisted mix leaves the sprite as it is,
    /// and the audio plays in every case.
    /// </summary>
    public void SetMixSprite()
    {
        if (MixType != eMixType.none)
        {
            switch (MixType)
            {
                case eMixType.Mix2:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, true, true, eBomb.Red);
                        break;
                    }
                case eMixType.Mix3:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, false, true, eBomb.Red);
                        break;
                    }
                case eMixType.Mix4:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, true, false, eBomb.Red);
                        break;
                    }
                case eMixType.Mix5:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, false, false, eBomb.Red);
                        break;
                    }
                case eMixType.Mix6:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, true, true, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix7:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, false, true, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix8:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, true, false, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix9:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, false, false, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix10:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, true, true, eBomb.None);
                        break;
                    }
                case eMixType.Mix11:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, false, true, eBomb.None);
                        break;
                    }
                case eMixType.Mix12:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, eAnimalType.Monkey, true, false, eBomb.None);
                        break;
                    }
                case eMixType.Mix13:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, true, true, eBomb.Red);
                        break;
                    }
                case eMixType.Mix14:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, false, true, eBomb.Red);
                        break;
                    }
                case eMixType.Mix15:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, true, false, eBomb.Red);
                        break;
                    }
                case eMixType.Mix16:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, false, false, eBomb.Red);
                        break;
                    }
                case eMixType.Mix17:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, true, true, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix18:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, false, true, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix19:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, true, false, eBomb.Yellow);
                        break;
                    }
                case eMixType.Mix20:
                    {
                        AnimalTransformer.Inst.ChangeAnimalType(AnimalObj, AnimalType, true, true, eBomb.None);
                        break;
                    }
            }
        }
        else
        {
            SetSprite();
        }
        MonoSingleton<SoundManager>.Inst.PlayAudio(35);
    }

    /// <summary>
    /// Chooses between the horizontal and vertical run through this cell. Each direction yields a
    /// mix index or -1; the lower index wins and a tie goes to horizontal. For example, h=3 and v=7
    /// picks 3 horizontally, while h=-1 and v=5 picks 5 vertically. A found mix raises the combo
    /// before SetMixStraight applies it.
    /// </summary>
    public void CheckMix()
    {
        int mixIndex = -1;
        int horizontalIndex = GetStraightMixNo(true);
        int verticalIndex = GetStraightMixNo(false);
        bool isHorizontal = true;

        if (horizontalIndex != -1 && verticalIndex != -1)
        {
            if (horizontalIndex <= verticalIndex)
            {
                mixIndex = horizontalIndex;
                isHorizontal = true;
            }
            else
            {
                mixIndex = verticalIndex;
                isHorizontal = false;
            }
        }
        else if (horizontalIndex == -1 && verticalIndex != -1)
        {
            mixIndex = verticalIndex;
            isHorizontal = false;
        }
        else if (horizontalIndex != -1 && verticalIndex == -1)
        {
            mixIndex = horizontalIndex;
            isHorizontal = true;
        }
        else
        {
            mixIndex = -1;
        }

        if (mixIndex != -1)
        {
            MonoSingleton<CubeManager>.Inst.ComboCount++;
            UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
            i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);

            SetMixStraight(isHorizontal, mixIndex);
        }
    }

    private int GetStraightMixNo(bool isHorizontal)
    {
        // The run length counts this cell plus both sides, so Left 1 and Right 1 give 3, the
        // minimum needed for a mix.
        int checkNum = isHorizontal ? RightCount + LeftCount + 1 : DownCount + UpCount + 1;
        if (checkNum < 3)
        {
            return -1;
        }
        if (!IsCanUseCube())
        {
            return -1;
        }
        // Tallies the evolution kinds present among the usable cells of the run, and
        // GData.CompareMixList turns that tally into a mix index, or -1 when there is none.
        List<Vector2> tempList = GetMixShapeList(isHorizontal);
        Dictionary<eEvolutionType, List<Vector2>> tempMixDic = new Dictionary<eEvolutionType, List<Vector2>>();
        Dictionary<eEvolutionType, int> itemCount = new Dictionary<eEvolutionType, int>();
        for (int i = 0; i < tempList.Count; i++)
        {
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)tempList[i].x, (int)tempList[i].y);
            if (mCube.EvolutionType != eEvolutionType.None)
            {
                if (!tempMixDic.ContainsKey(mCube.EvolutionType))
                {
                    tempMixDic.Add(mCube.EvolutionType, new List<Vector2>());
                    itemCount.Add(mCube.EvolutionType, 0);
                }
                tempMixDic[mCube.EvolutionType].Add(tempList[i]);
                itemCount[mCube.EvolutionType]++;
            }
        }
        return GData.Inst.CompareMixList(itemCount);
    }

    /// <summary>
    /// Recounts the same tally, lets GData choose the mix cells and CubeManager apply the mix, then
    /// removes the used items and checks whether the rest still form a mix. With no further mix,
    /// every live cell of the run is consumed. Otherwise only plain cells are consumed and evolved
    /// ones stay for the next mix. Consumed cells get BeUseCount 2 and shrink toward the first mix
    /// cell.
    /// </summary>
    private void SetMixStraight(bool isHorizontal, int mixIndex)
    {
        if (mixIndex == -1)
        {
            return;
        }
        List<Vector2> tempList = GetMixShapeList(isHorizontal);
        Dictionary<eEvolutionType, List<Vector2>> tempMixDic = new Dictionary<eEvolutionType, List<Vector2>>();
        Dictionary<eEvolutionType, int> itemCount = new Dictionary<eEvolutionType, int>();
        for (int i = 0; i < tempList.Count; i++)
        {
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)tempList[i].x, (int)tempList[i].y);
            if (mCube.EvolutionType != eEvolutionType.None)
            {
                if (!tempMixDic.ContainsKey(mCube.EvolutionType))
                {
                    tempMixDic.Add(mCube.EvolutionType, new List<Vector2>());
                    itemCount.Add(mCube.EvolutionType, 0);
                }
                tempMixDic[mCube.EvolutionType].Add(tempList[i]);
                itemCount[mCube.EvolutionType]++;
            }
        }
        List<Vector2> mixList = GData.Inst.GetMixPoint(tempMixDic, mixIndex);
        MonoSingleton<CubeManager>.Inst.SetMixAttribute(mixList, mixIndex);
        GData.Inst.DecMixListNum(ref tempMixDic, ref itemCount, mixIndex);
        int mixItemNo = GData.Inst.CompareMixList(itemCount);
        AnimalCube firstCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)mixList[0].x, (int)mixList[0].y);
        for (int j = 0; j < tempList.Count; j++)
        {
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)tempList[j].x, (int)tempList[j].y);
            if (!mCube.IsBeDestroy && (mixItemNo == -1 || (mixItemNo != -1 && mCube.EvolutionType == eEvolutionType.None)))
            {
                mCube.IsBeDestroy = true;
                mCube.BeUseCount = 2;
                MonoSingleton<CubeManager>.Inst.AddAnimalPool();
                // Target coordinates are the first mix cell's local position divided by 480, the
                // same conversion SetListAttribute and Fall use for iTween moves.
                mCube.MixAnimation(((GConst.ORGX + GConst.CUBEWIDTH * firstCube.CubePosition.x) / 480.0f), ((GConst.ORGY - GConst.CUBEWIDTH * firstCube.CubePosition.y) / 480.0f), 0.2f);
            }
        }
        // Indexes 0 to 11 become eMixType values 1 to 12 through mixIndex + 1. These trigger
        // AllAnimalEvolution on the group's normal animal type, or on the first mix cell's type
        // when the group has none, and request one second of show time.
        if (mixIndex >= 0 && mixIndex <= 11)
        {
            eAnimalType groupNormalType = MonoSingleton<CubeManager>.Inst.GetGroupNormalAnimalType();
            eAnimalType aniType = eAnimalType.None;
            if (groupNormalType != eAnimalType.None)
            {
                aniType = groupNormalType;
            }
            else
            {
                aniType = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)mixList[0].x, (int)mixList[0].y).GetAnimalType();
            }
            D.Log("SetMixStraight:{0}", EnumUtil.IntToEnum<eMixType>(mixIndex + 1));
            MonoSingleton<CubeManager>.Inst.IsHaveShow = true;
            MonoSingleton<CubeManager>.Inst.ShowTime = 1f;
            MonoSingleton<CubeManager>.Inst.AllAnimalEvolution(aniType, EnumUtil.IntToEnum<eMixType>(mixIndex + 1));
        }
    }

    /// <summary>
    /// Lists the usable cells of the run in board order: from the farthest cell before this one,
    /// through this cell (i = 0), to the farthest after. For example, at x=5 with Left 2 and Right
    /// 1 it yields x = 3, 4, 5, 6, with unusable cells dropped.
    /// </summary>
    private List<Vector2> GetMixShapeList(bool isHorizontal)
    {
        Vector2 nowPos = CubePosition;
        int before = isHorizontal ? LeftCount : UpCount;
        int after = isHorizontal ? RightCount : DownCount;
        List<Vector2> tempPosList = new List<Vector2>();
        for (int i = before; i >= 0; i--)
        {
            Vector2 pos = isHorizontal ? new Vector2((int)nowPos.x - i, (int)nowPos.y) : new Vector2((int)nowPos.x, (int)nowPos.y - i);
            if (IsCanUseCube(pos))
            {
                tempPosList.Add(pos);
            }
        }
        if (after > 0)
        {
            for (int j = 1; j <= after; j++)
            {
                Vector2 pos = isHorizontal ? new Vector2((int)nowPos.x + j, (int)nowPos.y) : new Vector2((int)nowPos.x, (int)nowPos.y + j);
                if (IsCanUseCube(pos))
                {
                    tempPosList.Add(pos);
                }
            }
        }
        return tempPosList;
    }

    private bool CompareMixShape(int checkNum, bool isHorizontal)
    {
        Vector2 nowPos = CubePosition;
        if (!IsCanUseCube())
        {
            return false;
        }
        bool pass = true;
        int before = isHorizontal ? LeftCount : UpCount;
        int after = isHorizontal ? RightCount : DownCount;
        if (before + after + 1 < checkNum)
        {
            return false;
        }
        for (int i = before; i > 0; i--)
        {
            Vector2 pos = isHorizontal ? new Vector2((int)nowPos.x - i, (int)nowPos.y) : new Vector2((int)nowPos.x, (int)nowPos.y - i);
            pass = pass && IsCanUseCube(pos);
            if (!pass)
            {
                return false;
            }
        }
        if (after > 0)
        {
            for (int j = 1; j < after; j++)
            {
                Vector2 pos = isHorizontal ? new Vector2((int)nowPos.x + j, (int)nowPos.y) : new Vector2((int)nowPos.x, (int)nowPos.y + j);
                pass = pass && IsCanUseCube(pos);
                if (!pass)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Measures matching runs outward from this cell in the four directions. Empty and special
    /// cells (Lion or Monkey) only reset their state, and a Monkey cell keeps IsMonkeyEnable.
    /// Destroyed cells, and cells whose top floor is neither IsFloor nor DirectDestroy, return
    /// before any reset.
    /// </summary>
    private void CountSameCube()
    {
        if (IsAnimalTypeEqual(eAnimalType.None) || IsSpecialType())
        {
            InitCount();
            Group = 0;
            BeUseCount = 0;
            if (EvolutionType == eEvolutionType.None)
            {
                IsMainEvolution = false;
            }
            if (!IsEvolutionTypeEqual(eEvolutionType.Monkey))
            {
                IsMonkeyEnable = false;
            }
            return;
        }
        if (IsBeDestroy)
        {
            return;
        }
        if (!IsDirectDestroy() && !IsFloor())
        {
            return;
        }

        InitCount();
        Group = 0;
        BeUseCount = 0;
        if (EvolutionType == eEvolutionType.None)
        {
            IsMainEvolution = false;
        }

        // Each direction keeps scanning while FindSameCube returns 1, and a 0 (mismatch) or -1
        // (edge) freezes it. For example, at x=2 with matches at x=3 and x=4 and another animal at
        // x=5, Right returns 1, 1, 0 and RightCount ends at 2.
        int stopUpIndex = 1;
        int stopDownIndex = 1;
        int stopLeftIndex = 1;
        int stopRightIndex = 1;

        for (int i = 1; i < GConst.BOARDSIZE; i++)
        {
            if (stopUpIndex == 1)
            {
                stopUpIndex = FindSameCube(eDirection.Up, i);
            }

            if (stopDownIndex == 1)
            {
                stopDownIndex = FindSameCube(eDirection.Down, i);
            }

            if (stopLeftIndex == 1)
            {
                stopLeftIndex = FindSameCube(eDirection.Left, i);
            }

            if (stopRightIndex == 1)
            {
                stopRightIndex = FindSameCube(eDirection.Right, i);
            }

            if (stopUpIndex != 1 && stopDownIndex != 1 && stopLeftIndex != 1 && stopRightIndex != 1)
            {
                break;
            }
        }

        if (ObjIndex <= 0)
        {
            D.Log("({0}, {1}) is null", CubePosition.x, CubePosition.y);
        }
        // The finished counts are also pushed into the AnimalBtn component when the object has
        // one.
        AnimalBtn ab = AnimalObj.GetComponent<AnimalBtn>();
        if (ab != null)
        {
            ab.SetCount(UpCount, DownCount, LeftCount, RightCount);
        }
    }

    /// <summary>
    /// Tests the cell unit steps away, raising that direction's count on a match. A match needs the
    /// cell to be live, on an IsFloor or DirectDestroy floor (the &amp;&amp; binds first, so the
    /// test reduces to either one), and to hold either the same animal without Monkey evolution or
    /// an enabled special type. Lions and enabled monkeys therefore extend any run.
    /// </summary>
    private int FindSameCube(eDirection dir, int unit)
    {
        Vector2 nowPos = CubePosition;
        switch (dir)
        {
            case eDirection.Up:
                {
                    if (nowPos.y - unit < 0)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)nowPos.x, (int)(nowPos.y - unit));
                    if (!t_cube.IsBeDestroy && (t_cube.IsFloor() || t_cube.IsDirectDestroy() && !t_cube.IsFloor()) && ((t_cube.IsAnimalTypeEqual(AnimalType) && !t_cube.IsEvolutionTypeEqual(eEvolutionType.Monkey)) || t_cube.IsEnableSpecialType()))
                    {
                        UpCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            case eDirection.Down:
                {
                    if (nowPos.y + unit >= GConst.BOARDSIZE)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)nowPos.x, (int)(nowPos.y + unit));
                    if (!t_cube.IsBeDestroy && (t_cube.IsFloor() || t_cube.IsDirectDestroy() && !t_cube.IsFloor()) && ((t_cube.IsAnimalTypeEqual(AnimalType) && !t_cube.IsEvolutionTypeEqual(eEvolutionType.Monkey)) || t_cube.IsEnableSpecialType()))
                    {
                        DownCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            case eDirection.Left:
                {
                    if (nowPos.x - unit < 0)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(nowPos.x - unit), (int)nowPos.y);
                    if (!t_cube.IsBeDestroy && (t_cube.IsFloor() || t_cube.IsDirectDestroy() && !t_cube.IsFloor()) && ((t_cube.IsAnimalTypeEqual(AnimalType) && !t_cube.IsEvolutionTypeEqual(eEvolutionType.Monkey)) || t_cube.IsEnableSpecialType()))
                    {
                        LeftCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            default:
                {
                    if (nowPos.x + unit >= GConst.BOARDSIZE)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(nowPos.x + unit), (int)nowPos.y);
                    if (!t_cube.IsBeDestroy && (t_cube.IsFloor() || t_cube.IsDirectDestroy() && !t_cube.IsFloor()) && ((t_cube.IsAnimalTypeEqual(AnimalType) && !t_cube.IsEvolutionTypeEqual(eEvolutionType.Monkey)) || t_cube.IsEnableSpecialType()))
                    {
                        RightCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
        }
    }

    /// <summary>
    /// Recounts runs after FindPath by Group membership alone: a neighbor counts only if it is
    /// live, on an IsFloor or DirectDestroy floor, and in exactly this cell's Group. FindSameGroup
    /// never returns 0, so a direction stops only on -1.
    /// </summary>
    public void CountSameGroup()
    {
        InitCount();

        int stopUpIndex = 1;
        int stopDownIndex = 1;
        int stopLeftIndex = 1;
        int stopRightIndex = 1;

        for (int i = 1; i < GConst.BOARDSIZE; i++)
        {
            if (stopUpIndex == 1)
            {
                stopUpIndex = FindSameGroup(eDirection.Up, i, Group, true);
                if (stopUpIndex == 1)
                {
                    UpCount++;
                }
            }

            if (stopDownIndex == 1)
            {
                stopDownIndex = FindSameGroup(eDirection.Down, i, Group, true);
                if (stopDownIndex == 1)
                {
                    DownCount++;
                }
            }

            if (stopLeftIndex == 1)
            {
                stopLeftIndex = FindSameGroup(eDirection.Left, i, Group, true);
                if (stopLeftIndex == 1)
                {
                    LeftCount++;
                }
            }

            if (stopRightIndex == 1)
            {
                stopRightIndex = FindSameGroup(eDirection.Right, i, Group, true);
                if (stopRightIndex == 1)
                {
                    RightCount++;
                }
            }

            if (stopUpIndex != 1 && stopDownIndex != 1 && stopLeftIndex != 1 && stopRightIndex != 1)
            {
                break;
            }
        }

        if (ObjIndex <= 0)
        {
            D.Log("({0}, {1}) is null", CubePosition.x, CubePosition.y);
        }
        AnimalBtn ab = AnimalObj.GetComponent<AnimalBtn>();
        if (ab != null)
        {
            ab.SetCount(UpCount, DownCount, LeftCount, RightCount);
        }
    }

    /// <summary>
    /// Finds the neighbor unit steps away and returns 1 when it belongs with groupno, or -1
    /// otherwise, including at the edge. A neighbor already in another nonzero group always stops
    /// the scan. Without isCheckGroup, an enabled Lion or Monkey also counts, so that mode accepts
    /// wildcards while CountSameGroup's mode does not.
    /// </summary>
    public int FindSameGroup(eDirection dir, int unit, int groupno, bool isCheckGroup = false)
    {
        Vector2 nowPos = CubePosition;
        AnimalCube t_cube = null;
        switch (dir)
        {
            case eDirection.Up:
                {
                    if (nowPos.y - unit < 0)
                    {
                        return -1;
                    }
                    t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)nowPos.x, (int)(nowPos.y - unit));
                    break;
                }
            case eDirection.Down:
                {
                    if (nowPos.y + unit >= GConst.BOARDSIZE)
                    {
                        return -1;
                    }
                    t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)nowPos.x, (int)(nowPos.y + unit));
                    break;
                }
            case eDirection.Left:
                {
                    if (nowPos.x - unit < 0)
                    {
                        return -1;
                    }
                    t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(nowPos.x - unit), (int)nowPos.y);
                    break;
                }
            default:
                {
                    if (nowPos.x + unit >= GConst.BOARDSIZE)
                    {
                        return -1;
                    }
                    t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(nowPos.x + unit), (int)nowPos.y);
                    break;
                }
        }

        if (t_cube == null)
        {
            return -1;
        }
        if (t_cube.Group > 0 && t_cube.Group != groupno)
        {
            return -1;
        }
        if (isCheckGroup)
        {
            if (!t_cube.IsBeDestroy && (t_cube.IsFloor() || t_cube.IsDirectDestroy() && !t_cube.IsFloor()) && (t_cube.Group == groupno))
            {
                return 1;
            }
        }
        else
        {
            if (!t_cube.IsBeDestroy && (t_cube.IsFloor() || t_cube.IsDirectDestroy() && !t_cube.IsFloor()) && (t_cube.Group == groupno || t_cube.IsEnableSpecialType()))
            {
                return 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Measures runs by Group equality alone, with no floor or destroyed check, and keeps this
    /// cell's Group. Cells whose Group is 0 therefore count each other as matching. BeUseCount and,
    /// for plain cells, IsMainEvolution are reset as in CountSameCube.
    /// </summary>
    public void CountSpecialSameCube()
    {
        InitCount();
        BeUseCount = 0;
        if (EvolutionType == eEvolutionType.None)
        {
            IsMainEvolution = false;
        }

        int stopUpIndex = 1;
        int stopDownIndex = 1;
        int stopLeftIndex = 1;
        int stopRightIndex = 1;

        for (int i = 1; i < GConst.BOARDSIZE; i++)
        {
            if (stopUpIndex == 1)
            {
                stopUpIndex = FindSpecialSameCube(eDirection.Up, i);
            }

            if (stopDownIndex == 1)
            {
                stopDownIndex = FindSpecialSameCube(eDirection.Down, i);
            }

            if (stopLeftIndex == 1)
            {
                stopLeftIndex = FindSpecialSameCube(eDirection.Left, i);
            }

            if (stopRightIndex == 1)
            {
                stopRightIndex = FindSpecialSameCube(eDirection.Right, i);
            }

            if (stopUpIndex != 1 && stopDownIndex != 1 && stopLeftIndex != 1 && stopRightIndex != 1)
            {
                break;
            }
        }
    }

    private int FindSpecialSameCube(eDirection dir, int unit)
    {
        Vector2 nowPos = CubePosition;
        switch (dir)
        {
            case eDirection.Up:
                {
                    if (nowPos.y - unit < 0)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)nowPos.x, (int)(nowPos.y - unit));
                    if (Group == t_cube.Group)
                    {
                        UpCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            case eDirection.Down:
                {
                    if (nowPos.y + unit >= GConst.BOARDSIZE)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)nowPos.x, (int)(nowPos.y + unit));
                    if (Group == t_cube.Group)
                    {
                        DownCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            case eDirection.Left:
                {
                    if (nowPos.x - unit < 0)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(nowPos.x - unit), (int)nowPos.y);
                    if (Group == t_cube.Group)
                    {
                        LeftCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            default:
                {
                    if (nowPos.x + unit >= GConst.BOARDSIZE)
                    {
                        return -1;
                    }
                    AnimalCube t_cube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(nowPos.x + unit), (int)nowPos.y);
                    if (Group == t_cube.Group)
                    {
                        RightCount++;
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
        }
    }

    /// <summary>
    /// Each non-special cell opens a new group path and flood-fills from itself with its own animal
    /// type. Special-type bookkeeping is cleaned and the group index advanced afterward, so the
    /// next starting cell fills a fresh group number.
    /// </summary>
    private void FindPath()
    {
        if (IsSpecialType())
        {
            return;
        }
        MonoSingleton<CubeManager>.Inst.AddNewGroupPath();
        DFS(this, AnimalType);
        MonoSingleton<CubeManager>.Inst.CleanSpecialTypeGroup();
        MonoSingleton<CubeManager>.Inst.IncGroupIndex();
    }

    /// <summary>
    /// Adds data to the current group unless it is destroyed, empty, on an unusable floor, of
    /// another animal while not an enabled special type, a plain cell with no runs, or already
    /// grouped. An enabled special cell whose group no longer exists may be taken again, and is
    /// then recorded as a conflict. Because aniType is fixed by the starting cell, a Lion only
    /// bridges to cells of that animal.
    /// </summary>
    private void DFS(AnimalCube data, eAnimalType aniType)
    {
        if (data.IsBeDestroy || data.IsAnimalTypeEqual(eAnimalType.None) || (!data.IsDirectDestroy() && !data.IsFloor()) || (!data.IsAnimalTypeEqual(aniType) && !data.IsEnableSpecialType()) || !data.IsEnableSpecialType() && data.UpCount == 0 && data.DownCount == 0 && data.LeftCount == 0 && data.RightCount == 0 || (data.Group != 0 && !(data.IsEnableSpecialType() && !MonoSingleton<CubeManager>.Inst.IsGroupExist(data.Group))))
        {
            return;
        }
        int group_index = MonoSingleton<CubeManager>.Inst.GetGroupIndex();
        // Stops a second visit to a cell already given this group's number, which could otherwise
        // recurse between neighboring special cells.
        if (data.Group == group_index)
        {
            return;
        }
        if (data.IsEnableSpecialType())
        {
            MonoSingleton<CubeManager>.Inst.AddSpecialTypeConflict(data.CubePosition, group_index);
        }
        data.Group = group_index;
        MonoSingleton<CubeManager>.Inst.AddGroupPath(data);
        // A plain cell follows only directions where its counts show a match. A Lion or enabled
        // Monkey tries every neighbor on the board, and the entry test then rejects mismatches.
        // The order is right, down, left, up, and the recursion can go as deep as the group is
        // large.
        if (data.RightCount > 0 || (data.IsEnableSpecialType() && (data.CubePosition.x + 1) < GConst.BOARDSIZE))
        {
            DFS(MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(data.CubePosition.x + 1), (int)(data.CubePosition.y)), aniType);
        }
        if (data.DownCount > 0 || (data.IsEnableSpecialType() && (data.CubePosition.y + 1) < GConst.BOARDSIZE))
        {
            DFS(MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(data.CubePosition.x), (int)(data.CubePosition.y + 1)), aniType);
        }
        if (data.LeftCount > 0 || (data.IsEnableSpecialType() && (data.CubePosition.x - 1) >= 0))
        {
            DFS(MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(data.CubePosition.x - 1), (int)(data.CubePosition.y)), aniType);
        }
        if (data.UpCount > 0 || (data.IsEnableSpecialType() && (data.CubePosition.y - 1) >= 0))
        {
            DFS(MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(data.CubePosition.x), (int)(data.CubePosition.y - 1)), aniType);
        }
    }

    private void Compare()
    {
        MonoSingleton<CubeManager>.Inst.GroupPathFilter();
    }

    /// <summary>
    /// Requires this cell to be usable and not a disabled Monkey, then checks, for the given shape,
    /// the minimum run counts and that every other cell of the shape passes CheckGroupCanUse. The
    /// counts are minimums: RightCount 6 still matches Horizontal_Five, using this cell and the
    /// next four. The nine corner shapes also require IsTurningPoint.
    /// </summary>
    private bool CompareShape(eShape shape)
    {
        Vector2 nowPos = CubePosition;
        if (!IsCanUseCube())
        {
            return false;
        }
        if (IsEvolutionTypeEqual(eEvolutionType.Monkey) && !IsMonkeyEnable)
        {
            return false;
        }
        List<Vector2> tempPosList = new List<Vector2>();
        switch (shape)
        {
            case eShape.Horizontal_Five:
                {
                    if (RightCount >= 4)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 2, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 3, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 4, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.Vertical_Five:
                {
                    if (DownCount >= 4)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 2));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 3));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 4));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.Horizontal_Four:
                {
                    if (RightCount >= 3)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 2, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 3, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.Vertical_Four:
                {
                    if (DownCount >= 3)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 2));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 3));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.LU:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (DownCount >= 2 && RightCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 2));
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.MU:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (DownCount >= 2 && LeftCount >= 1 && RightCount >= 1)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 2));
                        tempPosList.Add(new Vector2((int)nowPos.x - 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.RU:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (DownCount >= 2 && LeftCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 2));
                        tempPosList.Add(new Vector2((int)nowPos.x - 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x - 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.LM:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (UpCount >= 1 && DownCount >= 1 && RightCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.MM:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (UpCount >= 1 && DownCount >= 1 && RightCount >= 1 && LeftCount >= 1)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x - 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.RM:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (UpCount >= 1 && DownCount >= 1 && LeftCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x - 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x - 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.LD:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (UpCount >= 2 && RightCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 2));
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.MD:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (UpCount >= 2 && LeftCount >= 1 && RightCount >= 1)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 2));
                        tempPosList.Add(new Vector2((int)nowPos.x - 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.RD:
                {
                    if (!IsTurningPoint())
                    {
                        return false;
                    }
                    if (UpCount >= 2 && LeftCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y - 2));
                        tempPosList.Add(new Vector2((int)nowPos.x - 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x - 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.Horizontal_Three:
                {
                    if (RightCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x + 1, (int)nowPos.y));
                        tempPosList.Add(new Vector2((int)nowPos.x + 2, (int)nowPos.y));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
            case eShape.Vertical_Three:
                {
                    if (DownCount >= 2)
                    {
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 1));
                        tempPosList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + 2));
                        return CheckGroupCanUse(tempPosList);
                    }
                    break;
                }
        }

        return false;
    }

    /// <summary>
    /// Chooses which cell of the shape keeps the new evolution. Three-in-a-line returns 0 at once
    /// without marking any cell. Any cell that already has an evolution or mix gives -1, meaning no
    /// main cell. Otherwise a Lion sets score 10 and takes the index, and a priority cube takes it
    /// only with a strictly higher score, being removed from the priority list when it does. With
    /// score still 0, the fallback is index 0 (this cell), or the bottom cell for vertical lines.
    /// </summary>
    private int SetMainEvolution(eShape shape, List<Vector2> shapeList)
    {
        int score = 0;
        int index = 0;
        if (shape == eShape.Horizontal_Three || shape == eShape.Vertical_Three)
        {
            return index;
        }

        for (int i = 0; i < shapeList.Count; i++)
        {
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[i].x, (int)shapeList[i].y);
            if (!mCube.IsEvolutionTypeEqual(eEvolutionType.None) || !mCube.IsMixTypeEqual(eMixType.none))
            {
                index = -1;
                break;
            }
            else
            {
                if (mCube.AnimalType == eAnimalType.Lion)
                {
                    score = 10;
                    index = i;
                }
                if (MonoSingleton<CubeManager>.Inst.CheckIsPriorityCube(mCube.ObjIndex))
                {
                    int nowScore = MonoSingleton<CubeManager>.Inst.GetPriorityCube(mCube.ObjIndex);
                    if (nowScore > 0 && nowScore > score)
                    {
                        score = nowScore;
                        index = i;
                        MonoSingleton<CubeManager>.Inst.RemovePriorityCube(mCube.ObjIndex);
                    }
                }
            }
        }

        if (index != -1)
        {
            if (score > 0)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[index].x, (int)shapeList[index].y).IsMainEvolution = true;
            }
            else
            {
                switch (shape)
                {
                    case eShape.Horizontal_Five:
                    case eShape.Horizontal_Four:
                    case eShape.LU:
                    case eShape.MU:
                    case eShape.RU:
                    case eShape.LM:
                    case eShape.MM:
                    case eShape.RM:
                    case eShape.LD:
                    case eShape.MD:
                    case eShape.RD:
                        {
                            MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[0].x, (int)shapeList[0].y).IsMainEvolution = true;
                            index = 0;
                            break;
                        }
                    case eShape.Vertical_Five:
                        {
                            // GetShapeList builds vertical lines top-down, so index 4 here, and
                            // index 3 for Vertical_Four, is the bottom cell.
                            MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[4].x, (int)shapeList[4].y).IsMainEvolution = true;
                            index = 4;
                            break;
                        }
                    case eShape.Vertical_Four:
                        {
                            MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[3].x, (int)shapeList[3].y).IsMainEvolution = true;
                            index = 3;
                            break;
                        }
                }
            }
        }

        return index;
    }

    /// <summary>
    /// Applies a matched shape: marks the main cell, turns it into the shape's evolution and
    /// consumes the rest, then hits floors around the main cell. When SetMainEvolution gives -1 or
    /// the shape is a three-line, first stays null and no floor is hit here.
    /// </summary>
    private void SetShapeAttribute(eShape shape)
    {
        List<Vector2> shapeList = new List<Vector2>();
        GetShapeList(shape, ref shapeList);
        int index = SetMainEvolution(shape, shapeList);
        AnimalCube first = null;
        switch (shape)
        {
            case eShape.Horizontal_Five:
                {
                    if (index != -1)
                    {
                        first = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[index].x, (int)shapeList[index].y);
                    }
                    SetListAttribute(shapeList, eEvolutionType.Monkey);
                    break;
                }
            case eShape.Vertical_Five:
                {
                    if (index != -1)
                    {
                        first = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[index].x, (int)shapeList[index].y);
                    }
                    SetListAttribute(shapeList, eEvolutionType.Monkey);
                    break;
                }
            case eShape.Horizontal_Four:
                {
                    if (index != -1)
                    {
                        first = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[index].x, (int)shapeList[index].y);
                    }
                    SetListAttribute(shapeList, eEvolutionType.Horizontal);
                    break;
                }
            case eShape.Vertical_Four:
                {
                    if (index != -1)
                    {
                        first = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[index].x, (int)shapeList[index].y);
                    }
                    SetListAttribute(shapeList, eEvolutionType.Vertical);
                    break;
                }
            case eShape.LU:
            case eShape.MU:
            case eShape.RU:
            case eShape.LM:
            case eShape.MM:
            case eShape.RM:
            case eShape.LD:
            case eShape.MD:
            case eShape.RD:
                {
                    if (index != -1)
                    {
                        first = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[index].x, (int)shapeList[index].y);
                    }
                    SetListAttribute(shapeList, eEvolutionType.Square);
                    break;
                }
            case eShape.Horizontal_Three:
            case eShape.Vertical_Three:
                {
                    SetListAttribute(shapeList, eEvolutionType.Three);
                    break;
                }
        }

        // The kept cell is not cleared by DestroyCube, so its own DirectDestroy floor and its four
        // neighbors' floors are damaged here instead.
        if (first != null)
        {
            if (first.IsDirectDestroy())
            {
                first.DecreaseFloorHP();
                first.DestroyFloor();
            }
            first.DecreaseAroundFloorHP();
        }
    }

    /// <summary>
    /// Raises BeUseCount on every cell of the shape. A main cell that already has an evolution is
    /// consumed and detonates; if it is a Monkey, this destroys all of the group's normal animal
    /// type, or of its own type when the group has none. A fresh main cell gains the new evolution,
    /// and every other cell is consumed.
    /// </summary>
    private void SetListAttribute(List<Vector2> shapeList, eEvolutionType evolutionType)
    {
        eAnimalType aniType = eAnimalType.Bear;
        AnimalCube firstAnimalCube = null;
        for (int i = 0; i < shapeList.Count; i++)
        {
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[i].x, (int)shapeList[i].y);
            mCube.BeUseCount++;
            if (evolutionType == eEvolutionType.Monkey && mCube.AnimalType != eAnimalType.Lion)
            {
                // For a Monkey shape, the kept cell takes the type of the last non-Lion cell in
                // the list, and stays Bear if every cell is a Lion.
                aniType = mCube.AnimalType;
            }
            if (mCube.IsMainEvolution)
            {
                if (mCube.EvolutionType != eEvolutionType.None)
                {
                    mCube.IsBeDestroy = true;
                    MonoSingleton<CubeManager>.Inst.AddAnimalPool();
                    if (mCube.EvolutionType == eEvolutionType.Monkey)
                    {
                        MonoSingleton<CubeManager>.Inst.IsHaveShow = true;
                        MonoSingleton<CubeManager>.Inst.ShowTime = 1f;
                        eAnimalType groupNormalType = MonoSingleton<CubeManager>.Inst.GetGroupNormalAnimalType();
                        D.Log("kill all {0} animal", groupNormalType);
                        if (groupNormalType != eAnimalType.None)
                        {
                            mCube.AnimalType = groupNormalType;
                            MonoSingleton<CubeManager>.Inst.MonkeyDestroyAll(groupNormalType);
                        }
                        else
                        {
                            MonoSingleton<CubeManager>.Inst.MonkeyDestroyAll(mCube.AnimalType);
                        }
                    }
                    mCube.ShowBombAnimation();
                }
                else
                {
                    firstAnimalCube = mCube;
                    mCube.SetEvolutionType(evolutionType);
                    mCube.SetSprite();
                    MonoSingleton<SoundManager>.Inst.PlayAudio(35);
                }
            }
            else
            {
                mCube.IsBeDestroy = true;
                MonoSingleton<CubeManager>.Inst.AddAnimalPool();
                mCube.ShowBombAnimation();
            }
        }

        if (firstAnimalCube != null)
        {
            if (evolutionType == eEvolutionType.Monkey)
            {
                firstAnimalCube.AnimalType = aniType;
            }
            MonoSingleton<CubeManager>.Inst.IsHaveShow = true;
            // Show time is raised to at least 0.25 but never lowered, so a one-second Monkey show
            // already requested survives.
            if (MonoSingleton<CubeManager>.Inst.ShowTime < 0.25f)
            {
                MonoSingleton<CubeManager>.Inst.ShowTime = 0.25f;
            }
            for (int i = 0; i < shapeList.Count; i++)
            {
                AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)shapeList[i].x, (int)shapeList[i].y);
                // All cells except the kept one shrink and move to its position, compared by
                // ObjIndex since two cells never share an object index.
                if (mCube.ObjIndex != firstAnimalCube.ObjIndex)
                {
                    float objPosX = ((GConst.ORGX + GConst.CUBEWIDTH * firstAnimalCube.CubePosition.x) / 480.0f);
                    float objPosY = ((GConst.ORGY - GConst.CUBEWIDTH * firstAnimalCube.CubePosition.y) / 480.0f);
                    mCube.MixAnimation(objPosX, objPosY, 0.2f);
                }
                else
                {
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Every position must first be a present, non-disabled-Monkey cell, and only then must all be
    /// usable. Either failure rejects the whole shape.
    /// </summary>
    private bool CheckGroupCanUse(List<Vector2> posList)
    {
        for (int i = 0; i < posList.Count; i++)
        {
            if (!IsNormalAnimal(posList[i]))
            {
                return false;
            }
        }
        for (int i = 0; i < posList.Count; i++)
        {
            if (!IsCanUseCube(posList[i]))
            {
                return false;
            }
        }
        return true;
    }

    private bool IsNormalAnimal(Vector2 pos)
    {
        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)pos.x, (int)pos.y);
        if (mCube == null)
        {
            return false;
        }
        if (mCube.IsEvolutionTypeEqual(eEvolutionType.Monkey) && !mCube.IsMonkeyEnable)
        {
            return false;
        }
        return true;
    }

    private bool IsCanUseCube(Vector2 pos)
    {
        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)pos.x, (int)pos.y);
        if (mCube == null)
        {
            return false;
        }
        return mCube.IsCanUseCube();
    }

    /// <summary>
    /// Allows one claim per round, or two at a turning point where a horizontal and a vertical
    /// shape may cross, and only for animals whose feature row allows direct destruction. For
    /// example, a crossing cell with BeUseCount 1 is still usable, and a line cell with BeUseCount
    /// 1 is not.
    /// </summary>
    private bool IsCanUseCube()
    {
        int count = 1;
        if (IsTurningPoint())
        {
            count = 2;
        }
        return BeUseCount < count && IsAnimalDirectDestroy();
    }

    private bool IsTurningPoint(Vector2 pos)
    {
        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)pos.x, (int)pos.y);
        return mCube.IsTurningPoint();
    }

    /// <summary>
    /// True when the cell has at least two matches across and two along. For example, Left 1, Right
    /// 1, Up 0, Down 2 gives 2 and 2, so true.
    /// </summary>
    private bool IsTurningPoint()
    {
        int horizontalCount = LeftCount + RightCount;
        int verticalCount = UpCount + DownCount;
        if (horizontalCount >= 2 && verticalCount >= 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills the shape's cells with this cell first for every shape. SetMainEvolution's fallback
    /// index of 0 relies on that, and on vertical lines listing their cells top-down.
    /// </summary>
    private void GetShapeList(eShape shap, ref List<Vector2> shapeList)
    {
        Vector2 nowPos = CubePosition;
        switch (shap)
        {
            case eShape.Horizontal_Five:
                {
                    for (int i = 0; i < 5; i++)
                    {
                        shapeList.Add(new Vector2((int)nowPos.x + i, (int)nowPos.y));
                    }
                    break;
                }
            case eShape.Vertical_Five:
                {
                    for (int i = 0; i < 5; i++)
                    {
                        shapeList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + i));
                    }
                    break;
                }
            case eShape.Horizontal_Four:
                {
                    for (int i = 0; i < 4; i++)
                    {
                        shapeList.Add(new Vector2((int)nowPos.x + i, (int)nowPos.y));
                    }
                    break;
                }
            case eShape.Vertical_Four:
                {
                    for (int i = 0; i < 4; i++)
                    {
                        shapeList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + i));
                    }
                    break;
                }
            case eShape.Horizontal_Three:
                {
                    for (int i = 0; i < 3; i++)
                    {
                        shapeList.Add(new Vector2((int)nowPos.x + i, (int)nowPos.y));
                    }
                    break;
                }
            case eShape.Vertical_Three:
                {
                    for (int i = 0; i < 3; i++)
                    {
                        shapeList.Add(new Vector2((int)nowPos.x, (int)nowPos.y + i));
                    }
                    break;
                }
            case eShape.LU:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 2, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 2));
                    break;
                }
            case eShape.MU:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 2));
                    break;
                }
            case eShape.RU:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 2, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 2));
                    break;
                }
            case eShape.LM:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 2, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 1));
                    break;
                }
            case eShape.MM:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 1));
                    break;
                }
            case eShape.RM:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 2, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 1));
                    break;
                }
            case eShape.LD:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 2, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 2));
                    break;
                }
            case eShape.MD:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 2));
                    break;
                }
            case eShape.RD:
                {
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 1, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x - 2, nowPos.y + 0));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 1));
                    shapeList.Add(new Vector2(nowPos.x + 0, nowPos.y - 2));
                    break;
                }
        }
    }

    /// <summary>
    /// Detonates an evolved or mixed cell that has been marked destroyed. After time-out, every
    /// live evolved cell is marked first, so all of them fire. Cells whose animal feature forbids
    /// bomb destruction do nothing. Each detonation adds combo, score, effects and 0.25 seconds of
    /// internal show time.
    /// </summary>
    public void PowerDestroy()
    {
        if (MonoSingleton<CubeManager>.Inst.IsTimeOut && !IsBeDestroy && EvolutionType != eEvolutionType.None)
        {
            IsBeDestroy = true;
        }
        if (!IsBeDestroy)
        {
            return;
        }
        if (EvolutionType == eEvolutionType.None && MixType == eMixType.none)
        {
            return;
        }
        if (!IsAnimalBombDestroy())
        {
            return;
        }
        MonoSingleton<CubeManager>.Inst.ComboCount++;
        UI001 i001 = (UI001)MonoSingleton<UIManager>.Inst.GetUIComponent(UIType.UI001);
        i001.AddComboList(MonoSingleton<CubeManager>.Inst.ComboCount);
        AddScore(EvolutionType, MixType, eScoreType.BombScore);
        PlayBombEffect();
        MonoSingleton<CubeManager>.Inst.IsHaveInternalShow = true;
        MonoSingleton<CubeManager>.Inst.InternalShowTime += 0.25f;
        eAnimalType aniType = AnimalType;
        eEvolutionType evoType = EvolutionType;
        eMixType mixType = MixType;
        // Types are saved and then cleared before the blast, so when the blast pattern reaches
        // this cell, CheckPowerDestroy sees no animal and no main flag and does not detonate it a
        // second time.
        CleanBombCubeData();
        if (mixType != eMixType.none)
        {
            // Mix9 is a 3x3 area and Mix5/Mix16 a 5x5 area. Mix11 and Mix12 are single vertical
            // and horizontal lines. The rest are lines or crosses widened to 5, 3 or 1 by bomb
            // color, and PlayBombEffect's MixBomb calls must stay matched to these arguments.
            switch (mixType)
            {
                case eMixType.Mix9:
                    {
                        AreaPowerDestroy(3, evoType);
                        break;
                    }
                case eMixType.Mix11:
                    {
                        StraightPowerDestroy(evoType, false, true);
                        break;
                    }
                case eMixType.Mix12:
                    {
                        StraightPowerDestroy(evoType, true, false);
                        break;
                    }
                case eMixType.Mix2:
                case eMixType.Mix13:
                    {
                        AreaStraightPowerDestroy(5, evoType, true, true);
                        break;
                    }
                case eMixType.Mix3:
                case eMixType.Mix14:
                    {
                        AreaStraightPowerDestroy(5, evoType, false, true);
                        break;
                    }
                case eMixType.Mix4:
                case eMixType.Mix15:
                    {
                        AreaStraightPowerDestroy(5, evoType, true, false);
                        break;
                    }
                case eMixType.Mix5:
                case eMixType.Mix16:
                    {
                        AreaPowerDestroy(5, evoType);
                        break;
                    }
                case eMixType.Mix6:
                case eMixType.Mix17:
                    {
                        AreaStraightPowerDestroy(3, evoType, true, true);
                        break;
                    }
                case eMixType.Mix7:
                case eMixType.Mix18:
                    {
                        AreaStraightPowerDestroy(3, evoType, false, true);
                        break;
                    }
                case eMixType.Mix8:
                case eMixType.Mix19:
                    {
                        AreaStraightPowerDestroy(3, evoType, true, false);
                        break;
                    }
                case eMixType.Mix10:
                case eMixType.Mix20:
                    {
                        AreaStraightPowerDestroy(1, evoType, true, true);
                        break;
                    }
            }
        }
        else
        {
            switch (evoType)
            {
                case eEvolutionType.Horizontal:
                    {
                        StraightPowerDestroy(evoType, true, false);
                        break;
                    }
                case eEvolutionType.Vertical:
                    {
                        StraightPowerDestroy(evoType, false, true);
                        break;
                    }
                case eEvolutionType.Square:
                    {
                        AreaPowerDestroy(3, evoType);
                        break;
                    }
                case eEvolutionType.Monkey:
                    {
                        D.Log("PowerDestroy all {0}", aniType);
                        // A Monkey blast scans the whole board (j is x, i is y), skips other
                        // Monkeys, and hits every cell of the saved animal type or Lion whose top
                        // floor number is in the listed set.
                        for (int i = 0; i < GConst.BOARDSIZE; i++)
                        {
                            for (int j = 0; j < GConst.BOARDSIZE; j++)
                            {
                                AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube(j, i);
                                if (mCube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
                                {
                                    continue;
                                }
                                if (mCube.IsAnimalTypeEqual(aniType) || mCube.IsAnimalTypeEqual(eAnimalType.Lion))
                                {
                                    ushort floorNo = mCube.GetFloorNo();
                                    if (floorNo == 1 || floorNo == 2 || floorNo == 3 || floorNo == 4 || floorNo == 5 || floorNo == 10 || floorNo == 12)
                                    {
                                        mCube.CheckPowerDestroy(eEvolutionType.Monkey);
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Fires the center line first, then parallel lines: one row or column to each side for area 3
    /// or more, and two to each side for area 5, clipped to the board. Each parallel line starts
    /// from its neighbor cell, so it fires only if that cell itself passes CheckPowerDestroy. Area
    /// 1 fires the center line alone.
    /// </summary>
    private void AreaStraightPowerDestroy(int area, eEvolutionType evoType, bool isHorizontal, bool isVertical)
    {
        StraightPowerDestroy(evoType, isHorizontal, isVertical);

        if (area >= 3)
        {
            if (isHorizontal)
            {
                if ((CubePosition.y - 1) >= 0)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y - 1));
                    mCube.StraightPowerDestroy(evoType, true, false);
                }
                if ((CubePosition.y + 1) < GConst.BOARDSIZE)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y + 1));
                    mCube.StraightPowerDestroy(evoType, true, false);
                }
            }
            if (isVertical)
            {
                if ((CubePosition.x - 1) >= 0)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 1), (int)CubePosition.y);
                    mCube.StraightPowerDestroy(evoType, false, true);
                }
                if ((CubePosition.x + 1) < GConst.BOARDSIZE)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 1), (int)CubePosition.y);
                    mCube.StraightPowerDestroy(evoType, false, true);
                }
            }
        }

        if (area == 5)
        {
            if (isHorizontal)
            {
                if ((CubePosition.y - 2) >= 0)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y - 2));
                    mCube.StraightPowerDestroy(evoType, true, false);
                }
                if ((CubePosition.y + 2) < GConst.BOARDSIZE)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y + 2));
                    mCube.StraightPowerDestroy(evoType, true, false);
                }
            }
            if (isVertical)
            {
                if ((CubePosition.x - 2) >= 0)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 2), (int)CubePosition.y);
                    mCube.StraightPowerDestroy(evoType, false, true);
                }
                if ((CubePosition.x + 2) < GConst.BOARDSIZE)
                {
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 2), (int)CubePosition.y);
                    mCube.StraightPowerDestroy(evoType, false, true);
                }
            }
        }
    }

    /// <summary>
    /// Hits this cell and then its square neighborhood: 3x3 (9 cells) for area 3, and 5x5 (25
    /// cells) for area 5, with off-board cells skipped.
    /// </summary>
    public void AreaPowerDestroy(int area, eEvolutionType evoType)
    {
        CheckPowerDestroy(evoType);

        if (area >= 3)
        {
            if ((CubePosition.x - 1) >= 0)
            {
                if ((CubePosition.y - 1) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 1), (int)(CubePosition.y - 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.y - 1) >= 0)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y - 1)).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x + 1) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y - 1) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 1), (int)(CubePosition.y - 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x - 1) >= 0)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 1), (int)CubePosition.y).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x + 1) < GConst.BOARDSIZE)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 1), (int)CubePosition.y).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x - 1) >= 0)
            {
                if ((CubePosition.y + 1) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 1), (int)(CubePosition.y + 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.y + 1) < GConst.BOARDSIZE)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y + 1)).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x + 1) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y + 1) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 1), (int)(CubePosition.y + 1)).CheckPowerDestroy(evoType);
                }
            }
        }
        if (area == 5)
        {
            if ((CubePosition.x - 2) >= 0)
            {
                if ((CubePosition.y - 2) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 2), (int)(CubePosition.y - 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x - 1) >= 0)
            {
                if ((CubePosition.y - 2) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 1), (int)(CubePosition.y - 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.y - 2) >= 0)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y - 2)).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x + 1) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y - 2) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 1), (int)(CubePosition.y - 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x + 2) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y - 2) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 2), (int)(CubePosition.y - 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x - 2) >= 0)
            {
                if ((CubePosition.y - 1) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 2), (int)(CubePosition.y - 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x + 2) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y - 1) >= 0)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 2), (int)(CubePosition.y - 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x - 2) >= 0)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 2), (int)CubePosition.y).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x + 2) < GConst.BOARDSIZE)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 2), (int)CubePosition.y).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x - 2) >= 0)
            {
                if ((CubePosition.y + 1) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 2), (int)(CubePosition.y + 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x + 2) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y + 1) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 2), (int)(CubePosition.y + 1)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x - 2) >= 0)
            {
                if ((CubePosition.y + 2) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 2), (int)(CubePosition.y + 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x - 1) >= 0)
            {
                if ((CubePosition.y + 2) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - 1), (int)(CubePosition.y + 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.y + 2) < GConst.BOARDSIZE)
            {
                MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y + 2)).CheckPowerDestroy(evoType);
            }
            if ((CubePosition.x + 1) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y + 2) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 1), (int)(CubePosition.y + 2)).CheckPowerDestroy(evoType);
                }
            }
            if ((CubePosition.x + 2) < GConst.BOARDSIZE)
            {
                if ((CubePosition.y + 2) < GConst.BOARDSIZE)
                {
                    MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + 2), (int)(CubePosition.y + 2)).CheckPowerDestroy(evoType);
                }
            }
        }
    }

    /// <summary>
    /// Sends rays from this cell in both directions of each requested axis, but only if this cell
    /// passes CheckPowerDestroy. Each side stops at the edge or at the first cell that returns
    /// false. For example, from x=0 the left side stops at i=1 while the right side goes on.
    /// </summary>
    public void StraightPowerDestroy(eEvolutionType evoType, bool isHorizontal, bool isVertical)
    {
        if (isHorizontal && CheckPowerDestroy(evoType))
        {
            bool rightStop = false;
            bool leftStop = false;
            for (int i = 1; i < GConst.BOARDSIZE; i++)
            {
                if (!rightStop)
                {
                    if ((CubePosition.x + i) < GConst.BOARDSIZE)
                    {
                        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x + i), (int)CubePosition.y);
                        rightStop = !mCube.CheckPowerDestroy(evoType);
                    }
                    else
                    {
                        rightStop = true;
                    }
                }
                if (!leftStop)
                {
                    if ((CubePosition.x - i) >= 0)
                    {
                        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)(CubePosition.x - i), (int)CubePosition.y);
                        leftStop = !mCube.CheckPowerDestroy(evoType);
                    }
                    else
                    {
                        leftStop = true;
                    }
                }
                if (rightStop && leftStop)
                {
                    break;
                }
            }
        }
        if (isVertical && CheckPowerDestroy(evoType))
        {
            bool downStop = false;
            bool upStop = false;
            for (int i = 1; i < GConst.BOARDSIZE; i++)
            {
                if (!downStop)
                {
                    if ((CubePosition.y + i) < GConst.BOARDSIZE)
                    {
                        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y + i));
                        downStop = !mCube.CheckPowerDestroy(evoType);
                    }
                    else
                    {
                        downStop = true;
                    }
                }
                if (!upStop)
                {
                    if ((CubePosition.y - i) >= 0)
                    {
                        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)(CubePosition.y - i));
                        upStop = !mCube.CheckPowerDestroy(evoType);
                    }
                    else
                    {
                        upStop = true;
                    }
                }
                if (downStop && upStop)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Applies a blast to this cell and returns true to let a ray continue, or false to stop it. An
    /// empty cell passes. A bomb-breakable floor takes one hit. An animal that resists bombs is
    /// kept and the ray passes. Otherwise only a power-through floor lets the animal be destroyed,
    /// scored and cleared, or a main evolution chain into PowerDestroy, and the ray continues.
    /// </summary>
    public bool CheckPowerDestroy(eEvolutionType evoType)
    {
        if (IsEmptyFloor())
        {
            return true;
        }
        else
        {
            // Both flags are read before DestroyFloor may remove the top layer, so they describe
            // the layer the blast actually hit.
            bool powerThrough = IsPowerThrough();
            bool bombDestroy = IsBombDestroy();
            if (IsFloorBombDestroy())
            {
                DecreaseFloorHP();
                DestroyFloor();
            }
            if (AnimalType != eAnimalType.None && !IsAnimalBombDestroy())
            {
                return true;
            }
            else
            {
                if (powerThrough)
                {
                    bool beDestroy = IsBeDestroy;
                    if (!IsBeDestroy)
                    {
                        MonoSingleton<CubeManager>.Inst.AddAnimalPool();
                    }
                    if (!bombDestroy)
                    {
                        IsBeDestroy = true;
                        if (!IsMainEvolution && !beDestroy)
                        {
                            AddScore(EvolutionType, MixType, eScoreType.BombScore);
                            PlayBombEffect();
                            CleanBombCubeData();
                        }
                        else if (IsMainEvolution && !beDestroy)
                        {
                            PowerDestroy();
                        }
                    }
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Clears a destroyed plain animal: no floor, no animal, evolved or mixed cells return early
    /// and are left for PowerDestroy. After the effect and cleanup, its own DirectDestroy floor and
    /// the four neighbors' floors take a hit.
    /// </summary>
    private void DestroyCube()
    {
        if (IsEmptyFloor())
        {
            return;
        }
        if (!IsBeDestroy)
        {
            return;
        }
        if (AnimalType == eAnimalType.None)
        {
            return;
        }
        if (EvolutionType != eEvolutionType.None)
        {
            return;
        }
        if (MixType != eMixType.none)
        {
            return;
        }
        PlayBombEffect();
        CleanBombCubeData();
        if (IsDirectDestroy())
        {
            DecreaseFloorHP();
            DestroyFloor();
        }
        DecreaseAroundFloorHP();
    }

    /// <summary>
    /// Shows the hit effect common to all blasts, then the blast-specific one. Mixed cells use the
    /// same case grouping as PowerDestroy. For evolutions, only a main cell gets the line or square
    /// effect with its sound; a non-main Horizontal, Vertical or Square cell shows "E008" silently,
    /// and any other evolution, None included, shows "E008" with NORMALSOUND.
    /// </summary>
    public void PlayBombEffect()
    {
        string effectName = "E008";
        Vector3 pos = new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y);
        Vector3 config = new Vector3(0.375f, 0.84375f);
        MonoSingleton<EffectManager>.Inst.SetITweenEffect("E043", MonoSingleton<CubeManager>.Inst.UI001Obj, pos, config);

        if (MixType != eMixType.none)
        {
            switch (MixType)
            {
                case eMixType.Mix9:
                    {
                        effectName = "E012";
                        MonoSingleton<EffectManager>.Inst.SetEffect(effectName, MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y));
                        MonoSingleton<SoundManager>.Inst.PlayAudio(DOUBLETHREESOUND);
                        break;
                    }
                case eMixType.Mix11:
                    {
                        effectName = "E011";
                        MonoSingleton<EffectManager>.Inst.SetEffect(effectName, MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y));
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix12:
                    {
                        effectName = "E010";
                        MonoSingleton<EffectManager>.Inst.SetEffect(effectName, MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y));
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix2:
                case eMixType.Mix13:
                    {
                        MixBomb(5, mCubePosition, true, true);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix3:
                case eMixType.Mix14:
                    {
                        MixBomb(5, mCubePosition, false, true);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix4:
                case eMixType.Mix15:
                    {
                        MixBomb(5, mCubePosition, true, false);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix5:
                case eMixType.Mix16:
                    {
                        effectName = "E013";
                        MonoSingleton<EffectManager>.Inst.SetEffect(effectName, MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y));
                        MonoSingleton<SoundManager>.Inst.PlayAudio(DOUBLETHREESOUND);
                        break;
                    }
                case eMixType.Mix6:
                case eMixType.Mix17:
                    {
                        MixBomb(3, mCubePosition, true, true);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix7:
                case eMixType.Mix18:
                    {
                        MixBomb(3, mCubePosition, false, true);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix8:
                case eMixType.Mix19:
                    {
                        MixBomb(3, mCubePosition, true, false);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
                case eMixType.Mix10:
                case eMixType.Mix20:
                    {
                        MixBomb(1, mCubePosition, true, true);
                        MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        break;
                    }
            }
        }
        else
        {
            switch (EvolutionType)
            {
                case eEvolutionType.Horizontal:
                    {
                        if (IsMainEvolution)
                        {
                            effectName = "E010";
                            MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        }
                        break;
                    }
                case eEvolutionType.Vertical:
                    {
                        if (IsMainEvolution)
                        {
                            effectName = "E011";
                            MonoSingleton<SoundManager>.Inst.PlayAudio(FOURSOUND);
                        }
                        break;
                    }
                case eEvolutionType.Square:
                    {
                        if (IsMainEvolution)
                        {
                            effectName = "E012";
                            MonoSingleton<SoundManager>.Inst.PlayAudio(DOUBLETHREESOUND);
                        }
                        break;
                    }
                default:
                    {
                        effectName = "E008";
                        MonoSingleton<SoundManager>.Inst.PlayAudio(NORMALSOUND);
                        break;
                    }
            }
            MonoSingleton<EffectManager>.Inst.SetEffect(effectName, MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y));
        }
    }

    /// <summary>
    /// Visual counterpart of AreaStraightPowerDestroy: the same center plus one or two parallel
    /// rows or columns, clipped to the board, with a horizontal or vertical line effect on each.
    /// </summary>
    private void MixBomb(int area, Vector2 pos, bool isHorizontal, bool isVertical)
    {
        if (isHorizontal)
        {
            MonoSingleton<EffectManager>.Inst.SetEffect("E010", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * pos.y, 0f));
        }
        if (isVertical)
        {
            MonoSingleton<EffectManager>.Inst.SetEffect("E011", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * pos.y, 0f));
        }

        if (area >= 3)
        {
            if (isHorizontal)
            {
                if ((pos.y - 1) >= 0)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E010", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * (pos.y - 1), 0f));
                }
                if ((pos.y + 1) < GConst.BOARDSIZE)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E010", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * (pos.y + 1), 0f));
                }
            }
            if (isVertical)
            {
                if ((pos.x - 1) >= 0)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E011", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * (pos.x - 1), GConst.ORGY - GConst.CUBEWIDTH * pos.y, 0f));
                }
                if ((pos.x + 1) < GConst.BOARDSIZE)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E011", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * (pos.x + 1), GConst.ORGY - GConst.CUBEWIDTH * pos.y, 0f));
                }
            }
        }

        if (area == 5)
        {
            if (isHorizontal)
            {
                if ((pos.y - 2) >= 0)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E010", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * (pos.y - 2), 0f));
                }
                if ((pos.y + 2) < GConst.BOARDSIZE)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E010", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * pos.x, GConst.ORGY - GConst.CUBEWIDTH * (pos.y + 2), 0f));
                }
            }
            if (isVertical)
            {
                if ((pos.x - 2) >= 0)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E011", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * (pos.x - 2), GConst.ORGY - GConst.CUBEWIDTH * pos.y, 0f));
                }
                if ((pos.x + 2) < GConst.BOARDSIZE)
                {
                    MonoSingleton<EffectManager>.Inst.SetEffect("E011", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * (pos.x + 2), GConst.ORGY - GConst.CUBEWIDTH * pos.y, 0f));
                }
            }
        }
    }

    /// <summary>
    /// Reports the removed animal to RoundManager, counting a Monkey evolution as a Monkey whatever
    /// its type. A block (fire) removal skips the report. It then wipes type, evolution, mix and
    /// round state and releases the object. Callers that still need the types must read them first,
    /// as PowerDestroy does.
    /// </summary>
    public void CleanBombCubeData(bool isBlockDestroy = false)
    {
        if (!isBlockDestroy)
        {
            if (EvolutionType == eEvolutionType.Monkey)
            {
                MonoSingleton<RoundManager>.Inst.CheckAchieveTarget((ushort)eAnimalType.Monkey, true);
            }
            else
            {
                MonoSingleton<RoundManager>.Inst.CheckAchieveTarget((ushort)AnimalType, true);
            }
        }
        AnimalType = eAnimalType.None;
        EvolutionType = eEvolutionType.None;
        MixType = eMixType.none;
        Group = 0;
        BeUseCount = 0;
        IsMainEvolution = false;
        MonoSingleton<CubeManager>.Inst.DestroyAnimalObj(ObjIndex);
        ObjIndex = -1;
    }

    /// <summary>
    /// Lowers the top layer's HP by one, floor-clamped at 0. HP -1 layers and already-zero layers
    /// are untouched. Callers follow it with DestroyFloor: HP 2 takes two hit-and-destroy pairs
    /// before the layer is removed.
    /// </summary>
    public void DecreaseFloorHP()
    {
        if (mNowFloorHP == -1)
        {
            return;
        }
        if (mNowFloorHP == 0)
        {
            return;
        }
        mNowFloorHP--;
    }

    /// <summary>
    /// Hits the four orthogonal neighbors; DecreaseAroundFloor drops off-board and floorless ones.
    /// </summary>
    public void DecreaseAroundFloorHP()
    {
        DecreaseAroundFloor((int)CubePosition.x - 1, (int)CubePosition.y);
        DecreaseAroundFloor((int)CubePosition.x + 1, (int)CubePosition.y);
        DecreaseAroundFloor((int)CubePosition.x, (int)CubePosition.y - 1);
        DecreaseAroundFloor((int)CubePosition.x, (int)CubePosition.y + 1);
    }

    private void DecreaseAroundFloor(int x, int y)
    {
        if (x < 0 || y < 0)
        {
            return;
        }
        if (x >= GConst.BOARDSIZE || y >= GConst.BOARDSIZE)
        {
            return;
        }
        AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube(x, y);
        if (mCube.IsEmptyFloor())
        {
            return;
        }
        // Skips the neighbor only when it is in this cell's Group, already destroyed, stuck and
        // still holding an animal. Every other neighbor either loses a hit on an indirectly
        // breakable floor or, on a floor with FileNo 1, has an indirectly breakable animal
        // destroyed.
        if ((Group == mCube.Group && !mCube.IsBeDestroy) || (Group != mCube.Group || !mCube.IsStuck() || mCube.IsAnimalTypeEqual(eAnimalType.None)))
        {
            if (mCube.IsFloorIndirectDestroy())
            {
                mCube.DecreaseFloorHP();
                mCube.DestroyFloor();
            }
            else
            {
                if (!mCube.IsBlock() && mCube.IsAnimalIndirectDestroy())
                {
                    mCube.IsBeDestroy = true;
                    mCube.CleanBombCubeData();
                    MonoSingleton<CubeManager>.Inst.AddAnimalPool();
                }
            }
        }
    }

    /// <summary>
    /// Removes the top layer once its HP reaches 0. It sets the oil or fire flag for CheckBlock,
    /// plays an extra effect for depth 110, reports the floor to RoundManager, releases its object,
    /// shows its score, and reloads HP from the next layer. Nonzero and -1 HP do nothing.
    /// </summary>
    public void DestroyFloor()
    {
        if (mFloorIndexList.Count == 0)
        {
            return;
        }
        if (mNowFloorHP == -1)
        {
            return;
        }
        if (mNowFloorHP == 0)
        {
            if (mFloorIndexList[0].Floor.FileNo == 10)
            {
                MonoSingleton<CubeManager>.Inst.IsOilDestroy = true;
            }
            if (mFloorIndexList[0].Floor.FileNo == 11)
            {
                MonoSingleton<CubeManager>.Inst.IsFireDestroy = true;
            }
            if (mFloorIndexList[0].Floor.Depth == 110)
            {
                MonoSingleton<EffectManager>.Inst.SetEffect("E030", MonoSingleton<CubeManager>.Inst.UI001Obj, new Vector3(GConst.ORGX + GConst.CUBEWIDTH * CubePosition.x, GConst.ORGY - GConst.CUBEWIDTH * CubePosition.y));
            }
            MonoSingleton<RoundManager>.Inst.CheckAchieveTarget(mFloorIndexList[0].Floor.FileNo, false);
            MonoSingleton<CubeManager>.Inst.DestroyFloorObj(mFloorIndexList[0].Index);
            MonoSingleton<CubeManager>.Inst.ShowScore(mFloorIndexList[0].Floor.Score, CubePosition);
            mFloorIndexList.RemoveAt(0);
            SetNowFloorHP();
        }
    }

    /// <summary>
    /// True for v2 in 10..109 whose remainder mod 5 is 0 to 3. For example, 12 passes and 14 does
    /// not.
    /// </summary>
    private bool IsPortalEnter()
    {
        if (mFloorAttributes.v2 < 10 || mFloorAttributes.v2 > 109)
        {
            return false;
        }
        int kind = mFloorAttributes.v2 % 5;
        if (kind < 0 || kind > 3)
        {
            return false;
        }
        return true;
    }

    private bool IsPeaPortal()
    {
        if (mFloorAttributes.v2 >= 160 && mFloorAttributes.v2 <= 170)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The first animal is a pea when v10 is 100; only the constructor checks this.
    /// </summary>
    private bool IsPea()
    {
        if (mFloorAttributes.v10 == 100)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Chooses the cell this animal moves into. Straight down wins if it is passable and free.
    /// Otherwise down-left, then down-right, if that cell is passable, free and marked
    /// CanJumpTheQueue, and the cell above this one is impassable, empty, or off the board, and no
    /// live animal in the target's column can drop into it. When nothing fits, fallCube is null and
    /// the result is false.
    /// </summary>
    private bool GetFallPosition(Vector2 pos, out AnimalCube fallCube)
    {
        Vector2 fallPos = new Vector2(pos.x, pos.y + 1);
        if (fallPos.y < GConst.BOARDSIZE)
        {
            fallCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)fallPos.x, (int)fallPos.y);
            if (fallCube.IsCanThrough() && fallCube.IsBeDestroy)
            {
                return true;
            }
        }

        fallPos = new Vector2(pos.x - 1, pos.y + 1);
        Vector2 upPos = new Vector2(pos.x, pos.y - 1);
        bool checkUp = (upPos.y >= 0) ? true : false;
        if (fallPos.x >= 0 && fallPos.y < GConst.BOARDSIZE)
        {
            fallCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)fallPos.x, (int)fallPos.y);
            if (fallCube.IsCanThrough() && fallCube.IsBeDestroy && fallCube.CanJumpTheQueue)
            {
                if (checkUp)
                {
                    AnimalCube upCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)upPos.x, (int)upPos.y);
                    if (!upCube.IsCanThrough() || upCube.IsBeDestroy)
                    {
                        if (!CheckUpHaveCube(new Vector2(fallPos.x, fallPos.y - 1)))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        fallPos = new Vector2(pos.x + 1, pos.y + 1);
        if (fallPos.x < GConst.BOARDSIZE && fallPos.y < GConst.BOARDSIZE)
        {
            fallCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)fallPos.x, (int)fallPos.y);
            if (fallCube.IsCanThrough() && fallCube.IsBeDestroy && fallCube.CanJumpTheQueue)
            {
                if (checkUp)
                {
                    AnimalCube upCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)upPos.x, (int)upPos.y);
                    if (!upCube.IsCanThrough() || upCube.IsBeDestroy)
                    {
                        if (!CheckUpHaveCube(new Vector2(fallPos.x, fallPos.y - 1)))
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        fallCube = null;
        return false;
    }

    /// <summary>
    /// Moves this animal one step if it can. Empty, destroyed and stuck cells stay put, and a live
    /// cell's BeUseCount is reset. A pea on a pea portal leaves the board. Other animals on a
    /// portal entrance jump to the exit registered under v4, or wait when it is not free.
    /// Everything else falls normally.
    /// </summary>
    public void Fall()
    {
        if (IsAnimalTypeEqual(eAnimalType.None))
        {
            return;
        }
        BeUseCount = 0;
        if (IsBeDestroy)
        {
            return;
        }
        if (IsStuck())
        {
            return;
        }
        eFallKind kind = eFallKind.Normal;
        if (IsPeaPortal())
        {
            if (IsAnimalTypeEqual(eAnimalType.Pea))
            {
                kind = eFallKind.PeaPortal;
            }
        }
        else if (IsPortalEnter())
        {
            sPortalData sData = MonoSingleton<CubeManager>.Inst.FindPortal(mFloorAttributes.v4);
            Vector2 mPosition = sData.position;
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)mPosition.x, (int)mPosition.y);
            if (mCube.IsBeDestroy && mCube.IsCanThrough())
            {
                kind = eFallKind.Portal;
            }
            else
            {
                return;
            }
        }

        iTween.EaseType easeType = iTween.EaseType.linear;
        float y = 0.125f;
        switch (kind)
        {
            case eFallKind.Normal:
                {
                    AnimalCube fallCube = null;
                    if (!GetFallPosition(mCubePosition, out fallCube))
                    {
                        return;
                    }
                    // The animal's state and object index move to the target, which becomes live
                    // while this cell becomes empty with ObjIndex -1. The same scene object then
                    // slides there, and FallComplete is called on CubeManager with the target when
                    // it arrives.
                    MonoSingleton<CubeManager>.Inst.StartFallCount++;
                    IsBeDestroy = true;
                    fallCube.IsBeDestroy = false;
                    fallCube.EvolutionType = EvolutionType;
                    fallCube.AnimalType = AnimalType;
                    fallCube.IsMainEvolution = IsMainEvolution;
                    fallCube.IsMonkeyEnable = IsMonkeyEnable;
                    fallCube.MixType = MixType;
                    MixType = eMixType.none;
                    IsMainEvolution = false;
                    IsMonkeyEnable = false;
                    fallCube.ObjIndex = ObjIndex;
                    AnimalType = eAnimalType.None;
                    ObjIndex = -1;

                    float speed = SPEED;
                    fallCube.MoveToAnimation(((GConst.ORGX + GConst.CUBEWIDTH * fallCube.CubePosition.x) / 480.0f), ((GConst.ORGY - GConst.CUBEWIDTH * fallCube.CubePosition.y) / 480.0f), easeType, MonoSingleton<CubeManager>.Inst.Self, "FallComplete", fallCube, speed);
                    break;
                }
            case eFallKind.Portal:
                {
                    // The old object, kept in TempObjIndex, shrinks and slides down into the
                    // entrance. The exit cell takes the animal state and a fresh object, placed 60
                    // units above its slot and scaled to 0.001, which grows back to 1 and slides
                    // down. Both moves report to CubeManager when done.
                    MonoSingleton<CubeManager>.Inst.StartFallCount++;
                    IsBeDestroy = true;
                    TempObjIndex = ObjIndex;
                    ObjIndex = -1;
                    SetTempObjAnimatorEnable(false);

                    PortalScaleAnimation(0.001f);
                    int[] objs = new int[1];
                    objs[0] = TempObjIndex;
                    PortalMoveAnimation(y, easeType, MonoSingleton<CubeManager>.Inst.Self, "PortalFallEnterComplete", objs);

                    sPortalData sData = MonoSingleton<CubeManager>.Inst.FindPortal(mFloorAttributes.v4);
                    Vector2 mPosition = sData.position;
                    AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)mPosition.x, (int)mPosition.y);
                    mCube.EvolutionType = EvolutionType;
                    mCube.AnimalType = AnimalType;
                    mCube.IsMainEvolution = IsMainEvolution;
                    mCube.IsMonkeyEnable = IsMonkeyEnable;
                    mCube.MixType = MixType;
                    MixType = eMixType.none;
                    IsMainEvolution = false;
                    IsMonkeyEnable = false;
                    mCube.ObjIndex = MonoSingleton<CubeManager>.Inst.ResetAnimalObj();
                    mCube.AddAnimalBtn();
                    mCube.SetSprite();
                    if (mCube.IsEvolutionTypeEqual(eEvolutionType.Monkey))
                    {
                        AnimalTransformer.Inst.MonkeyEnable(mCube.AnimalObj, mCube.IsMonkeyEnable);
                    }
                    mCube.IsBeDestroy = false;
                    mCube.SetAnimalObjPositionX(GConst.ORGX + GConst.CUBEWIDTH * mCube.CubePosition.x);
                    mCube.SetAnimalObjPositionY(GConst.ORGY - GConst.CUBEWIDTH * mCube.CubePosition.y + 60.0f);
                    mCube.SetAnimatorEnable(false);
                    mCube.AnimalObj.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
                    mCube.SetAnimalVisible(true);
                    mCube.ScaleAnimation(1f);
                    mCube.MoveAnimation(y, easeType, MonoSingleton<CubeManager>.Inst.Self, "PortalFallExitComplete", mCube);
                    break;
                }
            case eFallKind.PeaPortal:
                {
                    // The pea is counted toward the stage target and removed from PeaInBoardCount,
                    // 1000 points are shown, and its object shrinks and slides out through the
                    // portal.
                    MonoSingleton<CubeManager>.Inst.StartFallCount++;
                    IsBeDestroy = true;
                    TempObjIndex = ObjIndex;
                    ObjIndex = -1;
                    MonoSingleton<RoundManager>.Inst.CheckAchieveTarget((ushort)AnimalType, true);
                    MonoSingleton<CubeManager>.Inst.PeaInBoardCount--;
                    MonoSingleton<CubeManager>.Inst.ShowScore(1000, CubePosition);
                    PortalScaleAnimation(0.001f);
                    PortalMoveAnimation(y, easeType, MonoSingleton<CubeManager>.Inst.Self, "PeaPortalFallComplete", this);
                    break;
                }
        }
    }

    /// <summary>
    /// Refills a free, passable cell with a new random animal from its column, created 60 units
    /// above the slot at 0.001 scale, then grown and slid into place with FullComplete as callback.
    /// Occupied or impassable cells only raise FullCount. Once a refill has set IsHaveFull in this
    /// pass, later cells skip CheckIsFullComplete.
    /// </summary>
    public void Full()
    {
        if (!IsBeDestroy || !IsCanThrough())
        {
            MonoSingleton<CubeManager>.Inst.FullCount++;
            if (!MonoSingleton<CubeManager>.Inst.IsHaveFull)
            {
                MonoSingleton<CubeManager>.Inst.CheckIsFullComplete();
            }
            return;

        }
        MonoSingleton<CubeManager>.Inst.IsHaveFull = true;
        ResetCube(true);
        AddAnimalBtn();
        SetAnimalObjPositionX(GConst.ORGX + GConst.CUBEWIDTH * mCubePosition.x);
        SetAnimalObjPositionY(GConst.ORGY - GConst.CUBEWIDTH * mCubePosition.y + 60f);
        float y = 0.125f;
        SetAnimatorEnable(false);
        AnimalObj.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        SetAnimalVisible(true);
        ScaleAnimation(1f);
        MoveAnimation(y, iTween.EaseType.linear, MonoSingleton<CubeManager>.Inst.Self, "FullComplete", this);
    }

    /// <summary>
    /// Uses the same test as Fall, without moving anything: a free portal exit, a pea on a pea
    /// portal, or a free passable fall target.
    /// </summary>
    public bool CheckNextHaveSpace()
    {
        if (IsPortalEnter())
        {
            sPortalData sData = MonoSingleton<CubeManager>.Inst.FindPortal(mFloorAttributes.v4);
            Vector2 mPosition = sData.position;
            AnimalCube mCube = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)mPosition.x, (int)mPosition.y);
            return (mCube.IsBeDestroy && mCube.IsCanThrough());
        }
        else if (IsPeaPortal())
        {
            return IsAnimalTypeEqual(eAnimalType.Pea);
        }
        else
        {
            AnimalCube fallCube = null;
            if (!GetFallPosition(CubePosition, out fallCube))
            {
                return false;
            }
            return fallCube.IsBeDestroy && fallCube.IsCanThrough();
        }
    }

    /// <summary>
    /// Lets an oil or fire floor spread to one random neighbor among the eight. Empty cells return
    /// first because IsSpecialBlock reads the top layer without checking. A neighbor is eligible
    /// when it has floor, its top layer has FileNo 1, it is live, and its animal feature allows
    /// covering. Spreading of a kind stops for the round once a layer of that kind was destroyed.
    /// </summary>
    private void CheckBlock()
    {
        if (IsEmptyFloor())
        {
            return;
        }
        if (!IsSpecialBlock())
        {
            return;
        }
        if (IsOil())
        {
            if (MonoSingleton<CubeManager>.Inst.IsOilDestroy)
            {
                return;
            }
            AnimalCube[] mCubeAry8 = GetEightDirAnimal();
            List<int> tempList = new List<int>();
            for (int i = 0; i < mCubeAry8.Length; i++)
            {
                if (mCubeAry8[i] != null && !mCubeAry8[i].IsEmptyFloor() && !mCubeAry8[i].IsBlock() && !mCubeAry8[i].IsBeDestroy && mCubeAry8[i].IsAnimalCanBeCover())
                {
                    tempList.Add(i);
                }
            }
            if (tempList.Count == 0)
            {
                return;
            }
            int randomIndex = -1;
            if (tempList.Count == 1)
            {
                randomIndex = tempList[0];
            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so each eligible index
                // from 0 to Count-1 is equally likely.
                int index = UnityEngine.Random.Range(0, tempList.Count);
                randomIndex = tempList[index];
            }
            if (randomIndex == -1)
            {
                return;
            }
            // Oil lays floor 10 on the neighbor. Because AddFloorIndex sorts by depth, the new
            // layer only becomes the one SetNowFloorHP reads if its depth puts it first.
            mCubeAry8[randomIndex].SetFloor(10);
            mCubeAry8[randomIndex].FloorScaleAnimation();
            mCubeAry8[randomIndex].SetNowFloorHP();
        }
        else if (IsFire())
        {
            if (MonoSingleton<CubeManager>.Inst.IsFireDestroy)
            {
                return;
            }
            AnimalCube[] mCubeAry8 = GetEightDirAnimal();
            List<int> tempList = new List<int>();
            for (int i = 0; i < mCubeAry8.Length; i++)
            {
                if (mCubeAry8[i] != null && !mCubeAry8[i].IsEmptyFloor() && !mCubeAry8[i].IsBlock() && !mCubeAry8[i].IsBeDestroy && mCubeAry8[i].IsAnimalCanBeCover())
                {
                    tempList.Add(i);
                }
            }
            if (tempList.Count == 0)
            {
                return;
            }
            int randomIndex = -1;
            if (tempList.Count == 1)
            {
                randomIndex = tempList[0];
            }
            else
            {
                int index = UnityEngine.Random.Range(0, tempList.Count);
                randomIndex = tempList[index];
            }
            if (randomIndex == -1)
            {
                return;
            }
            mCubeAry8[randomIndex].SetFloor(11);
            mCubeAry8[randomIndex].FloorScaleAnimation();
            mCubeAry8[randomIndex].SetNowFloorHP();
            // Fire also destroys the covered animal, passing true so the loss is not counted
            // toward the stage target.
            mCubeAry8[randomIndex].IsBeDestroy = true;
            mCubeAry8[randomIndex].CleanBombCubeData(true);
        }
    }

    /// <summary>
    /// Returns the eight neighbors in row order: 0–2 above (left, center, right), 3 and 4 beside,
    /// 5–7 below. Off-board slots stay null, which CheckBlock tests for.
    /// </summary>
    private AnimalCube[] GetEightDirAnimal()
    {
        AnimalCube[] mCubeAry8 = new AnimalCube[8];
        if ((CubePosition.x - 1) >= 0)
        {
            if ((CubePosition.y - 1) >= 0)
            {
                mCubeAry8[0] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x - 1, (int)CubePosition.y - 1);
            }
        }
        if ((CubePosition.y - 1) >= 0)
        {
            mCubeAry8[1] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)CubePosition.y - 1);
        }
        if ((CubePosition.x + 1) < GConst.BOARDSIZE)
        {
            if ((CubePosition.y - 1) >= 0)
            {
                mCubeAry8[2] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x + 1, (int)CubePosition.y - 1);
            }
        }
        if ((CubePosition.x - 1) >= 0)
        {
            mCubeAry8[3] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x - 1, (int)CubePosition.y);
        }
        if ((CubePosition.x + 1) < GConst.BOARDSIZE)
        {
            mCubeAry8[4] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x + 1, (int)CubePosition.y);
        }
        if ((CubePosition.x - 1) >= 0)
        {
            if ((CubePosition.y + 1) < GConst.BOARDSIZE)
            {
                mCubeAry8[5] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x - 1, (int)CubePosition.y + 1);
            }
        }
        if ((CubePosition.y + 1) < GConst.BOARDSIZE)
        {
            mCubeAry8[6] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x, (int)CubePosition.y + 1);
        }
        if ((CubePosition.x + 1) < GConst.BOARDSIZE)
        {
            if ((CubePosition.y + 1) < GConst.BOARDSIZE)
            {
                mCubeAry8[7] = MonoSingleton<CubeManager>.Inst.GetAnimalCube((int)CubePosition.x + 1, (int)CubePosition.y + 1);
            }
        }

        return mCubeAry8;
    }

    /// <summary>
    /// Plays the "MyBomb" state instantly, but only when the object exists and its Animator is on.
    /// </summary>
    public void ShowBombAnimation()
    {
        if (AnimalObj == null)
        {
            return;
        }
        Animator mAnimator = AnimalObj.GetComponent<Animator>();
        if (mAnimator.enabled)
        {
            mAnimator.CrossFade("MyBomb", 0f);
        }
    }

    /// <summary>
    /// Pops the top floor object from 0.01 scale back to full size; a floorless cell does nothing.
    /// </summary>
    public void FloorScaleAnimation()
    {
        GameObject floorObj = GetNowFloorObj();
        if (floorObj == null)
        {
            return;
        }
        floorObj.transform.localScale = new Vector3(0.01f, 0.01f);
        ScaleAnimation(floorObj, 1f);
    }

    /// <summary>
    /// Bounce scale over a fixed 0.5 seconds, used for floors.
    /// </summary>
    public void ScaleAnimation(GameObject target, float scale)
    {
        iTween.ScaleTo(target, iTween.Hash("scale", new Vector3(scale, scale, 1f), "easeType", iTween.EaseType.easeOutBounce, "time", 0.5f));
    }

    public void ScaleAnimation(float scale)
    {
        iTween.ScaleTo(AnimalObj, iTween.Hash("scale", new Vector3(scale, scale, 1f), "time", SPEED));
    }

    /// <summary>
    /// Moves the animal object down by y with iTween and calls functionName on target with other
    /// when done; Fall and Full drive their completion callbacks this way.
    /// </summary>
    public void MoveAnimation(float y, iTween.EaseType ease, GameObject target, string functionName, object other)
    {
        iTween.MoveBy(AnimalObj, iTween.Hash("y", -y, "easeType", ease, "oncomplete", functionName, "oncompletetarget", target, "oncompleteparams", other, "time", SPEED));
    }

    public void MoveToAnimation(float x, float y, iTween.EaseType ease, GameObject target, string functionName, object other, float speed)
    {
        iTween.MoveTo(AnimalObj, iTween.Hash("x", x, "y", y, "easeType", ease, "oncomplete", functionName, "oncompletetarget", target, "oncompleteparams", other, "time", speed));
    }

    public void MoveToAnimation(float x, float y, float speed)
    {
        iTween.MoveTo(AnimalObj, iTween.Hash("x", x, "y", y, "easeType", iTween.EaseType.linear, "time", speed));
    }

    /// <summary>
    /// Shrinks the object to 0.001 while moving it to the target, with the animator off so no
    /// animator state overrides the tween.
    /// </summary>
    public void MixAnimation(float x, float y, float speed)
    {
        SetAnimatorEnable(false);
        iTween.ScaleTo(AnimalObj, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 1f), "easeType", iTween.EaseType.easeInCirc, "time", speed));
        MoveToAnimation(x, y, speed);
    }

    /// <summary>
    /// Dips the object 10 units down and back along a two-point path named "Shake", calling
    /// functionName on target with other when done. With ObjIndex -1 there is no object to shake,
    /// so it returns.
    /// </summary>
    public void MoveShakeAnimation(GameObject target, string functionName, object other)
    {
        if (ObjIndex == -1)
        {
            D.Err("MoveShakeAnimation ObjIndex == -1, cube:{0}", CubePosition);
            return;
        }
        float x = AnimalObj.transform.localPosition.x;
        float y = AnimalObj.transform.localPosition.y;
        Vector3[] paths = new Vector3[]
        {
            new Vector3(x/480f, (y - 10) / 480f),
            new Vector3(x/480f, y/480f)
        };
        iTween.MoveTo(AnimalObj, iTween.Hash("name", "Shake", "path", paths, "easeType", iTween.EaseType.linear, "oncomplete", functionName, "oncompletetarget", target, "oncompleteparams", other, "time", SPEED));
    }

    /// <summary>
    /// Same scale and move as ScaleAnimation and MoveAnimation, applied to the object parked in
    /// TempObjIndex while it leaves through a portal.
    /// </summary>
    public void PortalScaleAnimation(float scale)
    {
        iTween.ScaleTo(TempAnimalObj, iTween.Hash("scale", new Vector3(scale, scale, 1f), "time", SPEED));
    }

    public void PortalMoveAnimation(float y, iTween.EaseType ease, GameObject target, string functionName, object other)
    {
        iTween.MoveBy(TempAnimalObj, iTween.Hash("y", -y, "easeType", ease, "oncomplete", functionName, "oncompletetarget", target, "oncompleteparams", other, "time", SPEED));
    }

    /// <summary>
    /// Each floor test below reads only the top layer, index 0, and most give false for a cell with
    /// no floor.
    /// </summary>
    public bool IsCanThrough()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.CanThrough == 1)
        {
            return true;
        }

        return false;
    }

    public bool IsPowerThrough()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.PowerThrough == 1)
        {
            return true;
        }

        return false;
    }

    public bool IsBombDestroy()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.BombDestroy == 1)
        {
            return true;
        }

        return false;
    }

    public bool IsStuck()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.CanStuck == 1)
        {
            return true;
        }

        return false;
    }

    public bool IsDirectDestroy()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.DirectDestroy == 1)
        {
            return true;
        }

        return false;
    }

    public bool IsFloorIndirectDestroy()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.IndirectDestroy == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the same BombDestroy field as IsBombDestroy; CheckPowerDestroy uses both.
    /// </summary>
    public bool IsFloorBombDestroy()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.BombDestroy == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the top layer has FileNo 1 or 12, the same layers whose HP is -1 and which are
    /// never removed.
    /// </summary>
    public bool IsFloor()
    {
        if (mFloorIndexList.Count == 0)
        {
            return false;
        }

        sFloorData sData = mFloorIndexList[0];
        if (((sData.Floor.FileNo == 1) || (sData.Floor.FileNo == 12)))
        {
            return true;
        }

        return false;
    }

    public bool IsEmptyFloor()
    {
        return mFloorIndexList.Count == 0;
    }

    /// <summary>
    /// Reads mFloorIndexList[0] directly, so callers must check IsEmptyFloor first, as CheckBlock
    /// does. The same holds for IsBlock, IsOil and IsFire.
    /// </summary>
    public bool IsSpecialBlock()
    {
        sFloorData sData = mFloorIndexList[0];
        if (sData.Floor.FileNo == 10 || sData.Floor.FileNo == 11)
        {
            return true;
        }
        return false;
    }

    public bool IsBlock()
    {
        sFloorData sData = mFloorIndexList[0];
        return sData.Floor.FileNo != 1;
    }

    public bool IsOil()
    {
        sFloorData sData = mFloorIndexList[0];
        return sData.Floor.FileNo == 10;
    }

    public bool IsFire()
    {
        sFloorData sData = mFloorIndexList[0];
        return sData.Floor.FileNo == 11;
    }

    /// <summary>
    /// A Monkey evolution uses the Monkey feature row whatever the underlying animal type, so the
    /// direct, indirect and bomb destruction rules follow that row.
    /// </summary>
    private sAnimalFeatureType GetAnimalFeature()
    {
        if (EvolutionType != eEvolutionType.Monkey)
        {
            return GData.Inst.GetAnimalFeature(AnimalType);
        }
        else
        {
            return GData.Inst.GetAnimalFeature(eAnimalType.Monkey);
        }
    }

    public bool IsAnimalIndirectDestroy()
    {
        return GetAnimalFeature().IndirectDestroy == 1;
    }

    public bool IsAnimalDirectDestroy()
    {
        return GetAnimalFeature().DirectDestroy == 1;
    }

    public bool IsAnimalBombDestroy()
    {
        return GetAnimalFeature().BombDestroy == 1;
    }

    public bool IsAnimalCanBeThrow()
    {
        return GetAnimalFeature().CanBeThrow == 1;
    }

    public bool IsAnimalCanBeCover()
    {
        return GetAnimalFeature().CanBeCover == 1;
    }

    /// <summary>
    /// Returns 0 when the cell has no floor, so the Monkey blast's floor-number test rejects such
    /// cells.
    /// </summary>
    public ushort GetFloorNo()
    {
        if (mFloorIndexList.Count == 0)
        {
            return 0;
        }
        sFloorData sData = mFloorIndexList[0];
        return sData.Floor.FileNo;
    }

    public void SetAnimalVisible(bool visible)
    {
        AnimalObj.SetActive(visible);
    }

    public void SetAnimalObjPositionX(float x)
    {
        TransformUtil.SetLocalPositionX(AnimalObj.transform, x);
    }

    public void SetAnimalObjPositionY(float y)
    {
        TransformUtil.SetLocalPositionY(AnimalObj.transform, y);
    }

    public float GetAnimalObjPositionY()
    {
        return AnimalObj.transform.localPosition.y;
    }

    public string GetAnimalObjName()
    {
        return AnimalObj.name;
    }

    /// <summary>
    /// Looked up from CubeManager by ObjIndex on every access. Moving ObjIndex to another cell, as
    /// Fall does, moves the same scene object with it, and code that resets ObjIndex must finish
    /// using AnimalObj first.
    /// </summary>
    public GameObject AnimalObj
    {
        get
        {
            return MonoSingleton<CubeManager>.Inst.GetAnimalObj(ObjIndex);
        }
    }

    public int GetObjIndex()
    {
        return ObjIndex;
    }

    public void SetObjIndex(int index)
    {
        ObjIndex = index;
    }

    /// <summary>
    /// Holds the object index of an animal leaving through a portal after ObjIndex has been
    /// cleared, so its exit animation can still run.
    /// </summary>
    public int TempObjIndex
    {
        get;
        set;
    }

    public GameObject TempAnimalObj
    {
        get
        {
            return MonoSingleton<CubeManager>.Inst.GetAnimalObj(TempObjIndex);
        }
    }

    public Vector2 CubePosition
    {
        get
        {
            return mCubePosition;
        }
        set
        {
            mCubePosition = value;
        }
    }

    public bool IsMonkeyEnable
    {
        get
        {
            return mIsMonkeyEnable;
        }
        set
        {
            mIsMonkeyEnable = value;
        }
    }

    public bool IsAnimalTypeEqual(eAnimalType aniType)
    {
        return AnimalType == aniType;
    }

    /// <summary>
    /// Any Lion or any Monkey evolution; CountSameCube and FindPath skip these as starting points.
    /// </summary>
    public bool IsSpecialType()
    {
        return AnimalType == eAnimalType.Lion || EvolutionType == eEvolutionType.Monkey;
    }

    /// <summary>
    /// Wildcard test used in matching: a Lion always, a Monkey evolution only while IsMonkeyEnable
    /// is set.
    /// </summary>
    public bool IsEnableSpecialType()
    {
        return AnimalType == eAnimalType.Lion || (EvolutionType == eEvolutionType.Monkey && IsMonkeyEnable);
    }

    public bool IsEvolutionTypeEqual(eEvolutionType evoType)
    {
        return EvolutionType == evoType;
    }

    public bool IsMixTypeEqual(eMixType mixType)
    {
        return MixType == mixType;
    }

    public eAnimalType GetAnimalType()
    {
        return AnimalType;
    }

    public void SetAnimalType(eAnimalType aniType)
    {
        AnimalType = aniType;
    }

    /// <summary>
    /// Releases every floor object of this cell and empties the list, after which all floor tests
    /// treat the cell as floorless.
    /// </summary>
    public void DestroyFloorObj()
    {
        int count = mFloorIndexList.Count;
        if (count == 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            MonoSingleton<CubeManager>.Inst.DestroyFloorObj(mFloorIndexList[i].Index);
        }
        mFloorIndexList.Clear();
    }

    public void SetEvolutionType(eEvolutionType evoType)
    {
        EvolutionType = evoType;
    }

    public eEvolutionType GetEvolutionType()
    {
        return EvolutionType;
    }

    public eMixType MixType
    {
        get
        {
            return mMixType;
        }
        set
        {
            mMixType = value;
        }
    }


    public byte CubeNo
    {
        get
        {
            return mCubeNo;
        }
        set
        {
            mCubeNo = value;
        }
    }

    public int UpCount
    {
        get;
        set;
    }

    public int DownCount
    {
        get;
        set;
    }

    public int RightCount
    {
        get;
        set;
    }

    public int LeftCount
    {
        get;
        set;
    }

    public sStageFloorAttributeType FloorAttributes
    {
        get
        {
            return mFloorAttributes;
        }
        set
        {
            mFloorAttributes = value;
        }
    }

    public int Group
    {
        get
        {
            return mGroup;
        }
        set
        {
            mGroup = value;
        }
    }

    public int BeUseCount
    {
        get
        {
            return mBeUseCount;
        }
        set
        {
            mBeUseCount = value;
        }
    }

    public bool IsMainEvolution
    {
        get
        {
            return mIsMainEvolution;
        }
        set
        {
            mIsMainEvolution = value;
        }
    }

    public bool IsBeDestroy
    {
        get
        {
            return mIsBeDestroy;
        }
        set
        {
            mIsBeDestroy = value;
        }
    }

    public bool CanJumpTheQueue
    {
        get
        {
            return mCanJumpTheQueue;
        }
        set
        {
            mCanJumpTheQueue = value;
        }
    }

    /// <summary>
    /// Number of refills already taken from GetNewHandFallAnimalType for this cell;
    /// RandomAnimalType advances it once per such refill.
    /// </summary>
    public byte NewHandFullCount
    {
        get;
        set;
    }
}
