/*
 * Shows the race's player count and, unless V_IsOnlyShowSelf is set, fills three rows with the
 * nearby ranking entries 0 to 2. F_SelfRacePlayerInfo puts the player's own ranking index into the
 * first row.
 */
using UnityEngine;

public class RaceStartRacePanel_pre : ViewBase 
{
    public RacePlayer_pre PlayerInfo_1;
    public RacePlayer_pre PlayerInfo_2;
    public RacePlayer_pre PlayerInfo_3;

    /// <summary>
    /// 参加的比赛人数
    /// </summary>
    public UILabel Lab_RaceNum;

    public bool V_IsOnlyShowSelf = false;

    public void F_InitRacePlayerInfo()
    {
        safeUseDB();
        SetInfo();
    }

    private void SetInfo()
    {
        // V_GetRaceInfo must not be null here.
        Lab_RaceNum.text = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceInfo.m_PopNum.ToString("n0");
        Debug.Log("刷新最近排名信息");
        // With only-self set, the rows are left alone and F_SelfRacePlayerInfo is expected to fill
        // the first one.
        if (!V_IsOnlyShowSelf)
        {
            PlayerInfo_1.F_InitRacePlayer(0);
            PlayerInfo_2.F_InitRacePlayer(1);
            PlayerInfo_3.F_InitRacePlayer(2);
        }
    }

    public void F_SelfRacePlayerInfo()
    {
        int index = m_ControlMgr.m_DBMgr.m_RaceDB.F_GetSelfRankIndex();
        PlayerInfo_1.F_InitRacePlayer(index);
    }
	
}
