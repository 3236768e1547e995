/*
 * Shows the logged-in or not-logged-in panel, chosen once in Start from the login flag, and asks
 * RaceDB every 15 s whether a race has opened.
 */
using UnityEngine;

public class RaceNoRacePanel_pre : ViewBase 
{
    /// <summary>
    /// 登陆的时候
    /// </summary>
    public GameObject IsLoginPanel;
    /// <summary>
    /// 没有登陆的时候
    /// </summary>
    public GameObject NotLoginPanel;

    /// <summary>
    /// 每秒计时
    /// </summary>
    private float m_Refresh = 0;
    private int m_RefreshRank = 0;
    private int m_IntervalRank = 15;

    void Start()
    {
        safeUseDB();
        CheckRaceShowInfo();
    }

    void Update()
    {
        m_Refresh += Time.deltaTime;
        if (m_Refresh >= 1)
        {
            // Subtracting 1 keeps the remainder, so the 15 ticks take about 15 s.
            m_Refresh -= 1;
            m_RefreshRank++;
            if (m_RefreshRank >= m_IntervalRank)
            {
                m_RefreshRank = 0;
                m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceOpen();
            }
        }
    }

    private void CheckRaceShowInfo()
    {
        // Checked only in Start, so a login made while this panel stays active does not switch the
        // panels here.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            IsLoginPanel.SetActive(true);
            NotLoginPanel.SetActive(false);
        }
        else
        {
            IsLoginPanel.SetActive(false);
            NotLoginPanel.SetActive(true);
        }
    }

    private void OnClickFBLogin()
    {
        m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
    }
}
