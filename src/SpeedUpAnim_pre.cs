/*
 * Plays a speed-up animation above one reel row. F_Init must run before Start: it places the
 * sprite 184 units above the row's first icon and loads the animation atlas, either cached or
 * built from the current mission's pack. Start then begins looped playback with PlayAnimLastFrame
 * as the callback, and Update advances the frames each frame.
 */
using UnityEngine;

public class SpeedUpAnim_pre : ViewBase
{
    public UIAtlas m_speedUpAtlas;
    public UISprite SpecAnimImg;

    Vector3 m_IconPos;
    bool m_PlayAnim;
    int m_AnimCount;
    AnimHandle m_SpeedUpAnim = new AnimHandle();
    int m_AnimMaxCount = 15;
    public void F_Init(int rowNum)
    {
        safeUseDB();
        // rowNum * 3 is the first icon index of the row, so row 2 uses index 6.
        m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(rowNum * 3);
        SpecAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -0.5f);
        string AnimName = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName;
        SpecAnimImg.atlas = InitWildAnimRes(AnimName, m_speedUpAtlas);
        SpecAnimImg.spriteName = "01";
        SpecAnimImg.MakePixelPerfect();
        m_SpeedUpAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
        m_SpeedUpAnim.F_SetPlayAnimObj(SpecAnimImg);
        m_SpeedUpAnim.AnimPlaySpeed = 15;
        Vector3 FreeSpinStartPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(rowNum * 3);
        // This is the same row-start position as m_IconPos; only y moves up by 184, and x stays
        // where it is.
        float PosOffset = FreeSpinStartPos.y + 184f;
        SpecAnimImg.transform.localPosition = new Vector3(SpecAnimImg.transform.localPosition.x, PosOffset, -0.5f);
    }

    void Start()
    {
        safeUseDB();
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        if (!m_SpeedUpAnim.IsPlayingAnim)
        {
            m_SpeedUpAnim.F_StartPlayAnim(true, true, gameObject, "PlayAnimLastFrame");
        }
    }

    void Update()
    {
        if (m_PlayAnim)
        {
            m_SpeedUpAnim.F_Update();
        }
    }

    UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas tempAtals = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (tempAtals == null)
        {
            string path = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tempTex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(path, resName);
            tempAtals = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tempTex, resName, modelAtlas, "line");
        }
        return tempAtals;
    }

    void PlayAnimLastFrame()
    {
        // Counts calls of the playback callback; after 15 of them, F_PlayAnimEnd resets the count
        // and restarts playback with the same callback.
        m_AnimCount++;
        if (m_AnimCount >= m_AnimMaxCount)
        {
            F_PlayAnimEnd();
        }
    }

    public void F_PlayAnimEnd()
    {
        m_AnimCount = 0;
        m_SpeedUpAnim.F_StopPlayAnim();
        m_SpeedUpAnim.F_StartPlayAnim(true, true, gameObject, "PlayAnimLastFrame");
    }
}
