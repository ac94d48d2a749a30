/*
 * Static helpers shared by the game: weighted random picks over int or byte weight tables, zlib
 * compression and decompression of whole files, UTF-8 string and byte conversion, an MD5 hex
 * digest and UTC-to-local time conversion. The byte overloads of GetRandomIndex widen their input
 * into an int array and hand it to the int version, and both file methods push their data through
 * CopyStream.
 */
using UnityEngine;
using System.Text;
using System;
using System.IO;
using System.Security.Cryptography;
using zlib;

public class GFunction
{
    public GFunction()
    {

    }


    /// <summary>
    /// 獲取隨機一個號碼
    /// </summary>
    /// <param name="randomAy"></param>
    /// <returns></returns>
    public static int GetRandomIndex(byte[] randomAy, byte except)
    {
        // The weights are copied into a new int array so the except slot can be set to zero
        // without touching the caller's table; except must be a valid index. With that slot at
        // zero it is never picked unless every weight is zero, when the fallback last index comes
        // back.
        int[] randomAyint = new int[randomAy.Length];
        randomAy.CopyTo(randomAyint, 0);
        randomAyint[except] = 0;
        return GetRandomIndex(randomAyint);
    }
    /// <summary>
    ///  獲取隨機一個號碼
    /// </summary>
    /// <param name="randomAy"></param>
    /// <returns></returns>
    public static int GetRandomIndex(byte[] randomAy)
    {
        int[] randomAyint = new int[randomAy.Length];
        randomAy.CopyTo(randomAyint, 0);
        return GetRandomIndex(randomAyint);
    }
    /// <summary>
    /// 獲取隨機一個號碼
    /// </summary>
    /// <param name="randomAy"></param>
    /// <returns></returns>
    public static int GetRandomIndex(int[] randomAy)
    {
        int randomSum = 0;
        for (int i = 0; i < randomAy.Length; i++)
        {
            randomSum += randomAy[i];
        }
        // The int form of Range excludes its upper bound, so rand falls in 1..randomSum. Example:
        // weights {2,0,3} sum to 5; rand 1–2 returns 0, rand 3–5 returns 2, and index 1 is passed
        // over because zero weights never match.
        int rand = UnityEngine.Random.Range(1, randomSum + 1);
        int weightSum = 0;
        for (int i = 0; i < randomAy.Length; i++)
        {
            weightSum += randomAy[i];
            if (randomAy[i] > 0 && weightSum >= rand)
            {
                return i;
            }
        }
        // Reached only when no positive weight covers rand; for an all-zero table Range(1, 1)
        // gives 1, no running sum reaches it and the last index is returned.
        return randomAy.Length - 1;
    }
    #region 壓縮與解壓縮

    private static void CopyStream(System.IO.Stream input, System.IO.Stream output)
    {
        // Copies in 2048-byte chunks until Read returns 0, then flushes the output.
        byte[] buffer = new byte[2048];
        int len;
        while ((len = input.Read(buffer, 0, 2048)) > 0)
        {
            output.Write(buffer, 0, len);
        }
        output.Flush();
    }
    /// <summary>
    /// 壓縮檔案
    /// </summary>
    /// <param name="inFile"></param>
    /// <param name="outFile"></param>
    /// <param name="size"></param>
    public static void CompressFile(string inFile, string outFile, ref long size)
    {
        Stream inFileStream = new FileStream(inFile, FileMode.Open);
        System.IO.FileStream outFileStream = new FileStream(outFile, FileMode.Create);
        // Data written through this stream is deflated at the highest level into outFile; size
        // receives the uncompressed input length, set only after the copy completes.
        ZOutputStream outZStream = new ZOutputStream(outFileStream, zlibConst.Z_BEST_COMPRESSION);
        try
        {
            CopyStream(inFileStream, outZStream);
            size = inFileStream.Length;
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            throw;
        }
        finally
        {
            // The zlib stream is closed first so its remaining compressed bytes reach the file
            // stream before that is closed.
            outZStream.Close();
            outFileStream.Close();
            inFileStream.Close();
        }
    }

    /// <summary>
    /// 解壓縮檔案
    /// </summary>
    /// <param name="inFile"></param>
    /// <param name="outFile"></param>
    public static void DecompressFile(string inFile, string outFile)
    {
        Stream inFileStream = new FileStream(inFile, FileMode.Open);
        System.IO.FileStream outFileStream = new FileStream(outFile, FileMode.Create);
        // Built without a level, the zlib stream inflates what is written to it, so the compressed
        // file is copied through it and plain data lands in outFile.
        ZOutputStream outZStream = new ZOutputStream(outFileStream);
        try
        {
            CopyStream(inFileStream, outZStream);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            throw;
        }
        finally
        {
            outZStream.Close();
            outFileStream.Close();
            inFileStream.Close();
        }
    }
    #endregion

    /// <summary>
    /// 字串轉換位元陣列
    /// </summary>
    /// <param name="bitString"></param>
    /// <returns></returns>
    public static byte[] GetStringToBytes(string bitString)
    {
        return Encoding.UTF8.GetBytes(bitString);
    }
    /// <summary>
    /// 位元陣列字串轉換
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static string GetBytesToString(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// 哈希密碼編碼
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string SetHash(string input)
    {
        MD5 md5 = MD5.Create();
        // Characters outside ASCII become '?' before hashing; the 16-byte digest turns into 32
        // uppercase hex characters through the "X2" format.
        byte[] inputBytes = Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);
        StringBuilder strblder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            strblder.Append(hash[i].ToString("X2"));
        }
        return strblder.ToString();
    }
    /// <summary>
    /// UTC時間轉換為當地時間
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static DateTime UTCTransformLocal(DateTime date)
    {
        // SpecifyKind relabels the value as UTC whatever Kind it carried, without shifting it, and
        // ToLocalTime then applies the local offset.
        return DateTime.SpecifyKind(date, DateTimeKind.Utc).ToLocalTime();
    }


	public static bool CheckEditor ()
	{
        return false;
    }
}
