/*
 * Announces free spins. Start registers for Escape, chooses between the first-award panel and the
 * extra-spins panel, and plays the sound when effects are on. Closing by button, Escape or
 * F_ClosedAlert runs OnClickStart, which plays the close sound, stops the first sound, unregisters
 * and returns OK to the alert manager.
 */
using UnityEngine;

public class FreeSpinStart_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject StartFreeSpinObj;
    public GameObject MoreFreeSpinObj;
    public UILabel FreeSpinNum;
    public UILabel FreeMoreNum;
    public AudioClip SoundEff;
    private AudioSource m_EffSource;
    public AudioClip CloseSound;
    #region Game Callback
    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        int newFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin;
        int allFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;

        // Spins held beyond the new award mean a retrigger. With V_FreeSpinNum 15 and
        // V_NewFreeSpin 5, 10 > 0 selects the extra panel; with 5 and 5 the start panel is used.
        // Either panel shows only the new count.
        if (allFreeSpin - newFreeSpin > 0)
        {
            MoreFreeSpinObj.SetActive(true);
            FreeMoreNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
        }
        else
        {
            StartFreeSpinObj.SetActive(true);
            FreeSpinNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
        }

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
        }

    }

    void Update()
    {

    }
    #endregion

    #region Public Methods
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickStart();
        }
    }

    void OnClickStart()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null) { m_EffSource.Stop(); }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
    }
    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickStart();
    }
    #endregion
}
