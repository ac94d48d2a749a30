/*
 * Keeps numbered display strings and a list of banned words in one shared instance. Strings come
 * from the EasyStringList JSON resource or from an array passed in; each loader keeps the first
 * text per number, and every kept string or banned word is also handed to TextPreSys. The indexers
 * look strings up by number and turn literal \n sequences into line breaks, and the LabelText
 * helpers write text into UI labels found by path.
 */
using System.Collections.Generic;
using WelbeTec.DesignPattern;
using Newtonsoft.Json;

public class GTextConst : Singleton<GTextConst>
{
    private Dictionary<uint, string> StringDic = new Dictionary<uint, string>();
    private List<string> IllegalList = new List<string>();
    public GTextConst()
    {

    }

    public void LoadStringList(string datapath)
    {
        // datapath is a plain prefix, so it must end with its own separator; Resources.Load takes
        // the path without a file extension.
        string path = string.Format("{0}{1}", datapath, "EasyStringList");

        UnityEngine.TextAsset EasyStringListText = UnityEngine.Resources.Load<UnityEngine.TextAsset>(path);

        sStringListType[] TStringAy = JsonConvert.DeserializeObject<sStringListType[]>(EasyStringListText.text);

        for (int i = 0; i < TStringAy.Length; i++)
        {
            // A number already loaded keeps its first text, and later duplicates are skipped.
            if (StringDic.ContainsKey(TStringAy[i].NO)) continue;
            StringDic.Add(TStringAy[i].NO, TStringAy[i].Text);
            TextPreSys.Inst.AddWord(TStringAy[i].Text);


        }
    }
    public void LoadIllegalList(sStringListType[] dataList)
    {
        for (int i = 0; i < dataList.Length; i++)
        {
            // Banned words are deduplicated by text, not by number.
            if (IllegalList.IndexOf(dataList[i].Text) > -1) continue;
            IllegalList.Add(dataList[i].Text);
            TextPreSys.Inst.AddWord(dataList[i].Text);
        }
    }
    public void LoadStringList(sStringListType[] dataList)
    {
        for (int i = 0; i < dataList.Length; i++)
        {
            if (StringDic.ContainsKey(dataList[i].NO)) continue;
            StringDic.Add(dataList[i].NO, dataList[i].Text);
            TextPreSys.Inst.AddWord(dataList[i].Text);
        }
    }

    /// <summary>
    /// 無參數文字
    /// </summary>
    /// <param name="No"></param>
    /// <returns></returns>
    public string this[uint No]
    {
        get
        {
            // A missing number yields "." here but an empty string from the indexer that takes
            // arguments.
            string templstr = ".";
            if (StringDic == null)
            {
                return templstr;
            }
            if (StringDic.ContainsKey(No))
            {
                return StringDic[No].Replace("\\n", "\n");
            }
            return templstr;
        }
    }
    /// <summary>
    /// 有參數文字
    /// </summary>
    /// <param name="No"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public string this[uint No, params object[] args]
    {
        get
        {
            string templstr = string.Empty;
            if (StringDic == null)
            {
                return templstr;
            }
            if (StringDic.ContainsKey(No))
            {
                // string.Format throws FormatException when the text names more placeholders than
                // args holds.
                return string.Format(StringDic[No].Replace("\\n", "\n"), args);
            }
            return templstr;
        }
    }

    /// <summary>
    /// 是否擁有非法字串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool IsIllegalText(string str)
    {
        for (int i = 0; i < IllegalList.Count; i++)
        {
            // Any banned word found as a substring counts, compared ordinally and
            // case-sensitively.
            if (str.Contains(IllegalList[i])) return true;
        }
        return false;
    }

    /// <summary>
    /// 根據編號設定多語言文字
    /// </summary>
    /// <param name="namePath"></param>
    /// <param name="No"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public UILabel LabelText(string namePath, uint No, params object[] args)
    {
        UILabel tlabel = ComponentUtil.GetComponent<UILabel>(namePath);
        // Text is set only when the lookup yields a label, and the lookup result is returned
        // either way.
        if (tlabel)
        {
            tlabel.text = GTextConst.Inst[No, args];
        }
        return tlabel;
    }
    /// <summary>
    /// 設定單一文字Label
    /// </summary>
    /// <param name="namePath"></param>
    /// <param name="Content"></param>
    /// <returns></returns>
    public UILabel LabelText(string namePath, string Content)
    {
        UILabel tlabel = ComponentUtil.GetComponent<UILabel>(namePath);
        if (tlabel)
        {
            tlabel.text = Content;
        }
        return tlabel;
    }

}
