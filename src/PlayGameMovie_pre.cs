/*
 * Plays a full-screen movie pop-up. F_ShowAlert reads the movie path, frame image name and audio
 * name from the slots data and loads the audio from the current mission pack. Start hooks the
 * finish callback, applies the frame, sets the path, shows the player and starts the audio.
 * Escape, F_ClosedAlert and the movie's end each close it through Close, which returns forgo.
 */
using UnityEngine;
using MMT;

public class PlayGameMovie_pre : ViewBase, AlertHandler, EventHandler
{
    public MobileMovieTexture PlayMovie;
    public UISprite MovieRimImg;
    private bool m_IsEndPlay = false;
    private AudioClip m_Audio;
    private AudioSource m_EffSource;
    private string m_MoviePath = string.Empty;
    private string m_MovieRim = string.Empty;
    private string m_WaitAudio = string.Empty;
    #region Public Methods
    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        m_MoviePath = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombMovie;
        m_MovieRim = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombMovieRim;
        m_WaitAudio = m_ControlMgr.m_DBMgr.m_slotsDB.V_AudioMovie;
        string packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(packName, m_WaitAudio);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        Close();
    }

    #endregion

    #region Game Callback

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        //播放视频
        PlayMovie.onFinished += OnPlayFinished;
        ChangeRim();
        PlayMovie.Path = m_MoviePath;
        PlayMovie.gameObject.SetActive(true);
        // This clip is not gated by the effects setting, so the audio plays even with effects off.
        m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
    }

    #endregion

    #region Public Methods
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            Close();
        }
    }

    void Update()
    {
        // The finish callback only sets a flag, and the close happens here. Clearing the flag
        // first makes Close run once per finish.
        if (m_IsEndPlay)
        {
            m_IsEndPlay = false;
            Close();
        }
    }
    void OnPlayFinished(MobileMovieTexture sender)
    {
        Debug.Log(sender.Path + " has finished ");
        m_IsEndPlay = true;
    }

    void OnDestroy()
    {
        // The movie's sound ends with the alert, however it closes.
        if (m_EffSource != null) { m_EffSource.Stop(); }
    }
    #endregion

    #region Private Methods

    void Close()
    {
        UnregisterObjEvent(this);

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
    private void ChangeRim()
    {
        Texture2D Tex2D = null;
        string packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Tex2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName,m_MovieRim);
        // The frame image named by V_CombMovieRim is loaded from the current mission pack into
        // MovieRimImg.
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MovieRimImg, m_MovieRim, Tex2D, "AllPngWH", string.Empty);
    }
    #endregion
}
