/*
 * Keeps a pool of ranking rows under ListRoot. Rows are instantiated only when more are needed
 * than exist, and extra rows are deactivated rather than destroyed. Each visible row is then
 * filled by its index from the race data.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceRank_pre : ViewBase
{
	//公用变量
	public UIDraggablePanel ListDrag;
	public GameObject RankBoxPre;
	public GameObject ListRoot;
	
	int m_NeedShowNum = 0;
	int m_BoxHeght = -112;
	int m_StartY = 220;
	List<RaceRankBox_pre> m_RankList=new List<RaceRankBox_pre>();
	int m_CanDragMaxNum=5;//超过该数值时可拖动
	
	public void F_InitAllRank()
	{
		safeUseDB();
		
		m_NeedShowNum = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetReawardNum;
		CheckEnoughBox();
		
		for(int i=0;i<m_NeedShowNum;i++)
		{
			m_RankList[i].gameObject.SetActive(true);
			m_RankList[i].F_InitRankBox(i);
		}
		CheckCanDragItem();
	}
	
	void CheckEnoughBox()
	{
		if(m_NeedShowNum>m_RankList.Count)
		{
			for(int i=m_RankList.Count;i<m_NeedShowNum;i++)
			{
				CreateBox(i);
			}
		}
		else if(m_NeedShowNum<m_RankList.Count)
		{
			for(int i=m_NeedShowNum;i<m_RankList.Count;i++)
			{
				m_RankList[i].gameObject.SetActive(false);
			}
		}
	}
	
	void CreateBox(int index)
	{
		GameObject newRankBox=(GameObject)Instantiate(RankBoxPre);
		newRankBox.name="RankBox_"+index;
		newRankBox.transform.parent=ListRoot.transform;
		// Rows stack downward from y 220 in steps of 112, so row 0 sits at 220 and row 3 at 220 -
		// 336 = -116.
		newRankBox.transform.localPosition=new Vector3(0,m_StartY+index*m_BoxHeght,-1);
		newRankBox.transform.localScale=new Vector3(1,1,1);
		
		RaceRankBox_pre rankBox=newRankBox.GetComponentInChildren<RaceRankBox_pre>();
		if(rankBox!=null)
		{
			m_RankList.Add(rankBox);
		}
	}
	
	void CheckCanDragItem()
	{
		// Dragging is only enabled above 5 rows, e.g. 6 rows scroll but 5 stay fixed.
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
