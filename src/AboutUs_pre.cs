/*
 * Runs the about dialog that the alert manager shows: Start fills CopyInfo from localized string
 * 10037 with the game version. The Esc event, the alert manager's close and the close button all
 * end in OnClickClose. That method plays the close sound when effects are on, drops the event
 * registration and hands Cancel back to the alert manager.
 */
using UnityEngine;

public class AboutUs_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel CopyInfo;

    public AudioClip CloseSound;

    #region AlertHandler 实现

    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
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

    #endregion

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // String 10037 is a format pattern; its {0} receives V_GameVer.
        CopyInfo.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10037), m_ControlMgr.m_PhoneHelper.V_GameVer);
    }

    #region Button相应

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        // Every way out of this dialog reports Cancel, with both extra arguments empty.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    /// <summary>
    /// 点赞
    /// </summary>
    private void OnClickFBLike()
    {
        m_ControlMgr.m_PhoneHelper.F_LikeUs();
    }
    /// <summary>
    /// 支持
    /// </summary>
    private void OnClickSupport()
    {

        m_ControlMgr.m_PhoneHelper.F_SupportUser();
    }

    /// <summary>
    /// 邮箱
    /// </summary>
    private void OnClickEmail()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
    }
    #endregion
}
