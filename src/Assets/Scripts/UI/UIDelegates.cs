/// <summary>
/// 介面關閉時的回呼 (BaseUI.CloseEvt / UIManager.SetUICloseEvt)
/// </summary>
public delegate void UIFunction();

/// <summary>
/// 購買成功的回呼 (UIManager.OpenUI021 / Protocol.BuySuccessEvent)
/// </summary>
public delegate void OnBuySuccessEvent();

/// <summary>
/// 頭像變更的回呼 (UI054.HeadPicChangeEvt)
/// </summary>
public delegate void OnHeadPicChangeEvt();
