/*
 * Drives one box of a pick-a-box mini game and a scrolling notice banner. Each SelectSameItem_pre
 * gets its cover name, touch size and index from F_InitSameBox before Start, and Start uses them
 * to load the cover sprite, size the click box and scale images for that index. A click or the
 * miniGameEnd event only asks the parent, by SendMessage "askOpenOther", to open the box.
 * F_OpenItem then reveals the score and content image, after a short delay for a click or at once
 * and greyed once the game has ended. F_SameScoreFlash makes boxes with a matching score blink.
 * PostInfo_pre survives scene loads and slides its label until it has fully left the left edge.
 */
using UnityEngine;
using System;

public class SelectSameItem_pre : ViewBase, EventHandler
{
    public BoxCollider SelectClickBox;
    public UISprite covertImg;//盖的图片
    public TweenAlpha m_covertTweenShow;//开头时用的透明度动画播放器
    public UISprite ContentImg;//详细内容
    public TweenAlpha ContentTween;//透明度
    public UILabel ScoreNum;//分数显示
    public TweenAlpha ScoreTween;

    public UIPanel SelPanel;

    /// <summary>
    /// Content image name; F_OpenItem appends to it rather than replacing it, so it starts empty.
    /// </summary>
    private string m_showImgName = string.Empty;
    private string m_coverImgName = string.Empty;

    private bool m_IsOpen;//是否打开确认
    private bool m_IsEndOpen;//游戏是否结束
    private int m_boxScore;//分数大小
    /// <summary>
    /// Width and height given to SelectClickBox in SetImg; they are set only by F_InitSameBox.
    /// </summary>
    private float m_TouchX;//点击的范围大小
    private float m_TouchY;
    /// <summary>
    /// Seconds since a click-open began, compared with m_openWait in Update.
    /// </summary>
    private float m_waitCount;
    private float m_openWait = 0.5f;
    private bool m_IsClickOpen;//是否是点开的
    private AudioClip m_SelScore;//分数音效
    private int m_Index;//序列

    /// <summary>
    /// While m_IsNeedFlash is set, the score label shows for m_FlashShowTime, hides for
    /// m_FlashHideTime, and repeats m_FlashMaxCount times.
    /// </summary>
    private bool m_IsNeedFlash;
    private int m_FlashCount;
    private bool m_IsFlashShow = true;
    private int m_FlashMaxCount = 2;
    private float m_FlashTimeCount;
    private float m_FlashShowTime = 0.7f;
    private float m_FlashHideTime = 0.3f;

    /// <summary>
    /// F_InitSameBox must run before this, since SetImg reads the cover name, touch size and index
    /// it stores.
    /// </summary>
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.miniGameEnd, this);
        SetImg();
        InitAudioRes();
    }

    void Update()
    {
        // Delays the reveal of a clicked box, e.g. at 60 fps about 31 frames pass before the wait
        // exceeds 0.5 s, then PlayOpenSelectItem runs once and the flag clears.
        if (m_IsClickOpen)
        {
            m_waitCount += Time.deltaTime;

            if (m_waitCount > m_openWait)
            {
                m_IsClickOpen = false;
                m_waitCount = 0;
                PlayOpenSelectItem();
            }
        }

        // Each cycle is 0.7 s shown then 0.3 s hidden; the count rises only when the label
        // returns, so after two cycles (2 s) it ends visible and the flashing stops.
        if (m_IsNeedFlash)
        {
            m_FlashTimeCount += Time.deltaTime;
            if (m_IsFlashShow)
            {
                if (m_FlashTimeCount >= m_FlashShowTime)
                {
                    m_FlashTimeCount = 0;
                    m_IsFlashShow = false;
                    ScoreNum.enabled = false;
                }
            }
            else
            {
                if (m_FlashTimeCount >= m_FlashHideTime)
                {
                    m_FlashTimeCount = 0;
                    m_IsFlashShow = true;
                    ScoreNum.enabled = true;

                    m_FlashCount++;
                    if (m_FlashCount >= m_FlashMaxCount)
                    {
                        m_IsNeedFlash = false;
                        m_FlashCount = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Event id and parameters are ignored. Marks the game as ended so a later F_OpenItem reveals
    /// at once, and asks the parent to open this box only if it is still closed.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        m_IsEndOpen = true;
        //其实游戏结束时就是选择全部显示
        if (!m_IsOpen)
        {
            transform.parent.gameObject.SendMessage("askOpenOther", m_Index);
        }
    }

    private void SetImg()
    {
        // Loads the cover texture from the current mission's resource pack, then sets the sprite's
        // atlas again by name.
        string projName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D t2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(projName, m_coverImgName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(covertImg, m_coverImgName, t2D, "AllPngWH", string.Empty);

        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(covertImg, m_coverImgName, "AllPngWH", string.Empty);
        SelectClickBox.size = new Vector3(m_TouchX, m_TouchY, 1);

        #region 位置和缩放
        ScoreNum.transform.localPosition = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.x, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.y, -1);
        ScoreNum.transform.localScale = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.x, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.y, 1);

        // The per-index zoom multiplies the current scale, e.g. zoom 1.2 on a scale of 0.5 gives
        // 0.6; CovertImgZoom needs an entry for m_Index.
        float zoomX = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * (covertImg.transform.localScale.x);
        float zoomY = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * (covertImg.transform.localScale.y);
        covertImg.transform.localScale = new Vector3(zoomX, zoomY, 1);
        #endregion
    }
    /// <summary>
    /// 这个反正一局只做一次
    /// </summary>
    public void F_InitSameBox(string CovImgName, float touchX, float touchY, int Index)
    {
        m_coverImgName = CovImgName;
        m_TouchX = touchX;
        m_TouchY = touchY;
        m_Index = Index;
    }
    private void InitAudioRes()
    {
        string projName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_SelScore = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(projName, "MiniGameHitScore"); 
    }
    /// <summary>
    /// Clicks after the game ends or on an open box do nothing; the opening itself happens in
    /// F_OpenItem, not here.
    /// </summary>
    void OnClick()
    {
        if (!m_IsEndOpen && !m_IsOpen)
        {
            transform.parent.gameObject.SendMessage("askOpenOther", m_Index);
        }
    }
    /// <summary>
    /// 游戏结束了
    /// </summary>
    public void F_GameEnd()
    {
        m_IsEndOpen = true;
    }

    //不需要关闭
    public bool V_IsOpen
    {
        get { return m_IsOpen; }
    }
    
    /// <summary>
    /// 外面调用时打开
    /// </summary>
    public void F_OpenItem(int score, string ContentImgName)
    {
        m_IsOpen = true;

        m_boxScore = score;
        m_showImgName += ContentImgName;

        //如果游戏结束了，那么就直接显示分数和图片
        if (m_IsEndOpen)
        {
            PlayOpenSelectItem();
        }
        else
        {
            m_IsClickOpen = true;
        }
    }

    private void SetScoreLab()
    {
        ScoreNum.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ScoreColor;
    }

    #region 播放音效，循环做一次
    private void PlayAudio()
    {
        // Plays only when the effect setting is nonzero.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelScore, false);
        }
    }
    #endregion


    //以下为私有函数
    private void PlayOpenSelectItem()
    {
        SetScoreLab();
        // "n0" uses group separators and no decimals, e.g. 12345 becomes 12,345 in an English
        // culture.
        ScoreNum.text = m_boxScore.ToString("n0");

        string projName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D t2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(projName, m_showImgName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ContentImg, m_showImgName, t2D, "AllPngWH", string.Empty);

        #region 图片缩放(字不用，因为本来就在盒子里就不缩放了，反而显得不大一样)
        float zoomX = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * (ContentImg.transform.localScale.x);
        float zoomY = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * (ContentImg.transform.localScale.y);
        ContentImg.transform.localScale = new Vector3(zoomX, zoomY, 1);
        #endregion

        ContentTween.enabled = true;
        ScoreTween.enabled = true;

        // Plays the cover's alpha tween in reverse so the cover fades off the revealed content.
        m_covertTweenShow.Play(false);

        // Boxes opened by the end of the game are tinted with NotSelColor and stay silent; only
        // boxes opened before the end play the sound.
        if (m_IsEndOpen)
        {
            ContentImg.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
            ScoreNum.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
        }
        else
        {
            #region 播放音效
            PlayAudio();
            #endregion
        }
    }
    //以下为响应其他事件
    public void F_SameScoreFlash(int score)
    {
        // Only a box whose score equals the given one blinks; an unopened box keeps score 0.
        if (score == m_boxScore)
        {
            m_IsNeedFlash = true;
        }
    }
}

/// <summary>
/// 建议飘屏的显示长度在多个屏幕下都是一样的，比如如果英文屏幕上的字数较多的话，需要字体更小。
/// </summary>
public class PostInfo_pre : ViewBase, TipsHandler
{
    /** 飘屏信息 */
    public UILabel PostInfo;
    /** 飘屏信息的背景  页可以使用一个 label，空格多一些即可*/
    public UISprite PostBack;

    public TweenPosition infoMoveAnim;

    private float m_EndFontX;
    private string m_Info = "jiaolongnihao";
    private float m_FontX = 550f;

    void Start()
    {
        // Kept across scene loads; MoveEnd is what destroys it.
        GameObject.DontDestroyOnLoad(this.gameObject);
        safeUseDB();
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(PostBack, "PostInfo/PostBack", "AllPngWH", string.Empty);
        PostInfo.text = m_Info;
        // The end x lies past the left edge by the label's scaled width, e.g. width 300 at scale
        // 0.8 gives -(550 + 240) = -790.
        m_EndFontX = -(m_FontX + PostInfo.relativeSize.x * PostInfo.transform.localScale.x);
        infoMoveAnim.to.x = m_EndFontX;
        infoMoveAnim.enabled = true;
    }

    public void F_ShowTip(string Parameter)
    {
        // Only stores the text; the label takes m_Info in Start, so text stored after Start does
        // not change it.
        m_Info = Parameter;
    }

    /// <summary>
    /// Removes the banner object; nothing in this class calls it.
    /// </summary>
    private void MoveEnd()
    {
        GameObject.Destroy(this.gameObject);
    }
}
