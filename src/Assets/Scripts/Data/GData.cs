/*
 * Loads the game's static tables and answers lookups on them for the rest of the game.
 * LoadConstData reads fixed tables synchronously from Resources. LoadData is a coroutine that
 * fetches the rest one at a time through Load_Data, which hands each deserialized JSON array to a
 * callback that fills a private dictionary. Every lookup method reads those dictionaries, so it
 * works only after the matching load has run and returned data. The mix-pattern methods share one
 * table: CompareMixList picks a pattern index, GetMixPoint takes positions for it, and
 * DecMixListNum consumes those same positions.
 */
using WelbeTec.DesignPattern;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// One shared instance serves as the game-wide data store, reached through Singleton&lt;GData&gt;.
/// Dictionaries that are only assigned inside load callbacks stay null until that callback gets a
/// non-empty array, so the getters that use them throw before then.
/// </summary>
public class GData : Singleton<GData>
{
    #region 상수
    const string DATAPATH = "Data/";		//	일반 데이터 폴더 경로
    const string CONSTDATAPATH = "ConstData/";	// 변하지 않는 데이터 폴더 경로
    #endregion

    #region 맴버
    Dictionary<UInt16, sStageCondition> mStageConditionList;
    Dictionary<UInt16, sItemType> mItemList;
    /// <summary>
    /// Maps each stage number to a file name. Its keys, not the file names, choose which stage
    /// files LoadData fetches.
    /// </summary>
    public Dictionary<UInt16, string> StageList;
    Dictionary<UInt16, sStageBlockType> mStageBlockList;
    Dictionary<UInt16, sStageRandomList> mStageRandomList;
    /// <summary>
    /// Maps a compare number to an animal item number in the range 2000 to 2499.
    /// </summary>
    Dictionary<UInt16, UInt16> mAnimalConditionCompareList;
    /// <summary>
    /// Maps a compare number to a block item number in the range 2500 to 3999. One source row can
    /// fill several consecutive keys.
    /// </summary>
    Dictionary<UInt16, UInt16> mBlockConditionCompareList;
    Dictionary<int, sShopType> mShopList;
    Dictionary<UInt16, sStageFloorAttributeType[][]> mStageFloorAttributesList;
    Dictionary<eAnimalType, sAnimalFeatureType> mAnimalFeatureList;

    /// <summary>
    /// Keyed by a 1-based animal number. Each value groups GConst.ANIMALBODYNUMBER consecutive rows
    /// of the body-info table.
    /// </summary>
    public Dictionary<int, sAnimalBodyInfo> AnimalBodyInfoList = new Dictionary<int, sAnimalBodyInfo>(9);
    Dictionary<UInt16, List<sNewHandThrowList>> mNewHandThrowList = new Dictionary<ushort, List<sNewHandThrowList>>();
    Dictionary<UInt16, List<sNewHandFallList>> mNewHandFallList = new Dictionary<ushort, List<sNewHandFallList>>();
    /// <summary>
    /// Holds the 20 mix patterns. List position is the pattern index that CompareMixList returns
    /// and that GetMixPoint and DecMixListNum expect.
    /// </summary>
    List<Dictionary<eEvolutionType, byte>> mMixList = new List<Dictionary<eEvolutionType, byte>>();
    /// <summary>
    /// Each value holds two scores: the Evolution score at index 0 and the BombSelf score at index
    /// 1.
    /// </summary>
    Dictionary<ushort, List<ushort>> mAnimalScoreList = new Dictionary<ushort, List<ushort>>();

    /// <summary>
    /// Holds the stage number whose file is being loaded. Load_Data callbacks receive only the
    /// parsed data, so LoadStage reads the number from this field.
    /// </summary>
    UInt16 mLoadingStageNo;
    #endregion

    #region Load 함수들
    /// <summary>
    /// 바이트형 pb파일을 읽어들이는 함수
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dataname"></param>
    /// <param name="isCompress"></param>
    /// <param name="endload"></param>
    /// <returns></returns>
    public IEnumerator Load_Data<T>(string dataname, bool isCompress, Action<T> endload)
    {
        // An empty name logs an error and ends the coroutine without calling endload, so the
        // target table is left as it was.
        if (dataname == string.Empty)
        {
            D.Err("No dataname");
            yield break;
        }

        // A missing callback ends the coroutine before any fetch, since parsed data would have
        // nowhere to go.
        if (endload == null)
        {
            D.Warn("Parameter endload is null.");
            yield break;
        }

        var result = new ResBytes();
		
		// Waits until the resource fetch finishes filling result. Only after that is result.data
		// safe to inspect.
		yield return CoroutineManager.StartCoroutineEx(Singleton<RMS>.Inst.LoadDataEx(dataname, result)).coroutine;
		
		// When nothing was fetched, endload is never called. The table that callback would fill
		// then stays null.
		if(result.data != null)
        {
            // Decompression has to happen before decoding, because the JSON text exists only in
            // the uncompressed bytes.
            if (true == isCompress) result.data = PacketUtil.DeCompress(result.data, 0, result.data.Length);

            T data;

			// The bytes are decoded as UTF-8 and deserialized as JSON into T. Malformed JSON
			// throws here and stops the coroutine.
			using( MemoryStream ms = new MemoryStream(result.data) )
			{
				using( StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8) )
				{
					string jsonStr = sr.ReadToEnd();
					
					data = JsonConvert.DeserializeObject<T>(jsonStr);
				}
			}

            endload(data);
        }

        // Result is cleared whether or not data arrived, so the fetched buffer is released on both
        // paths.
        result.Clear();
        result = null;
    }

    /// <summary>
    /// 상수값을 가진 데이터들을 불러오는 함수
    /// </summary>
    /// <returns></returns>
    public void LoadConstData()
    {
        // Runs synchronously from Resources and must run only once. A second call would re-add the
        // same keys to AnimalBodyInfoList, which throws, and would append 20 more mix patterns.
        LoadAnimalBodyInfo();
        LoadNewHandThrowList();
        LoadNewHandFallList();
        LoadAnimalScoreList();
        InitMixList();

        // Const strings load last and come from the const folder, not from a fetched resource.
        Singleton<GTextConst>.Inst.LoadStringList(CONSTDATAPATH);
    }
    /// <summary>
    /// 캐릭터 몸체 정보를 불러오는 함수
    /// </summary>
    private void LoadAnimalBodyInfo()
    {
        // With the prefix, the Resources path becomes "ConstData/animalbodyinfo".
        string dataPath = string.Format("{0}{1}", CONSTDATAPATH, "animalbodyinfo");

        TextAsset resText = Resources.Load<TextAsset>(dataPath);
        // A missing resource makes resText null, so reading its text throws.
        var data = JsonConvert.DeserializeObject<sAnimalStructType[]>(resText.text);

        sAnimalBodyInfo desc = new sAnimalBodyInfo(true);
        for (int i = 0; i < data.Length; ++i)
        {
            // Rows are grouped in runs of GConst.ANIMALBODYNUMBER. For example, with a run length
            // of 3, row 5 has idx 2 and is the last slot of the second animal.
            int idx = i % GConst.ANIMALBODYNUMBER;

            desc.Normal[idx].Size = ConvertStrToVector2(data[i].nsize);
            desc.Normal[idx].Pos = ConvertStrToVector2(data[i].nposition);
            // The row index i is passed in, not idx, so the sprite name can work out which animal
            // the row belongs to.
            desc.Normal[idx].SpriteName = GetAnimalBodySpriteName(i, data[i].nsprite);

            desc.Red[idx].Size = ConvertStrToVector2(data[i].rsize);
            desc.Red[idx].Pos = ConvertStrToVector2(data[i].rposition);
            desc.Red[idx].SpriteName = GetAnimalBodySpriteName(i, data[i].rsprite);

            desc.Yellow[idx].Size = ConvertStrToVector2(data[i].ysize);
            desc.Yellow[idx].Pos = ConvertStrToVector2(data[i].yposition);
            desc.Yellow[idx].SpriteName = GetAnimalBodySpriteName(i, data[i].ysprite);

            // Only a completed run is stored, and a new desc is started for the next animal. A
            // trailing partial run is never added.
            if (idx == GConst.ANIMALBODYNUMBER - 1)
            {
                // Turns the row index into a 1-based animal key. With a run length of 3, i = 5
                // gives (5 + 1) / 3 = 2.
                AnimalBodyInfoList.Add((i + 1) / GConst.ANIMALBODYNUMBER, desc);
                desc = new sAnimalBodyInfo(true);
            }
        }
    }
    /// <summary>
    /// 첫 시작시 손 위치 정보를 불러오는 함수
    /// </summary>
    private void LoadNewHandThrowList()
    {
        string dataPath = string.Format("{0}{1}", CONSTDATAPATH, "NewHandThrowList");

        TextAsset resText = Resources.Load<TextAsset>(dataPath);
        var data = JsonConvert.DeserializeObject<sNewHandThrowListType[]>(resText.text);

        for (int i = 0; i < data.Length; ++i)
        {
            // Rows are grouped by stage in file order. A row's position in its stage's list is the
            // round index that GetNewHandThrowList later uses. The Round field itself plays no
            // part in the lookup.
            if(!mNewHandThrowList.ContainsKey(data[i].StageNo))
            {
                mNewHandThrowList.Add(data[i].StageNo, new List<sNewHandThrowList>());
            }
            sNewHandThrowList desc = new sNewHandThrowList(true);
            desc.StageNo = data[i].StageNo;
            desc.Round = data[i].Round;

            desc.Kind[0] = data[i].Kind1;
            desc.Kind[1] = data[i].Kind2;
            desc.Kind[2] = data[i].Kind3;

            mNewHandThrowList[data[i].StageNo].Add(desc);
        }
    }
    /// <summary>
    /// 첫 시작시 블럭 위치를 불러오는 함수
    /// </summary>
    private void LoadNewHandFallList()
    {
        string dataPath = string.Format("{0}{1}", CONSTDATAPATH, "NewHandFallList");

        TextAsset resText = Resources.Load<TextAsset>(dataPath);
        var data = JsonConvert.DeserializeObject<sNewHandFallListType[]>(resText.text);

        for (int i = 0; i < data.Length; ++i)
        {
            // Rows are grouped by stage in file order, the same way as the throw list.
            // GetNewHandFallList looks them up by round minus one.
            if (!mNewHandFallList.ContainsKey(data[i].StageNo))
            {
                mNewHandFallList.Add(data[i].StageNo, new List<sNewHandFallList>());
            }
            sNewHandFallList desc = new sNewHandFallList(true);
            desc.StageNo = data[i].StageNo;
            desc.Round = data[i].Round;

            // Each of the nine column strings becomes its own sFallColumn through SplitFallColumn.
            desc.Column[0] = SplitFallColumn(data[i].Column1);
            desc.Column[1] = SplitFallColumn(data[i].Column2);
            desc.Column[2] = SplitFallColumn(data[i].Column3);
            desc.Column[3] = SplitFallColumn(data[i].Column4);
            desc.Column[4] = SplitFallColumn(data[i].Column5);
            desc.Column[5] = SplitFallColumn(data[i].Column6);
            desc.Column[6] = SplitFallColumn(data[i].Column7);
            desc.Column[7] = SplitFallColumn(data[i].Column8);
            desc.Column[8] = SplitFallColumn(data[i].Column9);

            mNewHandFallList[data[i].StageNo].Add(desc);
        }
    }
    /// <summary>
    /// 변신만 하고 조작하지않으면 빙고가 되지않는 현상때문에 추가한 부분(데이터처리 전에 사용하던 것임)
    /// 캐릭터들의 점수 번호들을 불러오는 함수
    /// </summary>
    private void LoadAnimalScoreList()
    {
        string dataPath = string.Format("{0}{1}", CONSTDATAPATH, "AnimalScore");

        TextAsset resText = Resources.Load<TextAsset>(dataPath);
        var data = JsonConvert.DeserializeObject<sAnimalScoreType[]>(resText.text);

        for (int i = 0; i < data.Length; ++i)
        {
            // Only the first row for each number is kept. Later duplicates are ignored rather than
            // throwing.
            if (!mAnimalScoreList.ContainsKey(data[i].No))
            {
                // The order fixes the meaning of the kind index in GetAnimalScore: 0 is Evolution
                // and 1 is BombSelf.
                mAnimalScoreList.Add(data[i].No, new List<ushort>(2));
                mAnimalScoreList[data[i].No].Add(data[i].Evolution);
                mAnimalScoreList[data[i].No].Add(data[i].BombSelf);
            }
        }
    }
    /// <summary>
    /// 변신 조합에 따른 정보 초기화 함수
    /// </summary>
    private void InitMixList()
    {
        // Order matters because CompareMixList returns the first pattern that is satisfied.
        // Patterns that need more pieces come earlier, so the largest fitting combination wins.
        // For example, Monkey 2 at index 0 is checked before any single-Monkey pattern.
        for (int i = 0; i < 20; ++i)
            mMixList.Add(new Dictionary<eEvolutionType, byte>());
        mMixList[0].Add(eEvolutionType.Monkey, 2);
        mMixList[1].Add(eEvolutionType.Monkey, 1);
        mMixList[1].Add(eEvolutionType.Square, 2);
        mMixList[1].Add(eEvolutionType.Vertical, 1);
        mMixList[1].Add(eEvolutionType.Horizontal, 1);
        mMixList[2].Add(eEvolutionType.Monkey, 1);
        mMixList[2].Add(eEvolutionType.Square, 2);
        mMixList[2].Add(eEvolutionType.Vertical, 1);
        mMixList[3].Add(eEvolutionType.Monkey, 1);
        mMixList[3].Add(eEvolutionType.Square, 2);
        mMixList[3].Add(eEvolutionType.Horizontal, 1);
        mMixList[4].Add(eEvolutionType.Monkey, 1);
        mMixList[4].Add(eEvolutionType.Square, 2);
        mMixList[5].Add(eEvolutionType.Monkey, 1);
        mMixList[5].Add(eEvolutionType.Square, 1);
        mMixList[5].Add(eEvolutionType.Vertical, 1);
        mMixList[5].Add(eEvolutionType.Horizontal, 1);
        mMixList[6].Add(eEvolutionType.Monkey, 1);
        mMixList[6].Add(eEvolutionType.Square, 1);
        mMixList[6].Add(eEvolutionType.Vertical, 1);
        mMixList[7].Add(eEvolutionType.Monkey, 1);
        mMixList[7].Add(eEvolutionType.Square, 1);
        mMixList[7].Add(eEvolutionType.Horizontal, 1);
        mMixList[8].Add(eEvolutionType.Monkey, 1);
        mMixList[8].Add(eEvolutionType.Square, 1);
        mMixList[9].Add(eEvolutionType.Monkey, 1);
        mMixList[9].Add(eEvolutionType.Vertical, 1);
        mMixList[9].Add(eEvolutionType.Horizontal, 1);
        mMixList[10].Add(eEvolutionType.Monkey, 1);
        mMixList[10].Add(eEvolutionType.Vertical, 1);
        mMixList[11].Add(eEvolutionType.Monkey, 1);
        mMixList[11].Add(eEvolutionType.Horizontal, 1);
        mMixList[12].Add(eEvolutionType.Square, 2);
        mMixList[12].Add(eEvolutionType.Vertical, 1);
        mMixList[12].Add(eEvolutionType.Horizontal, 1);
        mMixList[13].Add(eEvolutionType.Square, 2);
        mMixList[13].Add(eEvolutionType.Vertical, 1);
        mMixList[14].Add(eEvolutionType.Square, 2);
        mMixList[14].Add(eEvolutionType.Horizontal, 1);
        mMixList[15].Add(eEvolutionType.Square, 2);
        mMixList[16].Add(eEvolutionType.Square, 1);
        mMixList[16].Add(eEvolutionType.Vertical, 1);
        mMixList[16].Add(eEvolutionType.Horizontal, 1);
        mMixList[17].Add(eEvolutionType.Square, 1);
        mMixList[17].Add(eEvolutionType.Vertical, 1);
        mMixList[18].Add(eEvolutionType.Square, 1);
        mMixList[18].Add(eEvolutionType.Horizontal, 1);
        mMixList[19].Add(eEvolutionType.Vertical, 1);
        mMixList[19].Add(eEvolutionType.Horizontal, 1);
    }

    /// <summary>
    /// 게임에 필요한 데이터들을 불러오는 함수
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadData()
    {
        // There are eleven progress steps. The calls pass 0 first and then 1 through 11, so the
        // last report before EndLoading is 11 of 11.
        int all = 11;
        int loadingcount = 0;
        Singleton<LoadingManager>.Inst.StartLoading();
        Singleton<LoadingManager>.Inst.ScenesLoading(loadingcount, all);
        // Each table is awaited before the next one starts, so the callbacks run one at a time and
        // in this order.
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sItemDataType[]>("ItemList", false, LoadItemList)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sStringListType[]>("StringList", false, LoadStringList)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sStringListType[]>("illegal", false, LoadIllegalList)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sShopType[]>("ShopList", false, LoadShopList)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);

        //	여기 부터 stage pb파일을 읽는다.

        Singleton<RMS>.Inst.AddRMSLock("StageList");
        // The lock added just above stays in place across the stage list and every stage-file
        // load. It is removed only before ClearUnUseData runs.
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sStageListType[]>("stagelist", false, LoadStageList)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sAnimalFeatureType[]>("AnimalFeature", false, LoadAnimalFeature)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sStageConditionType[]>("StageCondition", false, LoadStageCondition)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sStageBlockType[]>("block", false, LoadStageBlock)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sStageRandomListType[]>("StageRandomList", false, LoadStageRandomList)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        yield return CoroutineManager.StartCoroutineEx(Load_Data<sConditionCompareType[]>("ConditionCompare", false, LoadConditionCompare)).coroutine;

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);

        // The stage list must have loaded by this point. If its callback never ran, StageList is
        // null and reading Count throws.
        UInt16[] stageay = new UInt16[StageList.Count];
        StageList.Keys.CopyTo(stageay, 0);

        // The floor table is rebuilt here and not at declaration. GetStageFloorAttributes
        // therefore works only after this loop has started.
        mStageFloorAttributesList = new Dictionary<ushort, sStageFloorAttributeType[][]>();

        for (int i = 0; i < StageList.Count; i++)
        {
            // Setting the field before each fetch is safe only because each fetch is awaited
            // before the field changes again.
            mLoadingStageNo = stageay[i];
            // The resource name comes from the stage number, not from StageList's file name. For
            // example, stage 7 loads "stage007".
            yield return CoroutineManager.StartCoroutineEx(Load_Data<sStageFloorAttributeType[][]>(string.Format("stage{0:000}", mLoadingStageNo), false, LoadStage)).coroutine;
        }

        Singleton<LoadingManager>.Inst.ScenesLoading(++loadingcount, all);
        Singleton<RMS>.Inst.DelRMSLock("StageList");

        // Unused data is cleared only after the stage lock is released and every table has been
        // filled.
        yield return CoroutineManager.StartCoroutineEx(Singleton<RMS>.Inst.ClearUnUseData()).coroutine;
        
        Singleton<TextPreSys>.Inst.CreateTexture();

        Singleton<LoadingManager>.Inst.EndLoading();
    }

    /// <summary>
    /// 맵 리스트를 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadStageList(sStageListType[] data)
    {
        // An empty array returns without assigning StageList, so LoadData's later stage loop would
        // hit a null StageList.
        if (data.Length <= 0)
            return;
        StageList = new Dictionary<ushort, string>(data.Length);

        for (int i = 0; i < data.Length; ++i)
        {
            StageList.Add(data[i].No, data[i].FileName);
        }
    }
    /// <summary>
    /// 생물에 대한 특징을 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadAnimalFeature(sAnimalFeatureType[] data)
    {
        if (data.Length <= 0)
            return;

        mAnimalFeatureList = new Dictionary<eAnimalType, sAnimalFeatureType>(data.Length);

        for (int i = 0; i < data.Length; ++i)
        {
            // Each feature is keyed by its FileNo converted to eAnimalType. A repeated FileNo
            // makes Add throw.
            mAnimalFeatureList.Add(EnumUtil.IntToEnum<eAnimalType>(data[i].FileNo), data[i]);
        }
    }
    /// <summary>
    /// 스테이지 조건을 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadStageCondition(sStageConditionType[] data)
    {
        if (data.Length <= 0)
            return;

        mStageConditionList = new Dictionary<ushort, sStageCondition>(data.Length);

        // Keys are the 1-based row positions, not a field from the row. The first row becomes
        // stage 1, so StageCondition(n) expects the rows to be in stage order.
        for (ushort i = 0; i < data.Length; ++i)
        {
            sStageCondition desc = new sStageCondition(data[i]);
            mStageConditionList.Add((ushort)(i + 1), desc);
        }
    }
    /// <summary>
    /// 아이템 정보를 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadItemList(sItemDataType[] data)
    {
        if (data.Length <= 0)
            return;

        mItemList = new Dictionary<ushort, sItemType>(data.Length);

        for (int i = 0; i < data.Length; ++i)
        {
            sItemType desc = new sItemType(data[i]);
            // Items are keyed by the ID taken from the converted row. A repeated ID makes Add
            // throw.
            mItemList.Add(desc.ID, desc);
        }
    }
    /// <summary>
    /// 문자열 리스트를 읽는다.
    /// </summary>
    /// <param name="data"></param>
    public void LoadStringList(sStringListType[] data)
    {
        if (data.Length <= 0)
            return;

        Singleton<GTextConst>.Inst.LoadStringList(data);
    }
    /// <summary>
    /// 욕설들을 문자열 리스트에서 분리
    /// </summary>
    /// <param name="data"></param>
    public void LoadIllegalList(sStringListType[] data)
    {
        if (data.Length <= 0)
            return;

        Singleton<GTextConst>.Inst.LoadIllegalList(data);
    }
    /// <summary>
    /// 스테이지에 필요한 블럭 리스트를 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadStageBlock(sStageBlockType[] data)
    {
        if (data.Length <= 0)
            return;

        mStageBlockList = new Dictionary<ushort, sStageBlockType>(data.Length);

        for (int i = 0; i < data.Length; ++i)
        {
            // Blocks are keyed by FileNo. A repeated FileNo makes Add throw.
            mStageBlockList.Add(data[i].FileNo, data[i]);
        }
    }
    /// <summary>
    /// 랜덤 블럭 리스트를 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadStageRandomList(sStageRandomListType[] data)
    {
        if (data.Length <= 0)
            return;

        mStageRandomList = new Dictionary<ushort, sStageRandomList>(data.Length);

        for (int i = 0; i < data.Length; ++i)
        {
            sStageRandomList desc = new sStageRandomList(data[i]);
            // Rows numbered 0 are skipped, and for a repeated number only the first row is kept.
            // Entry 1 matters because GetStageRandom falls back to it.
            if (0 != desc.No && false == mStageRandomList.ContainsKey(desc.No))
                mStageRandomList.Add(desc.No, desc);
        }
    }
    /// <summary>
    /// 스테이지에 사용하는 비교 번호를 읽는다.
    /// </summary>
    /// <param name="data"></param>
    void LoadConditionCompare(sConditionCompareType[] data)
    {
        if (data.Length <= 0)
            return;

        mAnimalConditionCompareList = new Dictionary<UInt16, UInt16>();
        mBlockConditionCompareList = new Dictionary<UInt16, UInt16>();

        for (int i = 0; i < data.Length; ++i)
        {
            // ItemNo decides the target table. Values from 2000 to 2499 go to the animal table and
            // values from 2500 to 3999 go to the block table. Anything else is dropped. Within a
            // table, the first row for a key wins.
            if (2000 <= data[i].ItemNo && data[i].ItemNo < 2500)
            {
                if (!mAnimalConditionCompareList.ContainsKey(data[i].CompareNo))
                    mAnimalConditionCompareList.Add(data[i].CompareNo, data[i].ItemNo);
            }
            else if (2500 <= data[i].ItemNo && data[i].ItemNo < 4000)
            {
                // A block row fills Quantity consecutive keys starting at CompareNo. For example,
                // CompareNo 10, Quantity 3 and ItemNo 2600 map keys 10, 11 and 12 to 2600. A
                // Quantity of 0 adds nothing. The ushort cast wraps a sum above 65535 back to 0.
                for (int j = 0; j < data[i].Quantity; ++j)
                {
                    if (!mBlockConditionCompareList.ContainsKey((UInt16)(data[i].CompareNo + j)))
                        mBlockConditionCompareList.Add((UInt16)(data[i].CompareNo + j), data[i].ItemNo);
                }
            }
        }
    }
    /// <summary>
    /// 상점리스트를 불러오는 함수
    /// </summary>
    /// <param name="data"></param>
    void LoadShopList(sShopType[] data)
    {
        if (data.Length <= 0)
            return;

        mShopList = new Dictionary<int, sShopType>(data.Length);

        for (UInt16 i = 0; i < data.Length; ++i)
        {
            // Entries are keyed by Position, and only the first row for a position is kept.
            // ShopItemCount therefore counts distinct positions, not rows.
            if (!mShopList.ContainsKey(data[i].Position))
                mShopList.Add(data[i].Position, data[i]);
        }
    }
    /// <summary>
    /// 스테이지 파일 내용을 읽는 함수
    /// </summary>
    /// <param name="data"></param>
    void LoadStage(sStageFloorAttributeType[][] data)
    {
        if (data.Length <= 0)
            return;

        // The stage number comes from mLoadingStageNo, set by LoadData just before this fetch. A
        // stage whose file gave an empty array gets no entry, and its lookup returns null.
        if (!mStageFloorAttributesList.ContainsKey(mLoadingStageNo))
            mStageFloorAttributesList.Add(mLoadingStageNo, data);
    }
    #endregion

    #region Get 함수들
    /// <summary>
    /// 유효한 스테이지 조건 숫자를 얻는 함수
    /// </summary>
    public int StageConditionCount
    {
        // Because the keys are 1-based row positions, valid stage-condition numbers run from 1 to
        // this count.
        get { return mStageConditionList.Count; }
    }
    /// <summary>
    /// 스테이지 파일의 정보를 얻는 함수
    /// </summary>
    /// <param name="stageNo"></param>
    /// <returns></returns>
    public sStageFloorAttributeType[][] GetStageFloorAttributes(UInt16 stageNo)
    {
        // Returns null for stages with no loaded floor data, so callers must check before
        // indexing.
        if (!mStageFloorAttributesList.ContainsKey(stageNo))
            return null;
        return mStageFloorAttributesList[stageNo];
    }
    /// <summary>
    /// 스테이지의 조건을 얻는 함수
    /// </summary>
    /// <param name="No"></param>
    /// <returns></returns>
    public sStageCondition StageCondition(UInt16 No)
    {
        if (mStageConditionList.ContainsKey(No))
            return mStageConditionList[No];
        // A missing stage returns the default value. GetStageStar and GetStagePrize rely on its
        // Condition.Kind being 0 to spot that case.
        return default(sStageCondition);
    }
    /// <summary>
    /// 아이템의 정보를 얻는 함수
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public sItemType Item(UInt16 ID)
    {
        if (mItemList.ContainsKey(ID))
            return mItemList[ID];
        return default(sItemType);
    }
    /// <summary>
    /// 스테이지 블럭에 대한 정보 얻는 함수
    /// </summary>
    /// <param name="no"></param>
    /// <returns></returns>
    public sStageBlockType GetStageBlock(UInt16 no)
    {
        if (!mStageBlockList.ContainsKey(no))
            return default(sStageBlockType);
        return mStageBlockList[no];
    }
    /// <summary>
    /// 특정 캐릭터에 대한 특성을 얻는 함수
    /// </summary>
    /// <param name="aniType"></param>
    /// <returns></returns>
    public sAnimalFeatureType GetAnimalFeature(eAnimalType aniType)
    {
        if (!mAnimalFeatureList.ContainsKey(aniType))
            return default(sAnimalFeatureType);
        return mAnimalFeatureList[aniType];
    }
    /// <summary>
    /// 스테이지의 별을 얻는 함수
    /// </summary>
    /// <param name="No"></param>
    /// <param name="score"></param>
    /// <returns></returns>
    public byte GetStageStar(UInt16 No, UInt32 score)
    {
        sStageCondition sc = StageCondition(No);
        // A condition whose Kind is 0, as the default returned for a missing stage, gives no
        // stars.
        if (0 == sc.Condition.Kind) return 0;

        byte size = (byte)(sc.ScoreAy.Length - 1);
        // Thresholds are scanned from the highest down, and the first one met gives its 1-based
        // position. With ScoreAy [100, 200, 300] and a score of 250, index 2 fails, index 1
        // passes, and the result is 2 stars. A score of 50 gives 0.
        for (int i = size; 0 <= i; --i)
        {
            if (score >= sc.ScoreAy[i])
                return (byte)(i + 1);
        }
        return 0;
    }
    /// <summary>
    /// 스테이지의 보상을 얻는 함수
    /// </summary>
    /// <param name="No"></param>
    /// <returns></returns>
    public sItem[] GetStagePrize(UInt16 No)
    {
        sStageCondition sc = StageCondition(No);
        // Returns null instead of a prize array when the stage has no real condition.
        if (0 == sc.Condition.Kind) return null;
        return sc.PrizeAy;
    }
    /// <summary>
    /// 랜덤 블럭리스트에 해당하는 갯수를 얻는 함수
    /// </summary>
    /// <param name="no"></param>
    /// <returns></returns>
    public sStageRandomList GetStageRandom(UInt16 no)
    {
        // An unknown number falls back to entry 1. If entry 1 was never loaded, that lookup
        // throws.
        if (!mStageRandomList.ContainsKey(no))
            return mStageRandomList[1];
        return mStageRandomList[no];
    }
    /// <summary>
    /// 캐릭터 같은 경우 조건을 얻는 함수
    /// </summary>
    /// <param name="no"></param>
    /// <returns></returns>
    public ushort GetAnimalConditionCompare(UInt16 no)
    {
        // Returns 0 for a compare number that has no animal mapping.
        if (false == mAnimalConditionCompareList.ContainsKey(no))
            return 0;

        return mAnimalConditionCompareList[no];
    }
    /// <summary>
    /// 비교 리스트에 있는 비교용 번호를 얻는 함수
    /// </summary>
    /// <param name="no"></param>
    /// <returns></returns>
    public ushort GetBlockConditionCompare(UInt16 no)
    {
        // Returns 0 for a compare number that has no block mapping.
        if (false == mBlockConditionCompareList.ContainsKey(no))
            return 0;

        return mBlockConditionCompareList[no];
    }
    /// <summary>
    /// 새로운 사람이 게임을 시작했을시 던질 캐릭터 정보를 얻는 함수
    /// 손 튜토리얼을 first에서 사용할 수 있게 변경됨
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="round"></param>
    /// <param name="data"></param>
    public bool GetNewHandThrowList(UInt16 stageNo, byte round, ref sNewHandThrowList data)
    {
        // On a false return the ref argument is left unchanged. Round is a zero-based index into
        // the stage's rows in file order.
        if (!mNewHandThrowList.ContainsKey(stageNo))
            return false;
        if (round >= mNewHandThrowList[stageNo].Count)
            return false;
        data = mNewHandThrowList[stageNo][round];
        return true;
    }
    /// <summary>
    /// 새로운 사람이 게임을 시작했을 시 떨어트려야 할 캐릭터 정보를 얻는 함수
    /// 손 튜토리얼을 first에서 사용할 수 있게 변경됨
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="round"></param>
    /// <param name="data"></param>
    public bool GetNewHandFallList(UInt16 stageNo, byte round, ref sNewHandFallList data)
    {
        if (!mNewHandFallList.ContainsKey(stageNo))
            return false;
        // Round here is 1-based. Round 0 wraps to 255 as a byte, so it fails unless the stage has
        // more than 255 rows.
        byte r = (byte)(round - 1);
        if (r >= mNewHandFallList[stageNo].Count)
            return false;
        data = mNewHandFallList[stageNo][r];
        return true;
    }
    /// <summary>
    /// 샾에서 사용하는 리스트 갯수를 얻는 함수
    /// </summary>
    public int ShopItemCount
    {
        // Counts distinct shop positions as filtered in LoadShopList.
        get { return mShopList.Count; }
    }

    /// <summary>
    /// 샾에서 사용하는 리스트 정보를 얻는 함수
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public sShopType ShopItem(int pos)
    {
        // An unknown position returns the default value instead of throwing.
        if (mShopList.ContainsKey(pos))
            return mShopList[pos];
        return default(sShopType);
    }
    /// <summary>
    /// 변신 시킬수 있는 리스트를 얻는 함수
    /// </summary>
    /// <param name="mixList"></param>
    /// <returns></returns>
    public int CompareMixList(Dictionary<eEvolutionType, int> mixList)
    {
        for (int i = 0; i < mMixList.Count; i++)
        {
            // For each pattern, next starts at the number of types it needs and drops by one for
            // each type whose count in mixList is high enough. Reaching 0 means the pattern fits.
            // Extra types in mixList are ignored. For example, with Monkey 1, Square 2 and
            // Vertical 1, pattern 0 needs Monkey 2 and pattern 1 needs Horizontal, so index 2 is
            // returned.
            eEvolutionType[] evoay = new eEvolutionType[mMixList[i].Count];
            mMixList[i].Keys.CopyTo(evoay, 0);
            byte next = (byte)evoay.Length;
            for (int j = 0; j < evoay.Length; j++)
            {
                eEvolutionType evo = evoay[j];
                byte count = mMixList[i][evo];
                if (mixList.ContainsKey(evo) && mixList[evo] >= count)
                {
                    next--;
                }
            }

            if (next == 0)
                return i;
        }

        // Returns -1 when no pattern fits. Callers must not pass -1 to GetMixPoint, which indexes
        // mMixList directly.
        return -1;
    }
    /// <summary>
    /// 특정 조합에 의해 변화하는 캐릭터의 정보를 얻는 함수
    /// </summary>
    /// <param name="evoList"></param>
    /// <returns></returns>
    public int CompareEvolutionList(Dictionary<eEvolutionType, int> evoList)
    {
        eEvolutionType[] evoay = new eEvolutionType[evoList.Count];
        evoList.Keys.CopyTo(evoay, 0);
        // Starts at 25, so an empty dictionary or one where every count is 0 returns 25.
        int index = 25;

        // Each nonzero entry overwrites index, so the last nonzero key in enumeration order
        // decides the result. Monkey gives 21, Square 22, Vertical 23, Horizontal 24, and any
        // other type 25.
        for (int i = 0; i < evoay.Length; i++)
        {
            eEvolutionType evoType = evoay[i];
            if (evoList[evoType] == 0)
                continue;

            if (evoType == eEvolutionType.Monkey)
                index = 21;
            else if (evoType == eEvolutionType.Square)
                index = 22;
            else if (evoType == eEvolutionType.Vertical)
                index = 23;
            else if (evoType == eEvolutionType.Horizontal)
                index = 24;
            else
                index = 25;
        }
        return index;
    }
    /// <summary>
    /// 변신할 캐릭터의 정보를 얻는 함수
    /// </summary>
    /// <param name="mixlist"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public List<Vector2> GetMixPoint(Dictionary<eEvolutionType, List<Vector2>> mixlist, int index)
    {
        // Index must be a valid pattern index. For each type in the pattern, the first count
        // positions of that type are taken from the front of mixlist. The dictionary must hold the
        // type with at least that many positions, or the lookup throws.
        eEvolutionType[] evoay = new eEvolutionType[mMixList[index].Count];
        mMixList[index].Keys.CopyTo(evoay, 0);
        List<Vector2> newlist = new List<Vector2>();

        for (int i = 0; i < evoay.Length; i++)
        {
            eEvolutionType evo = evoay[i];
            // Taking positions from index 0 upward matches DecMixListNum, which removes from the
            // front. Calling GetMixPoint before DecMixListNum therefore returns exactly the
            // positions that are then consumed.
            for(int j = 0; j < mMixList[index][evo]; j++)
            {
                newlist.Add(mixlist[evo][j]);
            }
        }
        
        return newlist;
    }
    /// <summary>
    /// 변신리스트의 갯수를 감소 시키는 함수
    /// </summary>
    /// <param name="mixlist"></param>
    /// <param name="comparelist"></param>
    /// <param name="index"></param>
    public void DecMixListNum(ref Dictionary<eEvolutionType, List<Vector2>> mixlist, ref Dictionary<eEvolutionType, int>comparelist, int index)
    {
        // Does nothing when there are no positions left or when CompareMixList found no pattern
        // (-1).
        if (mixlist.Count == 0 || index < 0)
            return;
        eEvolutionType[] evoay = new eEvolutionType[mMixList[index].Count];
        mMixList[index].Keys.CopyTo(evoay, 0);

        for (int i = 0; i < evoay.Length; i++)
        {
            eEvolutionType evo = evoay[i];
            // Each unit of the pattern's count removes one position and one count for its type.
            // Emptied entries are removed from both dictionaries. Both must hold at least the
            // pattern's count per type, or the next access to a removed key throws. For example,
            // with pattern 4 and Square positions [a, b, c], a and b are removed and c stays.
            for (int j = 0; j < mMixList[index][evo]; j++)
            {
                comparelist[evo]--;
                mixlist[evo].RemoveAt(0);
                if (mixlist[evo].Count == 0)
                    mixlist.Remove(evo);
                if (comparelist[evo] == 0)
                    comparelist.Remove(evo);
            }
        }
    }
    /// <summary>
    /// 변신만 하고 조작하지않으면 빙고가 되지않는 현상때문에 추가한 부분(데이터처리 전에 사용하던 것임)
    /// 해당 캐릭터에 대한 점수 종류를 확인
    /// </summary>
    public ushort GetAnimalScore(ushort no, ushort kind)
    {
        if (false == mAnimalScoreList.ContainsKey(no))
            return 0;

        // Kind selects a stored score, 0 for Evolution and 1 for BombSelf. Any other kind, or an
        // unknown number, returns 0.
        if (mAnimalScoreList[no].Count <= kind)
            return 0;

        return mAnimalScoreList[no][kind];
    }
    #endregion

    #region ETC

    /// <summary>
    /// 바디에 대한 크기를 Vector2(str)형으로 변경하는 함수
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private Vector2 ConvertStrToVector2(string str)
    {
        // Expects at least two comma-separated integers, such as "12,34" giving (12, 34). Fewer
        // parts or non-integer text throws, and any parts after the second are ignored.
        char[] del = { ',' };
        string[] data = str.Split(del);
        return new Vector2(Convert.ToInt32(data[0]), Convert.ToInt32(data[1]));
    }
    /// <summary>
    /// 바디에 대한 이미지 번호를 문자열로 변환한다.
    /// </summary>
    /// <param name="kind"></param>
    /// <param name="bodyNo"></param>
    /// <returns></returns>
    private string GetAnimalBodySpriteName(int kind, int bodyNo)
    {
        // A body number of 0 means that variant has no sprite, so an empty name is returned.
        if (bodyNo == 0)
            return string.Empty;

        // Uses the same grouping as LoadAnimalBodyInfo, so the number matches that animal's
        // dictionary key. For example, with a run length of 3, row 5 and body 4 give "cube_02_04".
        int animalNo = kind / GConst.ANIMALBODYNUMBER + 1;
        return string.Format("cube_{0:00}_{1:00}", animalNo, bodyNo);
    }
    /// <summary>
    /// 변신했을 시 떨어질 열의 정보를 문자열로 변환한다.
    /// </summary>
    /// <param name="column"></param>
    /// <returns></returns>
    private sFallColumn SplitFallColumn(string column)
    {
        char[] del = { ',' };
        string[] data = column.Split(del);
        sFallColumn desc = new sFallColumn(true);
        // Each comma field becomes one byte of FallAy in order. Convert.ToByte throws on text
        // outside 0 to 255 or on text that is not a number.
        for (int i = 0; i < data.Length; ++i)
            desc.FallAy[i] = Convert.ToByte(data[i]);
        return desc;
    }
    #endregion
}
