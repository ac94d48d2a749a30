using System.IO;
using System.IO.Compression;

/// <summary>
/// 封包工具：zlib 解壓縮
/// </summary>
public static class PacketUtil
{
    /// <summary>
    /// 解壓 data 中從 offset 起 length 個位元組的 zlib 資料
    /// </summary>
    public static byte[] DeCompress(byte[] data, int offset, int length)
    {
        // The window from offset for length bytes must hold a complete zlib stream, header
        // included; a new array is returned.
        using (MemoryStream input = new MemoryStream(data, offset, length))
        using (ZLibStream zs = new ZLibStream(input, CompressionMode.Decompress))
        using (MemoryStream output = new MemoryStream())
        {
            zs.CopyTo(output);
            return output.ToArray();
        }
    }
}
