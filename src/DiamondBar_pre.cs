/*
 * A collection bar shows the current mission's icon count, target, bet and bonus, and plays a
 * per-spin collect sequence. A DiamondPoint event starts the sequence. In "DiamondBar" mode it
 * goes straight to timed waves of flying points. In "TellersBar" mode it first spawns Icon_16
 * animations, and each of them calls EndIcon16_Anim when it finishes. Update then runs the waves,
 * a finish timer, and either a delayed value refresh or a collect-value display plus a
 * DelayAnim_pre. Both modes end by refreshing the bar from slotsDB and sending DiamondPointEnd.
 * The three flags m_IfDiamondPoint, m_IfPointFinish and m_IfDelayCollect act as the stages of that
 * timeline.
 */
using UnityEngine;
using System.Collections.Generic;
public class DiamondBar_pre : ViewBase, EventHandler {

    public UILabel Bonus;
    public UILabel Diamond;
    public UISprite DiamondBar;
    public UILabel NowDiamond;
    public UILabel FullDiamond;
    public UILabel CollectValue;

    public UISlider DiamondSlide;

    public UILabel TellerPre;
    

    public GameObject DiamondPre;
    public GameObject Icon_16Pre;
    public GameObject TellersAnimPre;

    public AudioClip DiamondFinishAudioDef;
    public AudioClip DiamondStartAudioDef;

    private AudioClip m_DiamondFinishAudio;
    private AudioSource m_DiamondFinishSource;
    private AudioClip m_DiamondStartAudio;
    private AudioSource m_DiamondStartSource;
    private bool m_IfDiamondPoint;
    private bool m_IfPointFinish;
    private float m_DiamondFinishTimeGo;
    /// <summary>
    /// Seconds counted from the first wave until the finish sound and the value step.
    /// </summary>
    private float m_DiamondFinishTime = 1.2f;

    /// <summary>
    /// Number of point waves per sequence; each wave spawns one point for each entry in
    /// V_DiamondList.
    /// </summary>
    private int m_DiamondPointNums = 3;
    private int m_DiamondPointNumsGo;
    private float m_DiamondPointTimeGo;
    /// <summary>
    /// Seconds between waves, so waves land at roughly 0.4, 0.8 and 1.2 seconds.
    /// </summary>
    private float m_DiamondPointTime = 0.4f;
	
    private int m_FullDiamond;
	private int m_NowDiamond;
	
	/// <summary>
	/// Each flag lets its sound play at most once until it is cleared again just before the next
	/// attempt.
	/// </summary>
	private bool m_IsPlayedDiamondFinishEff = false;
	private bool m_IsPlayedDiamondStartEff = false;
	
	private MissionDB.MissionInfo m_myMission;
	private MissionDB.MissionInfo CollectMission;
	
	/// <summary>
	/// In "DiamondBar" mode the bar values are refreshed only after this one-second delay.
	/// </summary>
	private bool m_IfDelayCollect = false;
	private float m_DelayCollectTimeGo = 0;
	private float m_DelayCollectTime = 1f;
	 
		
    //////////////////////////////////////////////////////////////////////////////////////////////

    List<DiamondPoint_pre> DiaPointScr = new List<DiamondPoint_pre>();
    /// <summary>
    /// Cleared on each InitIcon_16Point call, so it holds only the latest set of icon scripts.
    /// </summary>
    List<Icon_16Anim_pre> Icon_16Scr = new List<Icon_16Anim_pre>();

 

	// Use this for initialization
	void Start () {
		
		safeUseDB();
		
		// slotsResultOk is registered but the handler returns at once for it.
		RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
		RegisterEventHandle(EM_GAMEEVENT.DiamondPoint, this);
		
	    initSoundEff();
	}
	
	// Update is called once per frame
	void Update () {
		 
		 // Ends the "DiamondBar" path: after the delay the labels and slider take the new slotsDB
		 // values, then DiamondPointEnd is sent.
		 if (m_IfDelayCollect) {
			m_DelayCollectTimeGo+=Time.deltaTime;
			if (m_DelayCollectTimeGo>m_DelayCollectTime) {
				m_IfDelayCollect=false;
				m_DelayCollectTimeGo=0;
				ChangeDiamondValue();
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd, null, null);
			}
		}
		
		if (m_IfDiamondPoint) {

	        if (m_DiamondPointNumsGo < m_DiamondPointNums)
	        {
	            m_DiamondPointTimeGo += Time.deltaTime;
	            if (m_DiamondPointTimeGo > m_DiamondPointTime)
	            {
	                m_DiamondPointTimeGo = 0;
	                m_DiamondPointNumsGo += 1;
	                // Each wave replaces the list, so it keeps only the newest wave's point
	                // scripts.
	                DiaPointScr.Clear();

	                foreach (int index in m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList)
	                {
	                    Vector3 Pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);
	                    CreateDiamondPoint(Pos);
	                }

	                // Set on every wave, but the finish timer is not reset by later waves. It
	                // therefore runs from the first wave: about 1.2 seconds after it, roughly 0.4
	                // seconds after the third.
	                m_IfPointFinish = true;
	            }
	        }
	        else
	        {

	            // Runs the frame after the last wave and stops the wave stage.
	            m_DiamondPointNumsGo = 0;
	            m_IfDiamondPoint = false;
	        }
		
		 }

        if (m_IfPointFinish)
        {
            m_DiamondFinishTimeGo += Time.deltaTime;
            if (m_DiamondFinishTimeGo > m_DiamondFinishTime)
            {
                m_DiamondFinishTimeGo = 0;

                m_IfPointFinish = false;
				
				m_IsPlayedDiamondFinishEff = false;
                PlayDiamondFinishEff();
				
				//修改数值
				if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar") {
					m_IfDelayCollect = true;
					
				}else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar") {
					ShowCollectValue();
					InitDelayAnim();
				}
            }
        }
	
		
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) {
		if (EventId == EM_GAMEEVENT.slotsResultOk) {
			return;
		}

		if (EventId == EM_GAMEEVENT.slotsInfoChange) {
			ChangeDiamondBet();
		} else if (EventId == EM_GAMEEVENT.DiamondPoint) {
			// "DiamondBar" starts the waves directly. "TellersBar" first plays Icon_16 animations,
			// and each of them restarts the wave counters through EndIcon16_Anim when it ends.
			if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar") {
				InitDiamondPoint();
			} else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar") {
				InitIcon_16Point();
			}
		}
	}
	
	/// <summary>
	/// Prefers the room pack's "CollectStart" and "CollectFinish" clips and falls back to the
	/// inspector defaults when a lookup returns null.
	/// </summary>
	private void initSoundEff() {
		
		string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, "CollectStart") != null)
        {
            m_DiamondStartAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, "CollectStart");
        }
        else
        {
            m_DiamondStartAudio = DiamondStartAudioDef;
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, "CollectFinish") != null)
        {
            m_DiamondFinishAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(room, "CollectFinish");
        }
        else
        {
            m_DiamondFinishAudio = DiamondFinishAudioDef;
        }
	}
	
	/// <summary>
	/// Loads the bar image and the mission's values into the labels and slider; it must run before
	/// ChangeDiamondBet or ShowCollectValue, which read m_myMission.
	/// </summary>
	public void InitDiamond() {
		safeUseDB();
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName!=string.Empty)
        {
            string ImgName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName;
            string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D fullTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(room, ImgName);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(DiamondBar, ImgName, fullTexture, "AllPngWH");
			
			// Horizontal bar size; InitTellers uses 39 by 280 for a vertical bar and otherwise
			// does the same work.
			float wights = 335;
            float height = 15;

            DiamondBar.transform.localScale = new Vector3(wights, height,1);
        }
        //金币 
         
        m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
		
		float Mult = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
        Diamond.text = m_myMission.IconBet[Mult].ToString();

        //当前金币
       	m_NowDiamond = m_myMission.IconNowNum;
        NowDiamond.text = m_NowDiamond.ToString();
		// Mirrors the mission's count into slotsDB so ChangeDiamondValue can later tell whether it
		// changed.
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum = m_myMission.IconNowNum;

        //金币完成数量
        m_FullDiamond = m_myMission.IconFullNum;
		
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld = m_myMission.IconFullNum;
		
		FullDiamond.text = m_FullDiamond.ToString();
        //Slider
		
		if (m_myMission.IconFullNum!=0)
        {
            // Example: 5 of 100 gives 0.05. TellerPre shows 5, and the slider is raised to the
            // 0.08 minimum so a small nonzero amount stays visible; exactly 0 stays empty.
            float percent = (float)m_myMission.IconNowNum / (float)m_myMission.IconFullNum;

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
            {
                TellerPre.text = ((int)(percent * 100)).ToString();
            }

            if (percent != 0)
            {
                if (percent < 0.08f)
                {
                    percent = 0.08f;
                }
            }

            DiamondSlide.sliderValue = percent;
        }
		
        //倍数
        Bonus.text = m_myMission.IconBonus.ToString();
		
		 
	}
	
	public void InitTellers() {
		safeUseDB();
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName!=string.Empty)
        {
            string ImgName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName;
            string room = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D fullTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(room, ImgName);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(DiamondBar, ImgName, fullTexture, "AllPngWH");
			
			float wights = 39;
            float height = 280;

            DiamondBar.transform.localScale = new Vector3(wights, height,1);
        }
        //金币 
         
        m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
		
		float Mult = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
        Diamond.text = m_myMission.IconBet[Mult].ToString();

        //当前金币
       	m_NowDiamond = m_myMission.IconNowNum;
        NowDiamond.text = m_NowDiamond.ToString();
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum = m_myMission.IconNowNum;

        //金币完成数量
        m_FullDiamond = m_myMission.IconFullNum;
		
		m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld = m_myMission.IconFullNum;
		
		FullDiamond.text = m_FullDiamond.ToString();
        //Slider
		
		if (m_myMission.IconFullNum!=0)
        {
            float percent = (float)m_myMission.IconNowNum / (float)m_myMission.IconFullNum;

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
            {
                TellerPre.text = ((int)(percent * 100)).ToString();
            }

            if (percent != 0)
            {
                if (percent < 0.08f)
                {
                    percent = 0.08f;
                }
            }

            DiamondSlide.sliderValue = percent;
        }
		
        //倍数
        Bonus.text = m_myMission.IconBonus.ToString();
		
		 
	}
	
	private void PlayDiamondFinishEff() {
		// Plays only when the effect setting is nonzero and the sound has not played since the
		// flag was last cleared.
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0&&m_IsPlayedDiamondFinishEff==false)
		{
			m_IsPlayedDiamondFinishEff = true;
		    m_DiamondFinishSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_DiamondFinishAudio);
		}
	}
	
	private void PlayDiamondStartEff() {
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0&&m_IsPlayedDiamondStartEff==false)
		{
			m_IsPlayedDiamondStartEff= true;
		    m_DiamondStartSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_DiamondStartAudio);
		}
	}
	
	private void StopDiamondFinishEff() {
		if (m_DiamondFinishSource != null && m_DiamondFinishSource.isPlaying)
        {
            m_DiamondFinishSource.Stop();
        }
	}
	
	private void StopDiamondStartEff() {
		if (m_DiamondStartSource != null && m_DiamondStartSource.isPlaying)
        {
            m_DiamondStartSource.Stop();
        }
	}
    
    /// <summary>
    /// Shows the bet for the selected multiplier times the number of collected entries, for example
    /// bet 20 with 3 entries shows 60.
    /// </summary>
    private void ShowCollectValue() {
        float Mult = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
		int Bet = m_myMission.IconBet[Mult];
		
        int Value = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList.Count;
		Value = Bet*Value;
        CollectValue.text = Value.ToString();
        CollectValue.gameObject.SetActive(true);
    }
	
    private void EndShowCollectValue() {
        CollectValue.gameObject.SetActive(false);
    }

    private void ChangeDiamondBet() {
		float Mult = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
        // Uses m_myMission, so InitDiamond or InitTellers must have run first.
        Diamond.text = m_myMission.IconBet[Mult].ToString();
    }

    //播放金币Bar效果
    private void ChangeDiamondValue()
    {
        //金币
        //当前金币
        if (m_NowDiamond != m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum)
        {
            m_NowDiamond = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum;
            NowDiamond.text = m_NowDiamond.ToString();
            m_myMission.IconNowNum = m_NowDiamond;
        }
        else
        {
            NowDiamond.text = m_NowDiamond.ToString();
        }
		

        //金币完成数量
        m_FullDiamond = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNum;
		FullDiamond.text = m_FullDiamond.ToString();
        m_myMission.IconFullNum = m_FullDiamond;
        //Slider
        if (m_myMission.IconFullNum != 0)
        {
            float percent = (float)m_NowDiamond / (float)m_FullDiamond;

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
            {
                TellerPre.text = ((int)(percent * 100)).ToString();
            }

            if (percent != 0)
            {
                if (percent < 0.08f)
                {
                    percent = 0.08f;
                }
            }

            DiamondSlide.sliderValue = percent;
        }
        //倍数
        Bonus.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBonus.ToString();
        m_myMission.IconBonus = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBonus;
    }

///创建金币特效动画
    private void CreateDiamondPoint(Vector3 Pos)
    {
        GameObject DiamondPointObj = (GameObject)Object.Instantiate(DiamondPre);
        // The name carries the current wave number.
        DiamondPointObj.name = "new_"+m_DiamondPointNumsGo;
        DiamondPointObj.transform.parent = this.transform;
        // Placed at the icon's position on the reels, in front at z -20. The bar's local position
        // is passed as the start offset and the Diamond label's local position as the tween
        // target.
        DiamondPointObj.transform.position = new Vector3(Pos.x, Pos.y, -20);
        DiamondPointObj.transform.localScale = new Vector3(1, 1, 1);
        DiamondPoint_pre DiamondPointsc = DiamondPointObj.GetComponent<DiamondPoint_pre>();
        float fromX = transform.localPosition.x;
        float fromY = transform.localPosition.y;
        float toX = Diamond.transform.localPosition.x;
        float toY = Diamond.transform.localPosition.y;

        if (DiamondPointsc != null)
        {
            DiamondPointsc.F_Init(fromX, fromY, toX, toY);
            DiaPointScr.Add(DiamondPointsc);
        }
    }

    private void InitDiamondPoint()
    {
		// Clears the once-only guard so the start sound can play for this sequence; the wave
		// counters restart from zero.
		m_IsPlayedDiamondStartEff = false;
		PlayDiamondStartEff();
        m_IfDiamondPoint = true;
        m_DiamondPointNumsGo = 0;
        m_DiamondPointTimeGo = 0;
    }
    ////////////////////////////////公主金币///////////////////////////////////
    private void InitIcon_16Point()
    {
        // With no entries no Icon_16 object will call back, so the end event is sent at once; the
        // loop below then does nothing.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList.Count == 0)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd, null, null);
        }
        Icon_16Scr.Clear();

        foreach (int index in m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondList)
        {
            Vector3 Pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);
            CreateIcon_16Point(Pos);
        }
    }

    ///创建金币特效动画
    private void CreateIcon_16Point(Vector3 Pos)
    {
        GameObject Icon_16Obj = (GameObject)Object.Instantiate(Icon_16Pre);
        Icon_16Obj.name = "new_Icon_16";
        Icon_16Obj.transform.parent = this.transform;
        Icon_16Obj.transform.position = new Vector3(Pos.x, Pos.y, -20);
        Icon_16Obj.transform.localScale = new Vector3(1, 1, 1);
        Icon_16Anim_pre Icon_16sc = Icon_16Obj.GetComponent<Icon_16Anim_pre>();
        float PosX = this.transform.localPosition.x;
        float PosY = this.transform.localPosition.y;

        if (Icon_16sc != null)
        {
            // The bar's local position is passed as an offset that the icon subtracts from its own
            // position.
            Icon_16sc.F_Init(PosX, PosY);
            Icon_16Scr.Add(Icon_16sc);
        }
    }

    ////播放点效果
    public void EndIcon16_Anim()
    {
        // Called by each finished Icon_16 animation; every call restarts the point waves from
        // zero.
        InitDiamondPoint();
    }
	
///////////////////////TellerBarDelay////////////////////////
	
	private void InitDelayAnim() {
		// The delay animation appears at the Bonus label, 5 units further on z, at double scale.
		Vector3 Pos = Bonus.transform.position;
		CreateDelayAnim(Pos);
	}
	
	    

    ///创建金币特效动画
    private void CreateDelayAnim(Vector3 Pos)
    {
        GameObject DelayAnimObj = (GameObject)Object.Instantiate(TellersAnimPre);
        DelayAnimObj.name = "DelayAnim";
        DelayAnimObj.transform.parent = this.transform;
        DelayAnimObj.transform.position = new Vector3(Pos.x, Pos.y, Pos.z+5);
        DelayAnimObj.transform.localScale = new Vector3(2, 2, 2);
        DelayAnim_pre DelayAnimsc = DelayAnimObj.GetComponent<DelayAnim_pre>();
		float PosX = 0;
        float PosY = 0;

        if (DelayAnimsc != null)
        {
            DelayAnimsc.F_Init(PosX, PosY);
            
        }
    }
	
	/// <summary>
	/// Called by DelayAnim_pre when it finishes; it closes the "TellersBar" path with the same
	/// refresh and end event as the "DiamondBar" path.
	/// </summary>
	public void EndDelayAnim(){
		EndShowCollectValue();
		ChangeDiamondValue();
		//发送金币播放完毕的消息
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd, null, null);
	}
	 
}
