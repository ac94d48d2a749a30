using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// XML 存檔：物件與 XML 字串互轉，XML 檔 (UTF-8) 的讀寫；fileName 是完整路徑
/// </summary>
public class XmlSaver
{
    /// <summary>
    /// 物件轉成 XML 字串
    /// </summary>
    public string SerializeObject(object pObject, Type ty)
    {
        XmlSerializer xs = new XmlSerializer(ty);
        MemoryStream ms = new MemoryStream();
        // No BOM is written; the writer must be disposed, which flushes it, before ms is read, and
        // ToArray still works after close.
        using (StreamWriter sw = new StreamWriter(ms, new UTF8Encoding(false)))
        {
            xs.Serialize(sw, pObject);
        }
        return Encoding.UTF8.GetString(ms.ToArray());
    }

    /// <summary>
    /// XML 字串轉回物件
    /// </summary>
    public object DeserializeObject(string pXmlizedString, Type ty)
    {
        XmlSerializer xs = new XmlSerializer(ty);
        using (StringReader sr = new StringReader(pXmlizedString))
        {
            return xs.Deserialize(sr);
        }
    }

    /// <summary>
    /// 寫入 XML 檔
    /// </summary>
    public void CreateXML(string fileName, string thisData)
    {
        // A bare file name gives an empty directory, so nothing is created then.
        string dir = Path.GetDirectoryName(fileName);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // Overwrites any existing file, as UTF-8 without a BOM.
        File.WriteAllText(fileName, thisData, new UTF8Encoding(false));
    }

    /// <summary>
    /// 讀取 XML 檔
    /// </summary>
    public string LoadXML(string fileName)
    {
        // A leading BOM, if present, is still detected and skipped.
        return File.ReadAllText(fileName, Encoding.UTF8);
    }

    /// <summary>
    /// 檔案是否存在
    /// </summary>
    public bool hasFile(string fileName)
    {
        return File.Exists(fileName);
    }
}
