/// <summary>
/// 新手教學進入下一步的回呼 (NewHandManager.NextStep)
/// </summary>
public delegate void OnNewHandEvent();
