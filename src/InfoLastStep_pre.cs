/*
 * Shows how many picks remain, in a label styled from the game data. The count goes down by one
 * per F_checkDateChange call, and F_ShowLastPickNum writes any text directly.
 */
using UnityEngine;
using System.Collections;

public class InfoLastStep_pre : ViewBase {
	public UILabel LastStep;
	
	private Hashtable m_gameInfo;
	
	private int m_CanPicksNum;
	
	// Use this for initialization
	void Start () {
		safeUseDB();
		m_gameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.GameData;
		if(m_gameInfo.ContainsKey("LastStepColor"))
		{
			string[] valStr = m_gameInfo["LastStepColor"].ToString().Split(',');
			float rate_r = float.Parse(valStr[0])/255;
			float rate_g = float.Parse(valStr[1])/255;
			float rate_b = float.Parse(valStr[2])/255;
			LastStep.color = new Color(rate_r, rate_g, rate_b);
		}
		if(m_gameInfo.ContainsKey("LastStepSize"))
		{
			string[] valStr = m_gameInfo["LastStepSize"].ToString().Split(',');
			float size_x = float.Parse(valStr[0]);
			float size_y = float.Parse(valStr[1]);
			LastStep.transform.localScale = new Vector3(size_x, size_y, 1);
		}
	}
	
	public void F_Init(int canPicksNum)
	{
		m_CanPicksNum = canPicksNum;
		ShowInfo();
	}
	
	public void F_checkDateChange()
	{
		// The count keeps falling but is shown only while it is 0 or more. For example, from 1 the
		// label shows 0, then stays at 0 as the count reaches -1.
		m_CanPicksNum--;
		if(m_CanPicksNum > -1)
		{
			ShowInfo();
		}
	}
	
	private void ShowInfo()
	{
		LastStep.text = m_CanPicksNum.ToString() ;
	}
	
	public void F_ShowLastPickNum(string num)
	{
		LastStep.text = num ;
	}
}
