/*
 * Runs one covered box of a pick mini game. The parent calls F_InitSelBox to hand over image
 * names, touch size and index, and this must happen before Start, because Start reads those fields
 * to load the cover image and size the collider and label. A click sends "askOpenOther" with the
 * index to the parent instead of opening the box. F_OpenItem marks the box open, reads its value
 * from the redouble DB and starts a 0.5 s wait, after which Update calls PlayOpenSelectItem to
 * show a score, multiplier or pick image. At mini game end, unopened boxes open greyed and opened
 * empty ones flash.
 */
using UnityEngine;

/// <summary>
///  翻牌游戏显示格子
/// </summary>
public class MutilBox_pre : ViewBase, EventHandler
{
    /// <summary>
    /// 盖住箱子的碰撞区域
    /// </summary>
    public BoxCollider SelectClickBox;
    /// <summary>
    /// 盖住箱子的图片
    /// </summary>
    public UISprite covertImg;
    /// <summary>
    /// 盖住箱子的图片的过渡
    /// </summary>
    public TweenAlpha m_covertTweenShow;
    /// <summary>
    /// 箱子里显示的图片
    /// </summary>
    public UISprite ContentImg;
    /// <summary>
    /// 图片过渡
    /// </summary>
    public TweenAlpha ContentTween;
    /// <summary>
    /// 翻出分数Lab
    /// </summary>
    public UILabel ScoreNum;
    /// <summary>
    /// 分数Lab的过渡
    /// </summary>
    public TweenAlpha ScoreTween;
    /// <summary>
    /// 多开一次
    /// </summary>
    public GameObject RedFly;
    /// <summary>
    /// pick数量增加
    /// </summary>
    public GameObject GreenFly;
    /// <summary>
    /// 小箱子显示的图片
    /// </summary>
    private string m_showImgName = string.Empty;
    /// <summary>
    /// 小箱子盖住的图片 名字
    /// </summary>
    private string m_coverImgName = string.Empty;
    /// <summary>
    /// 如果是分数需要显示的 名字
    /// </summary>
    private string m_scoreImgName = string.Empty;
    /// <summary>
    /// 增加倍数的图片名字
    /// </summary>
    private string m_AddMutli = string.Empty;
    /// <summary>
    /// 添加pick的名字
    /// </summary>
    private string m_AddPicks = string.Empty;
    /// <summary>
    /// 开箱子等待时间
    /// </summary>
    private float m_openWait = 0.5f;
    /// <summary>
    /// 是否已经打开
    /// </summary>
    private bool m_IsOpen = false;
    /// <summary>
    /// 是不是在小游戏结束的时候被打开的
    /// </summary>
    private bool m_IsEndOpen = false;
    /// <summary>
    /// 是否正在等待打开
    /// </summary>
    private bool m_IsClickOpen = false;
    /// <summary>
    /// 开箱子后获取的内容
    /// </summary>
    private int m_boxScore = 0;
    /// <summary>
    /// 碰撞箱的宽
    /// </summary>
    private float m_TouchX = 0;
    /// <summary>
    /// 碰撞箱的高度
    /// </summary>
    private float m_TouchY = 0;
    /// <summary>
    /// 开箱子计时
    /// </summary>
    private float m_waitCount = 0;
    /// <summary>
    /// 选择时的音效  
    /// </summary>
    private AudioClip m_SelScore = null;
    /// <summary>
    /// 结束时打开的是空格子 闪动几次
    /// </summary>
    private bool m_IsNeedFlash = false;
    /// <summary>
    /// 闪烁中当前是否显示
    /// </summary>
    private bool m_IsFlashShow = true;
    /// <summary>
    /// 闪烁的次数
    /// </summary>
    private int m_FlashCount = 0;
    /// <summary>
    /// 闪烁的最大次数
    /// </summary>
    private int m_FlashMaxCount = 2;
    /// <summary>
    /// 闪烁一次的时候显示的时间
    /// </summary>
    private float m_FlashShowTime = 0.7f;
    /// <summary>
    /// 闪烁一次的时候隐藏的时间
    /// </summary>
    private float m_FlashHideTime = 0.3f;
    /// <summary>
    /// 闪烁的时间计数
    /// </summary>
    private float m_FlashTimeCount = 0;
    /// <summary>
    /// 这个格子的编号
    /// </summary>
    private int m_Index = 0;
    /// <summary>
    /// 父节点
    /// </summary>
    private Transform m_ParentTrans = null;
    /// <summary>
    /// Keeps the parent transform because fly objects spawned by CreatFlyObj are placed in the
    /// parent's space, next to this box.
    /// </summary>
    private void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.miniGameEnd, this);
        m_ParentTrans = gameObject.transform.parent;
        // If F_InitSelBox has not run yet, the cover name is empty, the collider size is 0 by 0
        // and index 0's zoom is used.
        SetImg();
        InitAudioRes();
    }

    private void Update()
    {
        if (m_IsClickOpen)
        {
            // The wait only counts while m_IsClickOpen is set. It needs strictly more than
            // m_openWait, so at a steady 60 fps (about 0.0167 s per frame) the content appears on
            // the 31st frame (about 0.517 s).
            m_waitCount += Time.deltaTime;
            if (m_waitCount > m_openWait)
            {
                m_IsClickOpen = false;
                // The timer is reset, so a later F_OpenItem waits the full time again.
                m_waitCount = 0;
                PlayOpenSelectItem();
            }
        }

        // A flash cycle shows the content for 0.7 s and hides it for 0.3 s, and the count rises
        // when it shows again. With a maximum of 2, the flashing runs about 2.0 s and ends with
        // the image visible.
        if (m_IsNeedFlash)
        {
            m_FlashTimeCount += Time.deltaTime;
            if (m_IsFlashShow)
            {
                if (m_FlashTimeCount >= m_FlashShowTime)
                {
                    // Each phase restarts from zero rather than subtracting the elapsed time, so
                    // overshoot from a long frame is dropped.
                    m_FlashTimeCount = 0;
                    m_IsFlashShow = false;
                    ContentImg.enabled = false;
                }
            }
            else
            {
                if (m_FlashTimeCount >= m_FlashHideTime)
                {
                    m_FlashTimeCount = 0;
                    m_IsFlashShow = true;
                    ContentImg.enabled = true;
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
    /// Does not check EventId and acts the same for any event delivered. Start registers it only
    /// for miniGameEnd.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, System.Object Parameter1, System.Object Parameter2)
    {
        // An unopened box is opened here as an end-of-game box. Its value is read inside
        // F_OpenItem, so it never reaches the flash check below.
        if (!m_IsOpen)
        {
            F_GameEnd();
            return;
        }

        // A value of 0 is an empty box. Only a box that was already open when the event arrives
        // starts flashing.
        if (m_boxScore == 0)
        {
            m_IsNeedFlash = true;
        }
    }

    /// <summary>
    ///  初始化图片
    /// </summary>
    private void SetImg()
    {
        // Images come from the resource pack named after the current mission and are put into the
        // "AllPngWH" atlas.
        string resName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        Texture2D NeedImg = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(resName, m_coverImgName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(covertImg, m_coverImgName, NeedImg, "AllPngWH", string.Empty);

        SelectClickBox.size = new Vector3(m_TouchX, m_TouchY, 1);

        // The z value of -1 puts the score label in front of the box images.
        ScoreNum.transform.localPosition = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.x, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.y, -1);
        ScoreNum.transform.localScale = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.x, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.y, 1);

        // Multiplies the cover's existing scale by the zoom for this index, so zoom 1.2 on scale
        // 100 gives 120. A second call would compound the scaling. m_Index must be within the
        // range of CovertImgZoom.
        float x = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * covertImg.transform.localScale.x;
        float y = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * covertImg.transform.localScale.y;

        covertImg.transform.localScale = new Vector3(x,y,1);
    }

    /// <summary>
    /// 初始化小格子
    /// </summary>
    public void F_InitSelBox(string CovImgName, string scoreName, string MutliName, string PickName, float touchX, float touchY, int Index)
    {
        // Only stores the values. They take effect in Start (cover, collider, zoom) and in
        // PlayOpenSelectItem (content image).
        m_scoreImgName = scoreName;
        m_AddMutli = MutliName;
        m_AddPicks = PickName;

        m_coverImgName = CovImgName;
        m_TouchX = touchX;
        m_TouchY = touchY;
        m_Index = Index;
    }

    /// <summary>
    /// 初始化声音资源
    /// </summary>
    private void InitAudioRes()
    {
        string resName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The hit sound is loaded once, by name, from the current mission's pack. PlayAudio plays
        // it only when effects are switched on.
        m_SelScore = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resName, "MiniGameHitScore");
    }

    /// <summary>
    ///  点击的回调
    /// </summary>
    private void OnClick()
    {
        // Clicks on an open box are ignored. For a closed box, the parent decides whether to open
        // it and calls F_OpenItem.
        if (!m_IsOpen)
        {
            transform.parent.gameObject.SendMessage("askOpenOther", m_Index);
        }
    }

    /// <summary>
    /// 结束开空盒子
    /// </summary>
    public void F_GameEnd()
    {
        // The flag must be set before F_OpenItem, so PlayOpenSelectItem greys the box and skips
        // the fly animation and the sound.
        m_IsEndOpen = true;
        F_OpenItem();
    }

    public bool V_IsOpen
    {
        get { return m_IsOpen; }
    }

    /// <summary>
    ///  打开这个格子
    /// </summary>
    public void F_OpenItem()
    {
        // The box counts as open from now on, even during the 0.5 s wait, so further clicks and
        // the end event treat it as opened.
        m_IsOpen = true;
        m_IsClickOpen = true;
        // This class reads the value as follows: above 0 is a score, -1 is a multiplier, -2 is an
        // extra pick and 0 is empty.
        m_boxScore = m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetGameSelNum();
    }

    /// <summary>
    /// 初始化显示的标签
    /// </summary>
    private void SetScoreLab()
    {
        ScoreNum.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ScoreColor;
    }

    private void PlayAudio()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelScore, false);
        }
    }

    /// <summary>
    ///  点击确认后开箱子
    /// </summary>
    private void PlayOpenSelectItem()
    {
        if (m_boxScore > 0)
        {
            //直接显示分数
            SetScoreLab();
            // "n0" adds group separators and drops decimals, so 12500 shows as "12,500" in a
            // culture that uses commas.
            ScoreNum.text = m_boxScore.ToString("n0");
            m_showImgName = m_scoreImgName;
        }
        else
        {
            //需要创建飞入动画  获取倍数 减少pick
            if (m_boxScore == -1)
            {
                m_showImgName = m_AddMutli;
            }
            else if (m_boxScore == -2)
            {
                m_showImgName = m_AddPicks;
            }
            // Non-score results hide the number label, and only the image represents them.
            ScoreNum.enabled = false;
            // Boxes opened at game end get no fly animation, so the multiplier and pick counters
            // are not driven after the game.
            if (!m_IsEndOpen)
            {
                CreatFlyAnim();
            }
        }
        string resName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_showImgName != string.Empty)
        {
            Texture2D NeedImg = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(resName, m_showImgName);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ContentImg, m_showImgName, NeedImg, "AllPngWH", string.Empty);
        }

        // Applies the same per-index zoom as the cover, multiplying the content's current scale.
        float x = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * ContentImg.transform.localScale.x;
        float y = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * ContentImg.transform.localScale.y;
        ContentImg.transform.localScale = new Vector3(x, y, 1);
        //打开要显示的动画播
        ScoreTween.enabled = true;
        // Enabling the tweens starts the fade-in of the label and the content image.
        ContentTween.enabled = true;
        // The cover is tinted in every case. Content and label are greyed as well only for boxes
        // opened at game end.
        covertImg.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
        if (m_IsEndOpen)
        {
            ContentImg.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
            ScoreNum.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
        }
        else
        {
            PlayAudio();
        }
    }

    private void CreatFlyAnim()
    {
        // A multiplier flies the green object toward MultipPos. An extra pick flies the red object
        // toward ErrInfo, where PicksNum_pre places its remaining-picks label.
        if (m_boxScore == -1)
        {
            CreatFlyObj(GreenFly, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipPos);
        }
        else if (m_boxScore == -2)
        {
            CreatFlyObj(RedFly, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrInfo);
        }
    }

    private void CreatFlyObj(GameObject obj,Vector2 GoPos)
    {
        // The position is taken from the box's local position and used under the same parent, so
        // the fly starts on the box. A z of -25 draws it in front.
        Vector3 pos = new Vector3(transform.localPosition.x, transform.localPosition.y, -25);
        GameObject flyObj = (GameObject)GameObject.Instantiate(obj);
        flyObj.name = "Fly";
        flyObj.transform.parent = m_ParentTrans;
        flyObj.transform.localPosition = pos;
        flyObj.transform.localScale = new Vector3(1, 1, 1);
        // Without a RedFly_pre component the spawned object gets no target and just stays at the
        // box.
        RedFly_pre com = flyObj.GetComponent<RedFly_pre>();
        if (com != null)
        {
            com.Init(GoPos.x, GoPos.y);
        }
    }
}
