/// <summary>
/// RMS 讀取完成的回呼
/// </summary>
public delegate void EndEvent(UnityEngine.Object obj);
