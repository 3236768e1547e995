/*
 * Connects the game to Android native code, Facebook app requests and a version-check web service.
 * Start reads ids, links, native class names, the billing key and the game version from the string
 * table in m_ControlMgr.m_DBMgr, and the Android helpers depend on those values. Native calls go
 * through two lazily created Java handles: a static utility class and a billing object. On other
 * platforms most calls do nothing or return fixed values. Purchase results, Facebook request
 * results and the version-check reply all arrive asynchronously at callbacks here. The callbacks
 * pass them on to the shop, friend-gift and alert managers, or raise game events.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class PhoneHelper : ViewBase
{
    AndroidJavaClass m_javaC;
    AndroidJavaObject m_PayJaveObj;
    /// <summary>
    /// Set only after a successful version-check reply. After that, F_CheckNewVersion skips the
    /// request and raises CheckVerOk at once.
    /// </summary>
    bool m_IsCheckVer;
    /// <summary>
    /// Google PlayAdd
    /// </summary>
    public string m_GooglePlayAdd = string.Empty;
    /// <summary>
    /// FB HomeAdd
    /// </summary>
    public string m_FBHomeAdd = string.Empty;
    /// <summary>
    /// FB LikeAdd
    /// </summary>
    public string m_FBLikeAdd = string.Empty;
    /// <summary>
    /// Game Name
    /// </summary>
    public string m_GameName = string.Empty;

    /// <summary>
    /// Both values are filled from the version-check reply. F_GotoNewPlayLike opens m_UpdateUrl.
    /// </summary>
    public string m_UpdateMsg = string.Empty;

    public string m_UpdateUrl = string.Empty;
    

    #region 可修改数据
    /// <summary>
    /// Values in this region change at run time: most in Start from the string table, m_serverUrl
    /// in NewVersion_CallBack, and m_UUID on the first Android call to F_GetUUID.
    /// </summary>
    float m_gameVer = 1.2f;
    string m_serverUrl = string.Empty;
    string m_UUID = string.Empty;
    string m_EmailAdd = "slotwiz@belravex.com";
    string AndroidSlotUitlsClass = string.Empty;
    string AndroidBillingClass = string.Empty;
    public string m_CheckVerAdd      = "http://c.belravex.com/checkGameVersion";
    public string m_CheckVerId = "21345";
    string m_PublicKey = string.Empty;
    #endregion
   
    /// <summary>
    /// Maintenance message and button label, taken from an error reply and exposed through
    /// V_MaintainText and V_ManitainBtn.
    /// </summary>
    string m_maintainText = string.Empty;
    string m_manitainBtn = string.Empty;

    void Start()
    {
        safeUseDB();
        m_CheckVerId    = m_ControlMgr.m_DBMgr.F_GetStrById(50000);
        m_GameName      = m_ControlMgr.m_DBMgr.F_GetStrById(50001);
        m_GooglePlayAdd = m_ControlMgr.m_DBMgr.F_GetStrById(50002);
        m_FBHomeAdd     = m_ControlMgr.m_DBMgr.F_GetStrById(50003);
        m_FBLikeAdd     = m_ControlMgr.m_DBMgr.F_GetStrById(50004);
        m_EmailAdd      = m_ControlMgr.m_DBMgr.F_GetStrById(50005);
        AndroidSlotUitlsClass = m_ControlMgr.m_DBMgr.F_GetStrById(50006);
        AndroidBillingClass = m_ControlMgr.m_DBMgr.F_GetStrById(50007);
        m_PublicKey = m_ControlMgr.m_DBMgr.F_GetStrById(50008);
        // Parses with the invariant culture so a "." separator works under any locale; for example
        // "1.2" gives 1.2. float.Parse throws if the entry is not a number.
        m_gameVer       = float.Parse(m_ControlMgr.m_DBMgr.F_GetStrById(50009), CultureInfo.InvariantCulture);
    }
    #region 功能模块
    #region 支付模块
    /// <summary>
    /// 查找类，只允许AndroidMainApplication存在1次
    /// </summary>
    private AndroidJavaClass findJavaClass
    {
        get
        {
            // Created on first use and then reused. It needs AndroidSlotUitlsClass, which Start
            // sets.
            if (m_javaC == null)
            {
                m_javaC = new AndroidJavaClass(AndroidSlotUitlsClass);
                if (m_javaC == null)
                {
                    throw new MissingReferenceException(string.Format("BelravexSlotUtils failed to load {0} class", AndroidSlotUitlsClass));
                }
            }
            return m_javaC;
        }
    }
    /// <summary>
    /// 查找支付类
    /// </summary>
    private AndroidJavaObject findJavaBillingClass
    {
        get
        {
            if (m_PayJaveObj == null)
            {
                // Constructed with m_PublicKey and a fixed name string as constructor arguments.
                m_PayJaveObj = new AndroidJavaObject(AndroidBillingClass, m_PublicKey, "DataMgr");
            }
            return m_PayJaveObj;
        }
    }

    public void F_GooglePlayPay()
    {
        // Sets the alert's return value to forgo before showing the shop alert.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo);
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop,"0");
    }

	public void F_GotoNewPlayLike()
	{
		Application.OpenURL(m_UpdateUrl);
	}

    /// <summary>
    /// 初始化支付对象
    /// </summary>
    public void F_InitShopItem()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Unlike findJavaBillingClass, this always creates a fresh billing object and replaces
            // any earlier one.
            m_PayJaveObj = new AndroidJavaObject(AndroidBillingClass, m_PublicKey, "DataMgr");
            if (m_PayJaveObj == null)
            {
                Debug.LogError("初始化支付信息出错！");
            }
        }
    }
    /// <summary>
    /// 底层支付功能
    /// </summary>
    /// <param name="pid">商品ID</param>
    /// <param name="reqCode">确认支付码</param>
    /// <param name="payload">额外辅助信息</param>
    public void F_BuyItem(string pid, int reqCode = 1, string payload = "")
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // reqCode is sent to Java as a string.
            findJavaBillingClass.Call("purchase", pid, reqCode.ToString(), payload);
        }
        else
        {
            // On other platforms, a fixed purchase record and signature go straight to
            // F_CheckBuyIsSuccess without calling the store.
            m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess("{'orderId':'1640477698780590450','packageName':'com.belravex.free.casino.game.slot.slotwiz','productId':'gold.3600000','purchaseTime':1403339411046,'purchaseState':0,'purchaseToken':'tnrotytteasnoixqtrfkxvjn.Eu_wmZqBLodOEu9i9T-J96pJFxeR8IrcH2X-OdrgCldSj_Tvtd96QfAmvEpyuq1vqO51zY2yP-Eb0We9JSXaBEHVWT0OdacGMYETVvasP0HqbrmbaRhbLCk'}", "8sZKhCcq1aH0kUTHs9GY+qvDFv1wf9qpdGzuJ/+zOyWJC2jQtv1zNXDG3Pg0ieYa2Er3q9OWJLpfmg/C6sKD4D8Tvh85U42swrdnGpfz66XAqGXOKBWyiL+6jGP1jQUDBAwipNm0woRSTj+RRX5+0pkuO9VGbQWeI/j4K6FNPD54jTtSf2slBoEt2WFsqH08dowmFSrl7jma7oCAm6X2WKLgjficPcWaZGKmr+Skif6K6aEhjZANUWtezf8ziHsR5uflUqEb0s/Xv4IYvKhgkU7PD4CJYMRK3Yx+l4VH/eV2AskzTstsZoqwozOybZ2uyOblC+qeoqiKlqhKr4aGUw");
        }
    }
    /// <summary>
    /// 调用完底层支付接口的回调方法
    /// </summary>
    /// <param name="msg"></param>
    void BuyItemInfo_CallBack(string msg)
    {
        // Only "ret" is checked for presence. "code", "desc" and "sign" are read directly and must
        // be present as strings, or the lookups and casts throw.
        Dictionary<string, object> Info = (Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize(msg);

        Debug.LogWarning("收到底层返回值，信息爲：" + msg);
        if (Info.ContainsKey("ret"))
        {
            int reqCode = 0;
            int.TryParse((string)Info["code"], out reqCode);
            string buyResult = (string)Info["ret"];
            // Only code 2 together with ret "true" counts as a successful purchase; any other
            // reply is only logged.
            if (reqCode == 2 && buyResult == "true")
            {
                string buyInfo = (string)Info["desc"];
                string sign = (string)Info["sign"];

                m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess(buyInfo,sign);
            }
        }
    }
    #endregion
    /// <summary>
    /// 符合DID规范的唯一ID获取
    /// </summary>
    /// <returns></returns>
    public string F_GetUUID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The id is cached after the first native call and prefixed with m_CheckVerId and an
            // underscore.
            if (m_UUID == string.Empty)
            {
                m_UUID = m_CheckVerId + "_" +findJavaClass.CallStatic<string>("getUUID");
            }
            return m_UUID;
        }
        else 
        {
            // Other platforms get a fixed id.
            return "21346_ffffffff-cbfe-f7c5-0033-c5870033c587";
        }
    }

    /// <summary>
    /// 用户自行打开Google Play
    /// </summary>
    public void F_GotoPlayLike()
    {
        Application.OpenURL(m_GooglePlayAdd);	
    }
    /// <summary>
    /// 用户自行打开FB Page
    /// </summary>
    public void F_GotoFBHome()
    {
        Application.OpenURL(m_FBHomeAdd);
    }

    public void F_SendEmail()
    {
        //邮件 FBID: version = version-DID
        string msg = m_ControlMgr.m_DBMgr.F_GetStrById(30019);
        // String 30019 is a format template. Its {0}, {1} and {2} receive the user id, the game
        // version and the game id.
        msg = string.Format(msg, m_ControlMgr.m_DBMgr.m_LvDB.V_UserId, m_gameVer, m_CheckVerId);
        string name = m_ControlMgr.m_DBMgr.F_GetStrById(30020);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Only Android hands the mail to native code; other platforms do nothing further.
            findJavaClass.CallStatic("SendEmail", m_EmailAdd, name, msg);
        }
    }
    /// <summary>
    /// 用户自行打开客户支持
    /// </summary>
    public void F_SupportUser()
    {
        Application.OpenURL("http://c.belravex.com");
    }
    /// <summary>
    /// 用户自行打开FB
    /// </summary>
    public void F_LikeUs()
    {
        Application.OpenURL(m_FBLikeAdd);
    }
    /// <summary>
    /// 底层开启Gcm初始化
    /// </summary>
    public void F_InitGcm(string UserId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // m_serverUrl is set only by a successful version check, so before that an empty URL
            // is passed.
            findJavaClass.CallStatic("GcmMethod", UserId,m_serverUrl,m_CheckVerId);
        }
    }

    /// <summary>
    /// 获取本地Gcm开启状态
    /// </summary>
    /// <returns>开关状态</returns>
    public bool F_GetGcmState()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            int isOpen = 0;
            isOpen = findJavaClass.CallStatic<int>("getGcmOpenStatus");
            // Native code reports 1 for open; any other value counts as closed.
            if (isOpen == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else 
        { 
            return false; 
        }
    }
    /// <summary>
    /// 设置是否开启Gcm推送
    /// </summary>
    /// <param name="isOpen">开关状态</param>
    public void F_SetGcmState(bool isOpen)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            int open = 0;
            if (isOpen)
            {
                open = 1;
            }
            // The bool is sent as 1 or 0.
            findJavaClass.CallStatic("setGcmOpenStatus", open);
        }
    }

    /// <summary>
    /// 邀请指定好友玩游戏(游戏开始会赠送金币，开启代数翻倍)
    /// </summary>
    /// <param name="FBIDInvite">好友FBID数组</param>
    public void F_FBInvitFriend(string[] FBIDInvite = null)
    {
        // Both strings are format templates filled with the game name, string 50001.
        string inviteTitle = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40009), m_ControlMgr.m_DBMgr.F_GetStrById(50001));
        string message = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40010), m_ControlMgr.m_DBMgr.F_GetStrById(50001));
        string filter = "[\"all\",\"app_users\",\"app_non_users\"]";
        string data = "{}";

        string excludeString = string.Empty;
        string maxString = string.Empty;
        int? max_recipients = null;

        // maxString and excludeString are empty here, so this parse and the split below are
        // skipped. That leaves no recipient limit and no exclusions.
        if (maxString != string.Empty)
        {
            try
            {
                max_recipients = int.Parse(maxString);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("上限数目出错：" + ex.Message);
            }
        }
        string[] excludeIds = excludeString == string.Empty ? null : excludeString.Split(new[] { ',' });
        // A null FBIDInvite leaves the recipients to the filter list.
        FB.AppRequest(
            message: message,
            to: FBIDInvite,
            filters: filter,
            excludeIds: excludeIds,
            maxRecipients: max_recipients,
            data: data,
            title: inviteTitle,
            callback: InvitFriend_Callback
        );
    }
    /// <summary>
    /// 邀请好友回调
    /// </summary>
    /// <param name="result"></param>
    void InvitFriend_Callback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("邀请好友出错：" + result.Error);
        }
        else
        {

            Debug.LogWarning("选择好友成功：" + result.Text);
            string Request = string.Empty;
            string recFBID = string.Empty;
            string recDID = string.Empty;

            // The reply is expected to be a JSON object with a "request" id and a "to" list of
            // recipient ids.
            var json = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (json.ContainsKey("request"))
            {
                Request = (string)json["request"];
            }
            if (json.ContainsKey("to"))
            {
                List<object> to = (List<object>)json["to"];
                bool isFirst = true;
                for (int i = 0; i < to.Count; i++)
                {
                    if (isFirst)
                        isFirst = false;
                    else
                    {
                        recFBID += ",";
                        recDID += ",";
                    }
                    // Example: request "R" with recipients ["a","b"] gives recFBID "R_a,R_b" and
                    // recDID "a,b". Only recDID is passed to the friend-gift manager.
                    recFBID += Request + "_" + (string)to[i];
                    recDID += (string)to[i];
                }
                Debug.Log("收到好友信息" + recFBID);
                Debug.Log("收到invitFriend好友信息" + recDID);
                m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_FBInviteFriend(recDID);
            }
            else
            {
                // A reply without a "to" list raises InviteSuccessNotOk instead.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk);
            }
        }
    }
    /// <summary>
    /// 给所有好友送礼物
    /// </summary>
    public void F_FBSendGift()
    {
        string message = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(40010), m_ControlMgr.m_DBMgr.F_GetStrById(50001));
        // Positional arguments: the message, no fixed recipients, the app_users filter, no
        // exclusions or limit, and empty data and title.
        FB.AppRequest(message, null, "[\"app_users\"]", null, null, string.Empty, string.Empty, SendGift_Callback);
    }
    /// <summary>
    /// 送礼物回调
    /// </summary>
    /// <param name="result"></param>
    void SendGift_Callback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("送礼物出错：" + result.Error);
        }
        else
        {
            Debug.LogError("送礼物成功：" + result.Text);
            string recDID = string.Empty;
            var json = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
            if (json.ContainsKey("to"))
            {
                List<object> to = (List<object>)json["to"];
                bool isFirst = true;
                for (int i = 0; i < to.Count; i++)
                {
                    if (isFirst)
                        isFirst = false;
                    else
                        recDID += ",";
                    recDID += (string)to[i];
                }
            }
            // This runs even when the reply has no "to" list, passing an empty string.
            m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_SendFriendGift(recDID);
        }
    }

    /// <summary>
    /// 转接FBApi发送Request(不填写标题，使用默认原名)
    /// </summary>
    /// <param name="msg">通用信息</param>
    /// <param name="toWho">接受人FaceBookID</param>
    void Request_Send(string InfoTitle ,string msg, string toWho)
    {
        if (toWho != string.Empty)
        {
            FacebookDelegate fun = new FacebookDelegate(Send_CallBack);
            // toWho is a comma-separated list of Facebook ids.
            FB.AppRequest(msg, toWho.Split(new[] { ',' }), string.Empty, null, null, string.Empty, string.Empty, fun);
        }
        else
        {
            Debug.LogWarning("玩家没有选择好友");
        }

    }
    /// <summary>
    /// 确认收到调用API接口(用于筹码赠送)
    /// </summary>
    void Send_CallBack(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("确认信息发送出错：" + result.Error);
        }
        else
        {
            Debug.LogError("确认信息发送成功：" + result.Text);
        }
    }
    #endregion
    #region 静态变量的外部读取功能
    public float V_GameVer
    {
        get
        {
            return m_gameVer;
        }
    }
    /// <summary>
    /// True once a version-check reply has succeeded.
    /// </summary>
    public bool V_CheckNewVer
    {
        get
        {
            return m_IsCheckVer;
        }
    }

    public string V_GameId
    {
        get
        {
            return m_CheckVerId;
        }
    }

    public string V_MaintainText
    {
        get
        {
            return m_maintainText;
        }
    }

    public string V_ManitainBtn
    {
        get
        {
            return m_manitainBtn;
        }
    }
    #endregion

    /// <summary>
    /// 检查最新版本(先发送请求)
    /// </summary>
    public void F_CheckNewVersion()
    {
        if (!m_IsCheckVer)
        {
            NetManager.RequestCallbackStringTable fun = new NetManager.RequestCallbackStringTable(NewVersion_CallBack);
            Hashtable posTable = new Hashtable();
            posTable.Add("id",m_CheckVerId);
            posTable.Add("UUID", m_ControlMgr.m_PhoneHelper.F_GetUUID());
            posTable.Add("version",m_gameVer);
            // The reply goes to NewVersion_CallBack.
            m_ControlMgr.m_WebHelper.F_PostInfoGetResultByUrl(m_CheckVerAdd, posTable, fun);
        }
        else 
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk);
        }
    }

    /// <summary>
    /// 获取最新版本结果(获得结果后挂接处理中心)
    /// </summary>
    /// <param name="xml"></param>
    void NewVersion_CallBack(string xml)
    {
        Debug.Log("检查版本号内容返回" + xml);

        XmlDocument doc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the reply are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml(xml);
        // Expects a root element "result" and falls back to "root/error". LoadXml throws on a
        // malformed reply.
        XmlNode node = doc.SelectSingleNode("result");

        if (node == null)
        {
            node = doc.SelectSingleNode("root/error");
        }
        float newVer = 0;
        if (node != null)
        {
            //有报错结果的情况
            if (node.Attributes["id"] != null)
            {
                // An error node must carry "id", "msg" and "btn" attributes. The alert receives
                // this object and the method name F_CheckNewVersion, and m_IsCheckVer stays false,
                // so a later call sends the request again.
                int errId = 0;
                int.TryParse(node.Attributes["id"].Value,out errId);
                m_maintainText = node.Attributes["msg"].Value;
                m_manitainBtn = node.Attributes["btn"].Value;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString(), gameObject, "F_CheckNewVersion");
            }
            else
            {
                m_IsCheckVer = true;
                // If the version does not parse, newVer stays 0, is never greater than m_gameVer,
                // and the flow goes on to CheckVerOk.
                float.TryParse(node.Attributes["version"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out newVer);

                m_serverUrl = "http://" + node.Attributes["server"].Value + "/slot/";
                m_GooglePlayAdd = node.Attributes["rate"].Value;
                m_FBHomeAdd = node.Attributes["fbfans"].Value;
                m_FBLikeAdd = node.Attributes["fbapp"].Value;
                // Turns the literal backslash-n sequences in the release notes into real line
                // breaks.
                m_UpdateMsg = node.Attributes["release"].Value.Replace("\\n", "\n");
                m_UpdateUrl = node.Attributes["newurl"].Value;
                m_ControlMgr.m_WebHelper.V_WebUrl = m_serverUrl;
                // Example: a reply of 1.3 against a local 1.2 shows the update alert, and
                // CheckVerOk is not raised.
                if (newVer > m_gameVer)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate);
                }
                else
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk);
                }
            }
                
        }
        else
        {
            // With neither node present, the game continues as if checked, but m_IsCheckVer stays
            // false.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk);
        }

    }
    /// <summary>
    /// 获取可用空间
    /// </summary>
    /// <returns></returns>
    public long F_GetCanUseSpace()
    {
        long mem=0;
        if (Application.platform == RuntimePlatform.Android)
        {
            mem = findJavaClass.CallStatic<long>("getAvailableExternalMemorySize");
        }
        else
        {
            // Other platforms get a fixed value.
            mem = 31457280;
        }
        return mem;
    }
}
