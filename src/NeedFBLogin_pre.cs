/*
 * Alert that asks the player to log in to FB. Start registers for the Esc event, and the login
 * button starts the FB login. The close button, the alert's close and Esc all end in OnClickClose,
 * which plays the close sound if effects are on, unregisters the view and reports Cancel.
 */
using UnityEngine;

public class NeedFBLogin_pre : ViewBase, AlertHandler, EventHandler
{
    public AudioClip CloseSound;    //关闭音效
    //页面加载
    private void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    // 网络收发:
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    //  向下兼容:
    public void F_ShowAlert(string Parameter)
    {
    }
    //
    //alert窗口关闭: 该窗口是从alert窗口过来的
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickLogin()
    {
       
        CallFBLogin();
    }

    void OnClickClose()
    {
        // The close sound plays only when the V_Effect setting is nonzero.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    //---------------------------------------------------------------------------------------
    // FB登陆调用相关:
    //---------------------------------------------------------------------------------------
    void CallFBLogin()
    {
        m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
    }


}
