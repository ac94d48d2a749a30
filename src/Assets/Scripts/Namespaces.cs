/// <summary>
/// 只被 using 引用的命名空間：程式中沒有型別需要放在裡面，宣告出來讓 using 能找到
/// (WelbeTec.DesignPattern 放 Singleton，另在其檔案宣告)
/// </summary>
namespace WelbeTec { }
namespace WelbeTec.Lib { }
namespace WelbeTec.PeldaTro { }
namespace WelbeTec.PeldaTro.Message { }
namespace Utility.Constant { }
