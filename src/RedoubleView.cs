/*
 * Hosts the mini-game scene. Awake skins the background and two particle materials with textures
 * from the current mission's resource pack, and Start plays the background sound, subscribes to
 * miniGameOk and miniGameEnd, and shows the start box. Pressing start asks RedoubleDB for the game
 * data once; miniGameOk then either reveals the game box or, on -1, shows a connection-lost alert
 * whose close returns to the Game scene. miniGameEnd starts a 3-second timer whose callback only
 * raises a flag, and Update then shows the end box on Unity's main thread.
 */
using UnityEngine;
using System.Timers;

public class RedoubleView : ViewBase ,EventHandler
{

    public GameObject startBox;
    public GameObject endBox;
    public GameObject GameBox;
    public UISprite BackGroundImg;
    public Material AddPicks;
    public Material AddMutil;
    /// <summary>
    /// Milliseconds, as used for System.Timers.Timer.Interval.
    /// </summary>
    private int m_endWaitTime = 3000;
    private bool m_canShowEndWindow = false;
    private bool m_canClickStart = true;
    private Timer m_waitTime;
    private string packName = string.Empty;
    private AudioClip m_MiniGameBGAudio;
    private Texture2D m_Change;
	// Use this for initialization
	void Awake () {
        safeUseDB();
        packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, "MiniGame");
        m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, m_Change);
    
        ChangeParSysRes();
	}

	void Start (){


        RegisterEventHandle(EM_GAMEEVENT.miniGameOk, this);
        RegisterEventHandle(EM_GAMEEVENT.miniGameEnd, this);
        initScence();
        ShowStartBox();
    }
	// Update is called once per frame
	void Update () {
        if (m_canShowEndWindow) {
            m_canShowEndWindow = false;
            ShowEndBox();
        }
	}

    /// <summary>
    /// For miniGameOk, Parameter1 must hold a boxed int, or the cast throws.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {

        if (EventId == EM_GAMEEVENT.miniGameOk)
        {
            int ret = (int)Parameter1;
            if (ret == -1)
            {
                startBox.SetActive(false);
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.NetConnectLost).ToString(), this.gameObject, "OnClickEnd");
            }
            else
            {
                CloseStartBox();
                // Re-enabled only on success; after a -1 the flag stays false and the player
                // leaves through the alert.
                m_canClickStart = true;
            }
        }
        else if (EventId == EM_GAMEEVENT.miniGameEnd)
        {
            GameEnd();
        }
    }

    void initScence()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            string packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            m_MiniGameBGAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(packName, "MiniGameBGSound");
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MiniGameBGAudio, true);
        }
    }

    void OnClickStart()
    {
        if (m_canClickStart)
        {
            // Cleared before the request so repeated clicks send only one request until miniGameOk
            // answers.
            m_canClickStart = false;
            m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetMiniGameInfo();
        }
    }

    void OnClickEnd() {        
       m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
    }

    void ShowStartBox()
    {
        startBox.SetActive(true);
    }

    void CloseStartBox() {
        startBox.SetActive(false);
        GameBox.SetActive(true);
    }

    void ShowEndBox() {
        endBox.SetActive(true);
    }

    void initTime() {
        // A new Timer is created on each GameEnd call. Elapsed runs on a thread-pool thread, so
        // theout must not touch Unity objects and hands over through m_canShowEndWindow instead.
        m_waitTime = new Timer();
        m_waitTime.Interval = m_endWaitTime;
        m_waitTime.Elapsed += new ElapsedEventHandler(theout);
        // AutoReset would repeat every 3 s, but theout disables the timer on its first tick, so
        // the end box opens once per timer.
        m_waitTime.AutoReset = true;
        m_waitTime.Enabled = true; 
    }
    public void theout(object source, ElapsedEventArgs e)
    {
        m_waitTime.Enabled = false;
        m_canShowEndWindow = true;
    }

    void GameEnd() {
        initTime();
    }

    private void ChangeParSysRes() {

        string ChangeName = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ChangePicks;
        // Skipped when the material isn't assigned or the name is empty; a texture the pack can't
        // supply leaves the material's current texture in place.
        if (AddPicks != null && ChangeName != string.Empty)
        {            
            m_Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, ChangeName);
            if (m_Change != null)
            {
                AddPicks.mainTexture = m_Change;
            }
        }

        ChangeName = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ChangeMutil;
        if (AddMutil != null && ChangeName != string.Empty)
        {
            m_Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, ChangeName);
            if (m_Change != null)
            {
                AddMutil.mainTexture = m_Change;
            }
        }
    }
}
