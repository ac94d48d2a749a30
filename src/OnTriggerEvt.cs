/// <summary>
/// 玩家資料變更時的通知 (GPlayer.PowerChangeEvt / FBTextureUpdateEvt)
/// </summary>
public delegate void OnTriggerEvt();
