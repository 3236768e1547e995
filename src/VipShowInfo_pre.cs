/*
 * VIP info window that shows a not-VIP panel, the current VIP level with its privileges and
 * progress, or a level-up panel. F_ShowAlert sets the level-up mode from its parameter, and Start
 * reads that mode, so F_ShowAlert has to be called first. SetVipInfo fills every label from the
 * VIP DB's current info and from strings looked up by id. Closing reports forgo to the alert
 * manager rather than Cancel.
 */
using UnityEngine;

public class VipShowInfo_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject NotVip;           //未成为VIP信息
    public GameObject IsVip;            //已成为VIP信息

    public GameObject VipLvUp;          //Lv每次提示
    public UILabel NowVipLv;            //当前 Vip 等级
    public UILabel NextVipLv;           //下一个 Vip 等级
    public UILabel VipExpProg;          //Vip经验进度条的进度
    public UISlider VipExpSlider;       //Vip经验进度条
    public UILabel NeedExp;             //升级所需的经验
    public UILabel Title1;              //提升等级显示
    public UILabel TitleNow;            //当前等级显示
    public UILabel TitleNext;            //下一等级
    public UILabel vipDesc1;            //描述
    public UILabel vipNow1;             //当前等级
    public UILabel vipNext1;            //下一等级
    public UILabel vipDesc2;            //描述
    public UILabel vipNow2;             //当前等级
    public UILabel vipNext2;            //下一等级
    public UILabel vipDesc3;            //描述
    public UILabel vipNow3;             //当前等级
    public UILabel vipNext3;            //下一等级
    public UILabel vipDesc4;            //描述
    public UILabel vipNow4;             //当前等级
    public UILabel vipNext4;            //下一等级


    //升级时用的
    public UILabel VipUp_Lv;                        //升级Label
    public UILabel VipUp_TitleDesc;                //当前等级显示
    public UILabel VipUp_TitleNow;                 //下一等级
    public UILabel VipUp_Desc1;                    //描述
    public UILabel VipUp_Desc2;                    //描述
    public UILabel VipUp_Desc3;                    //描述
    public UILabel VipUp_Now1;
    public UILabel VipUp_Now2;
    public UILabel VipUp_Now3;

    public AudioClip CloseSound;

    bool m_IsLvUp;

    //  向下兼容:
    public void F_ShowAlert(string Parameter)
    {
        // Only the exact string "1" turns on level-up mode; anything else, including null, turns
        // it off.
        if (Parameter == "1")
        {
            m_IsLvUp = true;
        }
        else
        {
            m_IsLvUp = false;
        }
    }
    //
    //alert窗口关闭: 该窗口是从alert窗口过来的
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    // 网络收发:
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        // Level-up mode fills the labels without touching IsVip or NotVip; otherwise, a level
        // below 0 means the player is not a VIP and nothing is filled.
        if (m_IsLvUp)
        {
            VipLvUp.SetActive(true);
            SetVipInfo();
        }
        else if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv < 0)
        {
            IsVip.SetActive(false);
            NotVip.SetActive(true);
        }
        else
        {
            IsVip.SetActive(true);
            NotVip.SetActive(false);
            SetVipInfo();
        }
    }

    void SetVipInfo()
    {
        // One info object feeds both the regular labels and the level-up labels.
        VIPDB.VIPInfo tempInfo = m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo;
        //设置 Vip等级 信息
        string ShowTips = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30022), tempInfo.Lv);
        NowVipLv.text = ShowTips;
        TitleNow.text = ShowTips;

        //当前等级
        VipUp_Lv.text = ShowTips;
        VipUp_TitleNow.text = ShowTips;

        // The next level is simply Lv + 1, so Lv 2 shows 2 as current and 3 as next.
        ShowTips = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30022), tempInfo.Lv + 1);
        NextVipLv.text = ShowTips;
        TitleNext.text = ShowTips;
        // 设置 Vip 经验进度条 进度

        ShowTips = string.Format("{0}/{1}", tempInfo.NowExp, tempInfo.NextExp);
        VipExpProg.text = ShowTips;
        // Both casts avoid integer division: NowExp 150 of NextExp 600 gives 0.25 instead of 0,
        // and the label reads 150/600.
        float ExpPer = (float)tempInfo.NowExp / (float)tempInfo.NextExp;
        VipExpSlider.sliderValue = ExpPer;
        // 升级所需的经验
        ShowTips = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30023), tempInfo.NextExp - tempInfo.NowExp, tempInfo.Lv + 1);
        NeedExp.text = ShowTips;
        // VIP 特权内容
        // 金币购买折扣
        ShowTips = m_ControlMgr.m_DBMgr.F_GetStrById(30028);
        Title1.text = ShowTips;
        VipUp_TitleDesc.text = ShowTips;
        vipDesc1.text = m_ControlMgr.m_DBMgr.F_GetStrById(30024);
        vipNow1.text = tempInfo.Discount;
        vipNext1.text = tempInfo.NextDiscount;

        // The level-up panel shows current values only, and only for the first three privileges.
        VipUp_Desc1.text = m_ControlMgr.m_DBMgr.F_GetStrById(30024);
        VipUp_Now1.text = tempInfo.Discount;

        //　比赛分数加成
        vipDesc2.text = m_ControlMgr.m_DBMgr.F_GetStrById(30025);
        vipNow2.text = tempInfo.AddExp;
        vipNext2.text = tempInfo.NextAddExp;

        VipUp_Desc2.text = m_ControlMgr.m_DBMgr.F_GetStrById(30025);
        VipUp_Now2.text = tempInfo.AddExp;

        //　 恢复财富点所需点数折扣
        vipDesc3.text = m_ControlMgr.m_DBMgr.F_GetStrById(30026);
        vipNow3.text = tempInfo.RaceReward;
        vipNext3.text = tempInfo.NextRaceReward;

        VipUp_Desc3.text = m_ControlMgr.m_DBMgr.F_GetStrById(30026);
        VipUp_Now3.text = tempInfo.RaceReward;

        //　 每周比赛优惠的金币数量
        vipDesc4.text = m_ControlMgr.m_DBMgr.F_GetStrById(30027);
        vipNow4.text = tempInfo.WeekReward;
        vipNext4.text = tempInfo.NextWeekReward;
    }


    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void OnClickOpenShop()
    {
        // The shop alert is requested before this window closes and reports forgo.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, string.Empty, null, string.Empty);
        OnClickClose();
    }
}
