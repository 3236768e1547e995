/*
 * Runs the loading panel. It requests the player's data, counts each finished piece and switches
 * to the Scence scene when the count reaches m_needInfoNum. Six loaded events raise the count
 * through HandleEventMsg, and on a Facebook login the nickname request adds one more before the
 * server request is sent. Event handlers only set m_NewInfoOk; Update then moves the progress bar
 * and makes the decisions.
 */
using UnityEngine;
using System.Collections;

public class UserLoadingMgr : ViewBase, EventHandler
{
    public GameObject ViewObj;
    public GameObject LoadingAnim;
    public UISlider prog_Load;
    public UILabel fbState;

    private int m_complateNum=0;//记录玩家信息线程完成量，为7，完成进入scence
    private bool m_NewInfoOk=false;
    private bool m_IsFBLogin=false;

    /// <summary>
    /// Replaced in CheckLoginStateLoading by 7 for a Facebook login and by 6 otherwise.
    /// </summary>
    private int m_needInfoNum=4;
    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.playerInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.missionInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.ActiveOk, this);
        RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);
        RegisterEventHandle(EM_GAMEEVENT.AllNewsOk, this);
        RegisterEventHandle(EM_GAMEEVENT.ShopOk, this);

        prog_Load.sliderValue=0f;


        CheckLoginStateLoading();
    }
    void Update()
    {
        if (m_NewInfoOk)
        {
            m_NewInfoOk=false;
            // For example, 3 of 7 pieces shows a bar at about 0.43.
            prog_Load.sliderValue=(float)m_complateNum/(float)m_needInfoNum;         
            // On the Facebook path, the server request starts once, after the first count. This
            // ensures the nickname and head image are already stored before LoadingAllBaseInfo
            // sends them.
            if (m_IsFBLogin&&m_complateNum>=1)
            {
                m_IsFBLogin=false;
                LoadingAllBaseInfo();//所有需要的信息,6个
            }               
            if (m_complateNum>=m_needInfoNum)
            {
                LoadingAnim.SetActive(false);
                m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
            }
        }
    }
    public  void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.playerInfoOk:
                    // Remembered so that a later guest start can reuse the id, and passed to
                    // F_InitGcm after the load.
                    m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId=m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;//记录玩家上次id
                    //如果是fb登录保存玩家昵称
                    if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
                    {
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName=m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;
                    }
                    m_complateNum++;
                    m_NewInfoOk=true;
                break;
            case EM_GAMEEVENT.missionInfoOk:
                    m_complateNum++;
                    m_NewInfoOk=true;
                break;
            case EM_GAMEEVENT.ActiveOk:
                    m_complateNum++;
                    m_NewInfoOk=true;
                break;
            case EM_GAMEEVENT.CheckDayBonus:
                    m_complateNum++;
                    m_NewInfoOk=true;
                break;
            case EM_GAMEEVENT.AllNewsOk:
                    m_complateNum++;
                    m_NewInfoOk=true;
                break;
            case EM_GAMEEVENT.ShopOk:
                m_complateNum++;
                m_NewInfoOk=true;
                break;
        }
    }
    //loading界面开启时检查是否是登录过的玩家
    private  void CheckLoginStateLoading()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            // The nickname reply plus the six events make seven.
            m_needInfoNum=7;
            //请求fb信息
            m_IsFBLogin=true;              
            //获取基本信息
            GetFBUserInfo();               
        }
        else
        {
            m_needInfoNum=6;
            //获取基本信息
            LoadingAllBaseInfo();
        }
    }
    
    //玩家进入loading界面，检查fb登录，如果登录获得玩家信息
    private void GetFBUserInfo()
    {
        Debug.Log("玩家fbID为："+FB.UserId+"开始请求玩家昵称好友");

        //请求玩家昵称，不用响应昵称得到响应好友人数.
        m_ControlMgr.m_FbHelper.FB_GetUserNickNameAndFriend(new NetManager.RequestCallbackStringTable(NickNameAndFriend_CallBack));       
    }
    private  void NickNameAndFriend_CallBack(string json)
    {
        m_NewInfoOk=true;
        m_complateNum++;      
    }
    
    
    
    private void LoadingAllBaseInfo()
    {
        Hashtable ht=new Hashtable();
        ht.Add("v",m_ControlMgr.m_PhoneHelper.V_GameVer);//这个值api文件要检查
        // Every value here is read from the stores at send time. On the Facebook path,
        // JustMe_Callback has just refreshed the nickname and head image.
        ht.Add("acc",m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName);
        ht.Add("accType",(int)(m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState));
        ht.Add("aid",m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
        ht.Add("icon",m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getLoadingInfo",ht,new NetManager.RequestCallbackStringTable(BaseInfo_CallBack));
    }
    //响应获得信息
    private void BaseInfo_CallBack(string xml)
    {
        //收到打回 <root></root>
        if (xml== "<root></root>")
        {
            // An empty root element counts as a failed load. The alert is handed GetBaseInfoAgain
            // by name, which sends the request again.
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,((int)EM_ErrType.NetConnectLost).ToString(),gameObject,"GetBaseInfoAgain");

        }
        else
        {
            Debug.Log("解析玩家信息");
            // The whole reply is passed to each store parser in turn.
            m_ControlMgr.m_DBMgr.m_LvDB.UserInfo_CallBack(xml);
            Debug.Log("解析关卡");
            m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml);
            Debug.Log("商城信息");
            m_ControlMgr.m_DBMgr.m_ShopDB.ShopInfo_CallBack(xml);
            Debug.Log("活动信息");
            m_ControlMgr.m_DBMgr.m_SettingDB.PreferentialInfo_CallBack(xml);
            Debug.Log("签到信息");
            m_ControlMgr.m_DBMgr.m_LvDB.DayBonus_CallBack(xml);
            Debug.Log("新闻信息");
            m_ControlMgr.m_DBMgr.m_SettingDB.newInfo_CallBack(xml);
            Debug.Log("vip信息");
            m_ControlMgr.m_DBMgr.m_VipDB.VipInfo_CallBack(xml);
            Debug.Log("开始游戏的奖励（归类于背包）");
            m_ControlMgr.m_DBMgr.m_BagDB.StartGameBagInfo_CallBack(xml);
            //初始化推送,玩家id变化时重新初始化。
            m_ControlMgr.m_PhoneHelper.F_InitGcm(m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId);                   
        }                    
    }
    private  void GetBaseInfoAgain()
    {
        LoadingAllBaseInfo();
    }

}
