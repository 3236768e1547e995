/*
 * Shows the race-end bonus dialog. Start dims the alert backdrop and fills rank, VIP bonus, race
 * reward and their sum from the race-end record in RaceDB. It also loads the mission icon if that
 * file is cached, picks the share or Facebook button from login state and plays the win sound.
 * Every exit (Esc, the alert manager's close, or sharing while logged in) goes through
 * OnClickShowBonus. That method reports forgo with "PlayRaceAddCoinAnim" and then frees the icon
 * atlas resources that setInfo loaded.
 */
using UnityEngine;

public class EndHasBonus_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel rankNum;
    public UILabel WinNum;
    public UILabel VipNum;
    public UILabel AllBonus;

    public UISprite BtnBackImg;
    public UISprite MissionIcon;

    public GameObject FaceBookObj;
    public GameObject ShareObj;
    public AudioClip ConestWinAudioClip;
    public AudioClip CloseSound;

	//-----------------------------------------MonoBehaviour-----------------------------------------

    // Use this for initialization
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        setInfo();
        ShowBtnBack();
         
         //播放赢得比赛的声音
        playWinAudio();
	}

	//-----------------------------------------Button Click-----------------------------------------

    //处理接受的自定义消息
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            //手机退出键点击关闭功能
            OnClickShowBonus();
        }
    }
    /// <summary>
    /// 设置文字信息
    /// </summary>
    private void setInfo()
    {
        m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
        //名次
        rankNum.text = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Rank.ToString("n0");
        // The icon path is icon/<RaceMissionName>.png; when that file is absent MissionIcon keeps
        // its current sprite, but the scale below is set in either case.
        string MissionIconTempPath = "icon/" + m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.RaceMissionName + ".png";
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(MissionIconTempPath))
        {
            Texture2D temp = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(MissionIconTempPath);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, MissionIconTempPath, temp, "AllPngWH", "icon");
        }
        MissionIcon.transform.localScale = new Vector3(400, 400, 1);
        //Vip
        double vipNumTemp = double.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore);
        VipNum.text = vipNumTemp.ToString("n0");
        //赢得比赛
        double WinTemp = double.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);
        WinNum.text = WinTemp.ToString("n0");
        //总共
        double allTemp = (vipNumTemp + WinTemp);
        AllBonus.text = allTemp.ToString("n0");
    }

    private void OnClickOther()
    {
        // Logged in: post the share feed, then close. Not logged in: only start the Facebook
        // login, which leaves the dialog open.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            //显示分享
            m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.WinRace);
            OnClickShowBonus();
        }
        else
        {
            //绑定理由
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }
    }
    private void OnClickShowBonus()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        //这里调用关闭，主预制被脚本关闭 退出游戏大厅
        //播放barSrcoll动画
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "PlayRaceAddCoinAnim", string.Empty);

        // Runs after the result is handed back, so the icon tag is cleared on every close path.
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon");
    }

    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickShowBonus();
    }
    //-----------------------------------------自定义方法-----------------------------------------
    /// <summary>
    /// 展示两种按钮
    /// </summary>
    private void ShowBtnBack()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            ShareObj.SetActive(true);
            FaceBookObj.SetActive(false);
        }
        else
        {
            ShareObj.SetActive(false);
            FaceBookObj.SetActive(true);
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    private void playWinAudio()
    {
        //在比赛胜利打开的时候播放
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(ConestWinAudioClip, false);
        }
    }
}
