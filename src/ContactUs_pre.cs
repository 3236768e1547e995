/*
 * Runs the contact dialog: Start only subscribes to the Esc event, and the buttons pass on to the
 * phone helper for email or the like page. Every exit goes through OnClickClose, which plays the
 * close sound when effects are on, drops the event registration and reports forgo to the alert
 * manager.
 */
using UnityEngine;

public class ContactUs_pre : ViewBase, AlertHandler, EventHandler
{
    public AudioClip CloseSound;
	// Use this for initialization
	void Start () 
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
	}
	
    #region Button相应

    public void F_ShowAlert(string Parameter)
    {
    }

    //处理接受的自定义消息
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            //手机退出键点击关闭功能
            OnClickClose();
        }
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    /// <summary>
    /// 邮箱
    /// </summary>
    private void OnClickEmail()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
    }

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
    /// <summary>
    /// fb点赞界面
    /// </summary>
    private void OnClickFB()
    {
        m_ControlMgr.m_PhoneHelper.F_LikeUs();
    }

    private void OnEnable()
    {
        // Runs each time the object is enabled and only writes a log line.
        Debug.Log("查询fb状态");
    }
    #endregion
}
