/*
 * Shows a countdown for a limited-time shopping offer. The object destroys itself whenever there
 * is no offer or no time is left; otherwise the label is rewritten once per second.
 */
using UnityEngine;
using System;

public class CoolDownShopping_pre : ViewBase {

	public UILabel CoolDown;
	
	private string m_LimitStr=string.Empty;
	private SettingDB.ActivityInfo m_LimitInfo;
	private float m_Refresh;
	
	// Use this for initialization
	void Start ()
	{
		safeUseDB();
		m_LimitInfo=m_ControlMgr.m_DBMgr.m_SettingDB.F_GetLimitShoppingTime();
		m_LimitStr=m_ControlMgr.m_DBMgr.F_GetStrById(10065);
		if(m_LimitInfo!=null)
		{
			if(m_LimitInfo.CountTime>0)
			{
				SetInfoStr();
			}
			else
			{
				Destroy(gameObject);
			}
			
		}
		else
		{
			Destroy(gameObject);	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_LimitInfo!=null)
		{
			if(m_LimitInfo.CountTime>0)
			{
				m_Refresh+=Time.deltaTime;
				if(m_Refresh>=1)
				{
					// Subtracting one second keeps the overshoot (1.02 leaves 0.02), so the ticks
					// don't drift.
					m_Refresh--;
					m_LimitInfo.CountTime--;
					SetInfoStr();
				}
			}
			else
			{
				Destroy(gameObject);
			}
		}
		else
		{
			Destroy(gameObject);
		}
		
	}
	
	private void SetInfoStr()
	{
		// For example, 3725 seconds becomes "01:02:05", which fills the first slot of template
		// 10065.
		System.TimeSpan ts=TimeSpan.FromSeconds(m_LimitInfo.CountTime);
		CoolDown.text=string.Format(m_LimitStr,ts.ToString());
	}
	
	#region PrjEvent
	void OnClick()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo,m_ControlMgr.m_DBMgr.m_SettingDB.F_GetLimitShoppingIndex(),null,string.Empty);
	}
	#endregion
}
