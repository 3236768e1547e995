/*
 * Hosts the picks-double mini game: it sets the background, plays music and switches between the
 * start, game and end panels. Start registers for miniGameOk and miniGameEnd and shows the start
 * panel. A miniGameOk result of -1 hides that panel and raises a connection alert whose callback
 * returns to the "Game" scene. miniGameEnd starts a three-second timer, and Update turns its
 * expiry into the end panel.
 */
using System;
using System.Timers;
using UnityEngine;

public class PicksDoubleView : ViewBase, EventHandler
{
    public GameObject startBox;
    public GameObject endBox;
    public GameObject GameBox;
    public UISprite BackGroundImg;
    public UIAtlas OpenAnimAtlas;
    public UIAtlas MiniGameAtlas;
    private bool m_canShowEndWindow = false;
    private System.Timers.Timer m_waitTime;
    private int m_endWaitTime = 3000;
    private AudioClip m_MiniGameBGAudio;
    private void Awake()
    {
        safeUseDB();
        Texture2D tempImg = null;
        string tempMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // When an opening animation texture is named it is applied on OpenAnimAtlas, but the
        // "MiniGame" texture below is applied in the same Awake, so the background ends on
        // MiniGameAtlas.
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.OpenAnim != string.Empty)
        {
            tempImg = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(tempMission, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.OpenAnim);
            BackGroundImg.atlas = OpenAnimAtlas;
            m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, tempImg);
        }
        tempImg = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(tempMission, "MiniGame");
        BackGroundImg.atlas = MiniGameAtlas;
        m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, tempImg);

    }


    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.miniGameOk, this);
        RegisterEventHandle(EM_GAMEEVENT.miniGameEnd, this);
        // Runs after Awake has set the texture and sizes the sprite to it.
        BackGroundImg.MakePixelPerfect();
        initScence();
        ShowStartBox();
    }
    void Update()
    {
        if (m_canShowEndWindow)
        {
            m_canShowEndWindow = false;
            ShowEndBox();
        }
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.miniGameOk)
        {
            int result = (int)Parameter1;
            // Only the failure result is handled here; other results leave the start panel as it
            // is.
            if (result == -1)
            {
                startBox.SetActive(false);
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.NetConnectLost).ToString(), gameObject, "OnClickEnd");
            }

        }
        else if (EventId == EM_GAMEEVENT.miniGameEnd)
        {
            GameEnd();

        }

    }
    private void initScence()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            string tempMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            m_MiniGameBGAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(tempMission, "MiniGameBGSound");
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MiniGameBGAudio, true);
        }
    }
    private void OnClickEnd()
    {
        m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
    }

    private void ShowStartBox()
    {

        startBox.SetActive(true);
    }
    /// <summary>
    /// Swaps the start panel for the game panel.
    /// </summary>
    private void CloseStartBox()
    {
        startBox.SetActive(false);
        GameBox.SetActive(true);
    }
    private void ShowEndBox()
    {
        endBox.SetActive(true);
    }
    private void initTime()
    {
        m_waitTime = new System.Timers.Timer();
        m_waitTime.Interval = m_endWaitTime;
        m_waitTime.Elapsed += new ElapsedEventHandler(theout);
        // The timer repeats unless theout disables it, which it does on the first tick.
        m_waitTime.AutoReset = true;
        m_waitTime.Enabled = true;
    }
    /// <summary>
    /// Elapsed arrives on a thread-pool thread, so this method only sets a flag and Update shows
    /// the end panel.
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
}
