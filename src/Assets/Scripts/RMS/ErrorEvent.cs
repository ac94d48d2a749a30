/// <summary>
/// RMS 讀取失敗的回呼
/// </summary>
public delegate void ErrorEvent(ERROR err);
