/*
 * One mission tile of the menu. F_InitMission binds it to a mission index and subscribes to events
 * before Start runs; a tile left without mission info becomes an unclickable coming-soon tile.
 * Otherwise the tile fetches its icons and shows race, lock and download state. OnClick then
 * explains why it cannot enter, offers the pack download, or loads the pack and later the Game
 * scene. Download results and the delayed scene change are stored as flags and acted on in Update.
 */
using UnityEngine;
using System.Collections.Generic;


public class MissionBox_pre : ViewBase,EventHandler {

	private const float m_CloseNeed=2f;

	/// <summary>
	/// These are the race bar sprites; CountRace picks one by how much race time has passed.
	/// </summary>
	private const string m_FullTime="RaceTimeFont";
	private const string m_LittleTime="RaceTimeYello";
	private const string m_LessTime="RaceTimeRed";

	private string m_MissionIconPath=string.Empty;
	private string m_MissionIconAniPath=string.Empty;
	private string m_MissionResPackPath=string.Empty;
	private bool m_IslockShow;
	private float m_IconAniStartTime=10;
	private bool m_IsDownFinsh;
	private bool m_IsDownAbort;
	

	public UISprite MissionIcon;
	public GameObject LockObj;
	public TweenPosition ShowLockAnim;
	public UILabel UnLockInfo;
	public GameObject RacePanel;
	public UILabel PoolNum;
	public UILabel PlayerNum;
	public UILabel CloseTime;
	public UISlider CloseSlider;
	public UISprite SliderFontImg;

	public BoxCollider TouchBox;
	public GameObject DownObj;
	public UISprite NeedDownImg;
	public UISlider DownLoadSlider;
	public UISprite NewGameIcon;

	public MissionAnim_pre MissionAnim;
	public UIAtlas ComingSoonAtlas;
    
	public AudioClip EnterSound;
	public AudioClip NotEnterSound;
	
	/// <summary>
	/// Set by ShowMissionDownLoad, this decides whether a click downloads the pack or enters the
	/// mission.
	/// </summary>
	private bool m_IsResPackExits;
	/// <summary>
	/// Null marks a coming-soon tile; OnClick and the Show methods expect it set.
	/// </summary>
	private MissionDB.MissionInfo m_missionInfo;

	private float m_Refresh;
	private float m_CloseCount;
	private float m_delayEnterTime=0.1f;
	private int m_Index;
	private int m_GroupIndex;


	private Texture2D m_MissionTexture;
	private int m_NowMissionCount=19;

	
	/// <summary>
	/// Set once the animated icon atlas is loaded; MissionPlayAnim plays only then.
	/// </summary>
	private bool m_DownLoadedLevelAni;
	private bool m_delayEnter;
	private float m_delayEnterTimeGo;
	private int m_PlayAnimCount;
	
	public void F_InitMission(int index,int groupIndex)
	{
		RegisterEventHandle(EM_GAMEEVENT.missionInfoOk,this); 
		RegisterEventHandle(EM_GAMEEVENT.DownLoadComplete,this);
		m_Index=index;
		m_GroupIndex=groupIndex;
		m_missionInfo=m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(index);

		if(index>=m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum-1 && index<=m_NowMissionCount)
		{
			string ComingSoonSprite=string.Empty;
			if(m_missionInfo!=null)
			{
				List<string>ShowedMissionName=new List<string>();
				// Drops every coming-soon name that is already a real mission, so no tile shows a
				// sprite for a mission that exists; backwards, so a deletion skips no entry.
				for(int i=0;i<m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum;i++)
				{
					ShowedMissionName.Add(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(i).name);	
				}

				for(int j=m_ControlMgr.m_DBMgr.m_MissionDB.V_ComingSoon.Count-1;j>=0;j--)
				{
					foreach(string missionShown in ShowedMissionName)
					{
						if(m_ControlMgr.m_DBMgr.m_MissionDB.V_ComingSoon[j]==missionShown)
						{
							m_ControlMgr.m_DBMgr.m_MissionDB.DelComingSoon(missionShown);
							break;
						}
					}
				}
				
			}
			else
			{
				// Each tile without info takes and removes the first remaining name. With 10
				// missions, tile 9 prunes the list and tiles 10 to 19 show successive sprites.
				ComingSoonSprite=m_ControlMgr.m_DBMgr.m_MissionDB.V_ComingSoon[0];

				m_ControlMgr.m_DBMgr.m_MissionDB.DelComingSoon(ComingSoonSprite);

				MissionIcon.atlas=ComingSoonAtlas;
				MissionIcon.spriteName=ComingSoonSprite;
			}
			
		}
	}
	
	public void MissionPlayAnim()
	{
		if(m_missionInfo!=null)
		{
			m_PlayAnimCount++;
			if(m_DownLoadedLevelAni)
			{
				MissionAnim.F_StartPlay();
			}
		}
		
	}


	public void MissionStopAnim()
	{
		MissionAnim.StopPlay();
	}


	void Start()
	{
		m_ControlMgr.m_DBMgr.m_MissionDB.V_IconIndex=0;
		if(m_missionInfo!=null)
		{
			ReFreshAllMissionInfo();
		}
		else
		{
			MissionComingSoon();	
		}

		
		if(m_missionInfo!=null)
		{
			m_IconAniStartTime+=m_missionInfo.Index*0.2f;
			
			// For the first mission while V_NoviceTips is 0, the tile goes to z -70, apart from
			// the -1 to -6 the group assigns.
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips==0 && m_missionInfo.Index==0)
				transform.localPosition=new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,-70);
		}
	}
	
	
	
	
	void Update () 
	{
		// LoadResFinsh_CallBack only sets m_delayEnter; slot setup and the scene change wait here
		// for more than 0.1 s.
		if(m_delayEnter)
		{
			m_delayEnterTimeGo+=Time.deltaTime;
			if(m_delayEnterTimeGo>m_delayEnterTime)
			{
				m_delayEnter=false;
				m_delayEnterTimeGo=0.0f;
				m_ControlMgr.m_DBMgr.m_slotsDB.F_InitSlots(m_missionInfo);
				m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
			}
		}
		
		if(m_missionInfo!=null && m_missionInfo.isRace)
		{
			m_Refresh+=Time.deltaTime;
			// Whole seconds leave m_Refresh with the remainder. At zero the race ends and
			// ShowMissionInfo hides the race panel.
			if(m_Refresh>=1)
			{
				m_Refresh--;
				m_missionInfo.CloseTime--;
				if(m_missionInfo.CloseTime<=0)
				{
					m_missionInfo.isRace=false;
				}
				ShowMissionInfo();
			}
		}
		
		
		if(m_IslockShow)
		{
			m_CloseCount+=Time.deltaTime;
			// After 2 s, CheckLockState toggles the hint off and resets the counter.
			if(m_CloseCount>=m_CloseNeed && m_IslockShow)
			{
				CheckLockState();
			}
		}
		
		
		CheckIsDownShow();
		
		// An aborted download shows the lost-connection error. Either way the download widgets are
		// redrawn.
		if(m_IsDownFinsh)
		{
			m_IsDownFinsh=false;
			if(m_IsDownAbort)
			{
				m_IsDownAbort=false;
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,((int)EM_ErrType.NetConnectLost).ToString(),null,string.Empty);
			}
			ShowMissionDownLoad();
			Debug.Log("下载成功后更新信息");
		}
	}
	
	
	/// <summary>
	/// missionInfoOk refetches and redraws this tile's info if present. DownLoadComplete counts as
	/// the finished state "1".
	/// </summary>
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if(EventId==EM_GAMEEVENT.missionInfoOk)
		{
			m_missionInfo=m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(m_Index);

			if(m_missionInfo!=null)
			{
				ReFreshAllMissionInfo();
			}
		}
		else if(EventId ==EM_GAMEEVENT.DownLoadComplete)
		{
			DownLoadFinsh_CallBack("1");
		}
	}
	
	#region PrjEvent
	void OnClick()
	{
		// Checks run in order: locked, game version too old, pack missing, else enter. Each
		// refusal plays NotEnterSound when effects are on.
		if(m_missionInfo.islcok)
		{
			CheckLockState();
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound,false);
			}
		}
		else if(m_missionInfo.NeedVer>m_ControlMgr.m_PhoneHelper.V_GameVer)
		{
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate,"1",null,string.Empty);
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound,false);
			}
		}
		else if(!m_IsResPackExits)	// 去下载文件
		{
			
			// While any download runs, no new one starts. The alert gets "1" if the running
			// download is this mission's, otherwise "0".
			if(m_ControlMgr.m_ResHelper.V_IsDownFile)
			{
				if(m_ControlMgr.m_ResHelper.V_DownLoadName==m_missionInfo.name)
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DownLoadInfo,"1",null,string.Empty);
				}
				else
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DownLoadInfo,"0",null,string.Empty);
			}
			else
			{
				// IsEnoughFreeSpace also records the pack size the progress bar divides by, so it
				// runs before the confirm dialog.
				if(IsEnoughFreeSpace())
				{
					ShowConfirmDown();
				}
				else
				{
					m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo,((int)EM_ErrType.FreeSpaceNotEnough).ToString(),null,string.Empty);
				}
			}
			
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NotEnterSound,false);
			}
		}
		else
		{
			m_ControlMgr.m_DBMgr.m_MissionDB.V_NowGroupIndex = m_GroupIndex;
			// -1 means no entry is pending, so further clicks during a pack load start nothing.
			if(m_ControlMgr.m_DBMgr.m_MissionDB.V_WantEnterMission==-1)
			{
				m_ControlMgr.m_DBMgr.m_MissionDB.V_WantEnterMission=m_missionInfo.Index;
				m_ControlMgr.m_ResHelper.F_LoadResPack(m_missionInfo.name,m_MissionResPackPath,gameObject,"LoadResFinsh_CallBack",false);	
			}

			
			if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EnterSound,false);
			}
		}
		
	}
	#endregion
		
	#region  lock	
	private void CheckLockState()
	{
		// Flips the hint and plays the tween that way. Hiding resets the counter so the next
		// showing lasts the full 2 s.
		m_IslockShow=!m_IslockShow;
		ShowLockAnim.Play(m_IslockShow);
		if(!m_IslockShow)
		{
			m_CloseCount=0.0f;
		}
	}
	#endregion	
	
	#region MissionInfo
	private void ReFreshAllMissionInfo()
	{
		// "Foo" yields "icon/Foo.png", "icon/FooAni.png" and "ms/Foo.assetbundle". Icons are
		// refetched only when their path changed.
		string MissionIconUrl="icon/"+m_missionInfo.name+".png";
		if(MissionIconUrl!=m_MissionIconPath)
		{
			m_MissionIconPath=MissionIconUrl;
			ShowMissionIcon();
		}
		ReFreshAllMissionAniInfo();
		
		m_MissionResPackPath="ms/"+m_missionInfo.name+".assetbundle";
		
		ShowMissionInfo();
		ShowMissionDownLoad();
	}
	
	private void ReFreshAllMissionAniInfo()
	{
		string MissionIconAniUrl="icon/"+m_missionInfo.name+"Ani.png";
		
		if(MissionIconAniUrl!=m_MissionIconAniPath)
		{
			m_MissionIconAniPath=MissionIconAniUrl;
			ShowMissionIconAni();
		}
	}
	
	private void ShowMissionIcon()
	{
		// When no local copy exists, the icon is downloaded and LoadIconFinsh_CallBack re-enters
		// here to show the stored file.
		if(!IsExitsMissionIconTexture())
		{
			m_ControlMgr.m_ResHelper.F_DownLoadFile(m_missionInfo.IconUrl,m_MissionIconPath,LoadIconFinsh_CallBack);
		}
		
		if(m_missionInfo!=null)
		{
			if(m_missionInfo.isNew)
				NewGameIcon.enabled=true;
			else
				NewGameIcon.enabled=false;
		}
	}
	private void ShowMissionIconAni()
	{
		if(!IsExitsMissionIconAniTexture())
		{
			m_ControlMgr.m_ResHelper.F_DownLoadFile(m_missionInfo.IconAniUrl,m_MissionIconAniPath,LoadIconAniFinsh_CallBack);
		}
	}
	
	private void ShowMissionInfo()
	{
		RacePanel.SetActive(m_missionInfo.isRace);
		if(m_missionInfo.isRace)
		{
			ShowRaceInfo();
		}
		LockObj.SetActive(m_missionInfo.islcok);
		ShowUnLockInfo();
	}
	
	private void ShowRaceInfo()
	{
		CountRace();
		PlayerNum.text=m_missionInfo.popleNum.ToString("n0");
		PoolNum.text=m_missionInfo.RacePool;
	}
	
	private void CountRace()
	{
		// Hours are total hours, so 90061 seconds shows "25:01:01".
		System.TimeSpan ts=new System.TimeSpan(0,0,m_missionInfo.CloseTime);
		
		CloseTime.text=string.Format("{0:0}:{1:00}:{2:00}",(int)ts.TotalHours,ts.Minutes,ts.Seconds);
		
		// This is the share of race time used. CloseTime 600 of AllTime 3600 gives 0.83, which
		// picks yellow; up to 0.7 is normal, above 0.9 is red.
		float progress=1-((float)m_missionInfo.CloseTime/(float)m_missionInfo.AllTime);
		
		CloseSlider.sliderValue=progress;
		if(progress<=0.7f)
		{
			SliderFontImg.spriteName=m_FullTime;
		}
		else if(progress>0.7f && progress<=0.9f)
		{
			SliderFontImg.spriteName=m_LittleTime;
		}
		else
		{
			SliderFontImg.spriteName=m_LessTime;
		}
	}
	
	private void ShowUnLockInfo()
	{
		if(m_missionInfo.askType==0)
		{
			UnLockInfo.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10005),m_missionInfo.askValue);
		}
		else if(m_missionInfo.askType==1)
		{
			UnLockInfo.text=m_ControlMgr.m_DBMgr.F_GetStrById(10007);
		}
		
	}
	
	private void MissionComingSoon()
	{
		// The disabled collider keeps clicks off, since OnClick needs mission info.
		TouchBox.enabled=false;
		LockObj.SetActive(false);
		RacePanel.SetActive(false);
		DownObj.SetActive(false);
	
	}
	
	#endregion
	
	#region LoadIcon
	private bool IsExitsMissionIconTexture()
	{

		// The stream copy is checked before the resources copy, and a hit swaps the texture into
		// MissionIcon's atlas. False makes the caller download.
		if(m_ControlMgr.m_ResHelper.F_IsExitsFileInStream(m_MissionIconPath))
		{
			m_MissionTexture=m_ControlMgr.m_ResHelper.F_LoadImgFromStreamFile(m_MissionIconPath);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon,m_MissionIconPath,m_MissionTexture,"AllPngWH",string.Empty);
			return true;
		}
		else if(m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_MissionIconPath))
		{
			m_MissionTexture=m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_MissionIconPath);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon,m_MissionIconPath,m_MissionTexture,"AllPngWH",string.Empty);
			return true;
		}
		return false;
	}
	
	private bool IsExitsMissionIconAniTexture()
	{
		
		if(m_ControlMgr.m_ResHelper.F_IsExitsFileInStream(m_MissionIconAniPath))
		{
			MissionAnim.F_InitAtlasFromStream(m_MissionIconAniPath);
			m_DownLoadedLevelAni=true;
			return true;
		}
		else if(m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_MissionIconAniPath))
		{
			MissionAnim.F_InitAtlasFromRes(m_MissionIconAniPath);
			m_DownLoadedLevelAni=true;
			return true;
		}
		return false;
	}
	
	
	private void LoadResFinsh_CallBack(string xml)
	{
		m_delayEnter=true;
	}
	
	
	private void LoadIconFinsh_CallBack(string xml)
	{
		ShowMissionIcon();
	}
	
	private void LoadIconAniFinsh_CallBack(string xml)
	{
		ShowMissionIconAni();
	}
	#endregion
	
	#region Download
	
	private bool IsNeedDownLoadResPack()
	{
		if(m_ControlMgr.m_ResHelper.F_IsLoadResPack(m_missionInfo.name))
			return false;
		else
			return true;
	}
	
	private void ShowMissionDownLoad()
	{
		
		if(m_missionInfo!=null)
		{
			if(!m_missionInfo.islcok)
			{
				// The pack counts as present if it ships in the resources or was downloaded
				// before. Otherwise the tile shows a progress bar while any download runs, or the
				// need-download image.
				if(m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_missionInfo.name))//有meta在资源里直接跳过
				{
					DownObj.SetActive(false);
					m_IsResPackExits=true;
				}
				else if(m_ControlMgr.m_ResHelper.F_IsExitsResPackFile(m_missionInfo.name))
				{
					DownObj.SetActive(false);
					m_IsResPackExits=true;
				}
				else
				{
					DownObj.SetActive(true);
					m_IsResPackExits=false;
					if(m_ControlMgr.m_ResHelper.V_IsDownFile)
					{
						NeedDownImg.gameObject.SetActive(false);
						DownLoadSlider.gameObject.SetActive(true);
					}
					else
					{
						NeedDownImg.gameObject.SetActive(true);
						DownLoadSlider.gameObject.SetActive(false);
					}
				}
				
			}
			else	//没解锁的不用显示
			{
				DownObj.SetActive(false);
			}
		}
	}
	
	private void ShowConfirmDown()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DownLoadConfirm,m_missionInfo.name,gameObject,"Confirm_CallBack");
	}
	
	private void Confirm_CallBack()
	{
		// Only an OK answer to the last alert starts the download.
		if(m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal==EM_AlertRetVal.OK)
		{
			m_ControlMgr.m_ResHelper.F_StartDownLoadResPack(m_missionInfo.DownUrl,m_MissionResPackPath,m_missionInfo.name,DownLoadFinsh_CallBack);
		}
	}
	
	
	private bool IsEnoughFreeSpace()
	{
		long freeSpace=m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace();
		if(freeSpace<m_missionInfo.FileSize)
		{
			return false;
		}
		
		m_ControlMgr.m_ResHelper.V_DownFileSize=m_missionInfo.FileSize;
		
		return true;
	}
	
	private void CheckIsDownShow()
	{
		if(m_missionInfo!=null)
		{
			if(m_ControlMgr.m_ResHelper.V_IsDownFile)
			{
				if(m_ControlMgr.m_ResHelper.V_DownLoadName==m_missionInfo.name)
				{
					NeedDownImg.gameObject.SetActive(false);
					DownLoadSlider.gameObject.SetActive(true);
					
					// Reassigned each frame so this mission's completion reaches this tile's
					// handler.
					m_ControlMgr.m_ResHelper.DownFinsh_CallBack=DownLoadFinsh_CallBack;
					
					float Slider=(float) m_ControlMgr.m_ResHelper.V_FinshFileSize /(float) m_ControlMgr.m_ResHelper.V_DownFileSize;
					if(Slider>1)
					{
						Slider=0.1f;
					}
					DownLoadSlider.sliderValue=Slider;
				}
				else
				{
					NeedDownImg.gameObject.SetActive(true);
					DownLoadSlider.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Only records the outcome: "0" aborted, "1" finished, other values ignored. Update reacts on
	/// its next frame.
	/// </summary>
	private void DownLoadFinsh_CallBack(string xml)
	{
		int DownState=int.Parse(xml);
		switch(DownState)
		{
		case 0:													//中断
			Debug.Log("下载中断");
			m_IsDownAbort=true;
			m_IsDownFinsh=true;
			break;
		case 1:													//完成
			Debug.Log("下载完成");
				m_IsDownFinsh=true;
				m_IsDownAbort=false;
			
			break;
		}
	}

	#endregion
}
