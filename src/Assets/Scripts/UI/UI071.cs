/*
 * Account menu with four labelled buttons: close, open GConst.GAME_LOADPATH, write a support mail,
 * or switch to UI070. The mail address, subject and body are chosen once on load from
 * GConst.GAME_FIRM, so DoWrite relies on OnLoadComplete having run.
 */
using UnityEngine;
using WelbeTec.DesignPattern;
/// <summary>
/// 계정관리
/// </summary>
public class UI071 : BaseUI
{
    private string mAddress;
    private string mSubject;
    private string mContent;
    protected override void OnLoadComplete()
    {
        Singleton<GTextConst>.Inst.LabelText(ResName + "/S02/L01", 271);
        Singleton<GTextConst>.Inst.LabelText(ResName + "/B03/L01", 272);
        Singleton<GTextConst>.Inst.LabelText(ResName + "/B04/L01", 273);
        Singleton<GTextConst>.Inst.LabelText(ResName + "/B05/L01", 274);

        ComponentUtil.SetButtonClickEvt(this, "B01", "DoColse");
        ComponentUtil.SetButtonClickEvt(this, "B03", "DoComment");
        ComponentUtil.SetButtonClickEvt(this, "B04", "DoWrite");
        ComponentUtil.SetButtonClickEvt(this, "B05", "DoApprecation");

        // Each firm case gives its own address, and one of them also gives a prefilled body text.
        switch (GConst.GAME_FIRM)
        {
            case eFirm.DorveLia:
                mAddress = "support@publisher.example";
                mSubject = "JunglePetsSaga " + GConst.GAME_VERSION_STRING;
                mContent = string.Empty;
                break;
            case eFirm.Tw:
                mAddress = "service@support-tw.example";
                mSubject = string.Empty;
                mContent = "為了可以更快速確認您的問題，請詳細填寫以下項目的相關資訊：\r\n【姓名】\r\n【方便聯繫電話/時間】\r\n【電子郵件】\r\n【英雄碼】\r\n【手機型號】\r\n【手機作業系統】\r\n【發生問題狀況/時間描述】\r\n\r\n\r\n\r\n謝謝您的合作，敬祝遊戲愉快~";
                break;
            // Any other firm value leaves all three fields empty, giving the link
            // "mailto:?subject=&body=".
            default:
                mAddress = string.Empty;
                mSubject = string.Empty;
                mContent = string.Empty;
                break;
        }
    }

    public override string ResName
    {
        get { return "UI071"; }
    }

    private void DoColse()
    {
        MonoSingleton<UIManager>.Inst.CloseUI(71);
    }

    /// <summary>
    /// 평가하기
    /// </summary>
    private void DoComment()
    {
        string loadPath = GConst.GAME_LOADPATH;
        // An empty path skips opening, but the panel closes either way.
        if (loadPath != string.Empty)
        {
            Application.OpenURL(loadPath);
        }

        DoColse();
    }

    /// <summary>
    /// 문의하기
    /// </summary>
    private void DoWrite()
    {
        // Subject and body are percent-encoded so spaces and line breaks survive: a space becomes
        // %20 and "\r\n" becomes %0D%0A. The address is inserted as it is.
        string mailTo = "mailto:" + mAddress + "?subject=" + System.Uri.EscapeDataString(mSubject) + "&body=" + System.Uri.EscapeDataString(mContent);
        Application.OpenURL(mailTo);
    }

    private void DoApprecation()
    {
        // The panel closes first, and then UI070 opens in its place.
        DoColse();
        MonoSingleton<UIManager>.Inst.OpenUI(70);
    }
}
