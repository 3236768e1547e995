/*
 * Gives the wild sprite an atlas named lockWild. It reuses one the atlas manager already holds, or
 * else builds it from the current mission's WildAnim texture with WildAtlas as the template.
 */
using UnityEngine;

/// <summary>
/// 使用说明：展示替换wild的替换动画
/// </summary>


public class RewardAnim_pre : ViewBase
{
    public UISprite WildSpr;
    public UIAtlas WildAtlas;


    void Start()
    {
        safeUseDB();
        UIAtlas wildAtlas = m_ControlMgr.m_AtlasMgr.F_IsResInResDic("lockWild");
        if (wildAtlas == null)
        {
            string gameName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(gameName, "WildAnim");
            wildAtlas = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(tex, "lockWild", WildAtlas, "lockWild");
        }
        WildSpr.atlas = wildAtlas;
    }

}
