/*
 * Counts up a big-win amount. F_ShowAlert parses the amount, Start makes it the target x of a
 * position tween, and each Update shows the tweened object's current x as the number. AnimEnd
 * stops the count, shows the exact amount and enables a 2000 ms timer whose Elapsed handler only
 * sets m_NeedQuit, after which Update closes the pop-up. F_ShowAlert must run before Start, or the
 * tween target is zero.
 */
using UnityEngine;
using System.Timers;

public class BigWinPopEff_pre : ViewBase, AlertHandler,EventHandler
{
    public UILabel WinNum;

    public Transform NumChangeObj;
    public TweenPosition ChangeAnim;

    public AudioClip BigWinSoundEff;

    public Animator FontAnim;
    public GameObject LightBG;
    public GameObject Fire;

    private float m_WinAllNum = 0.0f;

    private bool m_IsAnimPlay = true;
    private bool m_NeedQuit = false;

    private System.Timers.Timer m_waitTime;
	private int m_delayTime = 2000;

    private AudioSource m_EffSource;
    

    public void F_ShowAlert(string Parameter)
    {
        // float.Parse throws on a non-numeric string and reads the decimal separator of the
        // current culture.
        m_WinAllNum = float.Parse( Parameter);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    void OnClickClose()
    {
        UnregisterObjEvent(this);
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
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        initTime();

        ChangeAnim.to.x = m_WinAllNum;
        ChangeAnim.enabled = true;

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BigWinSoundEff, false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (m_IsAnimPlay)
        {
            // Whole amounts show no decimals and others show two. Under an en-US style culture,
            // 1234.5 shows as 1,234.50 and 1200 shows as 1,200.
            float fraction = m_WinAllNum - (int)m_WinAllNum;
            if (fraction > 0.0f)
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n2"); 
            }
            else
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n0");
            }
      
        }

        // The timer sets this flag from a thread-pool thread. Acting on it here keeps the close
        // and its Unity calls on the main thread.
        if (m_NeedQuit)
        {
            OnClickClose();
        }
	}

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }


    /// <summary>
    /// Ends the count-up. The timer's first Elapsed comes one interval after it is enabled, so the
    /// pop-up closes about two seconds later.
    /// </summary>
    void AnimEnd()
    {
        m_IsAnimPlay = false;
        ShowWinText();
        Fire.SetActive(false);
        m_waitTime.Enabled = true;
    }

    void ShowWinText()
    {
        float fraction = m_WinAllNum - (int)m_WinAllNum;
        if (fraction > 0.0f)
        {
            WinNum.text = m_WinAllNum.ToString("n2");
        }
        else
        {
            WinNum.text = m_WinAllNum.ToString("n0");
        }
    }

    //动画计时
    void initTime()
    {
        // Fires every m_delayTime, 2000 ms. AutoReset stays true and the timer runs until the
        // pop-up is destroyed, so m_NeedQuit is simply set true again.
        m_waitTime = new System.Timers.Timer();
        m_waitTime.Interval = m_delayTime;
        m_waitTime.Elapsed += new ElapsedEventHandler(theout);
        m_waitTime.AutoReset = true;
        m_waitTime.Enabled = false;
    }
    public void theout(object source, System.Timers.ElapsedEventArgs e)
    {
        m_NeedQuit = true;
    }

    void OnDestroy()
    {
        // Closed before Start, the pop-up has no timer.
        if (m_waitTime != null) { m_waitTime.Dispose(); }
    }

    #region 动画消息
    void FontAnimPlayOnce()
    {
        FontAnim.enabled = true;
        LightBG.SetActive(true);
    } 
    #endregion
}
