/*
 * Runs a timed gold-collection box. Once a CollectOk event has arrived, Update counts real seconds
 * into the cached pay record and, each second, CheckCanGetInfo turns that time into collectable
 * parts, gold, a countdown text and a progress fraction, which ShowDayImg puts on screen. A click
 * hides the button, sets m_notBtn and asks the level DB to collect. While m_notBtn is set, neither
 * the per-second refresh nor the shake animation touches the button. CollectOk or CollectNotOk
 * clears m_notBtn and restores the button. Novice tips are advanced along the way while the novice
 * setting is 0.
 */
using System;
using UnityEngine;

public class CollectBox_pre : ViewBase, EventHandler
{
    public UISlider TimeDown;
    public UILabel CollectNum;
    public UILabel ContionNum;

    public UISprite CollectBtnBG;
    public UISprite CollectBtnShank;
    public UISprite CollectBtnNot;

    public AudioClip GetCollectAudioClip;
    public TweenAlpha NorTweenBonus;
    public TweenAlpha ShankTweenBonus;
    public BonusAnim_pre BonusAnim;
    public BoxCollider GetBonus;

    public NoviceTipsScence_pre NoviceTipsScr;
    /// <summary>
    /// Set when a click opens the novice collect tip, so that a later CollectOk closes that tip
    /// only if this box opened it.
    /// </summary>
    private bool m_ifNoviceTipsScr;

    string m_CoolStr = string.Empty;

    /// <summary>
    /// Cached in Start. Update, CheckCanGetInfo and ShowDayImg all read it, and Update only runs
    /// the timer when it is not null.
    /// </summary>
    private LevelDB.PlayerPay m_PayInfo;
    private int m_CanGetGold;
    private int m_NextGetGold;
    /// <summary>
    /// Seconds left until the next part is earned, from 1 up to m_PayInterval when the interval is
    /// positive.
    /// </summary>
    private int m_NextPassTime;
    private int m_GetPart;
    private int m_AllPart;
    /// <summary>
    /// Fractional seconds not yet added to the pay record's whole-second counter.
    /// </summary>
    private float m_PassTime;
    private float m_TimeSlider;
    /// <summary>
    /// Only a CollectOk event sets this, so the timer and clicks stay idle until the first collect
    /// reply.
    /// </summary>
    private bool m_IsRecvInfo;
    /// <summary>
    /// True from a click until the reply event, which keeps the periodic refresh from re-enabling
    /// the button in that time.
    /// </summary>
    private bool m_notBtn;

    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.CollectOk, this);
        RegisterEventHandle(EM_GAMEEVENT.CollectNotOk, this);
        RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);

        m_PayInfo = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerPay;

    }

    public void F_NoviceError()
    {
        // The collider is off when nothing can be collected or a request is pending. Here the
        // novice tip is moved on as if the collect had succeeded.
        if (!GetBonus.enabled)
        {
            NoviceTipsScr.OnClickCollectOK();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_IsRecvInfo && m_PayInfo != null)
        {
            // Subtracting 1 instead of zeroing keeps the remainder. At 60 fps, 60 frames of about
            // 0.0167 s add exactly one second with no drift.
            m_PassTime += Time.deltaTime;
            if (m_PassTime >= 1)
            {
                m_PassTime -= 1;
                m_PayInfo.m_PassTime++;
                if (!m_notBtn)
                {
                    ShowDayImg();
                } 
            }
        }

        if (!m_notBtn)
        {
            // Runs every frame so the shake tweens follow m_GetPart as it stood after the last
            // refresh.
            ShowCanCollectAnim();
        } 
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CollectOk)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0 && m_ifNoviceTipsScr)
            { 
                NoviceTipsScr.OnClickCollectOK();
            }

            m_IsRecvInfo = true;
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerPay.m_GetPay > 0)
            {
                GetCollectPayAudio();
                // m_GetPart and m_AllPart still hold the values from before this collect, because
                // ShowDayImg recomputes them only below. Integer division: 5 parts of which 2 were
                // earned gives 2.
                BonusAnim.F_PlayBonus(m_AllPart / m_GetPart);
            }

            ShowDayImg();

            m_notBtn = false;
        }
        else if (EventId == EM_GAMEEVENT.CheckDayBonus)
        {
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.Bonus > 0)
            {
                GetCollectPayAudio();
            }
        }
        else if (EventId == EM_GAMEEVENT.CollectNotOk)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
            {
                NoviceTipsScr.OnClickCollectNot();
            }
            m_notBtn = false;

            CollectBtnShank.enabled = true;
            NorTweenBonus.enabled = true;
            ShankTweenBonus.enabled = true;

            GetBonus.enabled = true;
            CollectBtnNot.enabled = false;
            CollectBtnBG.enabled = true;
            CollectNum.enabled = true;
            // Restores the amount from the last refresh, because the request failed and the gold
            // is still waiting.
            CollectNum.text = string.Format("{0} {1}", m_ControlMgr.m_DBMgr.F_GetStrById(10024), m_CanGetGold.ToString("n0"));
        }
    }

    private void OnClick()
    {
        if (m_IsRecvInfo)
        {
            //彩金按钮关掉 
            GetBonus.enabled = false;
            CollectBtnNot.enabled = true;
            CollectBtnBG.enabled = false;
            CollectNum.enabled = false;
            CollectNum.text = m_ControlMgr.m_DBMgr.F_GetStrById(10024);

            //点击按钮触发怎样收金币界面
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
            {
                NoviceTipsScr.OnClickCollect();
                m_ifNoviceTipsScr = true;
            }

            m_notBtn = true;

            CollectBtnShank.enabled = false;
            NorTweenBonus.enabled = false;
            ShankTweenBonus.enabled = false;
            NorTweenBonus.Reset();
            ShankTweenBonus.Reset();

            // The reply comes back as a CollectOk or CollectNotOk event handled in HandleEventMsg.
            m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserCollect(1);
        }
    }

    private void ShowDayImg()
    {
        // Must run first, because the branch below and the slider both use the values it sets.
        CheckCanGetInfo();
        if (m_GetPart == 0)
        {
            GetBonus.enabled = false;
            CollectBtnNot.enabled = true;
            CollectBtnBG.enabled = false;
            CollectNum.enabled = false;
            CollectNum.text = m_ControlMgr.m_DBMgr.F_GetStrById(10024);
        }
        else
        {
            GetBonus.enabled = true;
            CollectBtnNot.enabled = false;
            CollectBtnBG.enabled = true;
            CollectNum.enabled = true;
            CollectNum.text = string.Format("{0} {1}", m_ControlMgr.m_DBMgr.F_GetStrById(10024), m_CanGetGold.ToString("n0"));
        }
        
        TimeDown.sliderValue = m_TimeSlider;
    }

    private void CheckCanGetInfo()
    {
        // Worked example: with m_PayInterval 60, m_PassTime 150 and m_coolPayTime 300, m_GetPart
        // is 2, m_AllPart is 5 and m_NextPassTime is 60 - 30 = 30, shown as "00:30".
        m_GetPart = m_PayInfo.m_PassTime / m_PayInfo.m_PayInterval;
        m_AllPart = m_PayInfo.m_coolPayTime / m_PayInfo.m_PayInterval;
        // The countdown is built before the texts below use it.
        m_NextPassTime = m_PayInfo.m_PayInterval - (m_PayInfo.m_PassTime % m_PayInfo.m_PayInterval);
        if(m_NextPassTime > 0 )
        {
            TimeSpan st = new TimeSpan(0, 0, m_NextPassTime);
            // Only minutes and seconds are formatted.
            m_CoolStr = string.Format("{0:00}:{1:00}", st.Minutes, st.Seconds);

        }

        if (m_GetPart >= m_AllPart)
        {
            // Once all parts are earned, the full m_PayNum is offered, e.g. at m_PassTime 300 of
            // 300.
            m_NextGetGold = m_CanGetGold = m_PayInfo.m_PayNum;
            ContionNum.text = m_ControlMgr.m_DBMgr.F_GetStrById(10034);
            
        }
        else
        {
            // Pays per earned part. In the example above that is 2 × m_PartPay, and m_NextGetGold
            // is one more part.
            m_CanGetGold = (int)(m_GetPart * m_PayInfo.m_PartPay);

            m_NextGetGold = (int)m_PayInfo.m_PartPay;

            // Text 10033 is used before the first part and text 10001 after it. Both get the next
            // part's gold and the countdown.
            if (m_GetPart == 0)
            {
                ContionNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10033), m_NextGetGold, m_CoolStr);
            }
            else
            {
                ContionNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10001), m_NextGetGold, m_CoolStr);
            }
        }
        // Progress across the whole cooldown: 150 / 300 gives a slider value of 0.5.
        m_TimeSlider = (float)m_PayInfo.m_PassTime / (float)m_PayInfo.m_coolPayTime;
    }

    /// <summary>
    /// 收金币声音
    /// </summary>
    private void GetCollectPayAudio()
    {
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(GetCollectAudioClip, false);
    }

    private void ShowCanCollectAnim()
    {
        if (m_GetPart > 0)
        {
            CollectBtnShank.enabled = true;
            NorTweenBonus.enabled = true;
            ShankTweenBonus.enabled = true;
        }
        else
        {
            CollectBtnShank.enabled = false;
            NorTweenBonus.enabled = false;
            ShankTweenBonus.enabled = false;
            NorTweenBonus.Reset();
            ShankTweenBonus.Reset();
        }
    }
}
