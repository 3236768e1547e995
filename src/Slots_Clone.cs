/*
 * A view that plays the clone effect on one reel. F_Init sets the tween path and the target icon
 * and prepares six sprite animations from an atlas picked by that icon. Start plays the sound,
 * enables the tweens and starts the animations, which Update advances only while m_PlayAnim is
 * set. When OnCloneEnd is called, the three slots of the chosen reel in the slots data get the new
 * icon and IconStopChangeClone is broadcast. An EndClone event, registered for in Awake,
 * unregisters the handler and destroys the object. Start relies on F_Init having bound the
 * animations.
 */
using UnityEngine;

public class Slots_Clone : ViewBase, EventHandler
{
    public TweenPosition ClonePosition;
    public TweenScale CloneScale;

    private int m_changeReel;			//the reel whose icons change
    /// <summary>
    /// Parsed from the iconID string in F_Init; the values 8 and 9 select an animation atlas in
    /// F_InitAnim.
    /// </summary>
    private int m_changeValue;			//改变为的图标值

    private AudioClip m_Audio;			//音效
    private AudioSource m_Source;		//音效播放源

    public UIAtlas CloneAtlas;			//Wild流血动效图集
    public UISprite Clone_1Img;			//Wild流血动效
    public UISprite Clone_2Img;			//Wild流血动效
    public UISprite Clone_3Img;			//Wild流血动效
    public UISprite Clone_4Img;			//Wild流血动效
    public UISprite Clone_5Img;			//Wild流血动效
    public UISprite Clone_6Img;			//Wild流血动效

    /// <summary>
    /// One handle per Clone_nImg sprite, bound to the shared atlas in F_InitAnim and ticked each
    /// frame in Update.
    /// </summary>
    AnimHandle Clone_1Anim = new AnimHandle();
    AnimHandle Clone_2Anim = new AnimHandle();
    AnimHandle Clone_3Anim = new AnimHandle();
    AnimHandle Clone_4Anim = new AnimHandle();
    AnimHandle Clone_5Anim = new AnimHandle();
    AnimHandle Clone_6Anim = new AnimHandle();
   
    private bool m_PlayAnim;
    /// <summary>
    /// PlayAnimLastFrame adds one to m_AnimCount per call; the 27th call reaches this limit and
    /// destroys the object through F_PlayAnimEnd.
    /// </summary>
    private int m_AnimMaxCount = 27;
    private int m_AnimCount = 0;

    void Awake()
    {
        // Awake runs before any Start, so the manager lookup has to happen here before the event
        // manager and slots data are used.
        safeUseDB();
        m_ControlMgr.m_EventMgr.RegisterEvent(EM_GAMEEVENT.EndClone, this);

        // The clone clip is loaded only when a clone sound is configured; otherwise m_Audio stays
        // null and PlayEff is handed null.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty)
        {
            initSoundEff();
        }
    }
    // Use this for initialization
    void Start()
    {
        // The order is sound first, then the position and scale tweens, then the sprite
        // animations.
        PlayEff();
        ClonePosition.enabled = true;
        CloneScale.enabled = true;
        SatrtPlayAnim();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_PlayAnim)
        {
            Clone_1Anim.F_Update();
            Clone_2Anim.F_Update();
            Clone_3Anim.F_Update();
            Clone_4Anim.F_Update();
            Clone_5Anim.F_Update();
            Clone_6Anim.F_Update();
        }
    }

    #region EventHandler members Implementation
    /// <summary>
    /// Only EndClone is acted on; any other event id is ignored.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EndClone)
        {
            DestoryClone();
        }
    }
    #endregion

    #region --------- 对外接口 -----------
    //init
    public void F_Init(float moveX, string iconID, int changeReel)
    {
        // From keeps the current local x and y, and to keeps y but takes moveX, so the tween
        // slides horizontally. z is forced to -5 at both ends.
        ClonePosition.from.x = ClonePosition.transform.localPosition.x;
        ClonePosition.from.y = ClonePosition.transform.localPosition.y;
        ClonePosition.from.z = -5f;

        ClonePosition.to.x = moveX;
        ClonePosition.to.y = ClonePosition.transform.localPosition.y;
        ClonePosition.to.z = -5f;
        m_changeReel = changeReel;
        // int.Parse throws on a non-numeric iconID, before F_InitAnim can run.
        m_changeValue = int.Parse(iconID);

        F_InitAnim();
    }

   //动效播放完成
    void OnCloneEnd()
    {
        ChangeIconAndEnd();
    }
    
    #endregion

    #region --------- 执行函数 -----------
    //改变图标并结束
    void ChangeIconAndEnd()
    {
        // Reel r owns icon indices r * 3 to r * 3 + 2, so reel 2 covers 6, 7 and 8. All three are
        // set before the event carries the new value.
        int iconStart = m_changeReel * 3;
        m_ControlMgr.m_DBMgr.m_slotsDB.F_SetIconIntByIndex(iconStart, m_changeValue);
        m_ControlMgr.m_DBMgr.m_slotsDB.F_SetIconIntByIndex(iconStart + 1, m_changeValue);
        m_ControlMgr.m_DBMgr.m_slotsDB.F_SetIconIntByIndex(iconStart + 2, m_changeValue);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.IconStopChangeClone, m_changeValue, null);
    }
   
    //销毁克隆
    void DestoryClone()
    {
        // Unregistering first means the event manager no longer holds this handler once the object
        // is gone.
        UnregisterObjEvent(this);
        Destroy(this.gameObject);
    }

    //音效初始化
    void initSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The first call serves as an existence test through UnityEngine.Object's bool conversion;
        // only a found clip is stored, so otherwise m_Audio stays null.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone))
        {
            m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone);
        }
    }
    //播放音效
    public void PlayEff()
    {
        // An effects setting of 0 skips the sound entirely.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            // Either branch starts a fresh source. When the clip is already playing, the source
            // this instance last started, if any, is stopped first.
            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_Audio))
            {
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
            }else{
                if (m_Source)
                {
                    m_Source.Stop();
                }
                m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
            }
        }
    }


   //根据改变后的图标我们需要变更Wild流血动画
    public void F_InitAnim()
    {
        // Only icon values 8 and 9 name an animation resource; any other value passes an empty
        // name on to InitWildAnimRes.
        string resName = string.Empty;

        if (m_changeValue == 8)
        {
            resName = "icon_8_Anim";
        }
        else if (m_changeValue == 9)
        {
            resName = "icon_9_Anim";
        }

        // All six sprites share one atlas, start on frame "01", are resized with MakePixelPerfect
        // and run at speed 15.
        UIAtlas Clone_Atlas = InitWildAnimRes(resName, CloneAtlas);

        Clone_1Img.atlas = Clone_Atlas;
        Clone_1Img.spriteName = "01";
        Clone_1Img.MakePixelPerfect();

        Clone_1Anim.F_AddAnimAtlas(Clone_1Img.atlas);
        Clone_1Anim.F_SetPlayAnimObj(Clone_1Img);
        Clone_1Anim.AnimPlaySpeed = 15;

        Clone_2Img.atlas = Clone_Atlas;
        Clone_2Img.spriteName = "01";
        Clone_2Img.MakePixelPerfect();

        Clone_2Anim.F_AddAnimAtlas(Clone_2Img.atlas);
        Clone_2Anim.F_SetPlayAnimObj(Clone_2Img);
        Clone_2Anim.AnimPlaySpeed = 15;


        Clone_3Img.atlas = Clone_Atlas;
        Clone_3Img.spriteName = "01";
        Clone_3Img.MakePixelPerfect();

        Clone_3Anim.F_AddAnimAtlas(Clone_3Img.atlas);
        Clone_3Anim.F_SetPlayAnimObj(Clone_3Img);
        Clone_3Anim.AnimPlaySpeed = 15;

        Clone_4Img.atlas = Clone_Atlas;
        Clone_4Img.spriteName = "01";
        Clone_4Img.MakePixelPerfect();

        Clone_4Anim.F_AddAnimAtlas(Clone_4Img.atlas);
        Clone_4Anim.F_SetPlayAnimObj(Clone_4Img);
        Clone_4Anim.AnimPlaySpeed = 15;

        Clone_5Img.atlas = Clone_Atlas;
        Clone_5Img.spriteName = "01";
        Clone_5Img.MakePixelPerfect();

        Clone_5Anim.F_AddAnimAtlas(Clone_5Img.atlas);
        Clone_5Anim.F_SetPlayAnimObj(Clone_5Img);
        Clone_5Anim.AnimPlaySpeed = 15;

        Clone_6Img.atlas = Clone_Atlas;
        Clone_6Img.spriteName = "01";
        Clone_6Img.MakePixelPerfect();

        Clone_6Anim.F_AddAnimAtlas(Clone_6Img.atlas);
        Clone_6Anim.F_SetPlayAnimObj(Clone_6Img);
        Clone_6Anim.AnimPlaySpeed = 15;
    }

    //开始播放Wild动画
    void SatrtPlayAnim()
    {
        // This is set before starting so Update begins ticking the handles; a handle that is
        // already playing is not restarted.
        m_PlayAnim = true;

        Clone_1Img.enabled = true;
        if (!Clone_1Anim.IsPlayingAnim)
        {
            Clone_1Anim.F_StartPlayAnim(true, true, null, string.Empty);
        }

        Clone_2Img.enabled = true;
        if (!Clone_2Anim.IsPlayingAnim)
        {
            Clone_2Anim.F_StartPlayAnim(true, true, null, string.Empty);
        }

        Clone_3Img.enabled = true;
        if (!Clone_3Anim.IsPlayingAnim)
        {
            Clone_3Anim.F_StartPlayAnim(true, true, null, string.Empty);
        }

        Clone_4Img.enabled = true;
        if (!Clone_4Anim.IsPlayingAnim)
        {
            Clone_4Anim.F_StartPlayAnim(true, true, null, string.Empty);
        }

        Clone_5Img.enabled = true;
        if (!Clone_5Anim.IsPlayingAnim)
        {
            Clone_5Anim.F_StartPlayAnim(true, true, null, string.Empty);
        }

        Clone_6Img.enabled = true;
        if (!Clone_6Anim.IsPlayingAnim)
        {
            Clone_6Anim.F_StartPlayAnim(true, true, null, string.Empty);
        }
    }

    /// <summary>
    /// Reuses an atlas cached under resName by the atlas manager. On a miss, it builds one from the
    /// current mission's texture of that name, with modelAtlas as the model.
    /// </summary>
    UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas iconAnimAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (iconAnimAtlas == null)
        {
            string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D iconAnimTex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, resName);
            iconAnimAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(iconAnimTex, resName, modelAtlas, "line");
        }
        return iconAnimAtlas;
    }

    //局部动画播放结束事件回调
    void PlayAnimLastFrame()
    {
        m_AnimCount++;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
    }

    //动画播放完成处理
    public void F_PlayAnimEnd()
    {
        // Resets the loop counter before destroying the object.
        m_AnimCount = 0;
        Destroy(this.gameObject);
    }
    #endregion
}
