/*
 * Shows a one-button download notice. F_ShowAlert parses the style number, and Start fills the
 * title, message and button from the string table for that style. The button, Esc and
 * F_ClosedAlert all unregister Esc and report forgo.
 */
using UnityEngine;

public class DownLoadInfo_pre : ViewBase, AlertHandler,EventHandler
{
    public UILabel TitleLab;
    public UILabel InfoLab;
    public UILabel YesBtnLab;

    private enum DownLoadInfo
    {
        DownLoadResOnlyOneByOne = 0,
        DownLoadHowMuch,//下载进度
    }

    /// <summary>
    /// The style defaults to progress when F_ShowAlert is not called. "0" selects
    /// DownLoadResOnlyOneByOne and "1" selects DownLoadHowMuch.
    /// </summary>
    private DownLoadInfo m_style = DownLoadInfo.DownLoadHowMuch;

	// Use this for initialization
	void Start ()
    {
        safeUseDB();
        ShowInfo();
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
        m_style =(DownLoadInfo)(int.Parse(Parameter));
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickYes()
    {
        OnClickClose();
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    //显示对话框
    void ShowInfo()
    {
        int titlestr =0;
        int infostr = 0;
        int yestr = 0;
        string percent = string.Empty;
        // A style other than 0 or 1 matches no case. The ids then stay 0 and the message is empty.
        switch (m_style)
        {
            case DownLoadInfo.DownLoadHowMuch://下载进度
                // Progress is finished bytes over total bytes, as a percent: 512 of 2048 gives 25
                // and shows "25". A total of zero does not throw but yields Infinity or NaN.
                float per = (float)m_ControlMgr.m_ResHelper.V_FinshFileSize / (float)m_ControlMgr.m_ResHelper.V_DownFileSize;
                per = per * 100.0f;
                titlestr = 60027;
                infostr = 10061;
                percent = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(infostr), per.ToString("n0"));
                yestr = 30013;
                break;
            case DownLoadInfo.DownLoadResOnlyOneByOne:
                titlestr = 60027;
                infostr = 10060;
                percent = m_ControlMgr.m_DBMgr.F_GetStrById(infostr);
                yestr = 30013;
                break;
        }

        TitleLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(titlestr);
        InfoLab.text = percent;
        YesBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(yestr);
    }
}
