/*
 * Asks to confirm quitting: Yes hands "Quit" to F_ChangeScence without closing the dialog. The
 * close button, Esc and the alert manager's close play the close sound when effects are on, drop
 * the event registration and report forgo.
 */
using UnityEngine;

public class QuitConfirm_pre : ViewBase, AlertHandler, EventHandler
{
    public AudioClip CloseSound;

    public void F_ShowAlert(string Parameter)
    {
    }

	// Use this for initialization
	void Start () 
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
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
	#region Button相应
    //yes
    private void OnClickYes()
    {
        //退出游戏
        m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
    }
    //X
    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        // Reported on every path except Yes, which sets no result.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
	#endregion
}
