/*
 * Queues central messages first-in first-out, each holding a text number, an optional callback and
 * a happy flag, and opens the central message UI when one is added. A consumer takes entries with
 * PopCurrentMsg and can call ShowNext to open the UI again while entries remain.
 */
using WelbeTec.DesignPattern;
using WelbeTec.PeldaTro.Message;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CentralMsgSys : Singleton<CentralMsgSys>
{
    private List<sCentralMsgContent> mCentralMsgContentList = new List<sCentralMsgContent>();

    protected override void Init()
    {
        mCentralMsgContentList.Clear();
    }

    public void ShowCentralMsg(uint textNo, bool isHappy = true)
    {
        ShowCentralMsg(textNo, null, isHappy);
    }

    public void ShowCentralMsg(uint textNo, Action act, bool isHappy = true)
    {
        var data = new sCentralMsgContent(true);
        data.TextNo = textNo;
        data.Act = act;
        data.IsHappy = isHappy;

        mCentralMsgContentList.Add(data);

        // The UI opens only if it is not already visible, so a message added while another is
        // shown waits in the queue.
        if (!UIManager.Inst.IsUIVisible((int)UI_INDEX.CENTRAL_MSG))
        {
            UIManager.Inst.OpenUI((int)UI_INDEX.CENTRAL_MSG);
        }
    }

    public bool PopCurrentMsg(out sCentralMsgContent data)
    {
        if (mCentralMsgContentList.Count == 0)
        {
            data = default(sCentralMsgContent);
            return false;
        }

        // Takes the oldest entry, so messages come out in the order they were added.
        data = mCentralMsgContentList[0];
        mCentralMsgContentList.RemoveAt(0);

        return true;
    }

    public void ShowNext()
    {
        if (mCentralMsgContentList.Count == 0)
        {
            return;
        }

        UIManager.Inst.OpenUI((int)UI_INDEX.CENTRAL_MSG);
    }
}
