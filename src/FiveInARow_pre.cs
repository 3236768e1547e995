/*
 * Plays a five-in-a-row frame animation once and then closes. Start configures the AnimHandle,
 * dims the backdrop to 0.2, plays the sound and shifts the sprite 67 units right while a race is
 * open. After 0.5 s, Update raises the backdrop to 0.8 and starts playback. AnimHandle reports
 * back through PlayingCallBack, the name passed in F_StartPlay, which ends the run after the set
 * number of loops. No Esc handler is registered and F_ClosedAlert does nothing.
 */
using UnityEngine;

public class FiveInARow_pre : ViewBase, AlertHandler {

    public UISprite AnimSprite;
    public UIAtlas AddGoldAtlas;
    public AudioClip FiveSoundEff;

    private float m_startAnimTime = 0.5f;
    private float m_startAnimTimeGo = 0.0f;

    private AudioSource m_EffSource;

    private AnimHandle m_AddAnim = new AnimHandle();
    /// <summary>
    /// m_PlayMaxPic is the frame index that ends one loop, and m_AllMaxPic is the number of loops
    /// to play. m_countMax counts the finished loops.
    /// </summary>
    private int m_PlayMaxPic = 19;
    private int m_playSpeed = 7;

    private int m_countMax = 0;
    private int m_AllMaxPic = 1;
    private bool m_IsStartPlay = false;

    private bool m_startAnim = false;

    public void F_ShowAlert(string Parameter)
    {
       
    }

    public void F_ClosedAlert()
    {

    }

    void OnClickClose()
    {
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
   
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);        
    }

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        m_AddAnim.F_AddAnimAtlas(AddGoldAtlas);
        m_AddAnim.F_SetPlayAnimObj(AnimSprite);
        m_AddAnim.AnimPlaySpeed = m_playSpeed;

        m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.2f);
        m_startAnim = true;

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(FiveSoundEff, false);
        }


        if (m_ControlMgr.m_DBMgr.m_RaceDB.V_IsOpenRace)
        {
            AnimSprite.transform.localPosition = new Vector3(AnimSprite.transform.localPosition.x + 67.0f,
                AnimSprite.transform.localPosition.y, AnimSprite.transform.localPosition.z);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (m_IsStartPlay)
        {
            m_AddAnim.F_Update();
        }

        if (m_startAnim)
        {
            m_startAnimTimeGo += Time.deltaTime;
            if (m_startAnimTimeGo >= m_startAnimTime)
            {
                m_startAnim = false;
                AnimSprite.enabled = true;
                m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
                F_StartPlay();
            }
        }
	}

    void StopPlay()
    {
        m_IsStartPlay = false;
        m_countMax = 0;
        AnimSprite.enabled = false;
        m_AddAnim.F_StopPlayAnim();
        OnClickClose();
    }

    public void F_StartPlay()
    {
        // A start request made while the handle is already playing is ignored.
        if (!m_AddAnim.IsPlayingAnim )
        {
            m_AddAnim.F_StartPlayAnim(true, true, base.gameObject, "PlayingCallBack");
            AnimSprite.enabled = true;
            m_IsStartPlay = true;
        }
    }

    void PlayingCallBack()
    {
        // When the index reaches 19, it resets to 0 and one loop is counted. With m_AllMaxPic at
        // 1, the first finished loop stops playback and closes the pop-up.
        if ( m_AddAnim.AnimPlayIndex>= m_PlayMaxPic)
        {
            m_AddAnim.AnimPlayIndex = 0;
            m_countMax++;
            if (m_countMax >= m_AllMaxPic)
            {
                StopPlay();
            }
        }      
    }
}
