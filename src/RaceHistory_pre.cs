/*
 * Shows race history as a vertical list of pooled RaceHistoryBox_pre items. F_InitAllHistory reads
 * the history count from RaceDB and creates boxes up to that count. It hides any surplus and
 * refills each shown box with its index. Dragging is turned on only when more than three entries
 * show.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceHistory_pre : ViewBase
{
    public GameObject ListRoot;
    public GameObject HistoryBoxPre;
    public UIDraggablePanel ListDrag;
    /// <summary>
    /// 没有获得过排行
    /// </summary>
    public UISprite NoWinTip;

    private List<RaceHistoryBox_pre> m_HistoryList = new List<RaceHistoryBox_pre>();

    private int m_NeedShowNum = 0;
    /// <summary>
    /// Box i sits at y = 185 + i * (-175), so indexes 0, 1 and 2 land at 185, 10 and -165.
    /// </summary>
    private int m_BoxHeght = -175;
    private int m_StartY = 185;

    /// <summary>
    /// Up to this many entries fit without scrolling. Beyond it the drag panel is enabled.
    /// </summary>
    private int m_CanDragMaxNum = 3;

    public void F_InitAllHistory()
    {
        Debug.Log("初始化历史信息");
        safeUseDB();
        m_NeedShowNum = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetHistoryNum;
        // The "no ranking yet" tip shows only when the count is 0.
        if (m_NeedShowNum > 0)
        {
            NoWinTip.enabled = false;
        }
        else
        {
            NoWinTip.enabled = true;
        }
        CheckEnoughBox();
        for (int i = 0; i < m_NeedShowNum; i++)
        {
            // Assumes every created box had the component; otherwise the list is shorter than
            // m_NeedShowNum and this index fails. A box hidden for a shorter list shows again.
            m_HistoryList[i].gameObject.SetActive(true);
            m_HistoryList[i].F_InitHistoryBox(i);
        }
        CheckCanDragItem();
    }

    private void CheckEnoughBox()
    {
        // The pool only grows. Surplus boxes are deactivated and kept for a later, longer list
        // rather than destroyed.
        if (m_NeedShowNum > m_HistoryList.Count)
        {
            for (int i = m_HistoryList.Count; i < m_NeedShowNum; i++)
            {
                CreateBox(i);
            }
        }
        else if (m_NeedShowNum < m_HistoryList.Count)
        {
            for (int i = m_NeedShowNum; i < m_HistoryList.Count; i++)
            {
                m_HistoryList[i].gameObject.SetActive(false);
            }
        }
    }

    private void CreateBox(int index)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(HistoryBoxPre);
        obj.name = "HistoryBox_" + index;
        obj.transform.parent = ListRoot.transform;
        // The position uses the index it is created for, so a box keeps its slot when it is reused
        // later.
        obj.transform.localPosition = new Vector3(0, m_StartY + index * m_BoxHeght, -1);
        obj.transform.localScale = new Vector3(1, 1, 1);

        // The component may sit on a child of the prefab. A box without it is not added to the
        // list.
        RaceHistoryBox_pre item = obj.GetComponentInChildren<RaceHistoryBox_pre>();
        if (item != null)
        {
            m_HistoryList.Add(item);
        }
    }

    private void CheckCanDragItem()
    {
        if (m_NeedShowNum > m_CanDragMaxNum)
        {
            ListDrag.enabled = true;
        }
        else
        {
            ListDrag.enabled = false;
        }
    }
}
