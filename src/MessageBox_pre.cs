/*
 * Shows a titled message box: the alert manager passes "title^info" to F_ShowAlert, which stores
 * both parts. Start copies them into the labels, so F_ShowAlert has to run before Start. Esc, the
 * alert manager's close and the close button end in OnClickClose, which plays the close sound when
 * effects are on, drops the event registration and reports Cancel.
 */
using UnityEngine;

public class MessageBox_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel TitleLab;
    public UILabel InfoLab;
    public AudioClip CloseSound;
    
    private string m_titleStr = string.Empty;
    private string m_InfoStr = string.Empty;
    
	//-----------------------------------------MonoBehaviour-----------------------------------------

    // Use this for initialization
	void Start () 
    {
        safeUseDB();
        
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        TitleLab.text = m_titleStr;
        InfoLab.text = m_InfoStr;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
	//-----------------------------------------Button Click-----------------------------------------

    public void F_ShowAlert(string Parameter)
    {
        // Example: "Notice^Try again" gives title "Notice" and info "Try again". Parts after a
        // second '^' are ignored, and with no '^' reading index 1 throws.
        string[] strTemp = Parameter.Split('^');
        m_titleStr = strTemp[0];
        m_InfoStr = strTemp[1];
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            //手机退出键点击关闭功能
            OnClickClose();
        }
    }

    //----------------------自定义方法----------------
    private void SplitPar(string title, string info)
    {
 
    }
    //-----------------X---------------------

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }
}
