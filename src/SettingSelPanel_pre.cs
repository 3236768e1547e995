/*
 * Settings menu panel with inbox, settings, rate, about and quit buttons. Each button's press
 * handler shows its highlight sprite and its release handler hides it. Its click handler opens the
 * matching alert through the alert manager. OnEnable refreshes the inbox badge every time the
 * panel is shown.
 */
using UnityEngine;

public class SettingSelPanel_pre : ViewBase {
	
	
	public UISprite InBoxSelPic;
	public UISprite SettingPic;
	public UISprite RatePic;
	public UISprite AboutPic;
	
	public UISprite IsNewInBox;
	public UISprite QuitPic;

	void OnEnable()
	{
		safeUseDB();
		// The badge shows only when SettingDB reports news for today.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.F_IsHasNewsInToday())
		{
			IsNewInBox.enabled=true;
		}else
		{
			IsNewInBox.enabled=false;
		}
	}
	
	
	#region INBOX
	
	void OnPressInBox()
	{
		InBoxSelPic.enabled=true;
	}
	
	void OnReleaseInBox()
	{
		InBoxSelPic.enabled=false;
	}
	
	void OnClickInBox()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.InBox,string.Empty,null,string.Empty);
	}
	
	#endregion
	
	#region Setting
	void OnPressSetting()
	{
		SettingPic.enabled=true;
	}
	
	void OnReleaseSetting()
	{
		SettingPic.enabled=false;
	}
	
	void OnClickSetting()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Setting,string.Empty,null,string.Empty);

	}
	#endregion
	
	#region Rate
	void OnPressRate()
	{
		RatePic.enabled=true;
	}
	
	void OnReleaseRate()
	{
		RatePic.enabled=false;
	}
	
	void OnClickRate()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GoToRate,string.Empty,null,string.Empty);
	}
	#endregion
	
	#region About
	void OnPressAbout()
	{
		AboutPic.enabled=true;
	}
	
	void OnReleaseAbout()
	{
		AboutPic.enabled=false;
	}
	
	void OnClickAbout()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AboutUs,string.Empty,null,string.Empty);
	}
	#endregion
	
	#region Quit
	void OnPressQuit()
	{
		QuitPic.enabled=true;
	}
	
	void OnReleaseQuit()
	{
		QuitPic.enabled=false;
	}
	
	void OnClickQuit()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Quit,string.Empty,null,string.Empty);
	}
	#endregion
	
}
