/// <summary>
/// 連線逾時狀態
/// </summary>
public enum eHttpTimeout
{
    /// <summary>
    /// The default value, and the one SaveProtocol sets for every newly saved request.
    /// </summary>
    None = 0,
    NotConnect,
    NotTimeout,
    Timeout,
}
