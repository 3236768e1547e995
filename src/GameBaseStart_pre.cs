/*
 * Places the mini game's start button from the start data, and on the first click requests the
 * mini game info from RedoubleDB.
 */
using UnityEngine;
using System.Collections;

public class GameBaseStart_pre : ViewBase {
	public GameObject StartBtn;
	private bool m_IsRequest;
	
	private Hashtable m_StartWinInfo;
	
	// Use this for initialization
	void Start () {
		safeUseDB();
		m_StartWinInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.StartData;
		InitWin();
	}

	private void InitWin() 
	{
		// startBtn holds "x,y". For example, "120,-40" puts the button at (120, -40) and keeps its
		// z.
		string[] winStr = m_StartWinInfo["startBtn"].ToString().Split(',');
		float x = float.Parse(winStr[0], System.Globalization.CultureInfo.InvariantCulture);
		float y = float.Parse(winStr[1], System.Globalization.CultureInfo.InvariantCulture);
		StartBtn.transform.localPosition = new Vector3(x, y, StartBtn.transform.localPosition.z);
	}


	void OnClickStart()
	{
		if(!m_IsRequest)
		{
			m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetMiniGameInfo();
			// The flag is never cleared here, so later clicks send nothing.
			m_IsRequest = true;
		}
	}
}
