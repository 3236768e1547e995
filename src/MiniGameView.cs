/*
 * Coordinates the mini game scene across its start, play and end managers. Start subscribes to
 * miniGameOk and miniGameEnd and may start background music. A miniGameOk result hides the start
 * window and then either begins play or shows a connection error. miniGameEnd starts a
 * three-second timer, and Update turns its expiry into the result window.
 */
using System;
using System.Timers;
using UnityEngine;

public class MiniGameView : ViewBase, EventHandler
{
    public MiniStartMgr StartObj;
    public MiniEndMgr EndObj;
    public MiniPlayMgr PlayObj;
    private bool m_canShowEndWindow = false;
    private System.Timers.Timer m_waitTime;
    /// <summary>
    /// Delay in milliseconds between the miniGameEnd event and the result window.
    /// </summary>
    private int m_endWaitTime = 3000;
    private AudioClip m_MiniGameBGAudio;
    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.miniGameOk, this);
        RegisterEventHandle(EM_GAMEEVENT.miniGameEnd, this);
        safeUseDB();
        initScence();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer callback only raises this flag, and the result window is built here so that
        // Unity objects are touched from the main loop.
        if (m_canShowEndWindow)
        {
            m_canShowEndWindow = false;
            PlayEnd();
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.miniGameOk)
        {
            int result = (int)Parameter1;
            // A value of -1 means the start failed. The start window is hidden, and the error
            // alert is given "ResultInfoEnd" on this object as its callback.
            if (result == -1)
            {
                StartObj.gameObject.SetActive(false);
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.NetConnectLost).ToString(), gameObject, "ResultInfoEnd");
            }
            else
            {
                StartObj.gameObject.SetActive(false);
                PlayObj.F_StartPlayMiniGame();
            }

        }
        else if (EventId == EM_GAMEEVENT.miniGameEnd)
        {
            GameEnd();

        }

    }

    private void PlayEnd()
    {
        EndObj.F_ShowResultWin();
    }
    private void ResultInfoEnd()
    {
        m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
    }

    private void initTime()
    {
        m_waitTime = new System.Timers.Timer();
        m_waitTime.Interval = m_endWaitTime;
        m_waitTime.Elapsed += new ElapsedEventHandler(theout);
        // With AutoReset true the timer would repeat; theout turns it off on its first tick, so it
        // fires once per GameEnd.
        m_waitTime.AutoReset = true;
        m_waitTime.Enabled = true;
    }
    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why this method only
    /// sets flags.
    /// </summary>
    public void theout(object source, System.Timers.ElapsedEventArgs e)
    {
        m_waitTime.Enabled = false;
        m_canShowEndWindow = true;
    }
    private void GameEnd()
    {
        initTime();
    }
    private void initScence()
    {
        // Music plays only when the effect setting is nonzero. The clip comes from the current
        // mission's resource pack.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            string tempMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            m_MiniGameBGAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempMission, "MiniGameBGSound");
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MiniGameBGAudio, true);
        }
    }

}
