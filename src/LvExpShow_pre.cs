/*
 * Shows the player's level, experience, experience bar, VIP boost, and a stats panel that slides
 * in and out. Experience gains animate the bar through the AddExpAnim tween, whose x position
 * Update reads as the bar fraction. A click toggles the stats panel and, on opening, asks for the
 * player's win log. The SelfLog event then fills in the numbers. The panel closes itself after
 * m_ShowTime seconds.
 */
using System;
using UnityEngine;

public class LvExpShow_pre : ViewBase, EventHandler {
    /// <summary>
    /// Lv的数值
    /// </summary>
    public UILabel LvNum;
    public UILabel ExpNum;
    public UILabel VipBoostNum;
    public UISlider ExpSlider;
    public TweenPosition AddExpAnim;

    public TweenPosition ShowCountAnim;
    public UILabel BigWin;
    public UILabel RatioWin;
    public UILabel FreeSpin;
    public UILabel BonusWon;


    /// <summary>
    /// Bar fraction where the last gain animation ended. The next gain starts from here.
    /// </summary>
    private float m_UpLevelPercent;
    /// <summary>
    /// Target bar fraction, in the range 0 to 1.
    /// </summary>
    private float m_NeedUpInfo;
    private float m_ShowCount;
    private bool m_CountShow;
    private bool m_AnimPlay;

    private float m_ShowTime = 5.0f;
	// Use this for initialization
	void Start () {
        RegisterEventHandle(EM_GAMEEVENT.PlayerInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.SelfLog, this);
        showInfo();
	}
	
	// Update is called once per frame
	void Update () {

        if (m_AnimPlay)
        {
            // The tween moves the object's x between two fractions, so its position doubles as the
            // bar value.
            ExpSlider.sliderValue = this.AddExpAnim.transform.localPosition.x;
            if (ExpSlider.sliderValue >= m_NeedUpInfo)
            {
                m_AnimPlay = false;
                m_UpLevelPercent = m_NeedUpInfo;
                AddExpAnim.Reset();
            }
        }

        if (m_CountShow)
        {
            m_ShowCount += Time.deltaTime;
            // Auto-hide: m_CountShow is cleared before ShowCountInfo, which therefore plays the
            // panel out and resets the timer.
            if (m_ShowCount >= m_ShowTime)
            {
                m_CountShow = false;
                ShowCountInfo();
            }
        }
	}

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.SelfLog)
        {
            ShowCountInfo();
        }
        else if (EventId == EM_GAMEEVENT.PlayerInfoChange)
        {
            showInfo();
        }
    }


    private void showInfo()
    {
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
        ExpNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_ExpNum.ToString("n0");

        // Example: 450 of 1000 gives 0.45. A ratio above 1 is clamped to a full bar.
        m_NeedUpInfo = (float)m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum / (float)m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum;
        if(m_NeedUpInfo > 1)
        {
            m_NeedUpInfo = 1;
        }

        // Only an increase animates, e.g. from 0.3 to 0.45. An equal or lower value, such as after
        // a level-up, is set directly.
        if (m_NeedUpInfo > m_UpLevelPercent)
        {
            AddExpAnim.from.x = m_UpLevelPercent;
            AddExpAnim.to.x = m_NeedUpInfo;
            AddExpAnim.Play(true);
            m_AnimPlay = true;
        }
        else
        {
            // A gain still animating ends here, so its tween no longer drives the bar.
            m_AnimPlay = false;
            AddExpAnim.enabled = false;
            AddExpAnim.Reset();
            m_UpLevelPercent = m_NeedUpInfo;
            ExpSlider.sliderValue = m_UpLevelPercent;
        }

        if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp == "-")
        {
            // A "-" boost is shown as 0%.
            VipBoostNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076),"0%");
        }
        else
        {
            VipBoostNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076), m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp);
        }
    }

    void ShowCountInfo()
    {
        // Opening plays the tween forward and fills the numbers. Closing plays it in reverse and
        // restarts the auto-hide timer.
        if(m_CountShow)
        {
            ShowCountAnim.Play(true);
            ShowCountNum();
        }
        else
        {
            ShowCountAnim.Play(false);
            m_ShowCount = 0f;
        }
    }
    void OnClick()
    {
        m_CountShow = !m_CountShow;
        ShowCountInfo();
        if(m_CountShow)
        {
            // Requested after opening, so the panel first shows the last stored log. The SelfLog
            // reply refreshes it through ShowCountInfo.
            m_ControlMgr.m_DBMgr.m_SettingDB.F_GetSelfLog();
        }
    }

    private void ShowCountNum()
    {
        SettingDB.WinsLog data = m_ControlMgr.m_DBMgr.m_SettingDB.V_SelfLog;
        BigWin.text = data.HightWin;
        RatioWin.text = data.Hightration;
        FreeSpin.text = data.FreeSpin;
        BonusWon.text = data.MiniGame;
    }
}
