/*
 * Shows a free-bet multiplier pop-up. F_ShowAlert reads the last win and the multiplier type from
 * the slots data, fills the before and after win labels and the multiplier image, loads the sound,
 * and binds a frame animation to ImgFreeBet. Start plays the sound when effects are on. Update
 * advances the frame animation once m_PlayAnim is set. The AnimHandle calls PlayAnimLastFrame back
 * by name on this object; that method counts the calls, replays the animation, and after the set
 * number of plays stops it and returns Cancel to the alert manager.
 */
using UnityEngine;


public class FreeBet_pre : ViewBase, AlertHandler
{
    #region Fields
    public UISprite ImgFreeBetMain;
    public UIAtlas FreeBetAtlas;

    public UISprite ImgFreeBet;//上面中间倍率

    public UILabel StartLab;
    public UILabel EndLab;


    public TweenPosition MidPos;
    public TweenScale MidScale;
    public TweenScale RightScale;

    private bool m_PlayAnim = false;
    AnimHandle m_FreeBetAnim = new AnimHandle();
    /// <summary>
    /// Number of PlayAnimLastFrame callbacks that make one play. With 16 here and
    /// m_AnimPlayMaxCount at 2, the 16th callback starts the second play and the 32nd ends the
    /// pop-up.
    /// </summary>
    private int m_AnimMaxCount = 16;
    private int m_AnimCount = 0;
    private AudioClip m_FreeBet;
    private AudioSource m_EffSource;

    private int m_AnimPlayMaxCount = 2;
    private int m_AnimPlayCount = 0;
    #endregion

    #region Public Methods

    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        initSoundEff();
        Init();
        F_Init();
        // Cleared only after Init has read it as the multiplier type. Moving this line above Init
        // would make Init read 0 instead.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet = 0;
    }

    void OnClickClose()
    {
        if (m_EffSource) { m_EffSource.Stop();}
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    #endregion

    #region Game Callback

    void Start()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            //播放动画音效
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeBet, false);
        }
    }

    void Update()
    {
        if (m_PlayAnim) { m_FreeBetAnim.F_Update(); }
    }

    #endregion
    #region Private Methods
    private void Init()
    {
        // EndLab gets the win cut to a whole number, and StartLab gets that number divided by the
        // multiplier, with two decimals only when the quotient has a fraction. For example,
        // V_LastWin 250.7 with Mulitiply_3 gives EndLab 250 and StartLab 83.33, and with
        // Mulitiply_2 it gives StartLab 125.
        float win = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
        int win_Int = 0;
        string sprite = string.Empty;
        // A value that matches none of the four cases leaves sprite empty and both labels
        // unchanged.
        switch ((EM_MulitiplyType)m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet)
        {
            case EM_MulitiplyType.Mulitiply_1: sprite = "Mulitiply_1";
                win_Int = (int)win;
                EndLab.text = win_Int.ToString();
                // A float made from an int has no fraction, so for Mulitiply_1 the whole-number
                // branch below is taken.
                win = win_Int / 1f;
                win_Int = (int)win;
                if (win > win_Int)
                {
                    StartLab.text = win.ToString("0.00");
                }
                else
                {
                    StartLab.text = win_Int.ToString();
                }
                break; 
            case EM_MulitiplyType.Mulitiply_2: sprite = "Mulitiply_2"; 
                win_Int = (int)win;
                EndLab.text = win_Int.ToString();
                win = win_Int / 2f;
                win_Int = (int)win;
                if (win > win_Int)
                {
                    StartLab.text = win.ToString("0.00");
                }
                else
                {
                    StartLab.text = win_Int.ToString();
                }
                break; 
            case EM_MulitiplyType.Mulitiply_3: sprite = "Mulitiply_3";
                win_Int = (int)win;
                EndLab.text = win_Int.ToString();
                win = win_Int / 3f;
                win_Int = (int)win;
                if (win > win_Int)
                {
                    StartLab.text = win.ToString("0.00");
                }
                else
                {
                    StartLab.text = win_Int.ToString();
                }
                break; 
            case EM_MulitiplyType.Mulitiply_5: sprite = "Mulitiply_5";
                win_Int = (int)win;
                EndLab.text = win_Int.ToString();
                win = win_Int / 5f;
                win_Int = (int)win;
                if (win > win_Int)
                {
                    StartLab.text = win.ToString("0.00");
                }
                else
                {
                    StartLab.text = win_Int.ToString();
                }
                break; 
        }

        string ResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D TextureEle = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(ResName, sprite);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ImgFreeBetMain, sprite, TextureEle, "AllPngWH", string.Empty);
        ImgFreeBetMain.MakePixelPerfect();
    }
    private void initSoundEff()
    {
        string ResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The clip is fetched twice. The first fetch is a presence test through Unity's
        // object-to-bool conversion, so m_FreeBet stays null when the pack has no clip with the
        // name in V_Mulitiply.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ResName, m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply))
        {
            m_FreeBet = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ResName, m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply);
        }
    }
    /// <summary>
    /// OnLeftEnd and OnMidEnd chain the tweens. The end of the left step enables the middle move
    /// and scale, and the end of the middle step enables the right scale.
    /// </summary>
    private void OnLeftEnd()
    {
        MidPos.enabled = true;
        MidScale.enabled = true;
    }

    private void OnMidEnd()
    {
        RightScale.enabled = true;
    }
    #endregion

    public void F_Init()
    {
        safeUseDB();

        string ResName = "MulitiplyAtlas";
        ImgFreeBet.atlas = InitWildAnimRes(ResName, FreeBetAtlas);
        ImgFreeBet.spriteName = "01";

        m_FreeBetAnim.F_AddAnimAtlas(ImgFreeBet.atlas);
        m_FreeBetAnim.F_SetPlayAnimObj(ImgFreeBet);
        m_FreeBetAnim.AnimPlaySpeed = 10;
        ImgFreeBet.transform.localScale = new Vector3(400f, 400f, -4f);
    }

    private void SatrtPlayFreeBetAnim()
    {
        m_PlayAnim = true;
        ImgFreeBet.enabled = true;

        if (!m_FreeBetAnim.IsPlayingAnim)
        {
            m_FreeBetAnim.F_StartPlayAnim(true, true, gameObject, "PlayAnimLastFrame");
        }
    }
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas atlas = null;
        // Reuses an atlas the atlas manager already holds under resName. Otherwise it builds one
        // from the current mission pack's texture of that name, using modelAtlas as the template.
        atlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (atlas == null)
        {
            string ResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D textureEle = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(ResName, resName);
            atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(textureEle, resName, modelAtlas, "line");
        }
        return atlas;
    }
    private void PlayAnimLastFrame()
    {
        ++m_AnimCount;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            RepalyAnim();//动画播放
            ++m_AnimPlayCount;
            if (m_AnimPlayCount >= m_AnimPlayMaxCount)
            {
                // RepalyAnim has already restarted the handle on this call; F_PlayAnimEnd stops it
                // again straight away and closes.
                F_PlayAnimEnd();//动画结束
            }
        }
    }

    private void RepalyAnim()
    {
        m_AnimCount = 0;
        m_FreeBetAnim.F_StopPlayAnim();
        m_FreeBetAnim.F_StartPlayAnim(true, true, gameObject, "PlayAnimLastFrame");
    }

    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_AnimPlayCount = 0;
        ImgFreeBet.enabled = false;
        m_FreeBetAnim.F_StopPlayAnim();
        OnClickClose();
    }
}
