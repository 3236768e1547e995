/*
 * Shows the daily bonus pop-up: the consecutive-day count, hidden when it is zero or less, and the
 * coins that can be collected. Collect asks the level data to grant the bonus and then closes.
 * Every close plays the close sound when effects are on, sets the bonus's sign flag, unregisters
 * Esc and reports Cancel.
 */
using UnityEngine;

public class DayBonus_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel ContineDayNum;
    public UILabel CollectNumLab;

    public AudioClip CloseSound;

	// Use this for initialization
	void Start () {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // UI
        int dayBonusCount = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.day;
        if (dayBonusCount > 0)
        {
            ContineDayNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10042), dayBonusCount);        
        }
        else 
        { 
            ContineDayNum.enabled = false; 
        }  

        GetCanCollectNum(); 

	}

	// Update is called once per frame
	void Update () {
	
	}

    public void F_ShowAlert(string Parameter)
    {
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
            OnClickClose();
        }
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        // This flag is set on every close, whether or not the bonus was collected.
        m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.sign = true;

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void OnClickCollect()
    {
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonus(true);
        OnClickClose();
    }

    // calc CanCollect's Number
    void GetCanCollectNum()
    {
        // The bonus table key is the next day, capped at 5. Day 0 reads key "1", day 3 reads key
        // "4", and day 4 or day 9 reads key "5".
        int collectBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.day + 1 ;
        if (collectBonus > 4)
        {
            collectBonus = 5;
        }

        collectBonus = int.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.dayBonus[collectBonus.ToString()]);
        CollectNumLab.text = collectBonus.ToString("n0");       
    }
}
