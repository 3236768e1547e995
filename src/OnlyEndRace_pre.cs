/*
 * Shows the end-of-race dialog: Start plays SoundEff when effects are on and keeps its
 * AudioSource. Every exit goes through OnClickClose, which plays the close sound, stops that
 * effect, drops the event registration and reports forgo. The share button also changes scene to
 * "Scence" after closing.
 */
using UnityEngine;

public class OnlyEndRace_pre : ViewBase, AlertHandler, EventHandler
{
    public AudioClip SoundEff;
    /// <summary>
    /// Null when effects were off at Start, hence the null check before Stop.
    /// </summary>
    private AudioSource m_EffSource;
    public AudioClip CloseSound;

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
        }
        setInfo();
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
/// <summary>
/// 设置文字信息
/// </summary>
    private void setInfo()
    {

    }
    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    //-----------------------------------------按钮响应-----------------------------------------
    /// <summary>
    /// 回比赛按钮
    /// </summary>
    private void OnClickBackGame()
    {
        OnClickClose();
    }

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
    /// <summary>
    /// 分享
    /// </summary>
    private void OnClickOther()
    {
        // Closing comes first, so the result is reported and the effect stopped before
        // F_ChangeScence runs.
        OnClickClose();
        m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
    }
}
