/*
 * Shows the running score in a label styled from the game data. Once the miniGameEnd event
 * arrives, both update methods leave the label unchanged.
 */
using UnityEngine;
using System.Collections;

public class InfoGetScore_pre : ViewBase {
	public UILabel AllScoreLab;
	private bool m_IsGameEnd;
	private Hashtable m_gameInfo;
	public MiniPlayMgr m_parentScr;
	// Use this for initialization
	void Start () {
		safeUseDB();
		m_gameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.GameData;
		if(m_gameInfo.ContainsKey("ScoreLabColor"))
		{
			string[] valStr = m_gameInfo["ScoreLabColor"].ToString().Split(',');
			// ScoreLabColor is "r,g,b", scaled here from 0–255 to 0–1.
			float rate_r = float.Parse(valStr[0])/255;
			float rate_g = float.Parse(valStr[1])/255;
			float rate_b = float.Parse(valStr[2])/255;
			AllScoreLab.color = new Color(rate_r, rate_g, rate_b);
		}
		if(m_gameInfo.ContainsKey("ScoreLabSize"))
		{
			string[] valStr = m_gameInfo["ScoreLabSize"].ToString().Split(',');
			float size_x = float.Parse(valStr[0]);
			float size_y = float.Parse(valStr[1]);
			AllScoreLab.transform.localScale = new Vector3(size_x, size_y, 1);
		}
		initScoreInfo();
	}
	
	public void F_Init(MiniPlayMgr parentScr) 
	{
		m_parentScr = parentScr;
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		// Only miniGameEnd is acted on, and any other event is ignored.
		if (EventId == EM_GAMEEVENT.miniGameEnd)
		{
			m_IsGameEnd = true;
		}
	}
	
	public void F_ChangeToValue(int num)
	{
		if(!m_IsGameEnd)
		{
			AllScoreLab.text = num.ToString();
		}

	}
	
	public void F_changeValue()
	{
		if(!m_IsGameEnd)
		{
			// The n0 format adds group separators and no decimals. For example, 1234567 becomes
			// 1,234,567 under an English culture.
			AllScoreLab.text = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_SelectReward.ToString("n0"); 
		}
	}
	
	private void initScoreInfo()
	{
		AllScoreLab.text = "0";
	}
}
