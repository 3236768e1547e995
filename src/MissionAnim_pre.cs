/*
 * Plays a frame animation whose atlas is built from a texture loaded by name, from streaming files
 * or from resources. Atlases are reused when the atlas manager already holds one under that name.
 * One of the F_InitAtlas methods must set up the sprite and AnimHandle before F_StartPlay.
 * PlayingCallBack counts passes through m_PlayMaxPic frames and calls StopPlay after m_AllMaxPic
 * passes, which with the values here is after one pass.
 */
using UnityEngine;

public class MissionAnim_pre : ViewBase
{
    public UIAtlas AnimAtlas;
    public UISprite AnimSprite;

    /// <summary>
    /// Frame index at which one pass counts as finished.
    /// </summary>
    private int m_PlayMaxPic = 18;
    private int m_playSpeed = 10;
    /// <summary>
    /// Number of passes before playback stops.
    /// </summary>
    private int m_AllMaxPic = 1;
    private AnimHandle m_AddAnim = new AnimHandle();
    private int m_countMax;
    private bool m_IsStartPlay = false;
    // Use this for initialization
    void Start()
    {
        safeUseDB();
    }

    // Update is called once per frame
    void Update()
    {
        if(m_IsStartPlay)
        {
            // The handle advances only while m_IsStartPlay is set, and StopPlay clears it.
            m_AddAnim.F_Update();
        }
    }

    public void StopPlay()
    {
        m_IsStartPlay = false;
        m_countMax = 0;
        this.AnimSprite.enabled = false;
        m_AddAnim.F_StopPlayAnim();
    }

    private UIAtlas InitWildAnimStream(string resName, UIAtlas modelAtlas)
    {
        // A cached atlas with this name is returned as is, and a texture is loaded only when none
        // exists.
        UIAtlas item = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (item == null)
        {
            Texture2D tex = m_ControlMgr.m_ResHelper.F_LoadImgFromStreamFile(resName);
            item = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, resName, modelAtlas, "line");
        }

        return item;
    }

    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas item = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (item == null)
        {
            Texture2D tex = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(resName);
            item = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, resName, modelAtlas, "line");
        }

        return item;
    }

    public void F_StartPlay()
    {
        // Calls made while the animation is already playing are ignored.
        if (!m_AddAnim.IsPlayingAnim)
        {
            this.m_AddAnim.F_StartPlayAnim(true, true, this.gameObject, "PlayingCallBack"); //进行播放
            this.AnimSprite.enabled = true;
            this.m_IsStartPlay = true;
        }
    }

    public void F_InitAtlasFromStream(string animSpriteName)
    {
        safeUseDB();
        AnimSprite.atlas = InitWildAnimStream(animSpriteName, this.AnimAtlas);
        // The sprite starts on frame "01" and is sized to it.
        AnimSprite.spriteName = "01";
        AnimSprite.MakePixelPerfect();

        m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
        m_AddAnim.F_SetPlayAnimObj(AnimSprite);
        m_AddAnim.AnimPlaySpeed = this.m_playSpeed;
    }

    public void F_InitAtlasFromRes(string animSpriteName)
    {
        safeUseDB();
        AnimSprite.atlas = InitWildAnimRes(animSpriteName, this.AnimAtlas);
        AnimSprite.spriteName = "01";
        AnimSprite.MakePixelPerfect();

        m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
        m_AddAnim.F_SetPlayAnimObj(AnimSprite);
        m_AddAnim.AnimPlaySpeed = this.m_playSpeed;
    }

    private void PlayingCallBack()
    {
        // Reaching frame 18 wraps to 0 and counts a pass. With m_AllMaxPic at 1, the first pass
        // ends playback.
        if(this.m_AddAnim.AnimPlayIndex >= m_PlayMaxPic)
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
