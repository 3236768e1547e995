/*
 * Runs a pick-the-box game laid out from the database's game position info. Start spawns one box
 * per ContentInfo entry and loads the score list and open limit for scene 1. askOpenOther opens a
 * box with the score at index m_OpenTime and locks selection. Update unlocks after one second,
 * refreshes the panels and advances m_OpenTime. Once m_OpenTime exceeds m_CanOpenTime, Update
 * waits one more second, raises miniGameEnd and reveals the remaining boxes with the scores that
 * follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PicksBoxMgr : ViewBase
{
    public GameObject SelBoxPre;
    public LastPicksNum_pre PicksNumPanel;
    public GameInfo_pre ScorePanel;
    private List<PickBox_pre> m_canSelBox = new List<PickBox_pre>();
    private int m_ShowItemNum;
    private int m_OpenTime;
    private int m_CanOpenTime;
    private int m_GetGoldNum;
    private bool m_isCanEndGame;
    private RedoubleDB.SelectLimtMiniGame m_GameInfo;
    private float m_waitCount;
    private float m_waitMax = 1.0f;
    private bool m_isCanSelOther = true;
    /// <summary>
    /// Scripted scores in opening order, indexed by m_OpenTime; it needs an entry for each box that
    /// is opened or revealed.
    /// </summary>
    private List<int> m_Score;
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        m_GameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos;
        if (m_GameInfo != null)
        {
            // Without layout info no boxes are made, but the score list and the limit are still
            // loaded.
            m_ShowItemNum = m_GameInfo.ContentInfo.Count;
            GetCanShowBox();
        }
        m_CanOpenTime = m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GEtGameEndInfoByScence(1);
        m_Score = m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetGameNumInfoByScence(1);
    }

    // Update is called once per frame
    void Update()
    {
        //动画播放完才能进行下一次动画打开
        if (!m_isCanSelOther)
        {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                // Resetting here also lets the end countdown start from zero.
                m_waitCount = 0;
                m_isCanSelOther = true;
                PicksNumPanel.F_checkDateChange();
                ScorePanel.F_ChangeToValue(m_GetGoldNum);
                m_OpenTime++;
                // For example, m_CanOpenTime 3 ends play after the fourth opening, when m_OpenTime
                // becomes 4.
                if (m_OpenTime > m_CanOpenTime)
                {
                    m_isCanEndGame = true;
                }

            }
        }

        //每次游戏结束前的倒计时，反正了倒计时结束方法
        if (m_isCanEndGame)
        {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_isCanEndGame = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd, null, null);
                OpenAllCloseBox();
            }
        }

    }
    //游戏结束打开所有box
    private void OpenAllCloseBox()
    {
        for (int i = 0; i < m_canSelBox.Count; i++)
        {
            if (!m_canSelBox[i].V_IsOpen)
            {
                m_canSelBox[i].F_GameEnd(m_Score[m_OpenTime]);
                m_OpenTime++;
            }
        }
    }
    //获取要显示的物体
    private void GetCanShowBox()
    {

        for (int i = 0; i < m_ShowItemNum; i++)
        {
            CreateBox(i);
        }
    }
    //在列表中取出对应位置的覆盖图，用于创建选选择点击的图片。
    private string GetCoverImgName(int i)
    {
        return m_GameInfo.CovertImgList[i];
    }
    //设置了box中想要实的数值
    private void CreateBox(int index)
    {
        Vector2 info = m_GameInfo.ContentInfo[index];
        GameObject tempObj = (GameObject)Instantiate(SelBoxPre);
        tempObj.name = "selBox_" + index;
        tempObj.transform.parent = transform;
        // A z of -index gives each box its own depth.
        tempObj.transform.localPosition = new Vector3(info.x, info.y, -1 * index);
        tempObj.transform.localScale = new Vector3(1, 1, 1);
        PickBox_pre tempScr = tempObj.GetComponent<PickBox_pre>();
        if (tempScr != null)
        {
            tempScr.F_InitSelBox(GetCoverImgName(index), m_GameInfo.CovertImgSize.x, m_GameInfo.CovertImgSize.y, index);
            m_canSelBox.Add(tempScr);
        }
        else
        {
            Debug.LogError("创建小游戏可点击btn时无法找到指定脚本！");
        }

    }

    //点击一个box之后的回调，翻开该位置上的内容并累加金币。
    private void askOpenOther(int Index)
    {
        // m_OpenTime only advances in Update after the wait, so the lock stops a second click from
        // reusing the same score.
        if (!m_isCanEndGame && m_isCanSelOther)
        {
            m_isCanSelOther = false;
            m_canSelBox[Index].F_OpenItem(m_Score[m_OpenTime]);
            m_GetGoldNum += m_Score[m_OpenTime];
        }
    }
}
