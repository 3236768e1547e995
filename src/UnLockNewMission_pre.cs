/*
 * Announces a newly unlocked mission. F_ShowAlert checks whether the mission's resource pack is
 * present and, if not, loads it asynchronously. Start plays the sound when effects are on and
 * shows the mission icon. OnClickToPlay then either asks for a newer game version, loads the pack
 * and enters the game, or goes to the "Scence" scene. Closing plays the close sound, returns forgo
 * and releases the atlas entries tagged icon.
 */
using UnityEngine;

public class UnLockNewMission_pre : ViewBase, AlertHandler, EventHandler
{
    public UISprite MissionIcon;
    public AudioClip NewLevelSoundEff;
    private AudioSource m_EffSource;
    private string MissionResPackPath = string.Empty;
    private bool m_IsHaveResPack = false;
    private bool m_IsCanEnterGame = false;
    private MissionDB.MissionInfo wantMission;

    public AudioClip CloseSound;

    #region Public Methods
    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        // The bundle path is ms/ plus the mission name plus .assetbundle, and it is reused when
        // entering the game.
        MissionResPackPath = "ms/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission + ".assetbundle";

        if (m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission))
        {
            //存在
            Debug.Log("资源包预先存在");
            m_IsHaveResPack = true;
        }
        else
        {
            //异步加载
            m_ControlMgr.m_ResHelper.F_LoadResPack(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission, MissionResPackPath, gameObject, "LoadResPackFinsh_CallBack", true);
        }
    }

    #endregion

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    void LoadResPackFinsh_CallBack(string xml)
    {
        // The loader reports success with the text "1"; any other text marks the pack as absent.
        if (xml == "1")
        {
            Debug.Log("资源包存在");
            m_IsHaveResPack = true;
        }
        else
        {
            Debug.Log("没找到资源包：" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
            m_IsHaveResPack = false;
        }
    }
    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null) { m_EffSource.Stop(); }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);


        // Releases the atlas entries tagged icon, which ShowMissionIcon registers under that tag.
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon");
    }
    void OnClickToPlay()
    {
        //判断关卡是否存在，存在跳转到游戏界面
        wantMission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);

        if (wantMission != null)
        {
            //版本不够
            if (wantMission.NeedVer > m_ControlMgr.m_PhoneHelper.V_GameVer)
            {
                OnClickClose();
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "1", null, string.Empty);
            }
            else
            {
                //版本没问题
                if (m_IsHaveResPack)
                {
                    // Loads the pack again with false as the last flag. LoadFinsh_CallBack then
                    // lets Update enter the game.
                    m_ControlMgr.m_ResHelper.F_LoadResPack(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission, MissionResPackPath, gameObject, "LoadFinsh_CallBack", false);
                }
                else
                {
                    // Reached while the async load is still running or after it failed, because
                    // only a successful load sets m_IsHaveResPack. The list page is picked from
                    // the mission index at six per group, so Index 13 gives group 2.
                    OnClickClose();
                    MissionDB.MissionInfo openMission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
                    int Index = openMission.Index;
                    m_ControlMgr.m_DBMgr.m_MissionDB.V_NowGroupIndex = Index / 6;
                    m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
                }
            }
        }
        else
        {
            Debug.LogError("没有找到对应关卡信息");
            OnClickClose();
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
        }
    }
    #region Game Callback
    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            //播放动画音效
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NewLevelSoundEff, false);
        }

        ShowMissionIcon();
    }

    void Update()
    {
        if (m_IsCanEnterGame)
        {
            // Cleared first so the switch runs once. The slots are set up from wantMission before
            // the change to the Game scene, and the alert closes afterwards.
            m_IsCanEnterGame = false;
            if (wantMission != null)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.F_InitSlots(wantMission);
                m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
                OnClickClose();
            }
        }
    }
    #endregion

    #region Public Methods
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    void ShowMissionIcon()
    {
        string ImgPath = "icon/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission + ".png";
        // With no icon file in the resources, the sprite keeps its prefab image.
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(ImgPath))
        {
            Texture2D Text2d = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(ImgPath);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, ImgPath, Text2d, "AllPngWH", "icon");
        }
    }

    void LoadFinsh_CallBack(string xml)
    {
        if (xml == "1")
        {
            m_IsCanEnterGame = true;
        }
        else
        {
            // A failed load closes the pop-up and goes to the "Scence" scene instead of entering
            // the game.
            OnClickClose();
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
        }
    }
    #endregion
}
