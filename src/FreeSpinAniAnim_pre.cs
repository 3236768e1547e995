/*
 * Places and loops a long-icon animation at one reel position during free spins. F_Init has to run
 * before Start: it positions the sprite and, when the row has a big-icon start, loads the
 * animation atlas into m_FreeSpinLongIconAnim. Start then begins a looping playback that Update
 * advances each frame. InitWildAnimRes reuses a cached atlas or builds one from the current
 * mission's resource pack.
 */
using UnityEngine;

public class FreeSpinAniAnim_pre : ViewBase
{
    public UIAtlas LongIconAtlas;
    public UISprite SpecAnimImg;

    int m_RowNum;
    Vector3 m_IconPos;
    bool m_PlayAnim;
    AnimHandle m_FreeSpinLongIconAnim = new AnimHandle();


    public void F_Init(int pos)
    {
        safeUseDB();
        m_IconPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(pos);
        SpecAnimImg.transform.localPosition = new Vector3(m_IconPos.x, m_IconPos.y, -2);
        // Each row holds three icon indices, so pos 7 gives row 2, whose first index is 6.
        m_RowNum = pos / 3;
        int ExitsBigIconStart = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetExitsBigIconStartByRow(m_RowNum);
        if (ExitsBigIconStart > -1)
        {
            string AnimName = m_ControlMgr.m_DBMgr.m_slotsDB.V_LongIconFreeSpinAniName;
            SpecAnimImg.atlas = InitWildAnimRes(AnimName, LongIconAtlas);
            SpecAnimImg.spriteName = "01";
            SpecAnimImg.MakePixelPerfect();
            m_FreeSpinLongIconAnim.F_AddAnimAtlas(SpecAnimImg.atlas);
            m_FreeSpinLongIconAnim.F_SetPlayAnimObj(SpecAnimImg);
            m_FreeSpinLongIconAnim.AnimPlaySpeed = 10;
            Vector3 FreeSpinStartPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_RowNum * 3);
            // The sprite is offset from the row's first icon by 184 units for each step past 1, so
            // a start of 3 puts it at the row's y plus 368 and a start of 0 at the row's y minus
            // 184.
            float PosOffset = ((FreeSpinStartPos.y) + (184f * (ExitsBigIconStart-1)));
            SpecAnimImg.transform.localPosition = new Vector3(SpecAnimImg.transform.localPosition.x, PosOffset, -2);
        }
    }

    void Start()
    {
        safeUseDB();
        m_PlayAnim = true;
        SpecAnimImg.enabled = true;
        if (!m_FreeSpinLongIconAnim.IsPlayingAnim)
        {
            m_FreeSpinLongIconAnim.F_StartPlayAnim(true, true, null, string.Empty);
        }
    }

    void Update()
    {
        if (m_PlayAnim)
        {
            m_FreeSpinLongIconAnim.F_Update();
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
}
