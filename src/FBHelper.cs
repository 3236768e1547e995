/*
 * Wraps the Facebook SDK for login and play. It starts the SDK, logs in, posts a feed story,
 * checks page likes for a bonus, and fetches the player's first name and up to 50 friends. Each
 * caller hands in a NetManager callback, which is kept in a field and invoked when the SDK
 * answers. Update runs the init, nickname and friend waits against m_FBTimeOut, so a silent SDK
 * still ends each wait with the same call or event that a failure would give. Results land in the
 * LvDB and SettingDB stores of m_ControlMgr, and friend results go out as GetFBFriendOK or
 * GetFBFriendNotOK events.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class FBHelper : ViewBase
{
    /// <summary>
    /// Set true only when OnInitComplete runs and set false when the init wait times out. Callers
    /// must read it to tell the two apart, because both cases pass an empty string.
    /// </summary>
    public bool V_IsInitSuccess=false;
    
    /// <summary>
    /// One timer shared by all three timeouts. Each request starts it from zero; overlapping waits
    /// add to it together and reset it together.
    /// </summary>
    private float m_FBCount=0f;
    /// <summary>
    /// Measured in seconds and compared against the running sum of Time.deltaTime in the three
    /// timeout checks.
    /// </summary>
    private float m_FBTimeOut=8f;
    /// <summary>
    /// Set by FB_CallFBInit and cleared by OnInitComplete, OnHideUnity or the timeout, whichever
    /// comes first.
    /// </summary>
    private bool m_StartInit=false;//是loading才有效
    /// <summary>
    /// Set by FB_GetUserNickNameAndFriend and cleared by JustMe_Callback or by the timeout.
    /// </summary>
    private bool m_StartNick=false;//是loading才有效
    /// <summary>
    /// Set by FB_GetUserFriend. Friend_Callback acts only while it is still set, so a reply that
    /// arrives after the timeout is dropped.
    /// </summary>
    private bool m_StartFriend=false;//是loading才有效
    
    private  NetManager.RequestCallbackStringTable InitCompleteCallBack;
    private  NetManager.RequestCallbackStringTable LoginCompleteCallBack;
    private  NetManager.RequestCallbackStringTable NickNameCompleteCallBack;    
    
    /// <summary>
    /// Each pending wait adds Time.deltaTime to the shared counter. With two waits pending, a frame
    /// of 0.016 s adds 0.032 s, so the 8 second limit is reached after about 4 seconds.
    /// </summary>
    void Update()
    {
        CheckInitIsTimeOut();//初始化，只发出一次，ok的话就没有问题了
        CheckNickIsTimeOut();//昵称loading开始发出
        CheckFriendIsTimeOut();//好友loading开始发出
    }
    //luoading开始发出。
    public void FB_CallFBInit(NetManager.RequestCallbackStringTable CompleteCallBack)
    {
        // Stored before the SDK call so that OnInitComplete and the timeout both find it.
        InitCompleteCallBack=CompleteCallBack;

        FB.Init(OnInitComplete, OnHideUnity,null);

        // Starts the init wait from zero. This also restarts any nickname or friend wait, since
        // they share the counter.
        m_FBCount=0f;
        m_StartInit=true;

    }
    //init回调，只会用一次                
    private void OnInitComplete()
    {
        // Runs once the SDK has started, whether or not a user is logged in. The callback stays in
        // its field after this call.
        Debug.Log("初始化fb完成,用户是否登录："+FB.IsLoggedIn);
        m_StartInit=false;
        V_IsInitSuccess=true;
        if(InitCompleteCallBack!=null)
        {
            InitCompleteCallBack(string.Empty);
        }
    }
    //init回调，不是初始化调用，是关闭init Dialogue
    private void OnHideUnity(bool isGameShown)
    {
        // Closing the dialog ends the init wait without any callback and leaves V_IsInitSuccess
        // unchanged.
        m_StartInit=false;
    }
    //用户输入登录按钮后，到初始化loading
    private void CheckInitIsTimeOut()
    {
        if (m_StartInit)
        {
            m_FBCount+=Time.deltaTime;
            if (m_FBCount>=m_FBTimeOut)
            {
                m_FBCount=0f;
                m_StartInit=false;
                V_IsInitSuccess=false;

                if(InitCompleteCallBack!=null)
                {
                    InitCompleteCallBack(string.Empty);
                    // A late OnInitComplete then does not call back a second time.
                    InitCompleteCallBack=null;
                }
            }
        }
    }

    //每次用户按钮调用登录
    public void FB_CallFBLogin(NetManager.RequestCallbackStringTable CompleteCallBack)
    {
        // Login has no timeout. If the SDK never answers, or answers with an error, the stored
        // callback is not called.
        LoginCompleteCallBack=CompleteCallBack;
        // Both permissions are requested in one comma-separated string.
        FB.Login("email,publish_actions",LoginCallback);    
    }
    //login回调               
    private void LoginCallback(FBResult result)
    {
        if (result.Error == null)
        {
            // An answer without an error still counts only if IfIsLogin finds a session with a
            // user id.
            IfIsLogin();
        }
        else
        {
            Debug.Log("登录回调后错误，错误信息为："+result.Error+"\n");                                 
        }
    }
    /// <summary>
    /// With no callback stored, it records the login itself and switches to the UserLogin scene;
    /// with a callback stored, it leaves that work to the caller. A reply without a live session
    /// does nothing at all.
    /// </summary>
    private void IfIsLogin()
    {
        //isLogin2
        if (FB.IsLoggedIn && FB.UserId!=string.Empty)
        {
            Debug.Log("登录成功，获得玩家信息");
            if (LoginCompleteCallBack==null)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(true,FB.UserId);
                m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount=FB.UserId;
                m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin=true;
                m_ControlMgr.m_DBMgr.F_ChangeScence("UserLogin");
            }
            else
            {
                LoginCompleteCallBack(string.Empty);
            }
            
        }
    }
    
    
    //fb feed
    public void F_SendFeed(EM_ShareStyle style)
    {
        // All fields start empty, so a style outside the three cases posts empty text.
        string _Caption=string.Empty;
        string _Description=string.Empty;
        string _Name=string.Empty;
        string _Message=string.Empty;
        string _Image="http://www.games.example/fbimgs/"+m_ControlMgr.m_PhoneHelper.m_CheckVerId+"/feedicon.png";

        // Every value is read for every style, although each case uses only some of them.
        string _NickName=m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;
        string _LevelUp=m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
        // Formats with group separators and no decimals; for example, 1234567 becomes 1,234,567
        // under an English culture.
        string _WinNum=m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin.ToString("n0");
        string _WinReward=m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward;
        string _Rank=m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Rank.ToString();
        string _GameName=m_ControlMgr.m_PhoneHelper.m_GameName;

        // Each case loads a title and two format strings by id, and the caption doubles as the
        // message. The nickname always fills placeholder {0}, and the game name fills the last
        // placeholder.
        switch (style)
        {
            case EM_ShareStyle.LevelUp:
                _Name=m_ControlMgr.m_DBMgr.F_GetStrById(40003);
                _Caption=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40004),_NickName,_LevelUp,_GameName);
                _Description=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40005),_NickName,_LevelUp,_GameName);
                _Message=_Caption;
                break;
            case EM_ShareStyle.Same5:
                _Name=m_ControlMgr.m_DBMgr.F_GetStrById(40000);
                _Caption=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40001),_NickName,_WinNum,_GameName);
                _Description=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40002),_NickName,_GameName);
                _Message=_Caption;
                break;
            case EM_ShareStyle.WinRace:
                _Name=m_ControlMgr.m_DBMgr.F_GetStrById(40006);
                _Caption=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40007),_NickName,_WinReward,_Rank,_GameName);
                _Description=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40008),_NickName,_WinReward,_GameName);
                _Message=_Caption;
                break;
        }

        Dictionary<string,string> feedParams=new Dictionary<string, string>();
        feedParams.Add("message",_Message);
        // The tick count makes the link differ on each post. It is joined onto the stored address
        // with an ampersand.
        feedParams.Add("link",m_ControlMgr.m_PhoneHelper.m_GooglePlayAdd+"&tc="+System.DateTime.Now.Ticks);
        feedParams.Add("name",_Name);
        feedParams.Add("caption",_Caption);
        feedParams.Add("description",_Description);
        feedParams.Add("picture",_Image);
        // Posts to the player's own feed; SendFeedCallback only logs the outcome.
        FB.API("me/feed",Facebook.HttpMethod.POST,SendFeedCallback,feedParams);
        
    }

    //分享回调
    private  void SendFeedCallback(FBResult result)
    {
        if (result.Error == null)
        {
            Debug.Log("feed 成功，返回id为"+result.Text);
        }
        else
        {
            Debug.Log("登录回调后错误，错误信息为："+result.Error+"\n");                                 
        }
    }
    //--------------like-------------    
    public  void F_CheckIsLike()
    {
        // CheckIsLike reads only the data array of this single response.
        FB.API("me/likes",Facebook.HttpMethod.GET,SeachLikeCallback);
    }
    private void SeachLikeCallback(FBResult result)
    {
        if (result.Error == null)
        {
            CheckIsLike(result.Text);
        }
        else
        {
            Debug.Log("登录回调后错误，错误信息为："+result.Error+"\n");                                 
        }
    }
    
    //直接解析FB原生Dictionary.
    private void CheckIsLike(string json)
    {
        // A missing data key leaves the list empty, so no bonus is requested.
        Dictionary<string,object> _d=Json.Deserialize(json) as Dictionary<string,object>;
        object _outData;
        List<object> _Data= new List<object>();
        if (_d.TryGetValue("data", out _outData))
        {
            _Data=(List<object>)_outData;
        }
        string _Name=string.Empty;
        string _ProName=m_ControlMgr.m_PhoneHelper.m_GameName.ToLower();
        for (int i = 0; i < _Data.Count; i++)
        {
            _d=(Dictionary<string,object>)_Data[i];
            _Name=(string)_d["name"];
            // Spaces are stripped from the page name but not from the game name. A page named
            // Lucky Slots becomes luckyslots, which matches a game name LuckySlots but not Lucky
            // Slots.
            _Name=_Name.Replace(" ",string.Empty);
            _Name=_Name.ToLower();
            if (_Name==_ProName)
            {
                Debug.Log("发现已经like,发送请求增加金币");
                // The bonus is requested once per matching page, so two matching entries ask
                // twice.
                m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserFBLikeBonus();//请求增加金币
            }
        }
    }
    
    //传送响应nickname和好友
    public void FB_GetUserNickNameAndFriend(NetManager.RequestCallbackStringTable CompleteCallBack)
    {
        // Zeroing the shared counter also restarts any init or friend wait in progress.
        m_FBCount=0f;
        m_StartNick=true;
        NickNameCompleteCallBack=CompleteCallBack;
        FB.API("me",Facebook.HttpMethod.GET,JustMe_Callback);
    }
    public void FB_GetUserFriend()
    {
        Debug.LogError("FB_GetUserFriend");
        m_FBCount=0f;
        m_StartFriend=true;
        // Asks for the player's id and first name, plus at most 50 friends with their first names
        // and ids.
        FB.API("me?fields=id,first_name,friends.limit(50).fields(first_name,id)",Facebook.HttpMethod.GET,Friend_Callback);
    }
    private void JustMe_Callback(FBResult result)
    {
        // Cleared first so that CheckNickIsTimeOut cannot fire after a reply has arrived.
        m_StartNick=false;
        if (result.Error!=null)
        {
            Debug.Log("收到个人信息返回错误信息："+result.Error);
            // On error, the saved nickname from SettingDB is reused and the head image address is
            // cleared.
            m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName=m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;//fb有昵称。
            m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress=string.Empty;
            


        }
        else
        {
            Debug.Log("收到个人信息返回信息："+result.Text);
            Dictionary<string,string> _UserInfo=NickNameJSON(result.Text);
                
            // Without a first name the stored nickname stands in, as on an error.
            m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName=_UserInfo.ContainsKey("first_name")?_UserInfo["first_name"]:m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;//直接存到lv里，好友请求得到的存在servers里面
            Debug.Log(m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName);
            // Saved back so that a later error or timeout falls back to this name.
            m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName=m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;//记录操作性昵称
            // Stores the relative path /{id}/picture with no size options.
            m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress=GetPictureURL(FB.UserId);

        }
        // Called after both error and success with an empty string. The caller reads the result
        // from LvDB, not from the argument.
        if(NickNameCompleteCallBack!=null)
        {
            NickNameCompleteCallBack(string.Empty);
        }
    }
    
    private  void Friend_Callback(FBResult result)
    {
        Debug.LogError("Friend_Callback");
        // This flag is false once the timeout has fired, so a late reply neither changes V_Friend
        // nor sends a second event.
        if (m_StartFriend)
        {
            m_StartFriend=false;
            if (result.Error!=null) //没好友
            {
                Debug.Log("收到好友信息返回错误信息："+result.Error);
                m_ControlMgr.m_DBMgr.m_LvDB.V_Friend=null;     
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendNotOK,null,null);
            }
            else
            {
                Debug.Log("收到好友信息返回信息："+result.Text);
                // An answer without a friends key parses to an empty dictionary, so it ends as
                // GetFBFriendNotOK.
                m_ControlMgr.m_DBMgr.m_LvDB.V_Friend=FriendJson(result.Text);
                Debug.Log("玩家好友数量为："+m_ControlMgr.m_DBMgr.m_LvDB.V_Friend.Count);
                if (m_ControlMgr.m_DBMgr.m_LvDB.V_Friend.Count>0)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendOK,null,null);
                }
                else//如果玩家好友数量为0，那么也是失败。
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendNotOK,null,null);
                }
            
            
            
            }
        }
    }
   
    //解析收到的好友fbid和昵称
    //直接解析原生Dictionary
    private Dictionary<string, string> FriendJson(string json)
    {
        Dictionary<string,object> _d=Json.Deserialize(json) as Dictionary<string,object>;
        object _outData;
        List<object> _Data= new List<object>();
        // Friends arrive nested as friends.data; without the friends key, the loop has nothing to
        // read.
        if (_d.TryGetValue("friends", out _outData))
        {
            _Data=(List<object>)((Dictionary<string,object>)_outData)["data"];
        }
        
        Dictionary<string, string > _dc=new Dictionary<string, string>();
        string _Id=string.Empty;
        string _FirstName=string.Empty;
        for (int i = 0; i < _Data.Count; i++)
        {
            _d=(Dictionary<string,object>)_Data[i];
            _Id=(string)_d["id"];
            _FirstName=(string)_d["first_name"];
            Debug.LogError(_Id);
            Debug.LogError(_FirstName);
            // Add throws on a repeated id, so each friend id must appear only once in the list.
            _dc.Add(_Id,_FirstName);
        }
        return  _dc;
    }  
    //解析原生字典得到名字。
    private Dictionary<string, string> NickNameJSON(string response)
    {
        // The result holds first_name only when the reply has it; otherwise it is empty.
        Dictionary<string,object> _d=Json.Deserialize(response) as Dictionary<string,object>;
        object _outData;
        Dictionary<string,string>_information=new Dictionary<string, string>();
        if (_d.TryGetValue("first_name", out _outData))
        {
            _information["first_name"]=(string)_outData;
        }
        return _information;
    }

    /// <summary>
    /// The timeout ends the nickname wait with the same empty-string call as a reply. The LvDB
    /// nickname is left as it was.
    /// </summary>
    private void CheckNickIsTimeOut()
    {
        if (m_StartNick)
        {
            m_FBCount+=Time.deltaTime;
            if (m_FBCount>=m_FBTimeOut)
            {
                m_FBCount=0f;
                m_StartNick=false;
                if (NickNameCompleteCallBack!=null)
                {
                    NickNameCompleteCallBack(string.Empty);
                    // A late JustMe_Callback then does not call back a second time.
                    NickNameCompleteCallBack=null;
                }
            }
        }
    }
    /// <summary>
    /// Unlike the nickname wait, the friend timeout reports through the GetFBFriendNotOK event, the
    /// same event an error sends.
    /// </summary>
    private void CheckFriendIsTimeOut()
    {
        if (m_StartFriend)
        {
            m_FBCount+=Time.deltaTime;
            if (m_FBCount>=m_FBTimeOut)
            {
                m_FBCount=0f;
                m_StartFriend=false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBFriendNotOK,null,null);
            }
        }
    } 
   
    //fb头像请求不会回调,_picSize头像宽高，firendId填写friendid，String.Empty请求自己头像
    
    public void FB_GetUserHeadPic(string FBId,int size,NetManager.RequestCallbackStringTable CompleteCallBack)
    {
        // The one size value is used for both width and height. Picture_Callback only logs the
        // outcome.
        var _url = GetPictureURL(FBId, size, size);
                
        FB.API(_url,Facebook.HttpMethod.GET,Picture_Callback);
    }

    private void Picture_Callback(FBResult result)
    {
        if (result.Error!=null)
        {
            Debug.LogError("头像获取失败，错误信息为："+result.Error);
        }
        else
        {
            Debug.Log("头像加载完成");
        }
    }
                  
    //获取头像链接处理URL,facebookID　为玩家或者好友ID， width 和 height 不可以为０
    public static string GetPictureURL(string facebookID, int? width= null, int? height= null, string type= null) {
        // For example, GetPictureURL("42", 50, 50) gives /42/picture?g&width=50&height=50, and
        // GetPictureURL("42") gives /42/picture. The g placeholder lets every option start with an
        // ampersand.
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width : "";
        query   += height != null ? "&height=" + height : "";
        query   += type != null ? "&type=" + type : "";
        if( query != "" )
            url += "?g" + query;
        return url;
    }

   
}
