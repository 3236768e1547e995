/*
 * Holds the login scene at start-up until three checks pass: enough free space, a finished
 * Facebook init and a passed version check. Each check raises a flag or bumps m_FinshNum, and
 * Update turns the flags into counts. Once the count equals m_NeedFinshNum and V_CheckNewVer is
 * set, CheckShowPanel sends the view to the loading panel or the login panel, according to the
 * saved account type.
 */
using UnityEngine;

public class UserInitMgr : ViewBase, EventHandler
{
    public GameObject ViewObj;
    
    private  bool m_CheckFreePlace=false;
    private  bool m_CheckFBFinsh=false;
    /// <summary>
    /// Counts finished checks. It reaches 3 when all pass and is pushed to 4 after the panel is
    /// shown, so Update does not show it again.
    /// </summary>
    private  int m_FinshNum=0;
    
    private int m_NeedFinshNum=3;   

    void Start()
    {
        // Registered before CheckFreePlace starts the version check, so the CheckVerOk event is
        // not missed.
        RegisterEventHandle(EM_GAMEEVENT.CheckVerOk,this);
        CheckFreePlace();
    }

    void Update() 
    {
        if (m_CheckFreePlace)
        {
            m_CheckFreePlace=false;
            m_FinshNum++; 
        }
        if (m_CheckFBFinsh)
        {
            m_CheckFBFinsh=false;
            m_FinshNum++;
        }
        if (m_FinshNum==m_NeedFinshNum&&m_ControlMgr.m_PhoneHelper.V_CheckNewVer)
        {
            CheckShowPanel();
            m_FinshNum++;
        }
    }
    
    public  void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
    {
        // A failed version check is not counted. The alert is handed this object and the name
        // CheckVerAgain, which starts the check again.
        if (m_ControlMgr.m_PhoneHelper.V_CheckNewVer)
        {
            m_FinshNum++;
            
        }
        else
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,((int)EM_ErrType.NetConnectLost).ToString(),gameObject,"CheckVerAgain");
        }

    }
    
    //fb
    private  void CallFBInit()
    {
        m_ControlMgr.m_FbHelper.FB_CallFBInit(new NetManager.RequestCallbackStringTable(OnInitComplete));
    }
    /// <summary>
    /// FBHelper calls this after an init success and after its timeout alike, so a failed init
    /// still lets start-up go on.
    /// </summary>
    private void OnInitComplete(string xml)
    {
        m_CheckFBFinsh=true;
    }

     //显示界面前检查fb是否登陆过
    private  void CheckShowPanel()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState==EM_AccoutStyle.FaceBook)//fb
        {
            // A live SDK session wins. Otherwise the saved Facebook id and nickname are reused
            // with V_IsFbLogin false, so the loading panel skips the Facebook requests.
            if (FB.IsLoggedIn && FB.UserId!=string.Empty) //isLogin1
            {
                Debug.Log("玩家登录过,fbid="+FB.UserId+"是否登陆过："+FB.IsLoggedIn+"玩家旧id为："+m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
                m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true, FB.UserId);
                m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount=FB.UserId;
                m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin=true;
                m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState=EM_AccoutStyle.FaceBook;
                // SendMessage reaches the view's private ShowGetServerInfo by name.
                ViewObj.SendMessage("ShowGetServerInfo");                
            }
            else
            {
                m_ControlMgr.m_DBMgr.m_LvDB.V_UserId="0";
                Debug.LogWarning("上次是fb登录，本次初始化fb有问题，没有正常登陆");
                m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
                m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount=m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId;
                m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName=m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;
                m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin=false;
                m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState=EM_AccoutStyle.FaceBook;
                ViewObj.SendMessage("ShowGetServerInfo");
            }

        }
        else  if (m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState==EM_AccoutStyle.Guest) //guest
        {
            Debug.Log("以前匿名登录过，直接获得信息");
            // Guest players reuse the user id saved after their last load, and the other fields
            // get the placeholder "0".
            m_ControlMgr.m_DBMgr.m_LvDB.V_UserId=m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId;
            m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName="0";
            m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount="0";
            m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin=false;
            m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false,"0");
            m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState=EM_AccoutStyle.Guest;
            ViewObj.SendMessage("ShowGetServerInfo");
                                                
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState==EM_AccoutStyle.None)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState=EM_AccoutStyle.None;
                Debug.Log("玩家没有登录过，显示登录按钮");
            }
            //fb登录按钮,guest按钮            
            ViewObj.SendMessage("ShowLoginPanel");
        }
    }
    
    private  void CheckVerAgain()
    {
        m_ControlMgr.m_PhoneHelper.F_CheckNewVersion();
    }
    
    
    private void CheckFreePlace()
    {
        // Below 1048576, an alert is shown whose CallBack_FreeSpace repeats this check, so
        // start-up waits here until the value is high enough. The version check and the init start
        // only after this check passes.
        if (m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace()<1048576)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,((int)EM_ErrType.FreeSpaceNotEnough).ToString(),gameObject,"CallBack_FreeSpace");
        }
        else
        {
            m_CheckFreePlace=true;
            CheckOtherNeed();
        }
     
    }
    private void CheckOtherNeed()
    {
        m_ControlMgr.m_PhoneHelper.F_CheckNewVersion();
        //调用fb初始化
        CallFBInit();
    }
    private void CallBack_FreeSpace()
    {
        CheckFreePlace();
    }
}
