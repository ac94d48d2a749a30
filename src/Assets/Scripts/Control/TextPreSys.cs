/*
 * Collects every distinct character passed to AddWord, using one-character strings as dictionary
 * keys. CreateTexture joins them and asks the dynamic font of the NGUI font prefab to render them
 * into its texture. Only the keys matter, since every value is 0.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
using System.Collections.Generic;
	
public class TextPreSys : Singleton<TextPreSys>
{
	//儲存 使用過的全部字元
    private Dictionary<string, int> mWordDic = new Dictionary<string, int>();
	
	public TextPreSys()
	{ }

	/// <summary>
	/// 建立字型貼圖
	/// </summary>
	public void CreateTexture() 
	{
        //取出存入字元到String
        string allWord = string.Empty;
        foreach (KeyValuePair<string, int> kvp in mWordDic)
        {
            allWord += kvp.Key;
        }
		GameObject go = Resources.Load("Font/NotoSansHans-Bold") as GameObject;
        UIFont font = go.GetComponent<UIFont>();    
        font.dynamicFont.RequestCharactersInTexture(allWord);    
        D.Log ("Total Use Word : {0}",allWord.Length);		
	}
	
	/// <summary>
	/// 新增字元
	/// </summary>
	/// <param name="str">字串</param>
    public void AddWord(string str)
    {
        int length = str.Length;
        for (int i = 0; i < length; i++)
        {
            // Substring splits by UTF-16 unit, so a character outside the basic plane is stored as
            // two separate halves.
            string word = str.Substring(i, 1);
            if (!mWordDic.ContainsKey(word))
            {
                mWordDic.Add(word, 0);
            }
        }
    }
	
    public Dictionary<string, int> WordDic
    {
        get { return this.mWordDic; }
    }
	
}
