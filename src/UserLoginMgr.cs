/*
 * Handles the login panel's buttons. The Facebook button reuses a live SDK session or starts a
 * login through FBHelper. The guest button stores placeholder ids and the Guest state. Both end by
 * telling the view to show the loading panel.
 */
using UnityEngine;

public class UserLoginMgr : ViewBase
{
    public GameObject ViewObj;
    
    //按钮响应函数
    //fb按钮
    private  void OnClickFBLogin()
    {
        if (FB.IsLoggedIn && FB.UserId!=string.Empty) //isLogin1
        {
            IfIsLoginSucce(string.Empty);
            
        }
        else //调用登录
        {
            CallFBLogin();
        }
        
    }
    //guest按钮,填写唯一的guestid
    private void OnClickGuestLogin()
    {
        m_ControlMgr.m_DBMgr.m_LvDB.V_UserId="0";
        m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false,"0");
        m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount="0";
        m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin=false;           
           
        m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState=EM_AccoutStyle.Guest;
        ViewObj.SendMessage("ShowGetServerInfo");     
    }
    
    //登录影响函数
    private void CallFBLogin()
    {
        m_ControlMgr.m_FbHelper.FB_CallFBLogin(new NetManager.RequestCallbackStringTable(IfIsLoginSucce));
    }
    /// <summary>
    /// Reached either directly or as the login callback. It reads FB.UserId itself, so the string
    /// argument is ignored.
    /// </summary>
    private void IfIsLoginSucce(string xml)
    {
        m_ControlMgr.m_DBMgr.m_LvDB.V_UserId="0";
        m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,FB.UserId);
        m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount=FB.UserId;
        m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin=true;
        ViewObj.SendMessage("ShowGetServerInfo");
    }
}
