/*
 * Shows the update prompt in one of two texts. F_ShowAlert sets the mode from its parameter, and
 * Start, which must run after it, fills the labels for either the new-mission case or a version
 * change. Yes opens the update page when the phone helper has an update URL, otherwise it calls
 * F_GooglePlayPay; either way the dialog stays open. No, Esc and the alert manager's close all go
 * through OnClickClose, which sends CheckVerOk before reporting forgo.
 */
using UnityEngine;

public class NeedUpdateVer_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel TitleLab;
    public UILabel InfoLab;
    public UILabel YesBtnLab;
    public UILabel NoBtnLab;
    public UnityEngine.AudioClip CloseSound;

    /// <summary>
    /// True only when the alert parameter parses to 1; it chooses the label set in Start.
    /// </summary>
    private bool m_IsPlayNewMission;

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_IsPlayNewMission)
        {
            ShowWantPlayNeedUpdate();
        }
        else
        {
            ShowVerChange();
        }
	}

    //-----------------------------------------Button Click-----------------------------------------

    private void OnClickYes()
    {
        if (m_ControlMgr.m_PhoneHelper.m_UpdateUrl != string.Empty)
        {
            m_ControlMgr.m_PhoneHelper.F_GotoNewPlayLike();
        }
        else
        {
            m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
        }
    }

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        // Sent on every close path, whichever button or event dismissed the prompt.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    private void OnClickNo()
    {
        OnClickClose();
    }

    public void F_ShowAlert(string Parameter)
    {
        // "1" selects the new-mission text and any other integer the version-change text; a
        // non-integer makes int.Parse throw.
        m_IsPlayNewMission = int.Parse(Parameter) == 1;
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
    private void ShowVerChange()
    {
        //设置弹出的语言信息
        if (m_ControlMgr.m_PhoneHelper.m_UpdateMsg != string.Empty)
        {
            // A non-empty message from the phone helper takes priority over the local string
            // 10011.
            InfoLab.text = m_ControlMgr.m_PhoneHelper.m_UpdateMsg;
        }
        else
        {
            InfoLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(10011);
        }
        
        // Both modes share Yes label 30013; only the info text and the No label differ.
        YesBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
        NoBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30018);
    }

    private void ShowWantPlayNeedUpdate()
    {
        //设置弹出的语言信息
        InfoLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(10058);
        YesBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
        NoBtnLab.text = m_ControlMgr.m_DBMgr.F_GetStrById(10059);
    }


}
