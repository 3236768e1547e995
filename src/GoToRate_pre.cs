/*
 * Runs the rate-us prompt: OK records V_IsVistPlay in the settings, opens the store page through
 * the phone helper and closes. Esc, the alert manager's close and the close button all close
 * directly: they play the close sound when effects are on, drop the event registration and report
 * forgo.
 */
using UnityEngine;

public class GoToRate_pre : ViewBase, AlertHandler, EventHandler
{
    public AudioClip CloseSound;

	// Use this for initialization
	void Start () 
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
	}
	
    #region Button相应
    /// <summary>
    /// 确定，去评价界面
    /// </summary>
    private void OnClickOk()
    {
        // Only the OK path sets this flag; closing without OK leaves it unchanged.
        m_ControlMgr.m_DBMgr.m_SettingDB.V_IsVistPlay = true;
        m_ControlMgr.m_PhoneHelper.F_GotoPlayLike();
        OnClickClose();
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

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    #endregion
}
