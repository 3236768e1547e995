/*
 * Keeps the friend-gift state: gifts waiting to be collected, whether sending is allowed, and the
 * reward from an FB invite. Each is loaded by posting a web action and parsing the XML reply in a
 * callback, and all callbacks share one XmlDocument. Most callbacks raise a game event when done;
 * the send and collect results also show an alert or credit player points through m_ControlMgr.
 * F_FBInviteFriend raises InviteSuccessOk right after posting, without waiting for the reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
public class FriendGiftDB : DataBase
{
    public class GiftItem
    {
        public int index;
        public string giftId;
        public string FBId;
        public bool isCanBack;
        public int type;
        public string Gval;
    }
    private bool m_IsCanSendGift;
    /// <summary>
    /// Keyed by each gift's index attribute, so the reply's order is not kept, and a duplicate
    /// index keeps the first entry.
    /// </summary>
    private Dictionary<int, GiftItem> m_GiftInfo = new Dictionary<int, GiftItem>();
    XmlDocument m_xmlDoc = new XmlDocument();
    private bool m_inviteSuccess;
    private bool m_ifGetFBInviteInfo = false;
    private int m_getFBInviteID;
    private string m_getFBInviteNum;
    private string m_getFBInviteBonus;

    public FriendGiftDB()
    {
        m_xmlDoc.XmlResolver = null;
    }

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

    public bool V_InviteSuccess
    {
        get
        {
            return m_inviteSuccess;
        }
        set
        {
            m_inviteSuccess = value;
        }
    }

    public int V_GiftItemNum
    {
        get
        {
            return m_GiftInfo.Count;
        }
    }

    public bool V_IsCanSendGift
    {
        get
        {
            return m_IsCanSendGift;
        }
    }

    public bool V_IsFBFriendInvited
    {
        get
        {
            return m_ifGetFBInviteInfo;
        }
    }

    public int V_FBFriendInvitedID
    {
        get
        {
            return m_getFBInviteID;
        }
    }
    public string V_FBFriendInvitedNum
    {
        get
        {
            return m_getFBInviteNum;
        }
    }
    public string V_FBFriendInvitedBonus
    {
        get
        {
            return m_getFBInviteBonus;
        }
    }

    public void F_GetGiftInfo()
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(GiftInfo_CallBack);

        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getGiftList", null, callback);
    }
    private void GiftInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList result = m_xmlDoc.SelectNodes("root/gift");

        // Rebuilds m_GiftInfo from the root/gift elements; with none, the dictionary ends empty
        // and CollectGiftInfoOk is still raised.
        if (result != null)
        {
            m_GiftInfo.Clear();
            for (int i = 0; i < result.Count; ++i)
            {
                GiftItem item = new GiftItem();
                item.index = int.Parse(result[i].Attributes["index"].Value);
                item.giftId = result[i].Attributes["glid"].Value;
                item.FBId = result[i].Attributes["fid"].Value;
                // isCanBack is true only when ptype is 0; any other number gives false.
                item.isCanBack = int.Parse(result[i].Attributes["ptype"].Value) == 0;
                item.Gval = result[i].Attributes["value"].Value;
                item.type = int.Parse(result[i].Attributes["gtype"].Value);
                if (m_GiftInfo.ContainsKey(item.index))
                {
                    UnityEngine.Debug.LogError("接收礼物有重复序号的信息，序号为：" + item.index);
                    continue;
                }
                m_GiftInfo.Add(item.index, item);
            }

            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectGiftInfoOk,
                                                null,
                                                null);
        }
    }

    public void F_SendFriendGift(string Friends)
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(SendGift_CallBack);
        Hashtable _parame = new Hashtable();
        _parame.Add("fid", Friends);
        // The sender's own account from m_LvDB goes as aid, gid is fixed at "0", and Friends is
        // passed through as given.
        _parame.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
        _parame.Add("gid", "0");
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSendGift", _parame, callback);

    }
    private void SendGift_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // An unprefixed path on the document matches only when the document element itself is
        // named result, unlike the root/result paths elsewhere; otherwise nothing is shown.
        XmlNode result = m_xmlDoc.SelectSingleNode("result");
        if (result != null)
        {
            // The alert return value is reset before the message box, whichever way suc turns out.
            m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
            int suc = int.Parse(result.Attributes["suc"].Value);
            string _alertMsg;
            string sendMsg;
            // suc 0 picks strings 30005 and 30006, and anything else picks 30007 and 30008; the
            // two are joined with ^ into one message box text.
            if (suc == 0)
            {
                _alertMsg = m_ControlMgr.m_DBMgr.F_GetStrById(30005);
                sendMsg = m_ControlMgr.m_DBMgr.F_GetStrById(30006);
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MessageBox, _alertMsg + "^" + sendMsg, null, string.Empty);
            }
            else
            {
                _alertMsg = m_ControlMgr.m_DBMgr.F_GetStrById(30007);
                sendMsg = m_ControlMgr.m_DBMgr.F_GetStrById(30008);
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MessageBox, _alertMsg + "^" + sendMsg, null, string.Empty);
            }
        }
    }

    public void F_CollectGift(string giftId)
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(Collect_CallBack);
        Hashtable _parame = new Hashtable();
        _parame.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
        _parame.Add("gid", giftId);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getCollectGift", _parame, callback);
    }
    private void Collect_CallBack(string xml)
    {

        m_xmlDoc.LoadXml(xml);
        XmlNode result = m_xmlDoc.SelectSingleNode("result");

        if (result != null)
        {
            m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
            // suc is parsed, which throws if it is missing, but the variable is then reused for
            // plg. So the points are credited and CollectGiftInfoOk is raised whatever suc says.
            int suc = int.Parse(result.Attributes["suc"].Value);

            suc = int.Parse(result.Attributes["plg"].Value);
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(suc);

            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectGiftInfoOk,
                                            null,
                                            null);
        }
    }
    public void F_IsSendGift()
    {
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(IsSend_CallBack);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("isSendGift", null, callback);
    }
    private void IsSend_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList result = m_xmlDoc.SelectNodes("root/gif");
        if (result != null)
        {
            for (int i = 0; i < result.Count; ++i)
            {
                // Each pass overwrites the flag, so only the last gif element's num decides it.
                // With no elements the previous value stays, and CanSendInfoOk is still raised.
                m_IsCanSendGift = int.Parse(result[i].Attributes["num"].Value) > 0;
            }


            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSendInfoOk,
                                                null,
                                                null);
        }

    }


    public void F_FBInviteFriend(string friendList)
    {
        Hashtable _parame = new Hashtable();
        _parame.Add("invite", friendList);
        _parame.Add("type", "1");
        UnityEngine.Debug.LogError("F_FBInviteFriend");
        // Invite_CallBack only logs the reply, and InviteSuccessOk is raised straight after the
        // post, so the event does not reflect the server's answer.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getInviteFriend", _parame, Invite_CallBack);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessOk,
                                            null,
                                            null);
    }

    private void Invite_CallBack(string xml)
    {
        UnityEngine.Debug.Log("服务器收到邀请" + xml);

    }





    public void FBInviteInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList result = m_xmlDoc.SelectNodes("root/win");

        if (result != null && result.Count > 0)
        {

            for (int i = 0; i < result.Count; ++i)
            {

                // When several win elements arrive, the last one's bid, value and bonus are kept.
                m_getFBInviteID = int.Parse(result[i].Attributes["bid"].Value);
                m_getFBInviteNum = result[i].Attributes["value"].Value;
                m_getFBInviteBonus = result[i].Attributes["bonus"].Value;
            }
            // A reply with no win elements resets the flag to false below.
            m_ifGetFBInviteInfo = true;
        }
        else
        {
            m_ifGetFBInviteInfo = false;
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetFBInvite,
                                                 null,
                                                 null);
    }

}
