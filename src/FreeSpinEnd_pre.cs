/*
 * Ends a free-spin round. Start registers for Escape, plays the win sound when effects are on,
 * shows the total free spins and their winnings, and zeroes the running free-spin totals. Every
 * close path (button, back, Escape or F_ClosedAlert) goes through OnClickClose, which sends
 * EndFreeSpin and then returns forgo to the alert manager.
 */
using UnityEngine;

public class FreeSpinEnd_pre : ViewBase, AlertHandler, EventHandler
{
    #region Fields
    public UILabel FreeTime;
    public UILabel WinGold;
    public AudioClip SoundEff;
    public AudioClip CloseSound;
    private AudioSource m_EffSource;
    #endregion
    #region Game Callback
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            //播放赢钱音效
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
        }
        ShowInfo();
    }
    #endregion
    #region Public Methods
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    void OnClickBack()
    {
        OnClickClose();
    }
    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null) { m_EffSource.Stop(); }
        UnregisterObjEvent(this);
        // Listeners get EndFreeSpin before the alert result is set. Unregistering first keeps this
        // pop-up from acting on any later Escape.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, null, null);

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);

    }
    #endregion
    #region Private Methods
    void ShowInfo()
    {
        // The "n0" format adds group separators and drops decimals, so 12345 shows as 12,345 in an
        // English culture.
        FreeTime.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_EndFreeAllNum.ToString("n0");
        WinGold.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_EndFreeWin.ToString("n0");

        // 数据归零
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll = 0;
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll = 0f;
    }

    #endregion
}
