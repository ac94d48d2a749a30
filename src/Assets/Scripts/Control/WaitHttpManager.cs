/*
 * Keeps the details of one HTTP request in a shared singleton: its URL, post fields, callback, and
 * hash and connect flags. SaveProtocol overwrites them all and resets TimeOutStatus to None.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaitHttpManager : WelbeTec.DesignPattern.Singleton<WaitHttpManager>
{
	public WaitHttpManager()
	{ }

    public string URL
    {
        get;
        set;
    }

    public Dictionary<string, string> Post
    {
        get;
        set;
    }

    public Protocol.OnWaitHttp WaitHttp
    {
        get;
        set;
    }

    public bool IsHash
    {
        get;
        set;
    }

    public bool IsConnect
    {
        get;
        set;
    }

	
	
	public eHttpTimeout TimeOutStatus
	{
        get;
        set;
	}


    public void SaveProtocol(string url, Dictionary<string, string> post, Protocol.OnWaitHttp waitHttp, bool isHash, bool isConnect)
    { 
        this.URL = url;
        this.Post = post;
        this.WaitHttp = waitHttp;
        this.IsHash = isHash;
        this.IsConnect = isConnect;
		this.TimeOutStatus = eHttpTimeout.None;
    }
}
