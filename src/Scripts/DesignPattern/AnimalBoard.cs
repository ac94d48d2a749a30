using WelbeTec.DesignPattern;

/// <summary>
/// 關卡盤面：目前的關卡編號、是否為 Boss 關、關卡操作是否開啟
/// </summary>
public class AnimalBoard : Singleton<AnimalBoard>
{
    private ushort mNowStageNo = 0;
    private bool mIsBossStage = false;
    private bool mIsStageControlEnable = true;

    /// <summary>
    /// 目前的關卡編號
    /// </summary>
    public ushort NowStageNo
    {
        get { return mNowStageNo; }
        set { mNowStageNo = value; }
    }

    /// <summary>
    /// 是否為 Boss 關
    /// </summary>
    public bool IsBossStage
    {
        get { return mIsBossStage; }
        set { mIsBossStage = value; }
    }

    /// <summary>
    /// 設定目前關卡的資訊
    /// </summary>
    public void SetStageInfo()
    {
    }

    /// <summary>
    /// 開啟或關閉關卡操作
    /// </summary>
    public void StageControlEnable(bool enable)
    {
        mIsStageControlEnable = enable;
    }
}
