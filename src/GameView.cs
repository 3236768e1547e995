/*
 * Prepares the slots screen for the current mission when the view wakes. It clears the pending
 * mission choice and loads the mission pack's "slots" texture onto the background sprite. Three
 * helpers then load extra textures for the game styles the mission uses and choose a movie or
 * still background. packName and Change are shared by all of them, so packName has to be set
 * before the helpers run, and Change only ever holds the texture loaded last. Novice tips start
 * only when V_NoviceTips is 0.
 */
using UnityEngine;
using MMT;

public class GameView : ViewBase 
{
    public UISprite BackGroundImg;
    public MobileMovieTexture BackPlayMovieImg;        //播放视频的图
    public UISprite ChangeImg;                         //变形图片

    public UIAtlas SpecBounsAtlas;       //奖励图集
    public UIAtlas SpecScatterAtlas;       //分散图集
    public UIAtlas SpecWildAtlas;       //百搭图集
    public UIAtlas SpecChangeAtlas;       //变形图(变形前状态)
    public UIAtlas SpecLongAtlas;       //标准图集（通用，播放视频背景时要过渡用，长条动画，角色闪烁，中奖框）
    public UIAtlas ChangeingAtlas;       //变形中过度图集
    public UIAtlas Round2x2Atlas;       //范围图集
    public UIAtlas Round3x3Atlas;       //范围图集

    public NoviceTipsGame_pre NoviceTipsObj;
    public GameObject NoviceTipsActiveObj;

    string packName = string.Empty;
    Texture2D Change;

	void Awake () 
    {
        safeUseDB();
        //清空掉之前的战斗选项
        m_ControlMgr.m_DBMgr.m_MissionDB.V_WantEnterMission = -1;

        packName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, "slots");
        m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, Change);

        ChangeWildAnimRes();
        CombBlockIconRes();
        ChangeSlotsBackMovie();

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            NoviceTipsActiveObj.SetActive(true);
            NoviceTipsObj.F_Init();
        }
	}
    #region//改变变形资源
    void ChangeWildAnimRes()
    {
        // Runs only for missions with the WildChange style; the config's Play and active names
        // pick the two textures loaded from the pack.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange))
        {
            SlotsMachineDB.ChangeWild TempConfig = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildConfig;
            // ChangeImg serves only as a carrier: its atlas is switched before each
            // F_ChangeImageTexture call, so each texture goes with the atlas set just before it,
            // here SpecChangeAtlas and then ChangeingAtlas.
            ChangeImg.atlas = SpecChangeAtlas;
            Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, TempConfig.Play);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);

            ChangeImg.atlas = ChangeingAtlas;
            Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, TempConfig.active);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
        }
    }
    #endregion
    #region//改变组块图标资源
    void CombBlockIconRes()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.combinedIcon))
        {
            string TempStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombBlockInfo.Same2x2;
            // An empty Same2x2 or Same3x3 name skips that size, so a mission can supply one, both
            // or neither.
            if (TempStr != string.Empty)
            {
                ChangeImg.atlas = Round2x2Atlas;
                Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, TempStr);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
            }

            TempStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombBlockInfo.Same3x3;
            if (TempStr != string.Empty)
            {
                ChangeImg.atlas = Round3x3Atlas;
                Change = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(packName, TempStr);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg, Change);
            }
        }
    }
    #endregion
    #region//老虎机击打背景
    void ChangeSlotsBackMovie()
    {
        // Exactly one of the two background objects ends up active: either the movie object with
        // its Path set, or the still sprite.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IsMovieBack)
        {
            BackPlayMovieImg.Path = m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotsBackMovie;
            BackGroundImg.gameObject.SetActive(false);
            BackPlayMovieImg.gameObject.SetActive(true);
        }
        else
        {
            BackGroundImg.gameObject.SetActive(true);
            BackPlayMovieImg.gameObject.SetActive(false);
        }
    }
    #endregion
}
