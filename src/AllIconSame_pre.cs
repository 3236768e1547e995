/*
 * Shows a pop-up for a five-of-a-kind win. Start picks the icon of the first win line holding five
 * icons, and shows either the share button or the Facebook button depending on login state. Share
 * posts a feed and closes when the player is logged in; otherwise it only starts a Facebook login
 * and the pop-up stays open. OnClickClose, which the Esc event and F_ClosedAlert also use,
 * unregisters the Esc handler and reports forgo to the alert manager.
 */
using UnityEngine;

public class AllIconSame_pre : ViewBase, AlertHandler, EventHandler
{
    public UISprite IconImg;
    public UISprite BtnBackImg;
    public GameObject FaceBookObj;
    public GameObject ShareObj;

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert,this);
        showIcon();
        ShowBtnBack();
	}

    void showIcon()
    {
        int rule = m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum;
        string spriteName = string.Empty;
        for (int i = 0; i < rule; i++)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetWinIconNumByLine(i) == 5)
            {
                spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetWinIconIdByLine(i).ToString();
                break;
            }
        }
        IconImg.spriteName = spriteName ;
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {
       
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickShare()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.Same5);
            OnClickClose();
        }
        else
        {
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }
       
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void ShowBtnBack()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            ShareObj.SetActive(true);
            FaceBookObj.SetActive(false);
        }
        else
        {
            ShareObj.SetActive(false);
            FaceBookObj.SetActive(true);
        }
    }
}
