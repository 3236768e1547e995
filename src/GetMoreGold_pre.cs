/*
 * Shows a Facebook login prompt or a like prompt, chosen by the parameter given to F_ShowAlert,
 * and closes with a forgo result. setInfo reads m_isFbLogin once in Start, so the parameter must
 * be set before then for the like panel to show.
 */
using UnityEngine;

public class GetMoreGold_pre : ViewBase , AlertHandler ,EventHandler
{
	private bool m_isFbLogin=true;
	
	public GameObject FBLogin;
	public GameObject FBLike;
	
	//按钮声音
	public AudioClip CloseSound;
	
	private void Start()
	{
		safeUseDB ();
		
		RegisterEventHandle (EM_GAMEEVENT.EscCloseAlert, this);
		
		setInfo ();
		
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		switch (EventId)
		{
		case EM_GAMEEVENT.EscCloseAlert:
		{
			OnClickClose();
		}
			break;
		default:
			break;
		}
	}
	void setInfo()
	{
		if (m_isFbLogin) {
			FBLogin.SetActive (true);
		} else {
			FBLike.SetActive (true);
		}
	}
	
	void OnClickLogin()
	{
		m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
	}
	
	void OnClickLike()
	{
		m_ControlMgr.m_PhoneHelper.F_LikeUs();
	}
	
	void OnClickClose()
	{
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
		{
			//播放Sound
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
		}

		UnregisterObjEvent(this);
		// Only the like variant runs F_CheckIsLike on close.
		if (!m_isFbLogin) {
			Debug.Log("关闭,调用检查fblike");
			//如果没有fb登陆的，还需要调用一个helper函数，关闭的时候检查一次
			m_ControlMgr.m_FbHelper.F_CheckIsLike();
		}
		
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
	}
	
	public void F_ShowAlert(string Parameter)
	{
		//这里记录进入原因，fb登陆和關注dimesion
		if(Parameter=="1")
		{
			m_isFbLogin=true;
		}else if(Parameter=="2")
		{
			m_isFbLogin=false;
		}
	}
	
	
	
	public void F_ClosedAlert() 
	{
		safeUseDB ();
		OnClickClose ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
