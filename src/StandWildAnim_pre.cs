/*
 * Plays a wild-symbol animation made of a start part followed by a looping part. F_Init must set
 * the row before Start, where rows 0, 1 and 2 select the start resource and any other row leaves
 * its name empty. Both textures come from the current mission's resource pack and become two
 * atlases, which are added to the AnimHandle in start-then-loop order. CheckNeedReptIndex keeps
 * the animation cycling over the later frames.
 */
using UnityEngine;

public class StandWildAnim_pre : ViewBase
{
    public UISprite AnimSprite;
    public UIAtlas StandWildStart;
    public UIAtlas StandWildLoop;

    private int m_RowNum;
    private AnimHandle m_animObj = new AnimHandle();
    /// <summary>
    /// When playback reaches this frame, it jumps back to m_NewStartAnimIndex.
    /// </summary>
    private int m_MaxAnimIndex = 32;
    private int m_NewStartAnimIndex = 11;

    public void F_Init(int RowNum)
    {
        m_RowNum = RowNum;
    }

    void Start()
    {
        safeUseDB();
        string playStartName = string.Empty;
        string playLoopName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LoopResName;
        string playMissName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        switch (m_RowNum)
        {
            case 0:
                playStartName = m_ControlMgr.m_DBMgr.m_slotsDB.V_ZeroResName;
                break;
            case 1:
                playStartName = m_ControlMgr.m_DBMgr.m_slotsDB.V_OneResName;
                break;
            case 2:
                playStartName = m_ControlMgr.m_DBMgr.m_slotsDB.V_TwoResName;
                break;
        }
        Texture2D anim;
        anim = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(playMissName, playStartName);
        // The start atlas is added to the handle before the sprite is switched to the loop atlas,
        // so the handle holds both.
        AnimSprite.atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(anim, playStartName, StandWildStart, "line");
                m_animObj.F_AddAnimAtlas(AnimSprite.atlas);
        anim = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(playMissName, playLoopName);
        AnimSprite.atlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(anim, playLoopName, StandWildLoop, "line");

        m_animObj.F_AddAnimAtlas(AnimSprite.atlas);
        m_animObj.F_SetPlayAnimObj(AnimSprite);
        m_animObj.AnimPlaySpeed = 10;
        m_animObj.F_StartPlayAnim(true, false, this.gameObject, "CheckNeedReptIndex");


        AnimSprite.MakePixelPerfect();
    }

    void Update()
    {
        // Unlike MissionAnim_pre, the handle advances every frame without a play flag.
        m_animObj.F_Update();
    }

    private void CheckNeedReptIndex()
    {
        // At frame 32, playback goes back to frame 11, so frames 11 to 32 repeat and earlier
        // frames play only once.
        if (m_animObj.AnimPlayIndex == m_MaxAnimIndex)
        {
            m_animObj.AnimPlayIndex = m_NewStartAnimIndex;
            
            m_animObj.F_StartPlayAnim(false, false, this.gameObject, "CheckNeedReptIndex"); //进行播放，从AnimPlayIndex位置开始播放
        }
    }
}
