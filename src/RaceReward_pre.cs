/*
 * Works like the ranking list, but for reward rows: missing rows are created on demand, surplus
 * rows are deactivated, and each shown row is filled by its index from the race data.
 */
using UnityEngine;

using System.Collections.Generic;

public class RaceReward_pre : ViewBase
{
	//公用变量
	public UIDraggablePanel ListDrag;
	public GameObject RewardBoxPre;
	public GameObject ListRoot;
	
	int m_NeedShowNum = 0;
	int m_BoxHeght = -80;
	int m_StartY = 207;
	List<RaceRewardBox_pre> m_RewardList=new List<RaceRewardBox_pre>();
	int m_CanDragMaxNum=6;//超过该数值时可拖动
	
	public void F_InitAllReward()
	{
		safeUseDB();
		
		m_NeedShowNum = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetReawardNum;
		CheckEnoughBox();
		
		for(int i=0;i<m_NeedShowNum;i++)
		{
			m_RewardList[i].gameObject.SetActive(true);
			m_RewardList[i].F_InitRankBox(i);
		}
		
		CheckCanDragItem();
	}
	
	void CheckEnoughBox()
	{
		if(m_NeedShowNum>m_RewardList.Count)
		{
			for(int i=m_RewardList.Count;i<m_NeedShowNum;i++)
			{
				CreateBox(i);
			}
		}
		else if(m_NeedShowNum<m_RewardList.Count)
		{
			for(int i=m_NeedShowNum;i<m_RewardList.Count;i++)
			{
				// Rows left over from a longer earlier list are hidden, not destroyed, so a later
				// call can reuse them.
				m_RewardList[i].gameObject.SetActive(false);
			}
		}
	}
	
	void CreateBox(int index)
	{
		GameObject newRewardBox=(GameObject)Instantiate(RewardBoxPre);
		newRewardBox.name="RewardBox_"+index;
		newRewardBox.transform.parent=ListRoot.transform;
		// Rows step down 80 units from y 207, so row 2 lands at 207 - 160 = 47.
		newRewardBox.transform.localPosition=new Vector3(0,m_StartY+index*m_BoxHeght,-1);
		newRewardBox.transform.localScale=new Vector3(1,1,1);
		
		RaceRewardBox_pre rewardBox=newRewardBox.GetComponentInChildren<RaceRewardBox_pre>();
		if(rewardBox!=null)
		{
			m_RewardList.Add(rewardBox);
		}
	}
	
	void CheckCanDragItem()
	{
		// More than 6 rows make the list draggable; 6 or fewer stay fixed.
		if(m_NeedShowNum>m_CanDragMaxNum)
		{
			ListDrag.enabled=true;
		}
		else
		{
			ListDrag.enabled=false;
		}
	}
}
