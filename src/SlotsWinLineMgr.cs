/*
 * Drives what a slot machine view shows after each spin. After a spin ends, SpinEndShowWinRule
 * runs CheckSpecEvent, an ordered gate: the first pending condition opens an alert or animation
 * and stops the gate. That alert's close callback is named by string, and it calls
 * SpinEndShowWinRule again so the gate restarts from the top. Once the gate passes, counts from
 * the slots DB size a pool of ShowRewardRuleNew_pre displays, and Update steps through timed
 * phases (all lines, then line boxes) that hand off to free spins, the free-spin end box or a
 * mini-game scene. StartSpin clears the per-spin state and destroys the pool, and CheckSpecInStart
 * runs a similar restartable chain at startup before SpinEnd is handled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives game events through HandleEventMsg after Start registers it for five event ids; the
/// event handlers, the alert callbacks and Update all share the phase state below.
/// </summary>
public class SlotsWinLineMgr :ViewBase, EventHandler {

    /// <summary>
    /// Prefab cloned by CreateReward; an instance whose children lack a ShowRewardRuleNew_pre is
    /// still parented here but is not added to the pool.
    /// </summary>
    public GameObject showNewRewardPre;
    /// <summary>
    /// Plays the wild, movie, block-icon and free-spin animations; some of its calls take this
    /// GameObject and a method name to call back when they finish.
    /// </summary>
    public SlotsRewardMgr SlotsReward;

    private List<ShowRewardRule_pre> m_showList = new List<ShowRewardRule_pre>();
    /// <summary>
    /// Pool of line displays: indices 0 to m_NeedShowSpeLine-1 hold special wins and the next
    /// m_NeedShowLineNum hold paying lines. CheckNeedCreateReward grows it on demand and
    /// CleanAllLine empties it on StartSpin.
    /// </summary>
    private List<ShowRewardRuleNew_pre> m_showListNew = new List<ShowRewardRuleNew_pre>();

    /// <summary>
    /// Position of the display whose box is shown in the one-box-at-a-time phase; it wraps to 0
    /// after the last display, and CheckIsSpecWinShowIndex can start it at 1.
    /// </summary>
    private int m_ShowLineIndex = 0;
    /// <summary>
    /// Copied from the slots DB at the start of every SpinEndShowWinRule; its sum with
    /// m_NeedShowSpeLine bounds every loop over the pool.
    /// </summary>
    private int m_NeedShowLineNum = 0;
    private int m_NeedShowSpeLine = 0;
    private int m_showCount = 0;

    private int m_MaxShowCount = 4;
    /// <summary>
    /// Seconds spent in the current phase; Update adds deltaTime while a phase flag is set, and
    /// each phase compares it with its own duration and zeroes it on leaving.
    /// </summary>
    private float m_DelayCount = 0;
    /// <summary>
    /// Master switch for the phase work in Update; m_NeedShowAllLine and m_NeedShowBox choose the
    /// phase and can both be set.
    /// </summary>
    private bool m_IsStartShowReward = false;
    private bool m_NeedShowAllLine = false;
    private bool m_NeedShowBox = false;
    /// <summary>
    /// Allows at most one big or mega win alert per spin; only ResetAllValue on StartSpin clears
    /// it, so reruns of the gate skip a win alert already shown.
    /// </summary>
    private bool m_IsShowWinAnim = false;
    private bool m_RewardShowState = true;
    private bool m_IsThisWinLineIsMiniGame = false;


    private float m_ChangeShowCount = 0.7f;
    private float m_ChangeHideCount = 0.3f;
    /// <summary>
    /// Seconds between SpinEnd and running the win rule.
    /// </summary>
    private float m_WaitMaxCount = 0.2f;
    private float m_FreeSpinEndTime = 1.0f;
    /// <summary>
    /// Length of the all-lines phase, chosen in ShowAllAnim from the win sound style: 4 s for a
    /// small win and 10 s for a mid win.
    /// </summary>
    private float m_freeSpinSmallAnimTime = 4;
    private float m_freeSpinMidAnimTime = 10;
    /// <summary>
    /// Overwritten on every box setup in ShowAllBoxAnim: 6 s when all boxes show together, 1.5 s
    /// per box when they show one by one.
    /// </summary>
    private float m_showBoxAnimTime = 1.5f;
  

    /// <summary>
    /// Set once the startup checks have finished; until then SpinEnd events are ignored.
    /// </summary>
    private bool m_StartCheckFinsh = false;
    /// <summary>
    /// One-shot request consumed by the next Update, which sends CanSpin and then reruns the win
    /// rule.
    /// </summary>
    private bool m_IsCanSendFinsh = false;
    private bool m_waitIconStop = false;
    private float m_CheckCount = 0;
    /// <summary>
    /// Set by CheckIsEndFreeSpin when free spins have just ended and the end box must wait until
    /// the lines have been shown; every call of CheckIsEndFreeSpin clears it first.
    /// </summary>
    private bool m_WaitFreeSpinBox = false;

    private AudioClip m_SmallWinAudio;
    private AudioClip m_MidWinAudio;
    private AudioSource m_SmallWinSource;
    private AudioSource m_MidWinSource;

    /// <summary>
    /// Per-spin guards so each win sound starts only once, even though the phase setup can run
    /// several times.
    /// </summary>
    private bool m_IsPlayedSmallWinEff = false;
    private bool m_IsPlayedMidWinEff = false;

    private bool m_ifFreeSpinEnd = false;
    private float m_FreeSpinEndTimeGo = 0;
    private float m_freeSpinTime;

    /// <summary>
    /// Makes the setup part of ShowAllAnim and ShowAllBoxAnim run only on the first frame of a
    /// phase; it is cleared when a phase ends, when the box index advances, and when the gate
    /// passes in SpinEndShowWinRule.
    /// </summary>
    private bool m_once = false;
    // Use this for initialization
    void Start ()
    {
        safeUseDB();
        // Each event id registered here is dispatched to HandleEventMsg.
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.AddCoinAnimEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondPointEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondBonusEnd, this);

        // The startup chain runs before the win sounds are loaded; nothing in it plays them.
        CheckSpecInStart();
        initSoundEff();
    }
	
	// Update is called once per frame
	void Update () {
        // When ShowAllAnim switches to the box phase, the second test below also passes in the
        // same frame, so ShowAllBoxAnim runs at once and that frame's deltaTime is added twice.
        if (m_IsStartShowReward)
        {
            if (m_NeedShowAllLine)
            {
                ShowAllAnim();
                m_DelayCount += Time.deltaTime;
            }
            if (m_NeedShowBox)
            {
                ShowAllBoxAnim();
                m_DelayCount += Time.deltaTime;
            }
        }

        // CanSpin goes out before the rule runs, so any CanSpin the rule sends follows it in the
        // same frame.
        if (m_IsCanSendFinsh)
        {
            m_IsCanSendFinsh = false;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin,null,null);
            SpinEndShowWinRule();
        }

        // Waits m_WaitMaxCount seconds after SpinEnd; the SpinEnd handler zeroes the timer, so a
        // second SpinEnd restarts the wait.
        if (m_waitIconStop)
        {
            m_CheckCount += Time.deltaTime;
            if(m_CheckCount >= m_WaitMaxCount)
            {
                m_waitIconStop = false;
                SpinEndShowWinRule();
            }
        }

        if(m_ifFreeSpinEnd)
        {
            m_FreeSpinEndTimeGo += Time.deltaTime;
            if(m_FreeSpinEndTimeGo >= m_FreeSpinEndTime)
            {
                m_FreeSpinEndTimeGo = 0;
                m_ifFreeSpinEnd = false;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                     m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, gameObject, "CloseGetFreeReward");
                SlotsReward.F_DesFreeSpinAniAnim();
            }
        }
	}

    /// <summary>
    /// Reacts to the five registered events; ids other than these fall through with no effect.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.StartSpin:
                {
                    // Clears the per-spin flags and closes every display before the pool is
                    // destroyed. It also stops any win sound still playing from the previous spin.
                    ResetAllValue();
                    HideLine();
                    CleanAllLine();
                    StopSmallWinEff();
                    StopMidWinEff();
                    break;
                }
            case EM_GAMEEVENT.SpinEnd:
                {
                    // A SpinEnd that arrives before the startup checks finish is dropped, not
                    // queued.
                    if(m_StartCheckFinsh)
                    {
                        m_waitIconStop = true;
                        m_CheckCount = 0;
                    }
                    break;
                }
            case EM_GAMEEVENT.AddCoinAnimEnd:
                {
                    AddCoinAnimAlertEnd();
                    break;
                }
            case EM_GAMEEVENT.DiamondPointEnd:
                {
                    // DiamondPoint was started by CheckSpecEvent. When it ends with a win pending,
                    // the win sound is stopped; the gate then runs again and passes the diamond
                    // check, whose flag was cleared.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null); 
                    }
                    SpinEndShowWinRule();
                    break;
                }
            case EM_GAMEEVENT.DiamondBonusEnd:
                {
                    SpinEndShowWinRule();
                    break;
                }
        }
    }

    /// <summary>
    /// Entry point reached from SpinEnd, the diamond events and every alert or animation callback.
    /// The pool is sized and closed before the gate, so displays exist even while an alert holds
    /// the gate. When CheckSpecEvent returns false the method stops and waits for the next
    /// callback.
    /// </summary>
    private void SpinEndShowWinRule()
    {
        m_NeedShowLineNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum;
        m_NeedShowSpeLine = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum; 
        CheckNeedCreateReward();

        m_IsStartShowReward = false;
        // Stops any phase left from a previous pass so Update stays idle while the gate decides.
        m_ShowLineIndex = 0; 
        if (CheckSpecEvent())
        {
            m_once = false;
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle)
            {
                case EM_RewardStyle.noReward:
                    {
                        // No CanSpin while the free-spin end box shows; closing it sends one.
                        if(!CheckIsEndFreeSpin(true))
                        {
                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                        }
                      
                        break;
                    }

                // Gold wins start the all-lines phase. With novice tips off the player may spin at
                // once. During free spins GoldChangeSpec is sent instead; otherwise CanSpin is
                // held back while the free-spin end box is pending.
                case EM_RewardStyle.goldReward:
                case EM_RewardStyle.multiGoldReward:
                    {
                        m_IsStartShowReward = true;
                        m_NeedShowAllLine = true;
                        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                        }
                        else
                        {
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin)
                            {

                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec, null, null);
                            }
                           
                            else if(!m_WaitFreeSpinBox)
                            {
                                     m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                            }
                        }
        
                        break;
                    }

                // Wins with a special part skip the all-lines phase and go straight to the box
                // phase.
                case EM_RewardStyle.goldAndSpecial:
                    {
                        m_IsStartShowReward = true;
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = true;
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec, null, null);
                        CheckIsSpecWinShowIndex();
                        break;
                    }

                case EM_RewardStyle.SpecialReward:
                    {
                        m_IsStartShowReward = true;
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = true;
                        CheckIsSpecWinShowIndex();
                        break;
                    }
            }
            // These run only when the gate passes: first the free-spin animation, then filling the
            // displays from the DB, then the block-icon animation.
            CheckFreeFpinAniNeedPlay();
            ShowWinLineInfo();
            ShowBlockIcon();
        }
    }

    /// <summary>
    /// Fills the pool in the order its layout needs. Example: 2 special wins and 3 lines fill
    /// indices 0 and 1 from the special-win getters with i = 0 and 1, and indices 2 to 4 from the
    /// line getters with i = 0 to 2. It relies on CheckNeedCreateReward having run first in the
    /// same pass.
    /// </summary>
    private void ShowWinLineInfo()
    {
        for (int i = 0; i < m_NeedShowSpeLine; i++)
        {
            int newSpeLineId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinLineIdByIndex(i);
            string newSpeIconPos = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinIconPosByIndex(i);
            int newSpeIconId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinIconIdByIndex(i);
            m_showListNew[i].F_InitSpecReward(newSpeLineId, newSpeIconPos, newSpeIconId);
        }

        for (int i = 0; i < m_NeedShowLineNum; i++)
        {
            int newLineId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdByIndex(i);
            int newIconNum = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetWinIconNumByLine(i);
            m_showListNew[m_NeedShowSpeLine + i].F_InitNewReward(newLineId, newIconNum);
        }
    }

    /// <summary>
    /// Tops the pool up to the needed count (a pool of 2 with 5 needed creates 3) and closes the
    /// entries in use; entries past the needed count are left as they are.
    /// </summary>
    private void CheckNeedCreateReward()
    {
        int needReward = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (needReward > m_showListNew.Count)
        {
            int needCreateNum = needReward - m_showListNew.Count;
            for (int i = 0; i < needCreateNum; i++)
            {
                CreateReward();
            }
        }

        for (int i = 0; i < needReward; i++)
        {
            m_showListNew[i].F_Close();
        }

    }

    private void CreateReward()
    {
        GameObject newShowReward = (GameObject)GameObject.Instantiate(showNewRewardPre);
        // The name uses the count before the Add, so tracked displays are named reward_0, reward_1
        // and so on in pool order.
        newShowReward.name = "reward_" + m_showListNew.Count;
        newShowReward.transform.parent = this.transform;

        // The z of -1 places each display in front of the parent's plane.
        newShowReward.transform.localPosition = new Vector3(0, 0, -1);
        newShowReward.transform.localScale = new Vector3(1, 1, 1);
        ShowRewardRuleNew_pre showScript = newShowReward.GetComponentInChildren<ShowRewardRuleNew_pre>();
        if (showScript != null)
        {
            m_showListNew.Add(showScript);
        }
    }

    /// <summary>
    /// All-lines phase, called by Update every frame while m_NeedShowAllLine is set. The first
    /// frame starts every display's animations and the win sound; later frames only check how the
    /// phase ends.
    /// </summary>
    private void ShowAllAnim()
    {
        int needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (!m_once)
        {
            m_once = true;
            // The DB animation lists are cleared before the displays refill them with this pass's
            // icons and boxes.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Clear();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
            for (int i = 0; i < needShowLineNum; i++)
            {
                m_showListNew[i].F_ShowAllAnim();
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_WaitFreeSpinBox)
                    {
                        m_showListNew[i].F_ShowBoxAnim();
                    }
                }
            }

            if(m_WaitFreeSpinBox)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec, null, null);
            }

            // A win of at least 1.5 times the play cost counts as a mid win. With a cost of 100, a
            // win of 150 plays the mid sound, delays the coin count and holds for 10 s; a win of
            // 149 plays the small sound and holds for 4 s.
            EM_WinRewardAudioStyle tempStyle = CheckWinRewardNumUseAudio(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
            switch (tempStyle)
            {
                case EM_WinRewardAudioStyle.smallWin:
                    {
                        PlaySmallWinEff();
                        m_freeSpinTime = m_freeSpinSmallAnimTime;
                        break;
                    }

                case EM_WinRewardAudioStyle.midWin:
                    {
                        PlayMidWinEff();
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DelayCoinsAdd, null, null); 
                        m_freeSpinTime = m_freeSpinMidAnimTime;
                        break;
                    }
            }
        }

        // Free spins still pending: the phase runs its full duration, then both phase flags drop
        // and FreeSpin is sent, except for gold-and-special wins. m_IsStartShowReward stays set,
        // so Update keeps entering its block but does no phase work.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
        {
            if (m_DelayCount >= m_freeSpinTime)
            {
                m_DelayCount = 0;
                m_ShowLineIndex = 0;
                m_NeedShowAllLine = false;
                m_NeedShowBox = false;
                m_once = false;
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                    {
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin, null, null);
                    }
                }
            }
        }

        
        else if (m_WaitFreeSpinBox)
        {
            // After the phase duration, the deferred free-spin end box is shown and the display
            // stops; that box's close callback restarts the rule.
            if (m_DelayCount >= m_freeSpinTime)
            {
                if (CheckIsEndFreeSpin(true))
                {
                    m_NeedShowBox = false;
                    m_NeedShowAllLine = false;
                    m_IsStartShowReward = false;
                    m_DelayCount = 0;
                    m_ShowLineIndex = 0;
                    m_once = false;
                }
            }
        }
        else
        {
            // With no free spins pending and no end box waiting, the phase ends on its first frame
            // and the box phase takes over, so m_freeSpinTime has no effect here.
            m_DelayCount = 0;
            m_ShowLineIndex = 0;
            m_NeedShowAllLine = false;
            m_NeedShowBox = true;
            m_once = false;
        }
    }

    /// <summary>
    /// Box phase. Special-style wins open every display and every box together for 6 s. Gold wins
    /// close all boxes and open only the one at m_ShowLineIndex for 1.5 s. Example with 3 lines:
    /// box 0, box 1, box 2, then all boxes close and the cycle restarts at 0 until the next spin or
    /// a hand-off.
    /// </summary>
    private void ShowAllBoxAnim()
    {
        int needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;


        if (!m_once)
        {
            m_once = true;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldAndSpecial ||
    m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.SpecialReward)
            {
                m_showBoxAnimTime = 6f;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Clear();
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
                for (int i = 0; i < needShowLineNum; i++)
                {
                    m_showListNew[i].F_ShowAllAnim();
                    m_showListNew[i].F_ShowBoxAnim();
                }
            }
            else
            {
                m_showBoxAnimTime = 1.5f;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
                for (int i = 0; i < needShowLineNum; i++)
                {
                    m_showListNew[i].F_CloseBox();
                }
                m_showListNew[m_ShowLineIndex].F_ShowBoxAnim();
            }
        }

        if (m_DelayCount >= m_showBoxAnimTime)
        {
            m_DelayCount = 0;
            // In novice mode, a pending mini game takes priority over a new free-spin round;
            // either one stops the display before the index moves on.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                if (m_IsThisWinLineIsMiniGame || IsNewMiniGameToPlay())
                {
                    IsNewMiniGameToPlay();
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = false;
                    m_IsStartShowReward = false;
                    // Loads the mini-game scene.
                    CloseMiniGame();
                }
                    
#region 播放Free Spin;
                else if (IsFreeSpinToPlay())
                {
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = false;
                    m_IsStartShowReward = false;
                    ShowNewFreeSpin();
                }
#endregion
            }

            // Clearing m_once lets the next frame set up the box at the new index.
            m_ShowLineIndex++;
           
            m_once = false;
            // After the last display, all boxes close and the index wraps to 0 while the box phase
            // stays active.
            if (m_ShowLineIndex >= needShowLineNum)
            {
                HideLineBox();
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum == 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.F_IsAllSpeWinLineHasId())
                {
                    m_ShowLineIndex = 0;
                    m_NeedShowBox = true;
                    m_NeedShowAllLine = false;
                    return;
                }

                m_ShowLineIndex = 0;
                m_NeedShowAllLine = false;
                m_NeedShowBox = true;
            }
        }
    }

    private void ShowAllRewardLine()
    {
        int needReward = m_NeedShowLineNum + m_NeedShowSpeLine;
        for (int i = 0; i < needReward; i++)
        {
            m_showList[i].F_OnlyShowLine(m_RewardShowState);
        }

        if (m_RewardShowState)
        {
            if (m_DelayCount >= m_ChangeShowCount)
            {
                m_RewardShowState = false;
                m_DelayCount = 0;
            }
        }
        else
        {
            if (m_DelayCount >= m_ChangeHideCount)
            {
                m_RewardShowState = true;
                m_DelayCount = 0;
                m_showCount++;
                if (m_MaxShowCount <= m_showCount)
                {
                    m_ShowLineIndex = 0;
                    m_showCount = 0;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin, null, null);
                        }
                    }
                    else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                    {
                        if(CheckIsEndFreeSpin(true))
                        {
                            m_NeedShowBox = false;
                            m_NeedShowAllLine = false;
                            m_IsStartShowReward = false;
                            
                        }
                    }
                }
            }
        }
    }

    private void ShowRewardBox()
    {
        int needReward = m_NeedShowLineNum + m_NeedShowSpeLine;
        for (int i = 0; i < needReward; i++)
        {
            if (i == m_ShowLineIndex)
            {
                m_showList[i].F_ShowDetailedInfo(true);
            }
            else
            {
                m_showList[i].F_Close();
            }
        }
        m_showList[m_ShowLineIndex].F_ShowDetailedInfo(m_RewardShowState);
        if (m_RewardShowState)
        {
            if (m_DelayCount >= m_ChangeShowCount)
            {
                m_RewardShowState = false;
                m_DelayCount = 0;
            }
        }
        else
        {
            if (m_DelayCount >= m_ChangeHideCount)
            {
                m_RewardShowState = true;
                m_DelayCount = 0;
                m_showCount++;
                if (m_MaxShowCount <= m_showCount)
                {
                    m_showCount = 0;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, null, null);

                    if (m_IsThisWinLineIsMiniGame || IsNewMiniGameToPlay())
                    {
                        IsNewMiniGameToPlay();
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        CloseMiniGame();

                    }
                    else if (IsFreeSpinToPlay())
                    {
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        ShowNewFreeSpin();
                    }
                    else if (m_WaitFreeSpinBox)
                    {
                        m_IsStartShowReward = false;
                    }

                    m_ShowLineIndex++;
                    if (m_ShowLineIndex >= needReward)
                    {
                        HideLine();
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum == 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.F_IsAllSpeWinLineHasId())
                        {
                            m_ShowLineIndex = 0;
                            m_NeedShowBox = true;
                            m_NeedShowAllLine = false;
                            return;
                        }
                        m_NeedShowAllLine = true;
                        m_NeedShowBox = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called on StartSpin. It clears the sound guards and the win-alert guard so the next spin can
    /// play them again; m_NeedShowSpeLine and m_ShowLineIndex are reset later, in
    /// SpinEndShowWinRule.
    /// </summary>
    private void ResetAllValue()
    {
        m_NeedShowLineNum = 0;
        m_IsShowWinAnim = false;
        m_IsStartShowReward = false;
        m_NeedShowAllLine = false;
        m_NeedShowBox = false;
        m_showCount = 0;
        m_DelayCount = 0;
        m_IsPlayedSmallWinEff = false;
        m_IsPlayedMidWinEff = false;

    }

    /// <summary>
    /// Closes every pooled display, not just the ones used this spin.
    /// </summary>
    private void HideLine()
    {
        foreach (ShowRewardRuleNew_pre temp in m_showListNew)
        {
            temp.F_Close();
        }
    }

    private void HideLineBox()
    {
        foreach (ShowRewardRuleNew_pre temp in m_showListNew)
        {
            temp.F_CloseBox();
        }
    }

    /// <summary>
    /// With two or more special wins, either remembers that a mini game is pending, so in novice
    /// mode the box phase hands off after its first duration, or starts the box cycle at index 1.
    /// </summary>
    private void CheckIsSpecWinShowIndex()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum >= 2)
        {
            m_IsThisWinLineIsMiniGame = IsNewMiniGameToPlay();
            if (!m_IsThisWinLineIsMiniGame)
            {
                m_NeedShowAllLine = false;
                m_NeedShowBox = true;
                m_ShowLineIndex = 1;
            }
        }
    }

    private void StopSmallWinEff()
    {
        // The source stays null until the sound has played once.
        if (m_SmallWinSource != null && m_SmallWinSource.isPlaying)
        {
            m_SmallWinSource.Stop();
        }
    }

    private void StopMidWinEff()
    {
        if (m_MidWinSource != null && m_MidWinSource.isPlaying)
        {
            m_MidWinSource.Stop();
        }
    }

    /// <summary>
    /// Destroys the pooled objects and releases atlas resources tagged "line", so the next
    /// SpinEndShowWinRule builds a fresh pool; with an empty pool it does nothing.
    /// </summary>
    private void CleanAllLine()
    {
        if (m_showListNew.Count > 0)
        {
            for (int i = 0; i < m_showListNew.Count; ++i)
            {
                Destroy(m_showListNew[i].gameObject);
            }

            m_showListNew.Clear();
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("line");
        }
    }

    private void ShowNewFreeSpin()
    {
        // Closing this alert calls CloseFreeSpin.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewFreeSpin, string.Empty, gameObject, "CloseFreeSpin");
    }


    /// <summary>
    /// Loads each win sound from the current mission's resource pack, falling back to the shared
    /// "Win" clip when the mission has no "SmallWin" or "MidWin". The test uses
    /// UnityEngine.Object's bool conversion, which is false for a null clip.
    /// </summary>
    private void initSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SmallWin"))
        {
            m_SmallWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "SmallWin");
        }
        else
        {
            m_SmallWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "Win");
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "MidWin"))
        {
            m_MidWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "MidWin");
        }
        else
        {
            m_MidWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "Win");
        }
    }

    private void PlaySmallWinEff()
    {
        // Plays only with effects enabled and only once per spin; the returned source is kept so
        // StartSpin can stop it.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0 && !m_IsPlayedSmallWinEff)
        {
            m_IsPlayedSmallWinEff = true;
            m_SmallWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SmallWinAudio, false);
        }
    }
    private void PlayMidWinEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0 && !m_IsPlayedMidWinEff)
        {
            m_IsPlayedMidWinEff = true;
            m_MidWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MidWinAudio, false);
        }
    }

    /// <summary>
    /// Ordered gate for post-spin events. The first condition that holds starts its alert or
    /// animation and returns false; the callback reruns SpinEndShowWinRule, which calls this again
    /// from the top. Each condition must be cleared or guarded before that rerun, or it would fire
    /// again; this method itself clears only the two diamond flags. With novice tips off, every
    /// check is skipped.
    /// </summary>
    private bool CheckSpecEvent()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            return true;
        }

        if (CheckChangeIconToWild())
        {
            return false;
        }

        if (CheckMovieNeedPlay())
        {
            return false;
        }

        if(CheckStandIconNeedPlay())
        {
            return false;
        }

        #region 数字点机制判断
        // The diamond checks apply only when the slots DB names a diamond bar.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond = false;
                // The DiamondPointEnd event later resumes the gate.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPoint, null, null);
                return false;
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus = false;
                // Closing this alert calls CloseDiamondBonus, and the gate resumes when
                // DiamondBonusEnd arrives.
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DiamondBonus, string.Empty, gameObject, "CloseDiamondBonus");
                return false;
            }
        }
        #endregion

        #region 连续五个lv7check
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsMaxIconShow)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FiveInARow, string.Empty, gameObject, "CloseMaxIconShow");
            return false;
        }
        #endregion

        #region 特殊收益show出
        // Shown when a multiplier text is set and the free bet is above 1.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet > 1)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeBet, string.Empty, gameObject, "CloseFreeBet");
            return false;
        }
        #endregion

        #region 收益到一定程度show特效
        // No big or mega win alert during free spins; small wins make IsPlayWinRewardAnim return
        // false and fall through.
        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin)
        {
            if (IsPlayWinRewardAnim(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin, "CloseWinAnim"))
            {
                return false;
            }
        }
        #endregion

        #region 升级
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsLvUped)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PlayerLvUp, string.Empty, gameObject, "CloseLvUp");
            return false;
        }
        #endregion

        #region 派对收益show出 
        if (m_ControlMgr.m_DBMgr.m_RaceDB.V_HasRankBonus)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.RaceEndIsWin, string.Empty, gameObject, "CloseRaceInfoWin");
            return false;
        }
        #endregion
        #region 显示rate
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NeedShowRate)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GoToRate, string.Empty, gameObject, "CloseRateWin");
            return false;
        }
        #endregion

        #region Fire Free Spin
        // With the check flag set, a just-ended free-spin run in any of the five handled reward
        // styles only sets m_WaitFreeSpinBox and returns false. The gate then passes, and the end
        // box waits until the lines have been shown.
        if(CheckIsEndFreeSpin(true,true))
        {
            return false;
        }
        #endregion
         
        return true;
    }

    /// <summary>
    /// Bands by play cost: below 4 times is small, from 4 up to below 10 times is big, and 10 times
    /// or more is mega. With a cost of 50, wins of 200 and 499 are big and 500 is mega.
    /// </summary>
    private EM_WinRewardAnimStyle CheckWinRewardNumUseAnim(float winNum)
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 4 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 10 > winNum)
        {
            return EM_WinRewardAnimStyle.bigWin;
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 10 <= winNum)
        {
            return EM_WinRewardAnimStyle.megaWin;
        }
        return EM_WinRewardAnimStyle.smallWin;
    }

    private EM_WinRewardAudioStyle CheckWinRewardNumUseAudio(float winNum)
    {
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 1.5f <= winNum)
        {
            return EM_WinRewardAudioStyle.midWin;
        }
        return EM_WinRewardAudioStyle.smallWin;
    }

    /// <summary>
    /// Shows the big or mega alert with the amount as text and returns true so the caller stops. It
    /// returns false for small wins or when an alert was already shown this spin.
    /// </summary>
    private bool IsPlayWinRewardAnim(float WinNum, string CallBack)
    {
        if (!m_IsShowWinAnim)
        {
            EM_WinRewardAnimStyle tempStyle = CheckWinRewardNumUseAnim(WinNum);
            switch (tempStyle)
            {
                case EM_WinRewardAnimStyle.bigWin:
                    {

                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, WinNum.ToString(), gameObject, CallBack);
                        m_IsShowWinAnim = true;
                        return true;
                    }

                case EM_WinRewardAnimStyle.megaWin:
                    {

                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MageWinEff, WinNum.ToString(), gameObject, CallBack);
                        m_IsShowWinAnim = true;
                        return true;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false and does nothing else unless the DB marks a free-spin run as just ended. In
    /// that case isCheckSpec defers the box by setting m_WaitFreeSpinBox. Otherwise gold and
    /// no-reward styles show the end box when isLineShowEnd is true, special styles show it when it
    /// is false, and the DB flag is cleared so the box shows once. Without the deferral it returns
    /// true even when no box was shown.
    /// </summary>
    private bool CheckIsEndFreeSpin(bool isLineShowEnd, bool isCheckSpec = false)
    {
        m_WaitFreeSpinBox = false;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
        {

            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle)
            {
                case EM_RewardStyle.noReward:
                    {
                        if(isCheckSpec)
                        {
                            m_WaitFreeSpinBox = true;
                            return false;
                        }

                        if (isLineShowEnd)
                        {
                            m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, gameObject, "CloseGetFreeReward");
                            SlotsReward.F_DesFreeSpinAniAnim();
                        }
                        
                        break;
                       
                    }

                case EM_RewardStyle.goldReward:
                case EM_RewardStyle.multiGoldReward:
                    {
                        if (isCheckSpec)
                        {
                            m_WaitFreeSpinBox = true;
                            return false;
                        }

                        if (isLineShowEnd)
                        {
                            m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, gameObject, "CloseGetFreeReward");
                            SlotsReward.F_DesFreeSpinAniAnim();
                        }
                        break;
                    }

                case EM_RewardStyle.SpecialReward:
                case EM_RewardStyle.goldAndSpecial:
                    {
                        if (isCheckSpec)
                        {
                            m_WaitFreeSpinBox = true;
                            return false;
                        }



                        if (!isLineShowEnd)
                        {
                            m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, gameObject, "CloseGetFreeReward");
                            SlotsReward.F_DesFreeSpinAniAnim();
                        }
                        break;
                    }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Close callback of the free-spin end box. V_FirstEndFreeSpin was already cleared, so
    /// rerunning the rule does not show the box again; m_IsCanSendFinsh makes the next Update send
    /// CanSpin and run the rule once more.
    /// </summary>
    private void CloseGetFreeReward()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, null, null);
        SpinEndShowWinRule();
        m_IsCanSendFinsh = true;
    }

    private void PlayLevelAddCoinAnim()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm, null, null);
    }

    private void PlayRaceAddCoinAnim()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceEndAddCoinAinm, null, null);
    }

    private void AddCoinAnimAlertEnd()
    {
        // Reports the forgo result to the alert manager when an alert's coin animation finishes.
        m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
    }

    #region spincheck
    private void CloseLvUp()
    {
        // A level-up that unlocked a mission shows that alert first; its close callback then
        // resumes the gate.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission != string.Empty)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.OpenNewMission, string.Empty, gameObject, "CloseOpenNewMission");
        }
        else
        {
            SpinEndShowWinRule();
        }
    }

    private void CloseOpenNewMission()
    {
        SpinEndShowWinRule();
    }


    #endregion

    private void CloseFreeSpin()
    {
        // Clears the last win before allowing the next spin.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin = 0;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
    }

    private void CloseMiniGame()
    {
        // Mini-game data is reset before the scene change. Missions flagged to use the common mini
        // game go to "MiniGame"; otherwise the game type picks the scene, and any type not listed
        // also goes to "MiniGame".
        m_ControlMgr.m_DBMgr.m_RedoubleDB.F_InitMiniGame(); 
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IsUseMiniGame)
        {
            m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame");
        }
        else
        {
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.GameType)
            {
                case EM_MiniGameType.SelectSame:
                    {
                        m_ControlMgr.m_DBMgr.F_ChangeScence("SameDouble");  
                        break;
                    }
                case EM_MiniGameType.Selectlimit:
                    {
                        m_ControlMgr.m_DBMgr.F_ChangeScence("Redouble");     
                        break;
                    }
                case EM_MiniGameType.SelectPickNum:
                    {
                        m_ControlMgr.m_DBMgr.F_ChangeScence("PicksDouble");     
                        break;
                    }
                case EM_MiniGameType.SelectMutli:
                    {
                        m_ControlMgr.m_DBMgr.F_ChangeScence("PicksMutli"); 
                        break;
                    }
                    
                default:
                    {
                        m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame");     
                        break;
                    }

            }
        }
    }

    private void CloseWinAnim()
    {
        // Outside visit play, UnityEngine.Random.Range with integers excludes 99, so 20 of the 99
        // values 0 to 98 set the rate flag. The gate's rerun then skips the guarded win alert and,
        // unless a level-up or race alert comes first, shows the rate alert.
        if (!m_ControlMgr.m_DBMgr.m_SettingDB.V_IsVistPlay)
        {
            int randomNum = UnityEngine.Random.Range(0, 99);

            if (randomNum < 20)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_NeedShowRate = true;
            }

        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
        {
            SpinEndShowWinRule();
        }
        else
        {
            SpinEndShowWinRule();

        }

    }

    private void CloseMaxIconShow()
    {
        SpinEndShowWinRule();
    }

    /// <summary>
    /// Reads the DB flag for a mini game still waiting to be played.
    /// </summary>
    private bool IsNewMiniGameToPlay()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsLeftMiniGame)
        {
            return true;
        }
        return false;
    }

    private bool IsFreeSpinToPlay()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin)
        {
            return true;
        }
        return false;
    }

    private void CloseRaceInfoWin()
    {
        SpinEndShowWinRule();
    }

    private void CloseRateWin()
    {
        SpinEndShowWinRule();
    }

    private void CloseDiamondBonus()
    {
        // Starts the diamond bonus; the gate resumes when DiamondBonusEnd arrives.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondBonus, null, null);
    }

    private void CloseFreeBet()
    {
        SpinEndShowWinRule();
    }




    /// <summary>
    /// Startup chain, also passed as the close callback of each alert or animation it starts, so it
    /// restarts from the top when one closes. With novice tips off, it marks the checks done and
    /// requests CanSpin and a rule run on the next frame. Otherwise the steps are the special-rule
    /// image, an unfinished mini game, a stand wild left from before, and the mini-game payout;
    /// SpinEnd events are accepted only once all of them pass.
    /// </summary>
    private void CheckSpecInStart()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            m_IsCanSendFinsh = true;
            m_StartCheckFinsh = true;
            return;
        }
        if (CheckIsSpecRuleNeedShow())
        {
            if (CheckIsFinshLastMiniGame())
            {
                if (CheckIsStandWildInStart())
                {
                    if (CheckLastMiniGameCanPlayAnim())
                    {
                        m_StartCheckFinsh = true;
                        // With fewer than two special wins, either the free-spin end handling runs
                        // or CanSpin is requested for the next frame; with two or more, neither
                        // happens here.
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum < 2)
                        {
                            if(CheckIsEndFreeSpin(false))
                            {
                            }
                            else
                            {
                                m_IsCanSendFinsh = true;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A positive special count from a finished mini game is consumed and lets startup continue. An
    /// unfinished mini game instead shows an error alert whose close sends the player back to it,
    /// and startup stops here.
    /// </summary>
    private bool CheckIsFinshLastMiniGame()
    {
       
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc > 0)
        {                       
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc = 0;
            return true;
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsLeftMiniGame)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.GameIsNotComp).ToString(), gameObject, "CloseMiniGame");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tells listeners whether the last mini game paid anything, sending 0 or 1, then zeroes the
    /// payout so a rerun of the chain sees 0 and shows no win alert. Pending free spins skip the
    /// win alert; otherwise a big or mega payout shows one and restarts the chain when it is
    /// closed.
    /// </summary>
    private bool CheckLastMiniGameCanPlayAnim()
    {
        int sepReward = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward;
        if (sepReward == 0)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 0, null);
        }
        else
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 1, null);
        }
        m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward = 0;

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            return true;
        }

        if (IsPlayWinRewardAnim(sepReward, "CheckSpecInStart"))
        {
            return false ;
        }
        
        return true;
    }

    private bool CheckIsSpecRuleNeedShow()
    {
        // The alert's close callback restarts the startup chain.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg != string.Empty)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpecRuleShow, string.Empty, gameObject, "CheckSpecInStart");
            return false;
        }
        return true;
    }
    private bool CheckIsStandWildInStart()
    {
        // The start position is copied into V_StandWildPos for the animation, and both are then
        // cleared so the chain's rerun from the animation's callback passes this step.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos != string.Empty)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos;
            SlotsReward.F_PlayStandWildAnim(gameObject, "CheckSpecInStart");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos = string.Empty;
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = string.Empty;
            return false;
        }
        return true;
    }

    private bool CheckChangeIconToWild()
    {
        // The wild change animation calls PlayEndChangeAnim when done, which resumes the gate.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedChangeWild)
        {
            SlotsReward.F_StartChangeWildAnim(gameObject, "PlayEndChangeAnim");
            return true;
        }
        return false;
    }

    private void PlayEndChangeAnim()
    {
        SpinEndShowWinRule();
    }

    private void ShowBlockIcon()
    {
        // No animation plays for EM_IconBlockType.None.
        EM_IconBlockType tempType = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBlock;
        if (tempType != EM_IconBlockType.None)
        {
            SlotsReward.F_StartBlockIconAnim(tempType);
        }
    }

    private bool CheckMovieNeedPlay()
    {
        // When the combined movie ends it calls MoviePlayEnd, which resumes the gate.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCombMovie)
        {
            SlotsReward.F_StartMoviePlay(gameObject, "MoviePlayEnd");
            return true;
        }
        return false;
    } 

    private void MoviePlayEnd()
    {
        SpinEndShowWinRule();
    }

    private bool CheckStandIconNeedPlay()
    {
        // Clearing the position after starting the animation lets the gate pass this step when
        // PlayEndChangeAnim reruns it.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos != string.Empty)
        {
            SlotsReward.F_PlayStandWildAnim(gameObject, "PlayEndChangeAnim");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = string.Empty;
            return true;
        }
        return false;
    }

    private void StandWildPlayFirstEnd()
    {
        SpinEndShowWinRule();
    }

    private void CheckFreeFpinAniNeedPlay()
    {
        // Plays the free-spin animation once for the stored position, then clears the position so
        // later passes do not replay it.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos != string.Empty)
        {
            SlotsReward.F_PlayFreeSpinAniAnim(); 
            m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos = string.Empty;
        }
    }

    private void FreeSpinAniPlayFirstEnd()
    {
        SpinEndShowWinRule();
    }
}
