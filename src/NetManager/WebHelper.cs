/*
 * Sends form POSTs and query-string GETs through WWW coroutines, polls each request every half
 * second against a timeout, and hands callers either the reply text or an empty root element.
 * Every POST carries uuid, id and gameId from PhoneHelper and LvDB, and its reply is checked for a
 * root/error node before the callback runs. Error ids go to HandleErrInfo, which updates coins and
 * picks alerts; m_notEnoughId and m_ifShop carry settings from a coin error into those alerts and
 * into CallBack_GoldNotEnough.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;

namespace NetManager
{
    public class WebHelper : ViewBase
    {
        /// <summary>
        /// Joined to the action name by plain concatenation, e.g. a base ending in "slot/" plus "x"
        /// gives ".../slot/x"; V_WebUrl replaces it.
        /// </summary>
        private string m_ServerAdd = "http://203.0.113.10/slot/";
        public string V_WebUrl
        {
            set
            {
                m_ServerAdd = value;
            }
        }

        /// <summary>
        /// Compared with DateTime tick differences of 100 ns each, so 300000000 ticks is 30
        /// seconds.
        /// </summary>
        private float m_TimeOutWait = 300000000;
        
        
        public void F_PostInfoGetResult(string ActionName, Hashtable Parameter, RequestCallbackStringTable callBackFun)
        {
            F_PostInfoToUrlGetResult(m_ServerAdd, ActionName, Parameter, callBackFun);
        }

        public void F_PostInfoToUrlGetResult(string url, string ActionName, Hashtable Parameter, RequestCallbackStringTable callBackFun)
        {
            StartCoroutine(PostInfo(url + ActionName, Parameter, callBackFun));
        }

        IEnumerator PostInfo(string url, Hashtable Parameter, RequestCallbackStringTable callBackFun)
        {
            WWWForm par = new WWWForm();
            if (Parameter != null)
            {

                foreach (DictionaryEntry de in Parameter)
                {
                    // Invariant culture makes 1.5 go out as "1.5" whatever the device locale.
                    par.AddField(de.Key.ToString(), System.Convert.ToString(de.Value, CultureInfo.InvariantCulture));
                }
            }


            // Identity fields are appended after the caller's fields on every POST.
            par.AddField("uuid", m_ControlMgr.m_PhoneHelper.F_GetUUID());
            par.AddField("id", m_ControlMgr.m_DBMgr.m_LvDB.V_UserId);
            par.AddField("gameId", m_ControlMgr.m_PhoneHelper.V_GameId);
            long starttime = System.DateTime.Now.Ticks;
            WWW PostUrl = new WWW(url, par);
            // Returns once the request is done or timed out; on timeout IsNetTimeOut has already
            // called back with an empty root.
            yield return StartCoroutine(IsNetTimeOut(PostUrl, starttime, callBackFun));

            // False only after a timeout, which was already reported.
            if (PostUrl.isDone)
            {
                if (PostUrl.error == null)
                {
                    // A reply with a root/error node, or one that fails to parse, reaches the
                    // caller as an empty root instead.
                    if (!checkErrXml(PostUrl.text))
                    {
                        // A good reply resets the lost-connection count.
                        m_TimeOutCount = 0;
                        if (callBackFun != null)
                        {
                            callBackFun(PostUrl.text);
                        }
                    }
                    else
                    {
                        if (callBackFun != null)
                        {
                            callBackFun("<root></root>");
                        }
                    }
                }
                else
                {
                    Debug.LogError("请求发生网络错误，url为：" + url + "\n错误信息为：" + PostUrl.error);
                    // Transport errors count as a lost connection, and the caller still gets an
                    // empty root.
                    HandleErrInfo((int)EM_ErrType.NetConnectLost);
                    if (callBackFun != null)
                    {
                        callBackFun("<root></root>");
                    }
                }



            }
        }

        /// <summary>
        /// Builds a GET query: the first pair follows '?', later ones '&amp;'; values are escaped,
        /// keys are not. Example {a:1, b:"x y"} gives Url?a=1&amp;b=x%20y, in Hashtable order.
        /// </summary>
        public void F_PostInfoGetResultByUrl(string Url, Hashtable Parameter, RequestCallbackStringTable callBackFun)
        {
            if (Parameter != null)
            {
                bool first = true;
                foreach (DictionaryEntry de in Parameter)
                {
                    if (first)
                    {
                        first = false;
                        Url += "?";
                    }
                    else
                    {
                        Url += "&";
                    }
                    Url = Url + de.Key.ToString() + "=" + System.Uri.EscapeDataString(System.Convert.ToString(de.Value, CultureInfo.InvariantCulture));
                }
            }
            StartCoroutine(GetInfo(Url, callBackFun));
        }

        /// <summary>
        /// Unlike PostInfo, no identity fields are added and the reply is not checked for an error
        /// node.
        /// </summary>
        IEnumerator GetInfo(string url, RequestCallbackStringTable callBackFun)
        {
            WWW GetUrl = new WWW(url);
            long starttime = System.DateTime.Now.Ticks;
            yield return StartCoroutine(IsNetTimeOut(GetUrl, starttime, callBackFun));
            if (!GetUrl.isDone)
            {
                // A timed-out request ends here; IsNetTimeOut already called back.
                yield break;
            }
            if (GetUrl.error == null)
            {
                callBackFun(GetUrl.text);
            }
            else
            {
                Debug.LogError("请求发生网络错误，url为：" + url + "\n错误信息为：" + GetUrl.error);
                HandleErrInfo((int)EM_ErrType.NetConnectLost);
                if (callBackFun != null)
                {
                    callBackFun("<root></root>");
                }
            }
        }


        /// <summary>
        /// Counts lost connections since the last good POST reply; m_TryMaxCount stays 0, so the
        /// first loss already alerts.
        /// </summary>
        private int m_TimeOutCount = 0;
        private int m_TryMaxCount = 0;

        /// <summary>
        /// True when the reply holds root/error or cannot be parsed; false only for well-formed XML
        /// without that node.
        /// </summary>
        private bool checkErrXml(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, DTD or external entity references in the reply are not fetched.
            xmlDoc.XmlResolver = null;
            Debug.LogWarning("收到网络消息，内容是：" + xml);
            
            try
            {
                xmlDoc.LoadXml(xml);

                XmlNode errNode = xmlDoc.SelectSingleNode("root/error");
                
                if (errNode != null)
                {
                    // A missing or non-numeric id throws into the catch below, which still returns
                    // true.
                    int err = int.Parse(errNode.Attributes["id"].Value);
                    string restr = string.Empty;
                    if (errNode.Attributes["msg"] != null)
                    {
                        restr = errNode.Attributes["msg"].Value;
                    }
                    if (err == (int)EM_ErrType.MontyNotEnought)
                    {
                        // Settings are refreshed from the reply first, so HandleErrInfo below
                        // reads the current not-enough id and shop mode.
                        m_ControlMgr.m_DBMgr.m_SettingDB.NotEnoughCoinsInfo_CallBack(xml);
                        this.m_notEnoughId = m_ControlMgr.m_DBMgr.m_SettingDB.V_NotEnoughCoinId;
                        this.m_ifShop = m_ControlMgr.m_DBMgr.m_SettingDB.V_IfShopFirst;
                    }
                    HandleErrInfo(err,restr);
                    return true;
                }

                


            }
            catch (System.Exception ee)
            {
                Debug.LogError("网络解析发生错误，错误信息为：" + ee.Message);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Both start at -1 and change only on a coin error; an m_ifShop of -1 matches no case
        /// below, so only the coins update.
        /// </summary>
        int m_notEnoughId = -1;
        int m_ifShop = -1;
        /// <summary>
        /// Maps an error id to side effects; ids without a case do nothing. val is the error node's
        /// msg text.
        /// </summary>
        private void HandleErrInfo(int errId, string val = "")
        {
            switch ((EM_ErrType)errId)
            {
                case EM_ErrType.MontyNotEnought:
                    // For the coin error msg holds the new coin total; a non-numeric msg throws
                    // into checkErrXml's catch.
                    int newMontyVal = int.Parse(val);
                    m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(newMontyVal);
                    // Mode 1 shows the shop with CallBack_GoldNotEnough, 2 only the coin info
                    // alert, 3 only the shop.
                    switch ((EM_NotEnoughType)m_ifShop)
                    {
                        case EM_NotEnoughType.ShopAndActive:
                            {
                                m_ControlMgr.m_AlertMgr.F_ShowAlert( EM_AlertStyle.Shop, "1", this.gameObject, "CallBack_GoldNotEnough");
                                break;
                            }
                        case EM_NotEnoughType.OnlyActive:
                            {
                                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NotEnoughCoinsInfo, m_notEnoughId.ToString());
                                break;
                            }
                        case EM_NotEnoughType.OnlyShop:
                            {
                                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, "1");
                                break;
                            }
                    }
                        
                    break;
                case EM_ErrType.GameIsPlayed:
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString());
                    break;
                case EM_ErrType.HadGetReward:
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString());
                    break;
               case EM_ErrType.NetConnectLost:
                    // The count is at least 1 here and the limit is 0, so every lost connection
                    // shows the alert.
                    m_TimeOutCount++;
                    if (m_TimeOutCount >= m_TryMaxCount)
                    {
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString());
                    }
                    break;
                default :
                    break;
                
            }
        }

        void RetryNetQuest()
        {
            m_ControlMgr.m_DBMgr.F_ChangeScence("UserLogin");
        }

        /// <summary>
        /// Polls every 0.5 s instead of yielding on the request so the timeout can fire, up to half
        /// a second late. A timeout reports a lost connection and calls back with an empty root.
        /// </summary>
        IEnumerator IsNetTimeOut(WWW NetRequest, long startTime, RequestCallbackStringTable  callBackFun)
        {
            while (!NetRequest.isDone)
            {
                yield return new WaitForSeconds(0.5f);
                if (System.DateTime.Now.Ticks - startTime >= m_TimeOutWait)
                {
                    HandleErrInfo((int)EM_ErrType.NetConnectLost);
                    Debug.LogError("网络超时");
                    if (callBackFun != null)
                    {
                        callBackFun("<root></root>");
                    }
                    yield break;
                }
            }

            yield return NetRequest;
        }

        /// <summary>
        /// Named in the ShopAndActive alert; if that alert closed with Cancel, the coin info alert
        /// follows using m_notEnoughId.
        /// </summary>
        void CallBack_GoldNotEnough()
       {
           if (m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == EM_AlertRetVal.Cancel)
           {
               m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NotEnoughCoinsInfo, m_notEnoughId.ToString());
           }
       }
    }
}
