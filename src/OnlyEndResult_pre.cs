/*
 * Shows the end-of-game result. It positions the close button and score label from the end data,
 * shows the total reward, plays the bonus sound when effects are on, and tells the parent when the
 * window is closed.
 */
using UnityEngine;
using System.Collections;

public class OnlyEndResult_pre : ViewBase {
	public GameObject CloseBtn;
	private Hashtable m_EndInfo;
	
	public UILabel Lab_Score;
	
	public AudioClip BonusSound;
	
	// Use this for initialization
	void Start () {
		safeUseDB();
		m_EndInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.EndData;
		InitWin();
		
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BonusSound,
                                       false);
		}
	}
	
	private void InitWin() 
	{
		string[] winStr = m_EndInfo["startBtn"].ToString().Split(',');
		float x = float.Parse(winStr[0]);
		float y = float.Parse(winStr[1]);
		CloseBtn.transform.localPosition = new Vector3(x, y, CloseBtn.transform.localPosition.z);
		
		winStr = m_EndInfo["scorePos"].ToString().Split(',');
		x = float.Parse(winStr[0]);
		y = float.Parse(winStr[1]);
		// The score label takes the close button's z, not its own.
		Lab_Score.transform.localPosition = new Vector3(x, y, CloseBtn.transform.localPosition.z);
		Lab_Score.text = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward.ToString("n0");
	}

	void OnClickEnd()
	{
		// Unity's SendMessage needs a ResultInfoShowEnd receiver on the parent's object, or it
		// logs an error.
		transform.parent.SendMessage("ResultInfoShowEnd");
	}
}
