/*
 * Fills one reward-list row with the reward and rank text of the race entry at the given index,
 * and leaves the row unchanged when there is none.
 */
using UnityEngine;

public class RaceRewardBox_pre : ViewBase
{
	//公用变量
	public UILabel rewardNum;
	public UILabel RankNum;
	
	RaceDB.RankInfo m_Rank;
	
	public void F_InitRankBox(int index)
	{
		safeUseDB();
		m_Rank=m_ControlMgr.m_DBMgr.m_RaceDB.F_GetAllRankInfoByIndex(index);
		
		if(m_Rank!=null)
		{
			SetRankInfo();
		}
	}
	
	void SetRankInfo()
	{
		rewardNum.text=m_Rank.reward;
		RankNum.text=m_Rank.rank;
	}
}
