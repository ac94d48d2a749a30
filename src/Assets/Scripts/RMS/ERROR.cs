/// <summary>
/// RMS 讀取錯誤
/// </summary>
public enum ERROR
{
    RES_PATH,   // 資料表中沒有這個名稱
}
