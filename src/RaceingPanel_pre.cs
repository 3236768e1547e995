/*
 * Controls the race panel on the slot screen. Start asks the race data whether a race is open. The
 * RaceOpenValue event then either requests race info or hides the race UI, and RaceInfoChange
 * shows the race widgets. A repeating timer flags a recheck every 25 seconds while no race is
 * open, and Update runs that check on a later frame. The panel also handles Escape, the more menu
 * and the show/hide slide. Going home is allowed only after a SpinEnd event and is blocked again
 * at each StartSpin.
 */
using UnityEngine;

using System.Timers;

public class RaceingPanel_pre : ViewBase,EventHandler
{
	//公用变量
	public GameObject raceObj;
	public GameObject RaceHomeBtn;
	public GameObject NoRaceHomeBtn;
	public UISprite HomeBackImg;
	public UISprite RaceingImg;
	public TweenPosition ShowHideAnim;
	public RaceNoFBLoginPanel_pre NoFBLogin;
	public RaceStartRacePanel_pre StartRacePanel;
	public RaceMorePanel_pre MorePanelControl;
	public UISprite HideBtnBackImg;
	public UISprite MoreBtnImg;
	
	//私有变量
	private bool m_isHide=false;
	private bool m_isOpen=false;
	
	//回首页控制
	bool m_IsCanGoBackHome;
	
	public AudioClip EnterSound;
	
	/// <summary>
	/// In milliseconds, as System.Timers expects: 25 seconds.
	/// </summary>
	int m_delayTime=25000;
	System.Timers.Timer m_waitTime;
	bool m_IsNeedCheckRaceOpen;
	
	//读取图片名称
	string m_upSprName="hideOther";//上箭头
	string m_DownSprName="ShowAllBtn";//下箭头
	
	string m_OpenMore="OpenMore";
	string m_CloseMore="CloseMore";
	
	// Use this for initialization
	void Start () 
	{
		RegisterEventHandle(EM_GAMEEVENT.StartSpin,this);
		RegisterEventHandle(EM_GAMEEVENT.RaceInfoChange,this);
		RegisterEventHandle(EM_GAMEEVENT.RaceOpenValue,this);
		RegisterEventHandle(EM_GAMEEVENT.SpinEnd,this);
		
		m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceOpen();
		
		//初始化等待计算器
		initTime();
		
	}
	
	void initTime()
	{
		m_waitTime=new System.Timers.Timer();
		m_waitTime.Interval=m_delayTime;
		
		m_waitTime.Elapsed +=new ElapsedEventHandler(theout);
		
		// Repeats every interval for the panel's lifetime; OnDestroy stops it.
		m_waitTime.AutoReset = true;
		m_waitTime.Enabled=true;
	}
	
	void OnDestroy()
	{
		if(m_waitTime!=null)
			m_waitTime.Dispose();
	}
	
	public void theout(object source,System.Timers.ElapsedEventArgs e)
	{
		// Elapsed is raised on a thread-pool thread, not Unity's main thread, so this only sets a
		// flag and Update makes the race query.
		if(!m_ControlMgr.m_DBMgr.m_RaceDB.V_IsOpenRace)
		{
			m_IsNeedCheckRaceOpen=true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// An open alert takes Escape first; only when none is open does Escape try to go home.
			if(m_ControlMgr.m_AlertMgr.F_IsHasAlert())
			{
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
			}
			else
			{
				OnClickBackHome();
			}
		}
		
		if(m_IsNeedCheckRaceOpen)
		{
			m_IsNeedCheckRaceOpen=false;
			m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceOpen();
		}
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if(EventId==EM_GAMEEVENT.StartSpin)
		{
			if(m_isOpen)
			{
				// OnClickMore toggles the menu, so it is only called when the menu is open; this
				// closes it as a spin starts.
				OnClickMore();
			}
			m_IsCanGoBackHome=false;
		}
		else if(EventId==EM_GAMEEVENT.RaceInfoChange)
		{
			CheckPanelShow();
		}
		else if(EventId==EM_GAMEEVENT.RaceOpenValue)
		{
			CheckRaceNeedInfo();
		}
		else if(EventId==EM_GAMEEVENT.SpinEnd)
		{
			m_IsCanGoBackHome=true;
		}
	}
	
	#region 回首页
	
	void OnClickBackHome()
	{
		if(m_IsCanGoBackHome)
		{
			//检查是否需要提示播放新手提示框
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips==0)
			{
				m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips=1;
			}
			
			m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
			
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EnterSound,false) ;
			}
			
			
			m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
		}
	}
		
	#endregion
	
	//点击FB登陆
	void OnClickFBLogin()
	{
	}
	
	void OnClickMore()
	{
		m_isOpen=!m_isOpen;
		MorePanelControl.F_SetMorePanel(m_isOpen);
		
		if(m_isOpen)
		{
			MoreBtnImg.spriteName =m_CloseMore;
		}
		else
		{
			MoreBtnImg.spriteName =m_OpenMore;
		}
	}
	
	void OnClickShowHide()
	{
		m_isHide=!m_isHide;
		SetShowHideAnim();
		
		if(m_isOpen)
		{
			OnClickMore();
		}
	}
	
	void OnShowHideEnd()
	{
		// When the panel is hidden, the start panel lists only the local player's race entry;
		// otherwise it reloads all players.
		if(m_isHide)
		{
			StartRacePanel.V_IsOnlyShowSelf=true;
			StartRacePanel.F_SelfRacePlayerInfo();
		}
		else
		{
			StartRacePanel.V_IsOnlyShowSelf=false;
			StartRacePanel.F_InitRacePlayerInfo();
		}
	}
	
	void SetShowHideAnim()
	{
		// The tween plays forward when hiding and in reverse when showing, and the arrow sprite
		// changes to match.
		ShowHideAnim.Play(m_isHide);
		
		if(m_isHide)
		{
			HideBtnBackImg.spriteName=m_DownSprName;
		}
		else
		{
			HideBtnBackImg.spriteName=m_upSprName;
		}
		
		HideBtnBackImg.MakePixelPerfect();
	}
	
	void CheckPanelShow()
	{
		
			raceObj.SetActive(true);
			RaceHomeBtn.SetActive(true);
			NoRaceHomeBtn.SetActive(false);
			HomeBackImg.enabled=true;
			RaceingImg.enabled=true;
			
			NoFBLogin.gameObject.SetActive(true);
			NoFBLogin.InitRaceBegin();
			
				StartRacePanel.gameObject.SetActive(true);
				StartRacePanel.F_InitRacePlayerInfo();
	}
	
	void CheckRaceNeedInfo()
	{
		if(m_ControlMgr.m_DBMgr.m_RaceDB.V_IsOpenRace)
		{
			m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceInfo();//获取排位赛信息
		}
		else
		{
			raceObj.SetActive(false);
			RaceHomeBtn.SetActive(false);
			NoRaceHomeBtn.SetActive(true);
			NoFBLogin.gameObject.SetActive(false);
			HomeBackImg.enabled=false;
			RaceingImg.enabled=false;
		}
	}
}
