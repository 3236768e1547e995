/*
 * Asks the player to confirm a download. F_ShowAlert stores a text that Start formats into message
 * string 10062, so F_ShowAlert must be called first. Yes reports OK, while No, Esc and
 * F_ClosedAlert unregister the Esc handler and report forgo.
 */
using UnityEngine;

public class ConfireDownLoad_pre : ViewBase , AlertHandler,EventHandler
{
    public UILabel TitleLab;
    public UILabel InfoLab;
    public UILabel YesBtnLab;
    public UILabel NoBtnLab;

    private enum DownLoadInfo
    {
        WantDownLoad = 1,  //您点击下载
        DownLoadResOnlyOneByOne,  //需要下载
        DownLoadResSpaceNotEnough, //下载资源空间不够
        DownLoadHowMuch,//下载进度
    }

    private string m_Info = string.Empty;

	// Use this for initialization
	void Start ()
    {
        safeUseDB();
        ShowDownLoadConfirm();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
	}
	
	// Update is called once per frame
	void Update () {
	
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
        m_Info = Parameter;
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    /// <summary>
    /// Unlike OnClickClose, this leaves the Esc handler registered. It is the only path in this
    /// dialog that reports OK.
    /// </summary>
    void OnClickYes()
    {
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
    }

    void OnClickNo()
    {
        OnClickClose();
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    //显示下载对话框
    void ShowDownLoadConfirm()
    {
        TitleLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(60026);
        // While F_ShowAlert has not run, m_Info is empty and the placeholder comes out blank.
        InfoLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10062), m_Info);
  
        YesBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
        NoBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30021);
    }
}
