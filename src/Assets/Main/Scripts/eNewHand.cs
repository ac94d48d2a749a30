/// <summary>
/// 新手教學的關卡號碼 (NewHandManager.InNewHand)
/// </summary>
public static class eNewHand
{
    public const ushort RecruitAnt = 1;
}
