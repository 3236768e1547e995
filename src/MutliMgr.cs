/*
 * Runs a pick-the-box mini game that also tracks picks and multipliers. Start builds one box per
 * ContentInfo entry from RedoubleDB's current game data and fills the three panels, and box clicks
 * arrive at askOpenOther by index. Update drives the rest by timers: each pick blocks further
 * picks for m_waitMax seconds, then refreshes the panels and counts the pick. Once the count
 * passes V_StopGameStepNum, a second wait opens every box still closed, and m_MutilMax seconds
 * later the multiplier animation plays. Its completion callback shows the total reward and raises
 * miniGameEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutliMgr : ViewBase {

    public GameObject SelBoxPre;
    public PicksNum_pre PicksNumPanel;
    public GameInfo_pre ScorePanel;
    public AddMutilNum_pre MutilNum;

    private bool m_isCanSelOther = true;
    private float m_waitMax = 1.0f;
    private int m_ShowItemNum;
    private int m_OpenTime;
    private bool m_isCanEndGame;
    private bool m_isShowMulti;
    /// <summary>
    /// Null when RedoubleDB has no current game; then no boxes are created and only the panels are
    /// filled.
    /// </summary>
    private RedoubleDB.SelectLimtMiniGame m_GameInfo;
    private float m_waitCount;
    private float m_MutilCount;
    private float m_MutilMax = 2f;
    private List<MutilBox_pre> m_canSelBox = new List<MutilBox_pre>();
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        
        m_GameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos;
        if (m_GameInfo != null)
        {
            // One box per ContentInfo entry, so CovertImgList must have at least as many entries
            // or GetCoverImgName throws.
            m_ShowItemNum = m_GameInfo.ContentInfo.Count;
            GetCanShowBox();
        }

        ShowGameInfo();
	}
	
	// Update is called once per frame
	void Update () {
        // One pick is in flight: after m_waitMax (1 s) picks reopen and m_OpenTime counts it. With
        // V_StopGameStepNum at 3, the fourth finished pick makes m_OpenTime 4, which is greater
        // than 3 and starts the end phase.
        if (!m_isCanSelOther) {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax) {
                m_waitCount = 0;
                m_isCanSelOther = true;
                ShowGameInfo();
                m_OpenTime++;

                if (m_OpenTime > m_ControlMgr.m_DBMgr.m_RedoubleDB.V_StopGameStepNum)
                {                    
                    m_isCanEndGame = true;
                }
            }
        }

        // m_waitCount was zeroed when the last pick finished, so the remaining boxes open about
        // one m_waitMax later.
        if (m_isCanEndGame) {
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_isCanEndGame = false;
                // Boxes opened here also raise m_OpenTime, so after this it no longer counts only
                // the player's picks.
                OpenAllCloseBox();
                m_isShowMulti = true;
            }
        }

        if (m_isShowMulti)
        {
            // Waits m_MutilMax (2 s) after the closed boxes were opened before the multiplier
            // animation starts.
            m_MutilCount += Time.deltaTime;
            if (m_MutilCount >= m_MutilMax)
            {
                m_isShowMulti = false;
            
                PlayAddMutilAnim();
            }
        }
	}

    private void OpenAllCloseBox() {
        for (int a = 0; a < m_canSelBox.Count; a++)
        {
            if (!m_canSelBox[a].V_IsOpen)
            {
               
                m_canSelBox[a].F_GameEnd();
                m_OpenTime++;            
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
        // Each box gets its own depth (-index), so overlapping boxes never share a z value.
        obj.transform.localPosition = new Vector3(info.x, info.y, -index);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        MutilBox_pre script = obj.GetComponent<MutilBox_pre>();
        if (script != null)
        {
            // Every box receives the same score, multiplier and picks data; only the cover image
            // and index differ.
            script.F_InitSelBox(GetCoverImgName(index), m_GameInfo.ContentScore, m_GameInfo.ContentMulti, m_GameInfo.ContentPicks, m_GameInfo.CovertImgSize.x, m_GameInfo.CovertImgSize.y, index);
            m_canSelBox.Add(script);
        }
        else
        {
            Debug.LogError("创建小游戏可点击btn时无法找到指定脚本！");
        }
    }

    /// <summary>
    /// Ignored during the end wait and while a pick is still pending, so at most one box opens per
    /// m_waitMax window. Index must be a valid position in m_canSelBox.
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

    void ShowGameInfo() {
        PicksNumPanel.F_ShowLastPickNum(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_LeftPicks);
        ScorePanel.F_ChangeToValue(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_SelectReward);
        MutilNum.F_ChangeToValue(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_LeftMutil);
    }

    void PlayAddMutilAnim()
    {
        // Passes the current game's scor value to the multiplier panel; MutilAnimPlayEnd runs when
        // the panel reports it has finished.
        MutilNum.F_EndGameStartAddMutil(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.scor,new NetManager.RequestCallbackStringTable(MutilAnimPlayEnd));
    }
    /// <summary>
    /// The xml argument is not read. The final value comes from V_GetAllReward, and RedoubleView
    /// answers miniGameEnd by showing its end box after a delay.
    /// </summary>
    void MutilAnimPlayEnd(string xml)
    {
        // update selectScore
        ScorePanel.F_ChangeToValue(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd, null, null);
    }
}
