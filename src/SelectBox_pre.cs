/*
 * One face-down card of the pick minigame. F_InitSelBox must run before Start, because Start uses
 * its image name, touch size and index to load the cover, size the click collider and scale the
 * cover by the per-slot zoom. A click passes the index to the parent's askOpenOther. F_OpenItem
 * reads the score, and after a 0.5 s delay in Update, PlayOpenSelectItem shows the score or fail
 * image, fades the cover and plays a sound. At the minigame's end, unopened cards are revealed
 * dimmed.
 */
using UnityEngine;

public class SelectBox_pre : ViewBase,EventHandler 
{
	public BoxCollider SelectClickBox;
	public UISprite covertImg;
	public TweenAlpha m_covertTweenShow;
	public UISprite ContentImg;
	public TweenAlpha ContentTween;
	public UILabel ScoreNum;
	public TweenAlpha ScoreTween;
	public UIPanel SelPanel;
	
	bool m_IsOpen=false;
	bool m_IsEndOpen=false;//是否是结束状态时打开
	int m_boxScore=0;
	float m_TouchX;
	float m_TouchY;
	
	//点击打开功能
	float m_waitCount=0;//计时器
	float m_openWait =0.5f;//等待时间
	bool m_IsClickOpen=false;//是否启用延迟开启标签
	
	string m_showImgName=string.Empty;
	string m_coverImgName=string.Empty;
	string m_scoreImgName=string.Empty;
	string m_FailsImgName=string.Empty;
	
	AudioClip m_SelScore;
	AudioClip m_SelFails;
	
	bool m_IsNeedFlash=false;//是否需要闪动
	
	bool m_IsFlashShow=true;//闪动是否显示
	int m_FlashCount=0;//闪动计数器
	/// <summary>
	/// With 0.7 s shown and 0.3 s hidden, two cycles make the flash last about 2 seconds.
	/// </summary>
	int m_FlashMaxCount=2;//最大闪动计数器
	float m_FlashTimeCount=0;//用于显示与隐藏 计时器
	float m_FlashShowTime=0.7f;//闪动的时间
	float m_FlashHideTime=0.3f;//隐藏的时间
	
	int m_Index;
	
	void Start()
	{
		RegisterEventHandle(EM_GAMEEVENT.miniGameEnd,this);
		
		SetImg();
		
		InitAudioRes();

	}
	
	void Update()
	{
		if(m_IsClickOpen)
		{
			m_waitCount+=Time.deltaTime;
			if(m_waitCount>m_openWait)
			{
				m_IsClickOpen=false;
				m_waitCount=0;
				PlayOpenSelectItem();
			}
		}
		
		//闪动效果
		if(m_IsNeedFlash)
		{
			m_FlashTimeCount+=Time.deltaTime;
			if(m_IsFlashShow)
			{
				if(m_FlashTimeCount>=m_FlashShowTime)
				{
					m_FlashTimeCount=0;
					m_IsFlashShow=false;
					ContentImg.enabled=false;
				}
			}
			else
			{
				if(m_FlashTimeCount>=m_FlashHideTime)
				{
					m_FlashTimeCount=0;
					m_IsFlashShow=true;
					ContentImg.enabled=true;
					
					m_FlashCount++;
					
					// The counter only advances when the image comes back, so the flash always
					// ends with the image visible.
					if(m_FlashCount>=m_FlashMaxCount)
					{
						m_IsNeedFlash=false;
						m_FlashCount=0;
					}
				}
			}
		}
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		// Only miniGameEnd is registered, so each call marks the end of the minigame: a closed
		// card opens in end mode, and an opened card with no score starts flashing.
		if(!m_IsOpen)
		{
			F_GameEnd();
		}
		else
		{
			if(m_boxScore==0)
			{
				m_IsNeedFlash=true;
			}
		}
	}
	
	void SetImg()
	{
		string ActName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		Texture2D tex=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(ActName,m_coverImgName);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(covertImg,m_coverImgName,tex,"AllPngWH",string.Empty);
		
		SelectClickBox.size=new Vector3(m_TouchX,m_TouchY,1);
		
		//score
		ScoreNum.transform.localPosition=new Vector3(
			m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.x,m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.y,-1);
		ScoreNum.transform.localScale=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.x,
			m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.y,1);
		
		//暗牌比例
		float zoomX=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * covertImg.transform.localScale.x;
		float zoomY=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * covertImg.transform.localScale.y;
			
		covertImg.transform.localScale=new Vector3(zoomX, zoomY, 1);
	}
	
	public void F_InitSelBox(string CovImgName,string scoreName,string failsName,float touchX,float touchY,int Index)
	{
		m_scoreImgName=scoreName;
		m_FailsImgName=failsName;
		m_coverImgName=CovImgName;
		m_TouchX=touchX;
		m_TouchY=touchY;
		
		m_Index=Index;
	}
	
	void InitAudioRes()
	{
		string ActName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		m_SelScore=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ActName,"MiniGameHitScore");
		m_SelFails=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ActName,"MiniGameHitFails");
	}
	
	void OnClick()
	{
		if(!m_IsOpen)
		{
			this.transform.parent.gameObject.SendMessage("askOpenOther",m_Index);
		}
	}
	
	public void F_GameEnd()
	{
		m_IsEndOpen=true;
		F_OpenItem();
	}
	
	public bool V_IsOpen
	{
		get{return m_IsOpen;}
	}
	
	public void F_OpenItem()
	{
		m_IsOpen=true;
		m_IsClickOpen=true;
		// The score is read now, when the card opens, but shown only after the delay in Update.
		m_boxScore=m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetShowScore();
	}
	
	void SetScoreLab()
	{
		ScoreNum.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ScoreColor;
	}
	
	void PlayAudio()
	{
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
		{
			// A score above 0 plays the hit clip; zero or less plays the fail clip, matching the
			// image choice in PlayOpenSelectItem.
			if(m_boxScore>0)
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelScore,false);
			}
			else
			{
				m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelFails,false);
			}
		}
	}
	
	void PlayOpenSelectItem()
	{
			if(m_boxScore>0)
			{
				SetScoreLab();
				ScoreNum.text=m_boxScore.ToString("n0");
				
				m_showImgName+=m_scoreImgName;
			}
			else
			{
				ScoreNum.text=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.LabFails;
				m_showImgName+=m_FailsImgName;
			}
		
		string ActName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		Texture2D tex=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(ActName,m_showImgName);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ContentImg,m_showImgName,tex,"AllPngWH",string.Empty);
		
		//暗牌比例
		float zoomX=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * ContentImg.transform.localScale.x;
		float zoomY=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index] * ContentImg.transform.localScale.y;
			
		ContentImg.transform.localScale=new Vector3(zoomX, zoomY, 1);
		
		ContentTween.enabled=true;
		ScoreTween.enabled=true;
		m_covertTweenShow.Play(false);
		
		// Cards opened by the game's end are dimmed with NotSelColor and make no sound; only a
		// picked card plays audio.
		if(m_IsEndOpen)
		{
			ContentImg.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
			ScoreNum.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
		}
		else
		{
			PlayAudio();
		}
	}
}
