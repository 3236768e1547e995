/*
 * Drives the minigame score label. Start styles and places it from the game-position data and
 * shows 0. The two update methods then rewrite it until a miniGameEnd event arrives, after which
 * the label no longer changes.
 */
using UnityEngine;

public class GameInfo_pre : ViewBase,EventHandler 
{
	//公用变量
	public UILabel Scorelab;
	
	Vector2 m_labPos;
	bool m_IsGameEnd=false;
	
	// Use this for initialization
	void Start () 
	{
		RegisterEventHandle(EM_GAMEEVENT.miniGameEnd,this);
		
		m_labPos=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.scor;
		
		
		Scorelab.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabColor;
		Scorelab.transform.localScale=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabSize.x,m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabSize.y,1);
		
		initScoreInfo();
	}
	
	void initScoreInfo()
	{
		Scorelab.transform.localPosition=new Vector3(m_labPos.x,m_labPos.y,Scorelab.transform.localPosition.z);
		Scorelab.enabled=true;
		Scorelab.text="0";
	}
	
	public void F_changeValue()
	{
		if(!m_IsGameEnd)
		{
			// "n0" adds group separators in the current culture, e.g. 12345 as 12,345;
			// F_ChangeToValue below prints the plain number instead.
			Scorelab.text=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_SelectReward.ToString("n0");
		}
	}
	
	public void F_ChangeToValue(int num)
	{
		if(!m_IsGameEnd)
		{
			Scorelab.text=num.ToString();
		}
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if(EventId==EM_GAMEEVENT.miniGameEnd)
		{
			m_IsGameEnd=true;
		}
	}
}
