/*
 * Shows the player's FB friends in a six-column grid so they can be invited. Start registers for
 * the sorted-friend-list event and asks the level DB to sort the list. When the event arrives,
 * ShowInviteFriendInfo either builds one item per friend or shows the empty panel, and it hides
 * the wait animation in both cases. Closing, whether from a button, the alert or the Esc event,
 * unregisters the view, drops the FBHead resources and reports Cancel to the alert manager.
 */
using UnityEngine;

public class InviteFriend_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject BtnBGFB;      //连接FB的按钮
    public GameObject BtnBGNoFB;      //不连接FB的按钮
    public Transform FriendListRoot;      //好友列表的根节点，所有创建出来的好友都挂在这里
    public GameObject WaitAnim;     //向FB请求各种数据的动画
    public GameObject NoFriendPanel;

    //邀请FB朋友
    public GameObject FriendListPanel;
    public GameObject FriendItemObj;    //好友项
    public UIDraggablePanel DragPanel;
    public AudioClip CloseSound;      //关闭音效


    int m_RowIndex;       //创建的列表适应位置索引
    int m_ColIndex;       //创建的列表适应位置索引
    float m_ListStartX = -344f;
    float m_ListStartY = 88f;
    float m_ItemW = 140;
    float m_ItemH = 180f;
    int m_RowMaxNum = 6;

    //  向下兼容:
    public void F_ShowAlert(string Parameter)
    {
    }
    //
    //alert窗口关闭: 该窗口是从alert窗口过来的
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    //=====================================
    // 网络收发:
    //=====================================
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.FriendListSortOk)
        {
            ShowInviteFriendInfo();
        }
        else if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }



    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.FriendListSortOk, this);
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetFBFriendSort();

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            BtnBGFB.SetActive(false);
            BtnBGNoFB.SetActive(true);
        }
        else
        {
            BtnBGFB.SetActive(true);
            BtnBGNoFB.SetActive(false);
        }
    }
    //=====================================
    // 控件回调函数:
    //=====================================
    void OnClickInvite()
    {
        //邀请
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
        }
        else
        {
           
            // The invite button only does something for a player who is not logged in: it starts
            // the FB login, passing null.
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }

    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        // Releases the resources registered under the FBHead tag before the alert closes.
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    
    
    //显示邀请好友信息
    void ShowInviteFriendInfo()
    {
        safeUseDB();
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_FBFriendSortNum > 0)
        {
            NoFriendPanel.SetActive(false);
            FriendListPanel.SetActive(true);
            ShowFriendList();
        }
        else
        {
            NoFriendPanel.SetActive(true);
            FriendListPanel.SetActive(false);
        }

        WaitAnim.SetActive(false);
    }

    void ShowFriendList()
    {
        int Total = m_ControlMgr.m_DBMgr.m_LvDB.V_FBFriendSortNum;
        for (int i = 0; i < Total; i++)
        {
            CreateInfo(i);
        }
        // The drag panel is only enabled for more than 12 friends, which is more than two full
        // rows of six.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_FBFriendSortNum > 12)
        {
            DragPanel.enabled = true;
        }
        else
        {
            DragPanel.enabled = false;
        }
    }


    void CreateInfo(int index)
    {
        // Items are placed row by row, six to a row: index 8 gives row 1 and column 2, so x = 2 *
        // 140 - 344 = -64 and y = 88 - 180 = -92.
        m_RowIndex = index / m_RowMaxNum;
        m_ColIndex = index % m_RowMaxNum;
        float tempPosX = m_ColIndex * m_ItemW + m_ListStartX;
        float tempPosY = m_ListStartY - m_RowIndex * m_ItemH;

        GameObject obj = (GameObject)Instantiate(FriendItemObj);
        obj.name = "sort_" + index;
        obj.transform.parent = FriendListRoot;
        obj.transform.localPosition = new Vector3(tempPosX, tempPosY, -1.0f);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Each item fills itself from the friend at the same index; an item without
        // FriendListBox_pre stays empty and only logs an error.
        FriendListBox_pre tempScript = obj.GetComponent<FriendListBox_pre>();
        if (tempScript != null)
        {
            tempScript.F_CreatFriendBox(index);
        }
        else
        {
            Debug.LogError("没有找到sort脚本");
        }

    }
}
