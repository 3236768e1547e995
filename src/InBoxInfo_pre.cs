/*
 * Builds the inbox list: Start instantiates one InfoPre entry per V_NewInfoNum under ListRoot,
 * stacking them downward. It then turns on RootDraggable only when their total height passes
 * m_CanDragY. m_StartY is the shared cursor that ShowInfoList moves and CreateInfo reads, so
 * entries must be created in order. Closing plays the close sound when effects are on, drops the
 * event registration and reports forgo.
 */
using UnityEngine;
using System.Collections.Generic;

public class InBoxInfo_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject InfoPre;
    public Transform ListRoot;
    public UIDraggablePanel RootDraggable;
    public AudioClip CloseSound;

    /// <summary>
    /// Local y of the next entry; it starts at the top slot and is lowered after each entry.
    /// </summary>
    private float m_StartY = 150;
    private float m_CanDragY = 450;

    private List<InBoxListBox_pre> m_infoList = new List<InBoxListBox_pre>();

    #region MonoBehaviour

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        ShowInfoList();
        CheckNeedDrag();
    }

    #endregion

    #region Button相应

    //处理接受的自定义消息
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            //手机退出键点击关闭功能
            OnClickClose();
        }
    }
    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    //-----------------------自定义方法--------------------------

    private void ShowInfoList()
    {
        int num = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum;

        for (int i = 0; i < num; i++)
        {
            CreateInfo(i);
            // Moves the cursor below the new entry; e.g. from 150 with heights of 200 the entries
            // sit at 150, -50 and -250. Indexing by i assumes every instance carries an
            // InBoxListBox_pre; otherwise the list lags behind i and this read throws.
            m_StartY -= m_infoList[i].V_BoxH;
        }
    }

    private void CreateInfo(int index)
    {
        GameObject obj = (GameObject)Instantiate(InfoPre);
        obj.name = "new_" + index;
        obj.transform.parent = ListRoot;
        obj.transform.localPosition = new Vector3(0, m_StartY, -1);
        // Reparenting keeps the world scale, so the local scale is reset to 1 here.
        obj.transform.localScale = new Vector3(1, 1, 1);

        InBoxListBox_pre listBox = obj.GetComponent<InBoxListBox_pre>();
        if (listBox != null)
        {
            listBox.F_InitInfo(index);
            m_infoList.Add(listBox);
        }
    }

    //检测是否需要拖动
    private void CheckNeedDrag()
    {
        float lenth = 0;

        for (int i = 0; i < m_infoList.Count; i++)
        {
            // Sums the entries' heights as stacked (the collider is twice that), e.g. three entries
            // of 200 give 600, over 450, so dragging is turned on.
            lenth += m_infoList[i].V_BoxH;
        }

        if (lenth > m_CanDragY)
        {
            RootDraggable.enabled = true;
        }
        else
        {
            RootDraggable.enabled = false;
        }
    }

    #endregion

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
}
