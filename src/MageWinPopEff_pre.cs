/*
 * Counts a big win up on screen. F_ShowAlert takes the win as text, and Start points a position
 * tween's x at it and plays the sound when effects are on. Update prints the tweened x until
 * AnimEnd shows the exact value, hides the effects and starts a timer. The timer then makes Update
 * close the pop-up with forgo.
 */
using UnityEngine;
using System;
using System.Timers;

public class MageWinPopEff_pre : ViewBase, AlertHandler,EventHandler
{
    #region Fields
    public UILabel WinNum;

    public Transform NumChangeObj;
    public TweenPosition ChangeAnim;

    public AudioClip BigWinSoundEff;

    public TweenScale FontAnim;
    public GameObject LightBack;
    public Animator RotAnim;
    public TweenScale scaleAnim;
    public GameObject Fire;
    public GameObject TopLift;
    public GameObject TopRight;
    public GameObject Left;
    public GameObject Right;

    private float m_WinAllNum;
    private bool m_NeedQuit = false;
    private Timer m_waitTime;
    private AudioSource m_EffSource;

    // 界面来停留时间
    private int m_delayTime = 2000;
    private bool m_IsAnimPlay = true;
    #endregion

    #region Public Methods
    public void F_ShowAlert(string Parameter)
    {
        // float.Parse uses the current culture and throws on text that is not a number.
        m_WinAllNum = float.Parse(Parameter);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    void OnClickClose()
    {
        UnregisterObjEvent(this);
        if (m_EffSource != null) { m_EffSource.Stop(); }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    #endregion

    #region Game Callback
    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        initTime();

        // 开始动起来
        ChangeAnim.to.x = m_WinAllNum;
        // The position tween serves as a counter: its x runs from its start value up to the win,
        // and Update prints that x.
        ChangeAnim.enabled = true;

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            //播放赢钱音效
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BigWinSoundEff, false);
        }
    }

    void Update()
    {
        if (m_IsAnimPlay)
        {
            // Two decimals are shown only when the win has a fraction, so 1234.5 shows as 1,234.50
            // and 1000 as 1,000. For a negative win such as -2.5 the fraction is -0.5, so "n0" is
            // used.
            float fraction = m_WinAllNum - (int)m_WinAllNum;
            if(fraction>0)
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n2");
            }
            else
            {
                WinNum.text = ChangeAnim.transform.localPosition.x.ToString("n0");
            }
        }

        // The timer callback only sets m_NeedQuit on its own thread. The close runs here in Update
        // on the main thread, where Unity calls are allowed.
        if (m_NeedQuit)
        {
            OnClickClose();
        }
    }
    #endregion

    #region Public Methods
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    /// <summary>
    /// Stops the counting, replaces the tweened number with the exact win, hides the effects, and
    /// starts the 2000 ms timer that ends the pop-up.
    /// </summary>
    void AnimEnd()
    {
        m_IsAnimPlay = false;
        FontAnim.enabled = false;
        //特效停止
        ShowWinText();
        StopFireGold();
        m_waitTime.Enabled = true;
    }
    #endregion

    #region Private Methods

    void ShowWinText()
    {
        float fraction = m_WinAllNum - (int)m_WinAllNum;
        if (fraction > 0)
        {
            WinNum.text = m_WinAllNum.ToString("n2");
        }
        else
        {
            WinNum.text = m_WinAllNum.ToString("n0");
        }
    }

    void initTime()
    {
        m_waitTime = new System.Timers.Timer();
        m_waitTime.Interval = m_delayTime;
        m_waitTime.Elapsed += new ElapsedEventHandler(theout);
        // AutoReset keeps firing every 2000 ms until the pop-up is destroyed. The flag being set
        // again has no further effect once the alert is closed.
        m_waitTime.AutoReset = true;
        m_waitTime.Enabled = false;
    }
    public void theout(object source, ElapsedEventArgs e)
    {
        m_NeedQuit = true;
    }

    void OnDestroy()
    {
        // Closed before Start, the pop-up has no timer.
        if (m_waitTime != null) { m_waitTime.Dispose(); }
    }

    void FontAnimPlayOnce()
    {
        FontAnim.Play(false);
    }
    void StopFireGold()
    {
        Fire.SetActive(false);
        TopLift.SetActive(false);
        TopRight.SetActive(false);
        Left.SetActive(false);
        Right.SetActive(false);
    }

    /// <summary>
    /// MoveEnd and RotEnd chain the effects. After the move, the rotation runs with the light
    /// shown; after the rotation, the scale tween takes over.
    /// </summary>
    void MoveEnd()
    {
        RotAnim.enabled = true;
        LightBack.SetActive(true);
    }
    void RotEnd()
    {
        RotAnim.enabled = false;
        scaleAnim.enabled = true;
    }
    #endregion
}
