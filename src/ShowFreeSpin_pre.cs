/*
 * Shows a sliding free-spin counter panel while the novice tips setting equals 1. It listens for
 * CanSpin, SpinEnd and FreeSpin events, opens the panel through the tween when free spins remain,
 * and closes it after a spin ends with none left. The cached m_CanFreeNum, m_FreeNumAll and
 * m_FreeBonusAll values let each Show method rewrite a label only when the slots database value
 * has changed. Resetting a cache to -1 forces that rewrite on the next call.
 */
using UnityEngine;

public class ShowFreeSpin_pre : ViewBase, EventHandler
{
    public TweenPosition MoveTOShowAnim;     //动画控制
    public UILabel FreeNumLab;           //玩家剩余可免spin次数
    public UILabel FreeNumAllLab;         //玩家免费总次数
    public UILabel FreeBonusAllLab;       //玩家free总收入

    /// <summary>
    /// Guards the tween so that opening and closing each play once per run of free spins.
    /// </summary>
    private bool m_isPanelShow = false;     //面板是否显示
    private int m_CanFreeNum = -1;          //记录玩家剩余可免spin次数
    private int m_FreeNumAll = -1;          //记录玩家免费总次数
    private float m_FreeBonusAll = -1;      //记录玩家free总收入

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.CanSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpin, this);

        // Also checked on Start, so the panel opens if free spins already remain before any event
        // arrives.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
        {
            CheckNeedShow();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if(EventId == EM_GAMEEVENT.CanSpin)  //用于第一次spin
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                CheckNeedShow();
                ShowFreeNumRestart();
            }
        }
        else if (EventId == EM_GAMEEVENT.SpinEnd) //用于免费结束后spin
        {
            // The used count is written before CheckNeedClose, so the last value is on the label
            // when the panel slides away.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                ShowFreeNum();
                CheckNeedClose();
            }
        }
        else if (EventId == EM_GAMEEVENT.FreeSpin) //免费spin
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                //实时显示
                ShowFreeNumRestart();
            }
        }
    }

    void Update()
    {
        
    }

    //检查是否需要显示
    private void CheckNeedShow()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && !m_isPanelShow)  
        {
            m_isPanelShow = true;
            MoveTOShowAnim.Play(m_isPanelShow);

            ShowFreeNum();
            ShowFreeNumRestart();
            ShowFreeNumStart();
        }
    }

    //显示剩余可免spin次数
    private void ShowFreeNum()
    {
        if(m_CanFreeNum != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum)
        {
            m_CanFreeNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
            // A remaining count of 0 is treated as 1, so with 10 free spins in total the label
            // reads 10 - 1 = 9 rather than 10.
            if (m_CanFreeNum == 0)    //当剩余可免费为0时，显示为1，延迟关闭图标
            {
                m_CanFreeNum = 1;
            }
            // The label shows spins used so far; for example, 10 in total with 4 left gives 6.
            FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_CanFreeNum).ToString();
        }
    }

    //显示玩家免费总次数和玩家free总收入 注：用于免费spin过程渐进的情况
    private void ShowFreeNumRestart()
    {
        if (m_FreeNumAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll)
        {
            m_FreeNumAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll;
            FreeNumAllLab.text = m_FreeNumAll.ToString();
        }
        if (m_FreeBonusAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll)
        {
            m_FreeBonusAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll;
            FreeBonusAllLab.text = ((int)m_FreeBonusAll).ToString();
        }  
    }

    //显示玩家免费总次数 注：用于第一次免费spin出现
    private void ShowFreeNumStart()
    {
        // If no total has been recorded yet, the total is set from the remaining count, so the
        // first label reads 0 used.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll == 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
        }
        FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum).ToString();
        FreeNumAllLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll.ToString();
    }

    //检查是否需要关闭 
    private void CheckNeedClose()
    {
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0 && m_isPanelShow)
        {
            // Setting the caches to -1 makes ShowFreeNumRestart rewrite the total labels in the
            // next run, even if the values repeat; m_CanFreeNum is not reset.
            m_FreeNumAll = -1;
            m_FreeBonusAll = -1;
            m_FreeBonusAll = -1;
            m_isPanelShow = false;
            MoveTOShowAnim.Play(m_isPanelShow);
        }
    }

   
}
