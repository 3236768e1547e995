/*
 * Shows the diamond count and the collected bonus, then plays a collect sound 0.8 s later. All
 * setup, including safeUseDB, happens in F_ShowAlert rather than in Start, so Update's use of
 * m_ControlMgr relies on F_ShowAlert having run. No Esc handler is registered. OnClickClose plays
 * the close sound, stops the collect sound and reports Cancel.
 */
using UnityEngine;

public class DiamondBonus_Pre : ViewBase, AlertHandler
{
    public UILabel DiamondLab;
    public UILabel BonusLab;

    public AudioClip CollectBonus;
    private AudioClip m_CollectBonus;
    private AudioSource m_EffSource;

    public AudioClip CloseSound;

    private bool m_IfSound = false;
    private float m_SoundTime = 0.8f;

	public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        initSoundEff();
        DiamondLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld.ToString();
        string bonus = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl.ToString();
        BonusLab.text = bonus;    
    }

    void OnClickClose()
    {
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);        
    }

	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        // Counts m_SoundTime down once. On the first frame it drops below zero the clip plays, and
        // m_IfSound then stops further checks.
        if (!m_IfSound)
        {
            m_SoundTime -= Time.deltaTime;
            if (m_SoundTime < 0.0f)
            {
                m_IfSound = true;
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                {
                    m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_CollectBonus, false);
                }
            }
        }
	}

    void initSoundEff()
    {
        string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // Unity's bool test on objects picks the room's own "CollectBonus" clip when one is
        // present; otherwise the inspector clip is used.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, "CollectBonus"))
        {
            m_CollectBonus = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, "CollectBonus");
        }
        else
        {
            m_CollectBonus = CollectBonus;
        }       
    }
}
