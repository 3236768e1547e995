/*
 * Drives the lobby screen. It refreshes mission and pay data from the server on entry and every 60
 * seconds, shows the news marker and VIP level, and maps Escape to closing the top alert or asking
 * to quit. After login it chains popups through CheckNeedShowOtherWin, which shows at most one of
 * its own popups per call and is called again from each popup's close callback, so the sequence
 * advances one window at a time. The chain ends with the daily bonus or an optional run of
 * activity popups. Bag-claim results arrive as GetBagOK and GetBagNotOK events and resume the
 * chain.
 */
using UnityEngine;

public class ScenceView : ViewBase, EventHandler
{

    public GameObject SettingPanel;
    public GameObject ControlPanel;
    public UISprite SetNewImg;
    public TweenScale NewMsgAnim;
    public UILabel vipLvNum;
    public GameObject waitAnim;
    public GameObject NoviceTips;
    /// <summary>
    /// Seconds between server syncs.
    /// </summary>
    private float m_ReUpdate = 60.0f;
    private float m_PassTime;
    private bool m_ShowSetting;
    private bool m_NeedShowDayBonus = false;

    //检查登录后需要打开的弹窗
    private bool m_checkBagFirst = false;
    private bool m_checkFBInviteFirst = false;
    private bool m_checkStartGameBagFirst = false;

    //返回开始游戏页面时可能要显示的启动类型
    private bool m_ifDayActive = false;
    private bool m_ifCheckActive = false;

    /// <summary>
    /// Set by CheckStartGameBag; GetBagOK is acted on only while it is set, and handling it clears
    /// the flag.
    /// </summary>
    private bool ifBag = false;
    /// <summary>
    /// Snapshot of V_StartGameBagNum taken in Start. numGoing counts bag claims that have finished,
    /// whether they succeeded or failed.
    /// </summary>
    private int startGameBagNum;
    private int numGoing = 0;


    // Use this for initialization
    void Start() {
        RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);
        RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.GetBagOK, this);
        RegisterEventHandle(EM_GAMEEVENT.GetBagNotOK, this);
        startGameBagNum = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum;
        numGoing = 0;

        ShowSetIsNew();

        // The bonus popup is due whenever sign is false.
        m_NeedShowDayBonus = !m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.sign;
        // Allows the one-time random activity run at the end of the first popup chain.
        m_ifCheckActive = true;
        CheckNeedShowOtherWin();

        SyncMissionAndPay();
        ShowVipInfo();
    }

    // Update is called once per frame
    void Update() {

        //esc键退出。
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With an alert open, Escape is broadcast as EscCloseAlert rather than stacking the
            // quit dialog on top.
            if (m_ControlMgr.m_AlertMgr.F_IsHasAlert())
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
            }
            else
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Quit);
            }
        }
        //同步服务器数据
        m_PassTime += Time.deltaTime;
        // For example, after 60.02 s the sync fires and the counter restarts at 0, dropping the
        // 0.02 s overshoot.
        if (m_PassTime >= m_ReUpdate)
        {
            m_PassTime = 0;
            SyncMissionAndPay();
        }
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CheckDayBonus)
        {
            m_NeedShowDayBonus = !m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.sign;
            CheckNeedShowOtherWin();
        }
        else if (EventId == EM_GAMEEVENT.VipInfoOk)
        {
            ShowVipInfo();
        }
        else if (EventId == EM_GAMEEVENT.GetBagOK)
        {
            if (ifBag)
            {
                getStartGameBag();
                ifBag = false;
            }
        }
        else if (EventId == EM_GAMEEVENT.GetBagNotOK)
        {
            // Handled without checking ifBag. A failed claim still counts toward numGoing, so a
            // failing bag doesn't halt the chain.
            getRewardNotSuccess();
            
        }


    }

    void OnClickGetMoreGold()
    {
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(2000);
    }
    void OnClickAbout()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs);
    }
    void OnClickSetting()
    {
        m_ShowSetting = !m_ShowSetting;
        if (m_ShowSetting)
            SettingPanel.SetActive(true);
        else
            SettingPanel.SetActive(false);
    }

    void OnClickRank()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.topRankInfo);
    }

    void OnClickQuit()
    {
        m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
    }

    void OnClickOpenVip()
    {        
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipInfo);
    }

    /// <summary>
    /// Returns false when it opened an activity alert, and true when V_ShowActiveIndex has already
    /// passed the last activity.
    /// </summary>
    bool StartShowActive()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), this.gameObject, "CloseActive");
            return false;
        }
        return true;
    }

    void CloseActive()
    {
        // Cancel moves on to the next activity; any other result jumps the index to the end. With
        // 3 activities from index 0, three Cancels show 0, 1 and 2, and the fourth call finds 3
        // and shows nothing.
        if (m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == EM_AlertRetVal.Cancel)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex++;
            StartShowActive();
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum;
        }
    }

    void ShowSetIsNew()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.F_IsHasNewsInToday())
        {
            SetNewImg.enabled = true;
            NewMsgAnim.enabled = true;
        }
        else
        {
            SetNewImg.enabled = false;
            NewMsgAnim.enabled = false;
        }
    }

    //新手帮助
    bool CheckNoviceTips()
    {
        // A zero V_NoviceTips shows the help panel and halts the chain; no close callback into
        // CheckNeedShowOtherWin is set here.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            NoviceTips.SetActive(true);
            return false;
        }
        return true;
    }
    //是否facebook新号
    bool CheckFBNewPlayer()
    {
        // Repeats on every chain run while V_IsFBFirstLogin stays true, since no flag here records
        // that it was shown.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFBFirstLogin)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.FBUserFirstLogin).ToString(), this.gameObject, "CloseOtherWin");
            return false;
        }
        return true;
    }
    //是否有facebook邀请
    bool CheckHasFBInviteBonus()
    {
        // The flag is set before the data is tested, so this popup is offered at most once per
        // view instance.
        if (!m_checkFBInviteFirst)
        {
            m_checkFBInviteFirst = true;
            if (m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_IsFBFriendInvited)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.FBInvite).ToString(), this.gameObject, "CloseFBInviteBonus");
                return false;
            }
        }

        return true;
    }

    bool CheckHasBagBonus()
    {
        // As with the invite check, the bag bonus prompt is offered at most once per view
        // instance.
        if (!m_checkBagFirst)
        {
            m_checkBagFirst = true;
            if (m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Count > 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.BagBonus).ToString(), this.gameObject, "CloseBagBonus");
                return false;
            }
        }
        return true;
    }

    //是否开始游戏获得的礼包
    bool CheckStartGameBag()
    {
        // Once numGoing reaches the snapshot (for example 2 of 2 claims finished), the bag prompt
        // is marked done for good.
        if (numGoing >= startGameBagNum)
        {
            m_checkStartGameBagFirst = true;
        }
        // Set even when no prompt is shown, so a later GetBagOK still triggers getStartGameBag.
        ifBag = true;
        if (!m_checkStartGameBagFirst)
        {
            if (m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum > 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.StartGameBag).ToString(), this.gameObject, "CloseStartGameBag");
                return false;
            }
            else
            {
                m_checkStartGameBagFirst = true;
            }
         }

        return true;
    }

    //显示玩家昨日登录奖励
    void ShowPlayerDayBonus()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DayBouns, string.Empty, this.gameObject, "CloseOtherWin");
    }


    void CheckNeedShowOtherWin() {

        if (!CheckNoviceTips())
        {
            return;
        }

        if (!CheckFBNewPlayer())
        {
            return;
        }

        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllNews();

        // The day bonus is shown once. Its close reruns the chain, which takes the else branch
        // with m_ifDayActive set and continues the activities from the stored index.
        if (m_NeedShowDayBonus)
        {
            m_NeedShowDayBonus = false;
            ShowPlayerDayBonus();
            m_ifDayActive = true;
        }
        else
        {
            // When F_GetUserDayBonus(false) returns true, the activity popups are skipped on this
            // pass.
            bool isRequested = m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonus(false);
            if (!isRequested)
            {
                if (m_ifDayActive)
                {
                    m_ifDayActive = false;
                    StartShowActive();
                    //不需要随机赠送玩法指导
                    m_ifCheckActive = false;
                }
                else if (m_ifCheckActive)
                {
                    m_ifCheckActive = false;
                    // Random.Range(0f, 1f) includes both ends; values below 0.6 (about 60% of
                    // calls) restart the activities from the first one.
                    float random = Random.Range(0.0f, 1.0f);
                    if (random < 0.6f)
                    {
                        //从头开始
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = 0;
                        StartShowActive();
                    }
                }
            }                    
        }
    }

    void CloseOtherWin()
    {
        CheckNeedShowOtherWin();
    }

    void CloseFBInviteBonus()
    {
        CheckNeedShowOtherWin();
    }
    void CloseStartGameBag()
    {
        // Claims the bag by V_StartGameBagID and shows waitAnim until GetBagOK or GetBagNotOK
        // arrives.
        m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagID);
        waitAnim.SetActive(true);
    }
    void getStartGameBag()
    {
        numGoing++;
        waitAnim.SetActive(false);
        // The claimed bag is taken off the front of V_StartGameBagList, so the list must not be
        // empty here.
        m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagList.RemoveAt(0);
        CheckNeedShowOtherWin();
    }
    void getRewardNotSuccess()
    {
        numGoing++;
        waitAnim.SetActive(false);
        CheckNeedShowOtherWin();
    }
    void CloseBagBonus()
    {
        m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Clear();
        CheckNeedShowOtherWin();
    }

    void SyncMissionAndPay()
    {

        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", null, MissionAndPay_CallBack);
                
    }
    void MissionAndPay_CallBack(string xml)
    {
        // The same response is fed first to LvDB and then to MissionDB.
        m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
        m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml);
    }
    void ShowVipInfo()
    {
        int vipLv = m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv;
        // A negative level is displayed as 0; the label is enabled in both cases.
        if (vipLv >= 0)
        {
            vipLvNum.enabled = true;
            vipLvNum.text = vipLv.ToString();
        }
        else
        {
            vipLvNum.text = "0";
            vipLvNum.enabled = true;
        }
    }
}
