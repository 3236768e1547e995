/*
 * Gift window with a send tab and a collect tab. Start registers four events and sends two
 * requests. The wait animation stays up until both the can-send reply and the collectable-gift
 * reply have arrived, in either order, and then the send tab is shown. Tab clicks switch the
 * panels and tab sprites only when the selection changes, and closing unregisters the view and
 * reports Cancel.
 */
using UnityEngine;

public class SendGift_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject WaitAnim;     //正在调取礼物信息
    public GameObject SendGift;     //发送礼物面板
    public GameObject RecvGift;     //收取礼物面板
    public UISprite SendBG;         //发送背景
    public UISprite RecvBG;         //接收背景

    /// <summary>
    /// False means the send tab; because it starts false, the first panel shown is the send panel.
    /// </summary>
    bool m_IsCollectGift;       //是选择收取礼物
    bool m_IsRecvCanSend;       //接收到可发送送完毕
    bool m_IsRecvAllGift;       //接收到可收取的礼物礼物
    string m_TabSend = "SendGiftsHover";
    string m_TabSendSel = "SendGiftsBut";
    string m_TabRecv = "CollectGifts";
    string m_TabRecvSel = "CollectGiftsHover";

    /// <summary>
    /// Turns false once both replies are in, and nothing sets it back to true.
    /// </summary>
    bool m_IsWaitNet = true;

    //正式开始页面逻辑
    private void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.CanSendInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.SendGiftInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.CollectGiftInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);


        m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_GetGiftInfo();        //发送收取礼物信息包
        m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_IsSendGift();         //发送是否可以发送礼物
    }

    // 向下兼容:
    public void F_ShowAlert(string Parameter)
    {
    }
    //alert窗口关闭（该函数只有在点击XUI的关闭按钮时才会被调用）
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    // 网络收发:
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            #region 可以发送了
            case EM_GAMEEVENT.CanSendInfoOk:
                m_IsRecvCanSend = true;
                CheckAllInfoRecv();
                break;
            #endregion
            #region 成功发送礼物
            case EM_GAMEEVENT.SendGiftInfoOk:
                // A sent-gift reply changes nothing in this view.
                break;
            #endregion
            #region 接收到可以领取的礼物的信息
            case EM_GAMEEVENT.CollectGiftInfoOk:
                m_IsRecvAllGift = true;
                CheckAllInfoRecv();
                break;
            #endregion
            #region 关闭
            case EM_GAMEEVENT.EscCloseAlert:
                OnClickClose();
                break;
            #endregion
            default:
                break;
        }
    }

    //点击发送礼物
    void OnClickSend()
    {
        // Sending is handed to m_PhoneHelper, and this view does not wait for any result.
        m_ControlMgr.m_PhoneHelper.F_FBSendGift();
    }

    //关闭
    void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    #region 给 发送礼物 收取礼物标签页 的回调
    void OnClickSendGift()
    {
        // The view stays registered for the replies and Esc; OnClickClose unregisters it.
        if (m_IsCollectGift)
        {
            m_IsCollectGift = false;
            ShowPanelInfo();
        }


    }
    void OnClickCollectGift()
    {
        if (!m_IsCollectGift)
        {
            m_IsCollectGift = true;
            ShowPanelInfo();
        }
    }
    #endregion
    //控制两个版面、背景显示
    void ShowPanelInfo()
    {
        // Tab clicks reach this even while the wait animation is still up, because it does not
        // check m_IsWaitNet.
        if (m_IsCollectGift)
        {
            SendBG.spriteName = m_TabSend;
            RecvBG.spriteName = m_TabRecvSel;
            SendGift.SetActive(false);
            RecvGift.SetActive(true);
        }
        else
        {
            SendBG.spriteName = m_TabSendSel;
            RecvBG.spriteName = m_TabRecv;
            SendGift.SetActive(true);
            RecvGift.SetActive(false);
        }
    }

    void CheckAllInfoRecv()
    {
        // Both flags have to be set, so the first reply on its own leaves the wait animation
        // showing.
        if (m_IsRecvCanSend && m_IsRecvAllGift)
        {
            m_IsWaitNet = false;
            WaitAnim.SetActive(m_IsWaitNet);
            ShowPanelInfo();
        }
    }


}
