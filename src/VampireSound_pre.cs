/*
 * Plays the room's entry sound for a notice and removes the parent object when the notice ends. It
 * listens for the same two events as DiamondNotice_pre. EndDiaMondNOtice with 0 plays the sound,
 * and any other value destroys the parent. StartSpin stops the sound this component started before
 * destroying the parent.
 */
using UnityEngine;

public class VampireSound_pre : ViewBase ,EventHandler{

    private AudioClip m_Audio;
    private AudioSource m_Source;

    private void Awake()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EndDiaMondNOtice, this);

        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);

        // With an empty sound name the clip is never loaded and m_Audio stays null.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound != string.Empty)
        {
            initSoundEff();
        }
    }
	// Use this for initialization
	void Start () {
	
	}

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EndDiaMondNOtice)
        {
            if ((int)Parameter1 == 0)
            { 
                PlayEff();
            }
            else
            {
                UnregisterObjEvent(this);
                Destroy(transform.parent.gameObject);
            }

        }
        else if (EventId == EM_GAMEEVENT.StartSpin)
        {
            if (m_Source)
            {
                m_Source.Stop();
            }
            UnregisterObjEvent(this);
            Destroy(transform.parent.gameObject);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void initSoundEff()
    {

        string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The clip is tested with Unity's object truth check, so the field is set only when the
        // lookup returns a live clip.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound))
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound);
        }

    }

    public void PlayEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            // If the clip is already playing, the source this component last started is stopped
            // and a new one begins, so repeated events restart the sound instead of layering it.
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_Audio))
            {

                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio);

            }
            else
            {
                if (m_Source)
                {
                    m_Source.Stop();
                }
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio);
            }
        }
    }

}
