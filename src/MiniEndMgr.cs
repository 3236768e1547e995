/*
 * Shows the result window at the end of the mini game. Start caches the end type and end data that
 * the database holds for the current mini game, and F_ShowResultWin later builds the window from
 * them. Only the ShowReward type produces a window.
 */
using System;
using System.Collections;
using UnityEngine;

public class MiniEndMgr : ViewBase
{
    public GameObject Pre_OnlyEndWin;
    private EM_GameEndWin m_EndType;
    private Hashtable m_EndInfo;
    private GameObject m_EndInitObj;
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        m_EndType = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.EndType;
        m_EndInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.EndData;
    }

    //小游戏结束时，显示结算窗口
    public void F_ShowResultWin()
    {
        switch (m_EndType)
        {
            case EM_GameEndWin.ShowReward:
                // "pos" holds "x,y". The window is parented here at z -1 with unit scale.
                string[] posStr = m_EndInfo["pos"].ToString().Split(',');
                float posX = float.Parse(posStr[0]);
                float posY = float.Parse(posStr[1]);
                m_EndInitObj = (GameObject)Instantiate(Pre_OnlyEndWin);
                m_EndInitObj.name = "EndWin";
                m_EndInitObj.transform.parent = transform;
                m_EndInitObj.transform.localPosition = new Vector3(posX, posY, -1f);
                m_EndInitObj.transform.localScale = new Vector3(1, 1, 1);

                break;
        }

    }
    private void ResultInfoShowEnd()
    {
        // Calls "ResultInfoEnd" by name on the parent's components; MiniGameView declares one that
        // switches back to the "Game" scene.
        transform.parent.SendMessage("ResultInfoEnd");

    }
}
