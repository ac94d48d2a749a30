/*
 * Applies the rules of one stage: a remaining count of moves or seconds, a set of targets, a throw
 * counter capped at three and a timed fever mode. OnStart loads the stage condition for the
 * current stage number and fills the target tables. CheckAchieveTarget lowers targets as pieces
 * are cleared, and CheckScore then chooses between bonus time, victory and defeat from the
 * targets, the remaining value and the star rating. Condition Kind 1 counts seconds through a
 * repeating RunTime invoke, while Kind 2 counts moves through DecRemainValue. The UI001 screen and
 * the stage condition set in OnStart are read by most other methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 管理回合規則
/// </summary>
public class RoundManager : MonoSingleton<RoundManager>
{
	/// <summary>
	/// 連鎖時間
	/// </summary>
    private const float FEVERTIME = 7f;
	/// <summary>
	/// 投放次數
	/// </summary>
    private byte mThrowCount;
	/// <summary>
	/// 回合數
	/// </summary>
    private byte mRoundCount;
	/// <summary>
	/// 對應關卡配置檔
	/// </summary>
    private sStageCondition mStageCondition;
	/// <summary>
	/// 遊戲介面
	/// </summary>
    private UI001 mUI001;
	/// <summary>
	/// 總回合數(時間)
	/// </summary>
    private uint mRemainValue;
	/// <summary>
	/// 目標列表
	/// </summary>
    private Dictionary<ushort, uint> mTarget = new Dictionary<ushort, uint>();
	/// <summary>
	/// 目標順序
	/// </summary>
    private Dictionary<ushort, int> mTargetIndex = new Dictionary<ushort, int>();

    /// <summary>
    /// mUI001 is still null during construction, so this only zeroes the counter and updates no
    /// sprite.
    /// </summary>
    protected RoundManager()
    {
        InitThrowCount();
    }

	/// <summary>
	/// 投擲次數
	/// </summary>
	public byte ThrowCount
    {
        get { return this.mThrowCount; }
    }

    /// <summary>
    /// 回合數
    /// </summary>
    public byte RoundCount
    {
        get { return this.mRoundCount; }
        set { this.mRoundCount = value; }
    }

    /// <summary>
    /// 是否為香蕉關
    /// </summary>
    public bool IsPeaStage
    {
        get;
        set;
    }

    /// <summary>
    /// 是否為時間關
    /// </summary>
    public bool IsTimeStage
    {
        // Kind 1 marks a time stage, whose value RunTime lowers once per second. Kind 2 stages
        // lose value per move in DecRemainValue instead.
        get { return mStageCondition.Condition.Kind == 1; }
    }

    /// <summary>
    /// 開始倒數
    /// </summary>
    public bool IsStartCountDown
    {
        get;
        set;
    }

    /// <summary>
    /// 是否連鎖中
    /// </summary>
    public bool IsFeverTime
    {
        get;
        set;
    }

    /// <summary>
    /// DoVictory and DoDefeated set this, and OnStart clears it. Once it is true, StartFeverTime
    /// refuses to start a fever.
    /// </summary>
    public bool IsEndOfGame
    {
        get;
        set;
    }

    /// <summary>
    /// 剩餘次數
    /// 範圍：0~999
    /// </summary>
    public uint RemainValue
    {
        get
        {
            return mRemainValue;
        }
        // Every write refreshes the limit number on UI001 and looks the screen up once if it is
        // not cached yet. If the screen is not found, the value is still stored but nothing is
        // shown.
        set
        {
            mRemainValue = value;
            if (mUI001 == null)
            {
                mUI001 = MonoSingleton<UIManager>.Inst.GetUIComponent(eUIID.UI001) as UI001;
            }
            if (mUI001 != null)
            {
                mUI001.UpdateLimitNum(mRemainValue);
            }
        }
    }

    /// <summary>
    /// 接關卡數
    /// </summary>
    /// <returns>回傳若時間加到上限就不加時間(上限為999)</returns>
    public bool AddRemainValue()
    {
        // Two is added only while the result stays within 999. At 997 the value becomes 999; at
        // 998 the method returns false and nothing changes.
        if (RemainValue > (999 - 2))
        {
            return false;
        }
        RemainValue += 2;
        return true;
    }

    /// <summary>
    /// 判斷分數
    /// </summary>
    public void CheckScore()
    {
        // This is the star rating for the current score on the current stage. Zero stars means the
        // score alone does not pass, which turns a finished stage into a defeat below.
        byte star = WelbeTec.DesignPattern.Singleton<GData>.Inst.GetStageStar(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo, MonoSingleton<CubeManager>.Inst.Score);

        // During bonus time on a move stage, any pending evolution is handed back to the cubes as
        // a time-out in CountSame status instead of ending the stage. Otherwise at least one star
        // wins and zero stars loses.
        if (MonoSingleton<CubeManager>.Inst.IsBonusTime && mStageCondition.Condition.Kind == 2)
        {
            if (MonoSingleton<CubeManager>.Inst.IsHaveEvolution())
            {
                MonoSingleton<CubeManager>.Inst.IsTimeOut = true;
                MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.CountSame;
                MonoSingleton<CubeManager>.Inst.NotifyCube();
            }
            else
            {
                if (star > 0)
                {
                    DoVictory();
                }
                else
                {
                    DoDefeated();
                }
            }
        }
        else
        {
            // If the targets are met on a move stage with moves left, bonus time starts and any
            // fever ends first. With nothing left, a time stage with a pending evolution resolves
            // it first; otherwise the stars decide. Targets met on a time stage with seconds still
            // left change nothing here.
            if (IsTargetAchieve())
            {
                if (mStageCondition.Condition.Kind == 2 && RemainValue > 0)
                {
                    MonoSingleton<CubeManager>.Inst.IsBonusTime = true;

                    EndFeverTime();
                    CoroutineManager.StartCoroutineEx(MonoSingleton<CubeManager>.Inst.DoShowBonusTime());
                }
                else if (RemainValue == 0)
                {
                    if (mStageCondition.Condition.Kind == 1 && MonoSingleton<CubeManager>.Inst.IsHaveEvolution())
                    {
                        MonoSingleton<CubeManager>.Inst.IsTimeOut = true;
                        MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.CountSame;
                        MonoSingleton<CubeManager>.Inst.NotifyCube();
                    }
                    else
                    {
                        if (star > 0)
                        {
                            DoVictory();
                        }
                        else
                        {
                            DoDefeated();
                        }
                    }
                }
            }
            else if (RemainValue == 0)
            {
                DoDefeated();
            }
            else if (!MonoSingleton<CubeManager>.Inst.IsAlive())
            {
                DoDefeated();
            }
        }

    }

    /// <summary>
    /// 通關
    /// </summary>
    private void DoVictory()
    {
        // The game is marked over first so StartFeverTime stops firing. The cubes are then
        // destroyed and the score is sent, and a result screen opens: UI052 for a boss stage,
        // UI027 otherwise.
        IsEndOfGame = true;
        mUI001.EndCombo();

        MonoSingleton<CubeManager>.Inst.Destroy();
        MonoSingleton<Protocol>.Inst.SendUpdateScore(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo, MonoSingleton<CubeManager>.Inst.Score.ToString());

        if (WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.IsBossStage)
        {
            MonoSingleton<UIManager>.Inst.OpenUI052(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo, MonoSingleton<CubeManager>.Inst.Score.ToString());
        }
        else//通關
        {
            MonoSingleton<UIManager>.Inst.OpenUI027(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo, MonoSingleton<CubeManager>.Inst.Score.ToString());
        }
    }

    /// <summary>
    /// 失敗
    /// </summary>
    private void DoDefeated()
    {
        // This ends the game and any running fever and disables stage control. It opens UI026 for
        // time stages or when continuing is not allowed, and UI025 in every other case.
        IsEndOfGame = true;
        mUI001.EndCombo();

        if (IsFeverTime)
        {
            EndFeverTime();
        }
        WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.StageControlEnable(false);
        if (mStageCondition.Condition.Kind == 1 || !MonoSingleton<CubeManager>.Inst.IsCanContinue)//失敗
        {
            MonoSingleton<UIManager>.Inst.OpenUI026(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo);
        }
        else//可接關
        {
            MonoSingleton<UIManager>.Inst.OpenUI025(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo);
        }
    }

    /// <summary>
    /// This must be started as a coroutine; it calls DoVictory after a half-second delay.
    /// </summary>
    private IEnumerator WaitITweenCompleteDoVictory()
    {
        yield return new WaitForSeconds(0.5f);
        DoVictory();
    }

    /// <summary>
    /// This must be started as a coroutine; it calls DoDefeated after a half-second delay.
    /// </summary>
    private IEnumerator WaitITweenCompleteDoDefeated()
    {
        yield return new WaitForSeconds(0.5f);
        DoDefeated();
    }

    /// <summary>
    /// 過關 - 香蕉
    /// </summary>
    /// <returns></returns>
    public bool IsPeaEnough()
    {
        if (!IsPeaStage)
        {
            return true;
        }
        // The lookup relies on the 2009 entry that OnStart adds whenever it sets IsPeaStage.
        // Because the setter is public, setting the flag without that entry makes this lookup
        // throw.
        return mTarget[2009] == 0;
    }

    /// <summary>
    /// 取得香蕉需要數量
    /// </summary>
    /// <returns></returns>
    public int GetPeaValue()
    {
        if (!IsPeaStage)
        {
            return 0;
        }
        return (int)mTarget[2009];
    }

    /// <summary>
    /// 過關 - 目標
    /// </summary>
    /// <returns></returns>
    public bool IsTargetAchieve()
    {
        bool result = true;
        // The keys are copied into an array so the loop indexes a fixed snapshot. Kind 2010 is a
        // score threshold compared with the live score, and every other kind is a remaining count
        // that must reach zero. With no targets at all, the stage counts as achieved.
        ushort[] targetKinds = new ushort[mTarget.Count];
        mTarget.Keys.CopyTo(targetKinds, 0);
        for (int i = 0;i < targetKinds.Length;i++)
        {
            if (targetKinds[i]==2010 ) { //分數
                if (mTarget[targetKinds[i]] > MonoSingleton<CubeManager>.Inst.Score)
                {
                    result = false;
                    break;
                }
            }
            else {
                if (mTarget[targetKinds[i]] > 0)
                {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// 目標條件確認
    /// </summary>
    /// <param name="no"></param>
    /// <param name="isAnimal"></param>
    public void CheckAchieveTarget(ushort no, bool isAnimal)
    {
        // GData maps the cleared animal or block number to a target kind. DecTargetValue then
        // lowers that target only if this stage tracks it.
        ushort result;
        if (isAnimal)
        {
            result = WelbeTec.DesignPattern.Singleton<GData>.Inst.GetAnimalConditionCompare(no);
        }
        else
        {
            result = WelbeTec.DesignPattern.Singleton<GData>.Inst.GetBlockConditionCompare(no);
        }
        DecTargetValue(result);
    }

    private bool IsTarget(ushort no)
    {
        return mTarget.ContainsKey(no);
    }

    private void DecTargetValue(ushort no)
    {
        if (!IsTarget(no))
        {
            return;
        }
        // Counts stop at zero, so the uint never wraps below 0. The UI slot to refresh is the
        // array position that OnStart recorded in mTargetIndex.
        if (mTarget[no] == 0)
        {
            return;
        }
        if (mTarget[no] > 0)
        {
            mTarget[no]--;
        }

        if (mTargetIndex.ContainsKey(no))
        {
            mUI001.UpdateTargetNum(mTargetIndex[no], (int)mTarget[no]);
        }
    }

    /// <summary>
    /// 開始關卡
    /// </summary>
    public void OnStart()
    {
        // The screen and the stage condition are loaded first, because RemainValue, InitThrowCount
        // and the loop below all read them.
        mUI001 = MonoSingleton<UIManager>.Inst.GetUIComponent(eUIID.UI001) as UI001;
        mStageCondition = WelbeTec.DesignPattern.Singleton<GData>.Inst.StageCondition(WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo);
        RemainValue = mStageCondition.Condition.Value;
        RoundCount = 0;
        IsFeverTime = false;
        IsEndOfGame = false;
        InitThrowCount();
        mTarget.Clear();
        mTargetIndex.Clear();
        IsPeaStage = false;

        IsStartCountDown = false;
        // IsStartCountDown was just cleared, so this call only cancels RunTime when UI001 is
        // hidden. When the screen is visible, the call does nothing.
        EnableCountDown(false);

        // Slots of kind 0 are empty and are skipped. Each target keeps its array position i as its
        // UI slot, and kind 2009 marks a pea stage. A kind that appears twice makes Dictionary.Add
        // throw.
        for (int i = 0; i < mStageCondition.TargetAy.Length; i++)
        {
            if (mStageCondition.TargetAy[i].Kind == 0)
            {
                continue;
            }
            mTarget.Add(mStageCondition.TargetAy[i].Kind, mStageCondition.TargetAy[i].Value);
            mTargetIndex.Add(mStageCondition.TargetAy[i].Kind, i);
            if (mStageCondition.TargetAy[i].Kind == 2009)
            {
                IsPeaStage = true;
            }
        }
    }

    /// <summary>
    /// 預告盤面心型圖示顯示
    /// </summary>
    /// <returns></returns>
    public bool IsPeaDangerRound()
    {
        // The threshold is a third of the stage's starting value, truncated. With 20 moves it is
        // 6, so the warning shows once 6 or fewer remain.
        int peaThreshold = (int)System.Math.Truncate(((float)mStageCondition.Condition.Value/3));

        if (!IsPeaStage)
        {
            return false;
        }
        if (RemainValue > peaThreshold)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 檢查完成投擲
    /// </summary>
    public bool IsThrowEnd
    {
        get { return mThrowCount == 3; }
    }

    /// <summary>
    /// 初始化投擲次數
    /// </summary>
    public void InitThrowCount()
    {
        mThrowCount = 0;
        if (mUI001 != null)
        {
            mUI001.SetThrowCountSprite(this.mThrowCount);
        }
    }

    /// <summary>
    /// 扣除次數
    /// </summary>
    public void DecRemainValue()
    {
        // Only move stages (Kind 2) spend a move here, since time stages lose value in RunTime.
        // Every call still advances RoundCount.
        if (mStageCondition.Condition.Kind == 2)
        {
            RemainValue--;
        }
        RoundCount++;
    }

    /// <summary>
    /// 加投擲次數
    /// </summary>
    public void IncThrow()
    {
        // The counter stops at 3. The first throw starts the UI countdown and the third throw
        // stops it.
        if (mThrowCount < 3)
        {
            mThrowCount += 1;

            if (mUI001 == null)
            {
                mUI001 = MonoSingleton<UIManager>.Inst.GetUIComponent(eUIID.UI001) as UI001;
            }
            mUI001.SetThrowCountSprite(mThrowCount);

            if (mThrowCount == 1)
            {
                mUI001.DoStartCountDown();
            }
            else if (mThrowCount == 3)
            {
                mUI001.DoStopCountDown();
            }
        }
    }

    /// <summary>
    /// 開啟連鎖
    /// </summary>
    public void StartFeverTime()
    {
        // A fever is refused after the game ends, during bonus time, or while one is already
        // running, so the timer is never registered twice. A new fever clears the throw count and
        // resets the fever throw cubes.
        if (IsEndOfGame)
        {
            return;
        }
        if (MonoSingleton<CubeManager>.Inst.IsBonusTime)
        {
            return;
        }

        //如果還在連鎖時間 不進行重複計算
        if (IsFeverTime)
        {
            return;
        }

        IsFeverTime = true;

        //UI顯示連鎖
        mUI001.OpenFeverTime(IsFeverTime);

        //加一個計時器
        MonoSingleton<CountDownManager>.Inst.AddCountDownEvent(FEVERTIME, EndFeverTime);

        //clear投擲次數 重置道具
        MonoSingleton<RoundManager>.Inst.InitThrowCount();
        MonoSingleton<CubeManager>.Inst.ResetFeverThrowCube();
    }

    /// <summary>
    /// 結束連鎖
    /// </summary>
    public void EndFeverTime()
    {
        // This runs when the fever timer expires, and it is also called directly when bonus time
        // starts or the stage is lost.
        IsFeverTime = false;
        //關閉連鎖UI
        mUI001.OpenFeverTime(IsFeverTime);
    }

    /// <summary>
    /// A hidden UI001 always stops the countdown. On a stage that is not a time stage, enable is
    /// forced to false. The countdown is started or stopped only when the requested state differs
    /// from IsStartCountDown.
    /// </summary>
    public void EnableCountDown(bool enable)
    {
        if (!MonoSingleton<UIManager>.Inst.IsUIVisible(eUIID.UI001))
        {
            StopCountDown();
            return;
        }

        if (!IsTimeStage)
        {
            enable = false;
        }

        if (enable && !IsStartCountDown)
        {
            StartCountDown();
        }
        else if (!enable && IsStartCountDown)
        {
            StopCountDown();
        }
    }

    /// <summary>
    /// 開始倒數
    /// </summary>
    private void StartCountDown()
    {
        IsStartCountDown = true;
        // The IsInvoking check stops a second per-second RunTime from stacking on the first. The
        // first tick arrives one second after the start.
        if (!IsInvoking("RunTime"))
        {
            InvokeRepeating("RunTime", 1f, 1f);
        }
    }

    /// <summary>
    /// 停止倒數
    /// </summary>
    private void StopCountDown()
    {
        IsStartCountDown = false;
        CancelInvoke("RunTime");
    }

    /// <summary>
    /// 時間關每秒數
    /// </summary>
    private void RunTime()
    {
        // At zero the ticking stops and a time-out is flagged. If the cube manager's throw is not
        // finished, mThrowCount jumps to 3 so IsThrowEnd reads true. Otherwise the throws and
        // throw cubes are reset, and from Normal status the cubes are told to start CountSame.
        if (RemainValue == 0)
        {
            StopCountDown();
            MonoSingleton<CubeManager>.Inst.IsTimeOut = true;
            
            D.Warn("IsTimeOut!!!!!!!!!!!  IsThrowEnd:{0}", MonoSingleton<CubeManager>.Inst.IsThrowEnd);

            if (!MonoSingleton<CubeManager>.Inst.IsThrowEnd)
            {
                mThrowCount=3;
            }
            else
            {
                MonoSingleton<CubeManager>.Inst.IsFullEnd = false;
                InitThrowCount();
                MonoSingleton<CubeManager>.Inst.ResetThrowCube();

                if (MonoSingleton<CubeManager>.Inst.NowStatus == eStatus.Normal)
                {
                    MonoSingleton<CubeManager>.Inst.NowStatus = eStatus.CountSame;
                    MonoSingleton<CubeManager>.Inst.NotifyCube();
                }
            }

        }
        else
        {
            // Each tick takes one second off the remaining time, which the RemainValue setter
            // shows on screen.
            RemainValue -= 1;
        }
    }
}
