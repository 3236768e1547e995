/*
 * Holds the player's bag of bonuses, the start-game reward list and the gift-sending data, and
 * fills them from XML replies to web requests. Each F_ request method posts an action through
 * m_ControlMgr.m_WebHelper with a callback. That callback parses the reply into the shared
 * m_xmlDoc, rebuilds the matching list or fields, and raises a game event so listeners can read
 * the results through the V_ properties. Every callback reuses one XmlDocument, so each reply
 * replaces the previous one's content. StartGameBagInfo_CallBack only rebuilds the start-game list
 * and raises no event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;

public class BagDB : DataBase
{
    public class BagBonus
    {
        /// <summary>
        /// Kept as the raw string from the reply's i attribute, unlike Id, which is parsed from
        /// bid.
        /// </summary>
        public string NumID;
        public int Id;
        public int Type;
        public string SendName;
        public string FBId;
        /// <summary>
        /// Set from the reply's btype plus one; see BagInfo_CallBack.
        /// </summary>
        public EM_BonusValueStyle Valuetype;
        public string Msg;
        public string Time;
        public string Btn;
    }
    public class StartGameBag
    {
        public int StartGameBagID;
        public string StartGameBagMsg;
        public string StartGameBagBtn;
        public string StartGameBagAid;
        public int StartGameBagType;
        public string StartGameBagDT;
    }
    /// <summary>
    /// Public and returned by reference through V_BagBonusList, so callers see the same list that
    /// BagInfo_CallBack clears and refills in place.
    /// </summary>
    public List<BagDB.BagBonus> m_BonusList = new List<BagBonus>();
    /// <summary>
    /// Rebuilt by StartGameBagInfo_CallBack; the V_StartGameBag* properties read only its first
    /// entry.
    /// </summary>
    public List<StartGameBag> m_StartGameRewardList = new List<StartGameBag>();
    /// <summary>
    /// Last plg value from a successful collect in RecvGift_CallBack; it keeps its old value when a
    /// collect fails.
    /// </summary>
    private int m_getBonus;
    private int m_getStartGameBagID;
    private string m_getStartGameBagMsg;
    private string m_getStartGameBagBtn;
    private int m_getStartGameBagType;
    private string m_getStartGameBagAid;
    private string m_getStartGameBagDT;
    /// <summary>
    /// Shared by every callback below; each LoadXml call replaces the whole document, so nodes
    /// taken from one reply do not survive the next.
    /// </summary>
    XmlDocument m_xmlDoc = new XmlDocument();
    private int m_gcmBagId = -1;
    private string m_gcmBagText = string.Empty;
    private string m_gcmBagBtn = string.Empty;
    /// <summary>
    /// This flag and the other OK flags are read and written only through their V_ properties; no
    /// method in this class changes them.
    /// </summary>
    private bool m_bagListOK = false;
    private bool m_getBagOK = false;
    private int m_dayMaxSendGifts;      //能送礼多少
    private int m_dayNowSendGifts;      //能送礼多少
    private bool m_getSendGiftsOK = false;
    private bool m_getSendGiftsNotOK = false;
    private bool m_SendGiftsFriendSuccess = false;
    private bool m_SendGiftsFriendUnsuccess = false;
    /// <summary>
    /// Filled by SendGifts_CallBack; it is kept unchanged when a reply has no gift elements.
    /// </summary>
    private List<BagDB.GiftsMsg> m_GiftsMsg = new List<GiftsMsg>();
    private List<BagDB.GiftsFriendsMsg> m_GiftsFriendsMsg = new List<GiftsFriendsMsg>();

    public class GiftsMsg
    {
        public int GiftsID;
        public int GiftsOnlyID;
        public EM_BonusValueStyle GiftsType;
        public string GiftsValue;

    }
    public class GiftsFriendsMsg
    {
        public string PlayerID;
        public string PlayerFBID;
        public string PlayerName;
        public int PlayerLevel;
        public int PlayerVipLevel;
        public int PlayerSort;
    }

    public BagDB()
    {
        // A null resolver stops the document from fetching external DTDs or entities that a reply
        // refers to.
        m_xmlDoc.XmlResolver = null;
    }

    /// <summary>
    /// The DataBase hooks are left empty, so this class loads data only on demand through its F_
    /// request methods.
    /// </summary>
    public override void F_InitData()
    {
    }

    protected override void CheckAllDataReal()
    {
    }

    public override void F_GetGameDataFromServer()
    {
    }

    public override void F_ReSetData()
    {
    }

    public int V_BagInfoNum
    {
        get
        {
            return m_BonusList.Count;
        }
    }
    public List<BagBonus> V_BagBonusList
    {
        get
        {
            return m_BonusList;
        }
    }
    public int V_StartGameBagNum
    {
        get
        {
            return m_StartGameRewardList.Count;
        }
    }
    public List<StartGameBag> V_StartGameBagList
    {
        get
        {
            return m_StartGameRewardList;
        }
    }

    public int V_BagBonus
    {
        get
        {
            return m_getBonus;
        }
    }
    /// <summary>
    /// These six properties read index 0 directly, so they need at least one start-game entry; an
    /// empty list throws ArgumentOutOfRangeException.
    /// </summary>
    public int V_StartGameBagID
    {
        get
        {
            return m_StartGameRewardList[0].StartGameBagID;
        }
    }
    public string V_StartGameBagMsg
    {
        get
        {
            return m_StartGameRewardList[0].StartGameBagMsg;
        }
    }
    public string V_StartGameBagBtn
    {
        get
        {
            return m_StartGameRewardList[0].StartGameBagBtn;
        }
    }
    public int V_StartGameBagType
    {
        get
        {
            return m_StartGameRewardList[0].StartGameBagType;
        }
    }
    public string V_StartGameBagAid
    {
        get
        {
            return m_StartGameRewardList[0].StartGameBagAid;
        }
    }
    public string V_StartGameBagDT
    {
        get
        {
            return m_StartGameRewardList[0].StartGameBagDT;
        }
    }
    public int V_gcmBagId
    {
        get
        {
            return m_gcmBagId;
        }
    }
    public string V_gcmBagText
    {
        get
        {
            return m_gcmBagText;
        }
    }
    public string V_gcmBagBtn
    {
        get
        {
            return m_gcmBagBtn;
        }
    }
    public bool V_bagListOK
    {
        get
        {
            return m_bagListOK;
        }
        set
        {
            m_bagListOK = value;
        }
    }
    public bool V_GetBagOK
    {
        get
        {
            return m_getBagOK;
        }
        set
        {
            m_getBagOK = value;
        }
    }
    public bool V_GetSendGiftsOK
    {
        get
        {
            return m_getSendGiftsOK;
        }
        set
        {
            m_getSendGiftsOK = value;
        }
    }
    public bool V_GetSendGiftsNotOK
    {
        get
        {
            return m_getSendGiftsNotOK;
        }
        set
        {
            m_getSendGiftsNotOK = value;
        }
    }
    public int V_DayMaxSendGifts   //能送礼物数量
    {
        get
        {
            return m_dayMaxSendGifts;
        }
    }
    public int V_DayNowSendGifts   //能送礼物数量
    {
        get
        {
            return m_dayNowSendGifts;
        }
    }
    public List<GiftsMsg> V_GiftsMsg //可送礼物列表
    {
        get
        {
            return m_GiftsMsg;
        }
    }
    public List<GiftsFriendsMsg> V_GiftsFriendsMsg   //可送礼的FB好友列表
    {
        get
        {
            return m_GiftsFriendsMsg;
        }
    }
    public int V_GiftsFriendsMsgNum    //可送礼的好友数量
    {
        get
        {
            return m_GiftsFriendsMsg.Count;
        }
    }
    public bool V_SendGiftsFriendSuccess
    {
        set
        {
            m_SendGiftsFriendSuccess = value;
        }
        get
        {
            return m_SendGiftsFriendSuccess;
        }
    }
    public bool V_SendGiftsFriendUnsuccess
    {
        set
        {
            m_SendGiftsFriendUnsuccess = value;
        }
        get
        {
            return m_SendGiftsFriendUnsuccess;
        }
    }




    //向指定好友送礼物

    public void F_SendGiftsFriend(string friendID, int giftID)
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(SendGiftsFriend_callBack);
        // Both values are sent as strings; for example, giftID 5 goes as "5".
        Hashtable _Parame = new Hashtable();
        _Parame.Add("friend", friendID);
        _Parame.Add("gid", giftID.ToString());

        // The reply is handled in SendGiftsFriend_callBack, which only raises an event and stores
        // nothing.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSendGift", _Parame, callback);



    }
    public void SendGiftsFriend_callBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);

        // Success needs at least one root/result element whose first suc attribute parses to 1.
        // Any other number, or no result element, raises SendGiftsFriendNotOK. A missing or
        // non-numeric suc throws instead of raising either event.
        XmlNodeList result = m_xmlDoc.SelectNodes("root/result");
        //成功
        if (result != null)
        {
            if (result.Count > 0)
            {
                if (int.Parse(result[0].Attributes["suc"].Value) == 1)
                {
                    //送礼物界面关闭
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftsFriendOK,
                                                    null,
                                                    null);
                }
                //不成功
                else
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftsFriendNotOK,
                                                    null,
                                                    null);
                }
            }
            //不成功
            else
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftsFriendNotOK,
                                                null,
                                                null);
            }
        }
        //不成功
        else
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftsFriendNotOK,
                                            null,
                                            null);
        }







    }





    //请求可赠送礼物列表

    public void F_GetSendGifts()
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(SendGifts_CallBack);
        // Posts isSendGift with no parameters; SendGifts_CallBack parses the whole reply.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("isSendGift", null, callback);
    }
    public void F_GetSendGiftsBtn()
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(SendGiftsBtn_CallBack);
        // Sends the same isSendGift request as F_GetSendGifts, but the reply goes to
        // SendGiftsBtn_CallBack, which only checks which sections are present and stores nothing.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("isSendGift", null, callback);
    }

    public void SendGiftsBtn_CallBack(string xml)
    {
        // Counts how many of the three sections (result, gift, player) have at least one element.
        // Only a count of 3 raises SendGiftButtenOn; any other count raises nothing.
        int gotMsg = 0;
        m_xmlDoc.LoadXml(xml);
        XmlNodeList result = m_xmlDoc.SelectNodes("root/result");
        if (result != null)
        {
            if (result.Count > 0)
            {
                gotMsg++;
            }
        }

        result = m_xmlDoc.SelectNodes("root/gift");
        if (result != null)
        {
            if (result.Count > 0)
            {
                gotMsg++;
            }
        }
        result = m_xmlDoc.SelectNodes("root/player");
        if (result != null)
        {
            if (result.Count > 0)
            {

                gotMsg++;
            }
        }
        if (gotMsg == 3)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SendGiftButtenOn, null, null);
        }
        
    }


    public void SendGifts_CallBack(string xml)
    {
        // Counts the sections that parsed. GetSendGiftsOK needs all three; otherwise
        // GetSendGiftsNotOK is raised, even though the sections that were present are already
        // stored. Example: a reply with result and gift but no player updates the limits and
        // m_GiftsMsg, leaves m_GiftsFriendsMsg holding the previous friends, and raises
        // GetSendGiftsNotOK.
        int gotMsg = 0;
        m_xmlDoc.LoadXml(xml);
        XmlNodeList result = m_xmlDoc.SelectNodes("root/result");
        if (result != null)
        {
            if (result.Count > 0)
            {
                // The all and has attributes become the daily maximum and the current count; both
                // must be integers or int.Parse throws.
                m_dayMaxSendGifts = int.Parse(result[0].Attributes["all"].Value);
                m_dayNowSendGifts = int.Parse(result[0].Attributes["has"].Value);
                gotMsg++;
            }
        }

        result = m_xmlDoc.SelectNodes("root/gift");
        if (result != null)
        {
            if (result.Count > 0)
            {
                // Cleared only once gift elements are known to exist, so an empty section keeps
                // the previous list.
                m_GiftsMsg.Clear();
                for (int i = 0; i < result.Count; ++i)
                {
                    BagDB.GiftsMsg tempBagMsg = new BagDB.GiftsMsg();
                    tempBagMsg.GiftsID = int.Parse(result[i].Attributes["i"].Value);
                    tempBagMsg.GiftsOnlyID = int.Parse(result[i].Attributes["gid"].Value);
                    // gtype is cast straight to EM_BonusValueStyle with no offset, unlike btype in
                    // BagInfo_CallBack.
                    tempBagMsg.GiftsType = (EM_BonusValueStyle)int.Parse(result[i].Attributes["gtype"].Value);
                    tempBagMsg.GiftsValue = result[i].Attributes["gvalue"].Value;
                    m_GiftsMsg.Add(tempBagMsg);
                }
                gotMsg++;
            }
        }
        result = m_xmlDoc.SelectNodes("root/player");
        if (result != null)
        {
            if (result.Count > 0)
            {
                m_GiftsFriendsMsg.Clear();
                for (int i = 0; i < result.Count; ++i)
                {
                    BagDB.GiftsFriendsMsg tempPlayerMsg = new BagDB.GiftsFriendsMsg();
                    tempPlayerMsg.PlayerID = result[i].Attributes["id"].Value;
                    tempPlayerMsg.PlayerFBID = result[i].Attributes["aid"].Value;
                    tempPlayerMsg.PlayerName = result[i].Attributes["acc"].Value;
                    tempPlayerMsg.PlayerLevel = int.Parse(result[i].Attributes["lvl"].Value);
                    tempPlayerMsg.PlayerVipLevel = int.Parse(result[i].Attributes["vipid"].Value);
                    tempPlayerMsg.PlayerSort = int.Parse(result[i].Attributes["sort"].Value);

                    m_GiftsFriendsMsg.Add(tempPlayerMsg);
                }
                gotMsg++;
            }
        }
        if (gotMsg == 3)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetSendGiftsOK,
                                            null,
                                            null);
        }
        else
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetSendGiftsNotOK,
                                        null,
                                        null);
        }
    }

    public BagDB.GiftsFriendsMsg F_GetGiftsFriendByIndex(int index)
    {
        // Only the upper bound is checked; a negative index throws ArgumentOutOfRangeException
        // rather than returning null.
        if (index < m_GiftsFriendsMsg.Count)
        {
            return m_GiftsFriendsMsg[index];

        }
        else
        {
            UnityEngine.Debug.LogWarning("背包信息不存在：" + index);
            return null;
        }
    }



    //请求奖品列表
    public void F_GetALLGift()
    {

        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(BagInfo_CallBack);

        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getGiftList", null, callback);


    }
    public void BagInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Cleared before parsing, so any reply, even one without bag elements, leaves no entries
        // from earlier replies.
        m_BonusList.Clear();
        XmlNodeList result = m_xmlDoc.SelectNodes("root/bag");


        if (result != null)
        {
            if (result.Count > 0)
            {
                for (int i = 0; i < result.Count; ++i)
                {

                    BagBonus bonus = new BagBonus();
                    bonus.NumID = result[i].Attributes["i"].Value;
                    bonus.Id = int.Parse(result[i].Attributes["bid"].Value);
                    bonus.Type = int.Parse(result[i].Attributes["type"].Value);
                    bonus.SendName = result[i].Attributes["from"].Value;
                    bonus.FBId = result[i].Attributes["aid"].Value;
                    // The cast applies to the parsed number, and the +1 is then added to the enum
                    // value. So btype "0" gives the member with underlying value 1, and btype "2"
                    // gives 3.
                    bonus.Valuetype = (EM_BonusValueStyle)int.Parse(result[i].Attributes["btype"].Value) + 1;
                    bonus.Msg = result[i].Attributes["msg"].Value;
                    bonus.Time = result[i].Attributes["dt"].Value;
                    bonus.Btn = result[i].Attributes["btn"].Value;
                    m_BonusList.Add(bonus);
                }
                // bagListOK is raised only when at least one bag element arrived; an empty bag
                // raises bagListNotOK.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.bagListOK,
                                                null,
                                                null);
            }
            else
            {
                m_BonusList.Clear();
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.bagListNotOK,
                            null,
                            null);
            }
        }
        else
        {
            m_BonusList.Clear();
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.bagListNotOK,
                            null,
                            null);
        }
    }
    public BagBonus F_GetBagBonusByIndex(int index)
    {
        // As in F_GetGiftsFriendByIndex, only the upper bound is checked, and null is returned
        // past the end.
        if (index < V_BagBonusList.Count)
        {
            return V_BagBonusList[index];
        }
        else
        {
            UnityEngine.Debug.LogWarning("背包信息不存在：" + index);
            return null;
        }
    }




    //领取指定礼物
    public void F_GetGiftById(int bagId)
    {
        Hashtable _parame = new Hashtable();
        _parame.Add("bid", System.Convert.ToString(bagId));
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(RecvGift_CallBack);
        // The reply goes to RecvGift_CallBack, which credits the points and lowers the bag count.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getCollectGift", _parame, callback);
    }
    private void RecvGift_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList result = m_xmlDoc.SelectNodes("root/result");

        // Here success is a suc attribute equal to the string "0", compared as text, whereas
        // SendGiftsFriend_callBack treats 1 as success.
        if (result != null && result.Count > 0 && result[0].Attributes["suc"].Value == "0")
        {
            // The plg value is stored for V_BagBonus and passed to F_SetPlayerPoint, and the bag
            // count drops by one. For example, plg "50" with V_BagNum 3 gives m_getBonus 50 and
            // V_BagNum 2.
            m_getBonus = int.Parse(result[0].Attributes["plg"].Value);
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(m_getBonus);
            m_ControlMgr.m_DBMgr.m_LvDB.V_BagNum = m_ControlMgr.m_DBMgr.m_LvDB.V_BagNum - 1;
        }
        // GetBagOK is raised whether or not the collect succeeded.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBagOK,
                                        null,
                                        null);

    }


    public void StartGameBagInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Each root/win element becomes one StartGameBag. No event follows, so readers should
        // check V_StartGameBagNum before using the index-0 properties.
        XmlNodeList result = m_xmlDoc.SelectNodes("root/win");



        if (result != null)
        {
            if (result.Count > 0)
            {
                m_StartGameRewardList.Clear();
                for (int i = 0; i < result.Count; ++i)
                {

                    StartGameBag starBonus = new StartGameBag();
                    starBonus.StartGameBagID = int.Parse(result[i].Attributes["bid"].Value);
                    starBonus.StartGameBagMsg = result[i].Attributes["b_msg"].Value;
                    starBonus.StartGameBagBtn = result[i].Attributes["b_btn"].Value;
                    starBonus.StartGameBagAid = result[i].Attributes["b_aid"].Value;
                    starBonus.StartGameBagType = int.Parse(result[i].Attributes["b_type"].Value);
                    starBonus.StartGameBagDT = result[i].Attributes["b_dt"].Value;
                    m_StartGameRewardList.Add(starBonus);
                }
            }
            else
            {
                m_StartGameRewardList.Clear();
            }
        }
        else
        {
            m_StartGameRewardList.Clear();
        }
    }



}
