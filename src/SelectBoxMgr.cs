/*
 * Runs a plain pick-a-box mini game. Start builds one box per ContentInfo entry with the current
 * game's scores and fails, and box clicks reach askOpenOther by index. After each pick, input
 * stays locked for m_waitMax seconds; then ErrPanel and ScorePanel are refreshed and the pick is
 * counted. When the count passes V_StopGameStepNum, further picks are refused and miniGameEnd is
 * raised one more m_waitMax later.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectBoxMgr : ViewBase {
    public GameObject SelBoxPre;
    public GameErr_pre ErrPanel;
    public GameInfo_pre ScorePanel;
  
    
    private int m_ShowItemNum;
    private int m_OpenTime;
    private bool m_isCanEndGame;
    private RedoubleDB.SelectLimtMiniGame m_GameInfo;
    private float m_waitCount;

    private bool m_isCanSelOther = true;
    private float m_waitMax = 1.0f;
    private List<SelectBox_pre> m_canSelBox = new List<SelectBox_pre>();
    void Start()
    {
        safeUseDB();
        m_GameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos;
        if (m_GameInfo != null)
        {
            m_ShowItemNum = m_GameInfo.ContentInfo.Count;
            GetCanShowBox();
        }
    }
    void Update() {
        if (!m_isCanSelOther)
        {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_waitCount = 0;
                m_isCanSelOther = true;
                ErrPanel.F_checkDateChange();
                ScorePanel.F_changeValue();
                m_OpenTime++;

                // For example, with V_StopGameStepNum 2 the third finished pick ends the game.
                if (m_OpenTime > m_ControlMgr.m_DBMgr.m_RedoubleDB.V_StopGameStepNum)
                {
                    m_isCanEndGame = true;
                }
            }
        }

        if (m_isCanEndGame)
        {
            // m_waitCount was zeroed when the last pick finished, so this waits one full
            // m_waitMax.
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_isCanEndGame = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd,null,null);
            }
        }
    }

    private void GetCanShowBox()
    {
        for (int a = 0; a < m_ShowItemNum; a++)
        {
            CreateBox(a);
        }
    }

    private string GetCoverImgName(int i)
    {
       return m_GameInfo.CovertImgList[i];
    }

    private void CreateBox(int index)
    {
        Vector2 info = m_GameInfo.ContentInfo[index];
        GameObject obj = (GameObject)Instantiate(SelBoxPre);
        obj.name = "selBox_" + index;
        obj.transform.parent = transform;
        obj.transform.localPosition = new Vector3(info.x, info.y, -index);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        SelectBox_pre script = obj.GetComponent<SelectBox_pre>();
        if (script != null)
        {
            // Every box receives the same ContentScore and ContentFails data; only the cover image
            // and index differ.
            script.F_InitSelBox(GetCoverImgName(index), m_GameInfo.ContentScore, m_GameInfo.ContentFails, m_GameInfo.CovertImgSize.x, m_GameInfo.CovertImgSize.y, index);
            m_canSelBox.Add(script);
        }
        else
        {
            Debug.LogError("创建小游戏可点击btn时无法找到指定脚本！");
        }
    }

    /// <summary>
    /// Only one pick is allowed per wait window, and none once the end is pending. Index must be a
    /// valid position in m_canSelBox.
    /// </summary>
    void askOpenOther(int Index)
    {
        if (!m_isCanEndGame)
        {
            if (m_isCanSelOther)
            {
                m_isCanSelOther = false;
                m_canSelBox[Index].F_OpenItem();
            }
        }   
    }


}
