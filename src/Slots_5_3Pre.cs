/*
 * Drives a five-reel, three-row slot view. It spawns one scrolling strip per reel panel, starts
 * the reels one after another on a 50 ms timer, and stops them one at a time as stop notices come
 * in, using m_RecvCount to pick the next reel. Events from the shared event manager trigger spin
 * start, result arrival, icon hiding and clone-overlay swaps, and the view answers by sending
 * SpinEnd. While reels stop, it counts which already-stopped reels hold bonus or scatter icons;
 * once enough do, it spawns speed-up animation objects and switches row speed sounds. Timer
 * callbacks only set flags, and Update acts on them on the main thread.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Timers;

public class Slots_5_3Pre : ViewBase ,EventHandler {
	
	/// <summary>
	/// Prefab for one reel's scrolling strip; each instance needs a Slots_RowPre component, or
	/// CreateRowImg only logs an error.
	/// </summary>
	public GameObject RowImgPreObj;
	/// <summary>
	/// Reel panels from left to right: reel index 0..4 maps to Row_1..Row_5 everywhere, and reel r
	/// shows result cells r*3 to r*3+2.
	/// </summary>
	public Transform Row_1;
	public Transform Row_2;
	public Transform Row_3;
	public Transform Row_4;
	public Transform Row_5;
	public GameObject SlotClone;
	
	/// <summary>
	/// Index of the next reel to start; Update advances it on each m_waitTime tick and resets it to
	/// 0 after the fifth.
	/// </summary>
	private int m_StartRow = 0;
	/// <summary>
	/// Number of stop notices this spin. StopRollRow switches on it: 0..4 stop Row_1..Row_5, and 5
	/// runs the end-of-spin cleanup.
	/// </summary>
	private int m_RecvCount = 0;
	private Slots_RowPre m_RowPre_1;
	/// <summary>
	/// Set by RowInEnd when reel index 4 lands; Update clears it and sends SpinEnd unless the
	/// reel-five clone swap is pending.
	/// </summary>
	private bool m_IsSendEndMsg = false;
	/// <summary>
	/// Set on a timer thread by theout and read in Update, so reel start-up runs on Unity's main
	/// thread.
	/// </summary>
	private bool m_IsStartRollRow = false;
	/// <summary>
	/// Set by theoutReal after start-up; Update turns it into a single SpinEnd.
	/// </summary>
	private bool m_IsFirstOk = false;
	
	/// <summary>
	/// True when the result reported not enough money; RowStartEnd then skips StopRollRow, since
	/// StopAllRowRun already stopped every reel.
	/// </summary>
	private bool m_IsMoneyNotSpin = false;
	
	
	/// <summary>
	/// One-shot request for F_RecvEndDelay on the next StopRowRun; set when the reel about to stop
	/// has an entry in V_ChangeIcon.
	/// </summary>
	private bool m_CloneDelayStop = false;
	private List<Slots_Clone> m_CloneScr = new List<Slots_Clone>();
	
	/// <summary>
	/// When set, the next StopRowRun calls F_EndChangeIcon with m_CloneChangeIconID; both values
	/// come from the IconStopChangeClone event.
	/// </summary>
	private bool m_CloneChangeIcon = false;
	private int m_CloneChangeIconID = 0;
	
	/// <summary>
	/// Set when reel index 4 has a V_ChangeIcon entry; the next IconStopChangeClone then ends the
	/// spin itself, and Update holds back its SpinEnd.
	/// </summary>
	private bool m_Clone5To4 = false;
	
	
	/// <summary>
	/// m_waitTime repeats every m_Delay ms until all five reels have started; m_FirstTime fires
	/// once because theoutReal disables it.
	/// </summary>
	private Timer m_waitTime;
	private Timer m_FirstTime;
	private int m_Delay = 50;
	
	
	
	/// <summary>
	/// 1-based reel number (1..5) whose landing raises a clone overlay in RowInEnd; 0 means none.
	/// </summary>
	private int m_CloneHide = 0;
	
	// 计数
	private int m_bounsGOing = 0;
	/// <summary>
	/// These count reels, not icons: EveryRowBonusScatterCount adds one for each examined reel
	/// holding at least one bonus or scatter.
	/// </summary>
	private int m_scatterGOing = 0;
	
	// 判断事件状态
	private bool m_ifStartBounsScatterEvent = false;
	/// <summary>
	/// The flag above is passed to F_RecvEnd for every reel being stopped. The two below latch once
	/// bonus or scatter speed-up has started this spin.
	/// </summary>
	private bool m_ifStartBounsEvent = false;
	private bool m_ifStartScatterEvent = false;
	
	// 判断声音事件状态
	private bool m_ifStartBounsSoundEvent = false;
	private bool m_ifStartScatterSoundEvent = false;
	private bool m_ifEndBounsSoundEvent = false;
	private bool m_ifEndScatterSoundEvent = false;
	
	// 每轮收集计数
	private List<int> m_bonusList = new List<int>();
	/// <summary>
	/// Per-reel bonus and scatter icon counts from initScatterBonusCount. A reel's entry is zeroed
	/// once its speed-up object is made, so no reel gets two.
	/// </summary>
	private List<int> m_scatterList = new List<int>();
	
	/// <summary>
	/// Spawned speed-up objects, kept so they can be destroyed by kind (scatter only) or all
	/// together.
	/// </summary>
	private List<GameObject> BonusspeedUpList = new List<GameObject>();
	private List<GameObject> ScatterspeedUpList = new List<GameObject>();
	
	/// <summary>
	/// Fallback clips, used when the mission resource pack lacks SpcSpeedUp or SpcStop.
	/// </summary>
	public AudioClip SpeedSoundDelayDef;
	public AudioClip SpeedSoundStopDef;
	private AudioClip m_BonusScatterDelayAudio;
	private AudioSource m_BonusScatterDelaySource;
	
	private AudioClip m_NewSpeedAudio;
	private AudioSource m_NewSpeedSource;
	
	private AudioClip m_LockWildAudio;
	
	
	public GameObject speedUpAnim_pre;
	
	// Use this for initialization
	void Start () {
	
		// Subscribes to the events HandleEventMsg handles; the reels and timers are built
		// afterwards, and the sounds load only when the slots data names a speed-up animation or
		// sound.
		RegisterEventHandle(EM_GAMEEVENT.StartSpin,this);
		RegisterEventHandle(EM_GAMEEVENT.slotsResultOk,this);
		
		RegisterEventHandle(EM_GAMEEVENT.StartPlayIconAnim,this);
		RegisterEventHandle(EM_GAMEEVENT.EndPlayIconAnim,this);
		
		RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin,this);
		RegisterEventHandle(EM_GAMEEVENT.SpinEnd,this);
		
		RegisterEventHandle(EM_GAMEEVENT.IconStopChangeClone,this);
		
		
		// init
		initTime();
		
		// Must follow initTime, because initAllRow enables m_FirstTime.
		initAllRow();
		
		
		if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
			initSoundEff();
			initNewSpeedSoundEff();
		}
		
		if(m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound != string.Empty) {
			InitLockWildSoundEff();
		}
	   
	}
	
	
	public void HandleEventMsg(EM_GAMEEVENT EventId , object Parameter1 , object Parameter2)
	{
		if(EventId == EM_GAMEEVENT.StartSpin)
		{
			// For these two reward styles, the last spin's speed-up objects survive SpinEnd and
			// are cleared here; other styles clear them at SpinEnd below.
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
				if((m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldAndSpecial) || 
					(m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.SpecialReward)) {
					F_DesSpeedUpAnim();
				}
			}
			
			StartRun();
		}
		if(EventId == EM_GAMEEVENT.slotsResultOk)
		{
			
			// With too little money every reel is stopped at once, and RowStartEnd then stops
			// nothing further.
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
			{
				// 如果是金币不足，则直接弹回
				m_IsMoneyNotSpin = true;
				// 直接停止转动
				StopAllRowRun();
				// 不需将结果刷到每一个块中
			}
			else
			{
				m_IsMoneyNotSpin = false;
				
				// Normal result: rebuild the bonus/scatter counts, then stop the reel that
				// m_RecvCount picks, which is Row_1 at the start of a spin.
				StopRowRun();
				
			}
		}
		if(EventId == EM_GAMEEVENT.StartPlayIconAnim)
		{
			// 隐藏动画小图标
			HideIcon((int)Parameter1);
		}
		if(EventId == EM_GAMEEVENT.EndPlayIconAnim)
		{
			// 显示动画小图标
			ShowIcon();
		}
		
		// Both end events reset the counts and flags when speed-up is configured. A speed-up sound
		// alone resets them but leaves any spawned objects in place.
		if(EventId == EM_GAMEEVENT.EndFreeSpin || EventId == EM_GAMEEVENT.SpinEnd)
		{
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
				CleanAllBounsScatterValue();
				
				
				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial && 
					m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.SpecialReward) {
					F_DesSpeedUpAnim();
				}
				
			} else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
				CleanAllBounsScatterValue();
			}
			
			
		}
		
		// 坐标替换需求实现
		if(EventId == EM_GAMEEVENT.IconStopChangeClone)
		{
			
			// The cast assumes Parameter1 carries a boxed int.
			m_CloneChangeIconID = (int)Parameter1;
			
		  	// Reel-five swap: RowStartEnd counts this notice, Row_4's rows apply the final icon,
		  	// and the count resets for the next spin. SpinEnd is sent here because Update skipped
		  	// it while m_Clone5To4 was set.
		  	if(m_Clone5To4)
			{
				// 桥改2图标时需要播放最后一个轴的结束动画
				RowStartEnd();
				// 直接停止该行
				StopRow_4Run();
				// 初始化行数
				m_RecvCount = 0;
				// 关闭此处需求
				m_Clone5To4 = false;
				
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd,null,null);
			}
			else
			{

				// Otherwise the flag makes the StopRowRun reached through RowStartEnd apply the
				// icon change to the reel it stops.
				m_CloneChangeIcon = true;
				
				RowStartEnd();
			}
		}
		
		
	}
	
	
    void Update()
    {
        
		if(m_IsSendEndMsg)
		{
			m_IsSendEndMsg = false;
			
			// Resetting m_RecvCount here makes the next spin stop Row_1 first.
			if(!m_Clone5To4)
			{
				m_RecvCount = 0;
				// 发送转动结束消息
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd,null,null);
			}

		}
		
		if(m_IsFirstOk)
		{
			m_IsFirstOk = false;
			
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd,null,null);
			
		}
		
		// Each timer tick starts one reel, and the timer is disabled after the fifth, so reels
		// start about m_Delay (50 ms) apart. The flag is a bool, so two ticks within one frame
		// start only one reel.
		if(m_IsStartRollRow)
		{
			m_IsStartRollRow = false;
			// 开始控制每一行加速
			StartRollRow();
			// 累加开始行数
		  	m_StartRow++;
			
		  	
		  	if(m_StartRow == 5)
		  	{
				m_waitTime.Enabled = false;
				m_StartRow = 0;
		  	}
		  	
		  	
		}
		
		
	
	}
	
	
	
	
	/// <summary>
	/// System.Timers callbacks run on thread-pool threads, so both handlers only set flags for
	/// Update.
	/// </summary>
	private void initTime()
	{
		m_waitTime = new Timer();
		m_waitTime.Interval = m_Delay;
		m_waitTime.Elapsed += new ElapsedEventHandler(theout);
		m_waitTime.AutoReset = true;
		m_waitTime.Enabled = false;

		m_FirstTime = new Timer();
		m_FirstTime.Interval = m_Delay;
		m_FirstTime.Elapsed += new ElapsedEventHandler(theoutReal);
		m_FirstTime.AutoReset = true;
		m_FirstTime.Enabled = false;
	}
	
	
	public void theout(System.Object source, ElapsedEventArgs e) {
        m_IsStartRollRow = true;
    }

	/// <summary>
	/// Disabling itself on the first tick makes this fire once even though AutoReset is true.
	/// </summary>
	public void theoutReal(System.Object source, ElapsedEventArgs e) {
        m_FirstTime.Enabled = false;
		m_IsFirstOk = true;
    }
	
	// 滚动条每一列图标的bonus索引 和 scatter索引
	private void initScatterBonusCount()
	{
		// Clears all speed-up state, then appends one count per reel. The lists are emptied only
		// by CleanAllBounsScatterValue, which runs on SpinEnd or EndFreeSpin.
		m_ifStartBounsScatterEvent = false;
		m_ifStartBounsEvent = false;
		m_ifStartScatterEvent = false;
		
		// 判断声音事件状态
		m_ifStartBounsSoundEvent = false;
		m_ifStartScatterSoundEvent = false;
		m_ifEndBounsSoundEvent = false;
		m_ifEndScatterSoundEvent = false;
		
		// 遍历轴上每个图标，判断索引v_icons
		for(int row=0; row<5; row++) {
			m_bonusList.Add(0);
			m_scatterList.Add(0);
			
			for(int column=0; column<3; column++)
			{
				// Result cells are stored reel by reel: reel r, row c is index r*3+c, so reel 2,
				// row 1 is 7. A reel with two bonus icons stores 2 here but still counts as one
				// reel in m_bounsGOing.
				if(m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(row*3+column) == (int)EM_SoltsIconInfo.icon_bonus) {

					m_bonusList[row]++;
				}
				
				if(m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(row*3+column) == (int)EM_SoltsIconInfo.icon_scattee) {
					
					m_scatterList[row]++;
				}
			}
		
		}
		
	
	}
	
	/// <summary>
	/// Emptying the lists lets initScatterBonusCount fill entries 0..4 afresh next spin.
	/// </summary>
	private void CleanAllBounsScatterValue()
	{
		// 判断事件状态
		m_ifStartBounsScatterEvent = false;
		m_ifStartBounsEvent = false;
		m_ifStartScatterEvent = false;
		
		// 判断声音事件状态
		m_ifStartBounsSoundEvent = false;
		m_ifStartScatterSoundEvent = false;
		m_ifEndBounsSoundEvent = false;
		m_ifEndScatterSoundEvent = false;
		// 每轮收集计数
		m_bonusList.Clear();
		m_scatterList.Clear();
		
		m_bounsGOing = 0;
		m_scatterGOing = 0;
	}
	
	private void initAllRow()
	{
		CreateRowImg(Row_1,0,true);
		CreateRowImg(Row_2,1,true);
		CreateRowImg(Row_3,2,true);
		CreateRowImg(Row_4,3,true);
		CreateRowImg(Row_5,4,true);
		
		// Starts the one-shot timer that sends the first SpinEnd once the strips exist.
		m_FirstTime.Enabled = true;
	
	}
	
	
	// 创建单行卷轴图案
	private void CreateRowImg(Transform PanelObj,int rowNum,bool isFirst = false)
	{
		float CreateRowY;
		// Initial strips sit at y -184; replacements from RowLevelOutEnd start 920 units higher,
		// at 736.
		if(isFirst)
		{
			CreateRowY = -184;
		}
		else
		{
			CreateRowY = -184 + 920;
		}
		
		// 创建单行对象, 设置位置
		GameObject inst =(GameObject) Instantiate(RowImgPreObj);
		inst.name = "rowImg_" + rowNum;
		inst.transform.parent = PanelObj;
		inst.transform.localPosition = new Vector3(0,CreateRowY,-1);
		inst.transform.localScale = new Vector3(1,1,1);
		
		// 获得单行下脚本，注册每行消息回调
		Slots_RowPre Scr = inst.GetComponent<Slots_RowPre>();
		// 注册每轴传回自己的消息，
		if(Scr != null)
		{
			// Tells the row which object to report back to before it initialises its images.
			Scr.recvObj = this.gameObject;
			
			Scr.F_InitImg(rowNum,isFirst);
			
		}
		else
		{
			Debug.LogError("创建单行图标元素时无法找到指定脚本！！");
		}
				
	}
	
	
	// 开始转动滚动条
	private void StartRun()
	{
		// Restores any icons hidden by the last spin before the staggered start begins.
		ShowAllRowIcon();
		// 开启启动计时器
		m_waitTime.Enabled = true;
	}
	
	private void StartRollRow()
	{
		
		// Maps m_StartRow 0..4 to the reel panels; any other value starts nothing.
		switch(m_StartRow)
		{
			case 0:
				// 单行快速向下移动
				RunRowImg(Row_1);
				break;
			case 1:
				RunRowImg(Row_2);
				break;
			case 2:
				RunRowImg(Row_3);
				break;
			case 3:
				RunRowImg(Row_4);
				break;
			case 4:
				RunRowImg(Row_5);
				break;
		}
		
	}
	
	private void RunRowImg(Transform PanelObj)
	{
		Slots_RowPre[] RunScr = PanelObj.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<RunScr.Length;i++)
		{
			
			// Rows run with F_RunOut(true) only when free spins remain and V_NoviceTips equals 1.
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
			{
				RunScr[i].F_RunOut(true);
			}
			else
			{
				RunScr[i].F_RunOut(false);
			}
			
		}
		
	}
	
	
	
	// 创建一个临时修饰层
	private void CreateClone(int index)
	{
		// The overlay is parented to this view at the reel panel's local position, so it covers
		// that reel. V_ChangeIcon holds this index because StopRollRow checked it before setting
		// m_CloneHide.
		GameObject inst =(GameObject) Instantiate(SlotClone);
		inst.name = "Clone_" + index;
		inst.transform.parent = transform;
		inst.transform.localScale = new Vector3(1,1,1);
		
		switch(index)
		{
			case 0:
				inst.transform.localPosition = Row_1.localPosition;
				Slots_Clone CScr1 = inst.GetComponent<Slots_Clone>();
				if(CScr1 != null)
				{
					CScr1.F_Init(184,m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[0].ToString(),1);
					m_CloneScr.Add(CScr1);
				}
				break;
			case 1:
				inst.transform.localPosition = Row_2.localPosition;
				Slots_Clone CScr2 = inst.GetComponent<Slots_Clone>();
				if(CScr2 != null)
				{
					CScr2.F_Init(184,m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[1].ToString(),2);
					m_CloneScr.Add(CScr2);
				}
				break;
			case 2:
				inst.transform.localPosition = Row_3.localPosition;
				Slots_Clone CScr3 = inst.GetComponent<Slots_Clone>();
				if(CScr3 != null)
				{
					CScr3.F_Init(184,m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[2].ToString(),3);
					m_CloneScr.Add(CScr3);
				}
				break;
			case 3:
				inst.transform.localPosition = Row_4.localPosition;
				Slots_Clone CScr4 = inst.GetComponent<Slots_Clone>();
				if(CScr4 != null)
				{
					CScr4.F_Init(184,m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[3].ToString(),4);
					m_CloneScr.Add(CScr4);
				}
				break;
			case 4:
				inst.transform.localPosition = Row_5.localPosition;
				Slots_Clone CScr5 = inst.GetComponent<Slots_Clone>();
				if(CScr5 != null)
				{
					// Reel index 4 passes -184 and 3, where the others pass 184 and their 1-based
					// reel number.
					CScr5.F_Init(-184,m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon[4].ToString(),3);
					m_CloneScr.Add(CScr5);
				}
				break;
		}
		
		

	}
	
	/// <summary>
	/// Destroys every clone overlay and forgets it.
	/// </summary>
	private void CleanAllCloneObj()
	{
		foreach(Slots_Clone Scr in m_CloneScr) {
			Destroy(Scr.gameObject);
		}
		m_CloneScr.Clear();
	}
	
	
	
	
	/// <summary>
	/// Stopping reel k (case k) first counts reel k-1, which has already stopped, so speed-up
	/// decisions for a reel rest only on the reels to its left. Case 5 is the cleanup after the
	/// last reel.
	/// </summary>
	private void StopRollRow()
	{
		// 根据计数，决定停止那一个滚轮
		switch(m_RecvCount)
		{
			case 0:
				// A reel with a V_ChangeIcon entry gets a delayed stop and records its 1-based
				// number for RowInEnd's overlay.
				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty) {
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(0)) {
						m_CloneDelayStop = true;
						m_CloneHide = 1;
					}
				}
				
				StopRowRun(Row_1);
				break;
			case 1:
				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty) {
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(1)) {
						m_CloneDelayStop = true;
						m_CloneHide = 2;
					}
				}
				
				if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
					// Reel 0 counted: the first reel with a bonus or scatter switches Row_1's
					// speed sound, at most once per kind per spin.
					EveryRowBonusScatterCount(0);
					if(m_bounsGOing > 0 && m_ifStartBounsSoundEvent == false) {
						m_ifStartBounsSoundEvent = true;
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
							StopRowRunSound(Row_1);
						}
					}
					
					if(m_scatterGOing > 0 && m_ifStartScatterSoundEvent == false) {
						m_ifStartScatterSoundEvent = true;
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
							StopRowRunSound(Row_1);
						}
					}
					
				}
				
				StopRowRun(Row_2);
				break;
			case 2:

				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty) {
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(2)) {
						m_CloneDelayStop = true;
						m_CloneHide = 3;
					}
				}
				
				if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
					EveryRowBonusScatterCount(1);
					if(m_bounsGOing > 0 && m_ifStartBounsSoundEvent == false) {
						m_ifStartBounsSoundEvent = true;
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
							StopRowRunSound(Row_2);
						}
					}
					
					
					// Worked case: bonus on reels 0 and 1 gives m_bounsGOing 2 here, so speed-up
					// starts and StartAllBeforeBounsAnim(1) spawns objects for both reels. Bonus
					// wins; scatter is checked only when bonus reels stay below two.
					if(m_bounsGOing > 1) {
						if(m_ifStartBounsScatterEvent == false) {
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
								StopRowRunSound(Row_2);
							}
							m_ifStartBounsScatterEvent = true;
						}
						
						if(m_ifStartBounsEvent == false) {
							m_ifStartBounsEvent = true;
						
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartAllBeforeBounsAnim(1);
							}
							
						}
						
					} else if (m_scatterGOing > 1) {
						if(m_ifStartBounsScatterEvent == false) {
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
								StopRowRunSound(Row_2);
							}
							m_ifStartBounsScatterEvent = true;
						}
						
						
						if(m_ifStartScatterEvent == false) {
							m_ifStartScatterEvent = true;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartAllBeforeScatterAnim(1);
							}
						}
					}
					
				}
				
				
				
				StopRowRun(Row_3);
				break;
			case 3:
				
				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty) {
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(3)) {
						m_CloneDelayStop = true;
						m_CloneHide = 4;
					}
				}
				
				if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
					EveryRowBonusScatterCount(2);
					if(m_bounsGOing > 0 && m_ifStartBounsSoundEvent == false) {
						m_ifStartBounsSoundEvent = true;
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
							StopRowRunSound(Row_3);
						}
					}
					
					
					if(m_bounsGOing > 1) {
						if(m_ifStartBounsScatterEvent == false) {
							m_ifStartBounsScatterEvent = true;
						}
						
						if(m_ifStartBounsEvent == false) {
							m_ifStartBounsEvent = true;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
								StopRowRunSound(Row_3);
							}
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartAllBeforeBounsAnim(2);
							}
						}
						
					} else if (m_scatterGOing > 1 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty) {
						if(m_ifStartBounsScatterEvent == false) {
							m_ifStartBounsScatterEvent = true;
						}
						
						
						if(m_ifStartScatterEvent == false) {
							m_ifStartScatterEvent = true;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartAllBeforeScatterAnim(2);
							}
						}
					}

					// A third qualifying reel ends the pending speed-up: the flag is cleared so
					// later reels stop normally, and reel 2's own animation is added.
					if(m_ifStartBounsScatterEvent == true) {
						if(m_bounsGOing > 2 || m_scatterGOing > 2) {
							if(m_bounsGOing > 2) {
								m_ifEndBounsSoundEvent = true;
							} else {
								m_ifEndScatterSoundEvent = true;
							}
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
								StopRowRunSound(Row_3);
							}
							
							m_ifStartBounsScatterEvent = false;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartBeforeBounsScatterAnim(2);
							}
							
						}
					}
					
					
					// 需要关闭的消息
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus != string.Empty) {
							m_ifStartBounsScatterEvent = false;
							if(m_ifStartScatterEvent == true && m_ifEndScatterSoundEvent == false) {
								CleanAllScatterSpeedUpObj();
							}
						} else {
							if(m_ifStartScatterEvent == true) {
								m_ifStartBounsScatterEvent = false;
							}
							
							if(m_ifStartScatterEvent == true && m_ifEndScatterSoundEvent == false) {
								CleanAllScatterSpeedUpObj();
							}
							
							if(m_ifStartBounsEvent == true && m_ifEndBounsSoundEvent == false) {
								m_ifStartBounsScatterEvent = true;
							}
						}
					}
				}
				
				StopRowRun(Row_4);
				break;
			case 4:
				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty) {
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.ContainsKey(4)) {
						m_CloneDelayStop = true;
						m_Clone5To4 = true;
						m_CloneHide = 5;
					}
				}
				
				if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
					EveryRowBonusScatterCount(3);
					
					
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
						// With a speed sound and V_NoBonus set, Row_5 stops plainly and the rest
						// of this case is skipped.
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus != string.Empty) {
							m_ifStartBounsScatterEvent = false;
							// 第四轮停止
							StopRowRun(Row_5);
							break;
						}
					}
					
					
					if(m_bounsGOing > 1) {
						if(m_ifStartBounsScatterEvent == false) {
							m_ifStartBounsScatterEvent = true;
						}
						
						if(m_ifStartBounsEvent == false) {
							m_ifStartBounsEvent = true;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
								StopRowRunSound(Row_4);
							}
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartAllBeforeBounsAnim(3);
							}
						}
					}
					
					if(m_scatterGOing > 1 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty) {
						if(m_ifStartBounsScatterEvent == false) {
							m_ifStartBounsScatterEvent = true;
						}
						
						if(m_ifStartScatterEvent == false) {
							m_ifStartScatterEvent = true;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								StartAllBeforeScatterAnim(3);
							}
						}
					}
					
					// Speed-up still on: a third bonus reel, or without a speed sound a third
					// scatter reel, closes it and adds reel 3's animation.
					if(m_ifStartBounsScatterEvent == true) {
						if(m_bounsGOing > 2) {
							if(m_ifEndBounsSoundEvent == false) {
								m_ifEndBounsSoundEvent = true;
								if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
									StopRowRunSound(Row_4);
								}
							}
							
							m_ifStartBounsScatterEvent = false;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								EndBeforeBounsAnim(3);
							}
							
						}
						
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty) {
							if(m_scatterGOing > 2) {
								m_ifStartBounsScatterEvent = false;
							
								if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
									EndBeforeScatterAnim(3);
								}
							}
						}
					}
				
					// Example: bonus on reels 0, 2, 3 and 4. The count reaches 3 with reel 3 and
					// speed-up ends. Reel 4 is then counted before it stops, making 4, so its
					// animation is spawned now.
					if(m_ifStartBounsScatterEvent == false) {
						if(m_bounsGOing > 2) {
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								EndBeforeBounsAnim(3);
							}
						}
						
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty) {
							if(m_scatterGOing > 2) {
								if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
									EndBeforeScatterAnim(3);
								}
							}
						}
						
						EveryRowBonusScatterCount(4);
						if(m_bounsGOing > 3) {
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
								EndBeforeBounsAnim(4);
							}
						}
						
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName == string.Empty) {
							if(m_scatterGOing > 3) {
								if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) {
									EndBeforeScatterAnim(4);
								}
							}
						}
					}
				}
				
				
				StopRowRun(Row_5);
				break;
			case 5:
				// After the last reel, any clone overlays are removed and all icons are shown
				// again.
				if(m_ControlMgr.m_DBMgr.m_slotsDB.V_Clone != string.Empty) {
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeIcon.Count > 0) {
						m_CloneHide = 0;
						CleanAllCloneObj();
						ShowIcon();
					}
				}
					
				// 需要关闭的消息
				if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
					
					if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
						if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus != string.Empty) {
							m_ifStartBounsScatterEvent = false;
							break;
						}
					}
					
					// If speed-up is still on, reel 4 is counted now, and a third qualifying reel
					// adds its animation, except when V_NoBonus is set.
					if(m_ifStartBounsScatterEvent == true) {
						EveryRowBonusScatterCount(4);
					
						if(m_bounsGOing > 2 || m_scatterGOing > 2) {
							if(m_bounsGOing > 2) {
								if(m_ifEndBounsSoundEvent == false) {
									m_ifEndBounsSoundEvent = true;
									
									if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty) {
										StopRowRunSound(Row_5);
									}
								}
							}
							
							m_ifStartBounsScatterEvent = false;
							
							if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty) {
								StartBeforeBounsScatterAnim(4);
							}
							
						}
					}
				} 
				break;
		}
	}
	
	
	/// <summary>
	/// Needs entries 0..4, which initScatterBonusCount adds each spin; after the lists are cleared,
	/// this throws until they are refilled.
	/// </summary>
	private void EveryRowBonusScatterCount(int index)
	{
		if(m_bonusList[index] > 0) {
			m_bounsGOing++;
		}
		
		if(m_scatterList[index] > 0) {
			m_scatterGOing++;
		}
	}
	
	private void StopRow_4Run()
	{
		// 该轴开启实际变幻结束
		Slots_RowPre[] Scr = Row_4.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<Scr.Length;i++)
		{
			Scr[i].F_RealEndChangeIcon(m_CloneChangeIconID);
		}
	
	}
	
	
	
	private void StopRowRun(Transform PanelObj)
	{
		// The one-shot flags are cleared inside the loop, so only the first Slots_RowPre under the
		// panel gets the delayed stop or icon change. Every row gets F_RecvEnd with the current
		// speed-up flag.
		Slots_RowPre[] Scr = PanelObj.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<Scr.Length;i++)
		{
			
			if(m_CloneDelayStop)
			{
				m_CloneDelayStop = false;
				
				Scr[i].F_RecvEndDelay();
			}
			
			if(m_CloneChangeIcon)
			{
				m_CloneChangeIcon = false;
				// 执行临时卷轴替换标记
				Scr[i].F_EndChangeIcon(m_CloneChangeIconID);
			}
			
			Scr[i].F_RecvEnd(m_ifStartBounsScatterEvent);
		}
	}
	
	
	private void StopRowRunSound(Transform PanelObj)
	{
		// Asks each row under the panel to switch its speed sound.
		Slots_RowPre[] Scr = PanelObj.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<Scr.Length;i++)
		{
			Scr[i].F_ChangeSpeedSound();
		}
	}
	
	
	private void RowLevelOutEnd(int rowNum)
	{

		// Gives a landed reel a fresh strip placed above the panel; a rowNum outside 0..4 creates
		// nothing.
		switch(rowNum)
		{
			case 0:
				CreateRowImg(Row_1,rowNum);
				break;
			case 1:
				CreateRowImg(Row_2,rowNum);
				break;
			case 2:
				CreateRowImg(Row_3,rowNum);
				break;
			case 3:
				CreateRowImg(Row_4,rowNum);
				break;
			case 4:
				CreateRowImg(Row_5,rowNum);
				break;
		}
	
	}
	
	
	
	
	private void StartAllBeforeBounsAnim(int index)
	{
		// Spawns bonus speed-up objects for reels 0..index that hold a bonus, zeroing their counts
		// so later calls skip them.
		for(int d=0; d<=index; d++) {
			if(m_bonusList[d] > 0) {
				m_bonusList[d] = 0;
				
				CreateSpeedUpAnimObj(d);
			}
			
		}
	}
	
	private void StartAllBeforeScatterAnim(int index)
	{
		
		for(int d=0; d<=index; d++) {
			if(m_scatterList[d] > 0) {
				m_scatterList[d] = 0;
				
				CreateSpeedUpAnimObj(d,true);
			}
		}
	}
	
	
	
	private void StartBeforeBounsScatterAnim(int index)
	{
		// Single-reel version covering both kinds; a reel with both bonus and scatter gets two
		// objects.
		if(m_bonusList[index] > 0) {
			m_bonusList[index] = 0;
			
			CreateSpeedUpAnimObj(index);
		}
		
		if(m_scatterList[index] > 0) {
			m_scatterList[index] = 0;
			
			CreateSpeedUpAnimObj(index,true);
		}
	}
	
	private void EndBeforeBounsAnim(int index)
	{
		if(m_bonusList[index] > 0) {
			m_bonusList[index] = 0;
			
			CreateSpeedUpAnimObj(index);
			
		
		}
	}
	
	private void EndBeforeScatterAnim(int index)
	{
		if(m_scatterList[index] > 0) {
			m_scatterList[index] = 0;
			
			CreateSpeedUpAnimObj(index,true);
			
		
		}
	}
	
	
	public void F_DesSpeedUpAnim()
	{
		CleanAllSpeedUpObj();
	}
	
	
	private void CreateSpeedUpAnimObj(int rowNum,bool ifScatter = false)
	{
		
		// Every object sits at this view's origin, and F_Init receives the reel index. The object
		// is tracked even when the component is missing.
		GameObject inst =	(GameObject) Instantiate(speedUpAnim_pre);
		inst.name = "speedUp" + rowNum;
		inst.transform.parent = transform;
		inst.transform.localPosition = new Vector3(0,0,0);
		inst.transform.localScale = new Vector3(1,1,1);
		
		SpeedUpAnim_pre Scr = inst.GetComponent<SpeedUpAnim_pre>();
		if(Scr == null)
		{
			Debug.LogError("没有找到FreeSpinAni动画");
		}
		else
		{
			
			Scr.F_Init(rowNum);
			
		}
		
		if(ifScatter) {
			ScatterspeedUpList.Add(inst);
		} else {
			BonusspeedUpList.Add(inst);
		}
		
	}
	
	private void CleanAllScatterSpeedUpObj()
	{
		// Removes only scatter objects and leaves bonus objects in place.
		if(ScatterspeedUpList.Count > 0) {
			for(int i=0; i<ScatterspeedUpList.Count; i++) {
				Destroy(ScatterspeedUpList[i]);
			}
			ScatterspeedUpList.Clear();
		}
	}
	
	private void CleanAllSpeedUpObj()
	{
		if(ScatterspeedUpList.Count > 0) {
			for(int i=0; i<ScatterspeedUpList.Count; i++) {
				Destroy(ScatterspeedUpList[i]);
			}
			ScatterspeedUpList.Clear();
		}
		
		if(BonusspeedUpList.Count > 0) {
			for(int i=0; i<BonusspeedUpList.Count; i++) {
				Destroy(BonusspeedUpList[i]);
			}
			BonusspeedUpList.Clear();
		}
	}
	
	private void StopRowRun()
	{
		// The counts must be rebuilt before StopRollRow reads them.
		if((m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpAnimName != string.Empty) || (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeedUpSoundName != string.Empty)) {
			// 初始化每轮bonus、scatter计数
			initScatterBonusCount();
		}
		
		StopRollRow();
		
	}
	
	private void StopAllRowRun()
	{
		// Stops every reel at once without touching m_RecvCount.
		StopRowRun(Row_1);
		StopRowRun(Row_2);
		StopRowRun(Row_3);
		StopRowRun(Row_4);
		StopRowRun(Row_5);
	}
	
	
	private void RowInEnd(int rowNum)
	{
		
		// 每一个轴终止时，修饰层出现
		
		if(m_CloneHide == ( 1 + rowNum) && m_CloneHide != 0) {
			if(m_CloneHide == 1) {
				CreateClone(0);
				HideIconSpec(0);
				HideIconSpec(1);
				HideIconSpec(2);
				
			} else if(m_CloneHide == 2) {
				CreateClone(1);
				HideIconSpec(3);
				HideIconSpec(4);
				HideIconSpec(5);
				
			} else if(m_CloneHide == 3) {
				
				
				// On reel index 2, speed-up is switched off, and scatter objects are removed
				// before the overlay appears.
				m_ifStartBounsScatterEvent = false;
				if(m_ifStartScatterEvent == true) {
					CleanAllScatterSpeedUpObj();
				}
				
				
				CreateClone(2);
				HideIconSpec(6);
				HideIconSpec(7);
				HideIconSpec(8);
				
			} else if(m_CloneHide == 4) {
				CreateClone(3);
				HideIconSpec(9);
				HideIconSpec(10);
				HideIconSpec(11);
				
			} else if(m_CloneHide == 5) {
				CreateClone(4);
				HideIconSpec(12);
				HideIconSpec(13);
				HideIconSpec(14);
				
			}
			
			
			
			// Cleared so a single reel raises at most one overlay per spin.
			m_CloneHide = 0;
		}

		
		// 该轴不循环时，发送转动结束消息
		RowLevelOutEnd(rowNum);
		
		// Both branches set the flag, so the landing of reel index 4 always signals the end of the
		// spin.
		if(m_RecvCount >= 5 && rowNum == 4)
		{
			// 表示自己已经是最后一个
			m_IsSendEndMsg = true;
		}
		else if(rowNum == 4)
		{
			// 自己是最后个
			m_IsSendEndMsg = true;
		}

	}
	
	
	private void RowStartEnd()
	{
		// Each stop notice advances m_RecvCount, then stops the next reel unless money ran out.
		m_RecvCount++;
		
		if(!m_IsMoneyNotSpin)
		{
			StopRollRow();
		}
		
	}
	
	
	public void F_RefrushAllIcon()
	{
		// Asks every row on all five reels to refresh its icons.
		RefrushIcon(Row_1);
		RefrushIcon(Row_2);
		RefrushIcon(Row_3);
		RefrushIcon(Row_4);
		RefrushIcon(Row_5);
	}
	
	private void RefrushIcon(Transform PanelObj)
	{
		Slots_RowPre[] Scr = PanelObj.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<Scr.Length;i++)
		{
			Scr[i].F_RefrushIcon();
		}
	}
	
	// 某个动画播放的时候隐藏
	private void HideIconSpec(int IconIndex)
	{
		// Converts a result cell 0..14 to its reel and its position within that reel, then hides
		// that icon.
		int rowIconIndex = 0;
		Transform rowTra = GetRowBySlotsIconIndex(IconIndex,out rowIconIndex);
		SetSlotsIconStateSpec(rowTra,rowIconIndex);
	}
	
	// 某个动画开启的时候隐藏
	private void HideIcon(int IconIndex)
	{
		int rowIconIndex = 0;
		Transform rowTra = GetRowBySlotsIconIndex(IconIndex,out rowIconIndex);
		SetSlotsIconState(rowTra,rowIconIndex);
	}
	
	// 显示	
	private void ShowIcon()
	{
		ShowAllRowIcon();
	}
	
	// 恢复显示所有当前滚动条图标
	private void ShowAllRowIcon()
	{
		SetSlotsIconState(Row_1,-1);
		SetSlotsIconState(Row_2,-1);
		SetSlotsIconState(Row_3,-1);
		SetSlotsIconState(Row_4,-1);
		SetSlotsIconState(Row_5,-1);
		
	}
	
	
	private void SetSlotsIconStateSpec(Transform PanelObj,int IconIndex)
	{
		Slots_RowPre[] Scr = PanelObj.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<Scr.Length;i++)
		{
			
			if(IconIndex != -1)
			{
				// 单个隐藏
				Scr[i].F_HideIconByIndexSpec(IconIndex);
			}
			else
			{
				// 全体显示
				Scr[i].F_ShowHideIcon();
			}
		}
	}
	
	
	/// <summary>
	/// IconIndex -1 shows every hidden icon on the panel; any other value hides that one icon in
	/// each row.
	/// </summary>
	private void SetSlotsIconState(Transform PanelObj,int IconIndex)
	{
		Slots_RowPre[] Scr = PanelObj.GetComponentsInChildren<Slots_RowPre>();
		for(int i=0;i<Scr.Length;i++)
		{
			
			if(IconIndex != -1)
			{
				// 单个隐藏
				Scr[i].F_HideIconByIndex(IconIndex);
			}
			else
			{
				// 全体显示
				Scr[i].F_ShowHideIcon();
			}
		}
	}
	
	
	private Transform GetRowBySlotsIconIndex(int iconIndex,out int rowIconIndex)
	{

		// Checks from the last reel down. For index 7 the tests against 12 and 9 fail, but 7-6+1 >
		// 0, so the result is Row_3 with in-reel index 1. Indexes of 12 and above all map to
		// Row_5.
		if((iconIndex - 4*3 + 1) > 0)
		{
			rowIconIndex = iconIndex - 4*3;
			return Row_5;
		}
		else if((iconIndex - 3*3 + 1) > 0)
		{
			rowIconIndex = iconIndex - 3*3;
			return Row_4;
		}
		else if((iconIndex - 2*3 + 1) > 0)
		{
			rowIconIndex = iconIndex - 2*3;
			return Row_3;
		}
		else if((iconIndex - 1*3 + 1) > 0)
		{
			rowIconIndex = iconIndex - 1*3;
			return Row_2;
		}
		else 
		{
			rowIconIndex = iconIndex;
			return Row_1;
		}
	}
	
	
	// 播放连线音效
	private void InitLockWildSoundEff()
	{
		// The clip is looked up in the current mission's resource pack under the configured sound
		// name.
		string missionFoldName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		m_LockWildAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionFoldName, m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound);
	}
	
	public void PlayLockWildEff()
	{
		
		// Plays only when effects are enabled.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_LockWildAudio, false);
		}
	}
	
	
	// 播放连线音效
	private void initSoundEff()
	{
		string missionFoldName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
	
		// The pack is asked for SpcSpeedUp; if the lookup returns nothing, the clip set in the
		// inspector is used instead.
		if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionFoldName,"SpcSpeedUp")) {
			m_BonusScatterDelayAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionFoldName, "SpcSpeedUp");
		} else {
			m_BonusScatterDelayAudio = SpeedSoundDelayDef;
		}
	}
	
	public void PlayBonusScatterEff()
	{
		// Plays only when effects are enabled. If the clip is already playing, the last source
		// this view started is stopped and the clip is played again from the start.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BonusScatterDelayAudio)) {
				m_BonusScatterDelaySource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BonusScatterDelayAudio, false);
			} else {
				if(m_BonusScatterDelaySource) {
					m_BonusScatterDelaySource.Stop();
				}
				m_BonusScatterDelaySource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BonusScatterDelayAudio, false);
			}
		}
	}
	
	
	
	private void initNewSpeedSoundEff()
	{
		string missionFoldName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
	
		// Same lookup as above for SpcStop, falling back to SpeedSoundStopDef.
		if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionFoldName,"SpcStop")) {
			m_NewSpeedAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionFoldName, "SpcStop");
		} else {
			m_NewSpeedAudio = SpeedSoundStopDef;
		}
	}
	
	public void PlayNewSpeedEff()
	{
		// Same restart rule as PlayBonusScatterEff, using its own tracked source.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_NewSpeedAudio)) {
				m_NewSpeedSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudio, false);
			} else {
				if(m_NewSpeedSource) {
					m_NewSpeedSource.Stop();
				}
				m_NewSpeedSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_NewSpeedAudio, false);
			}
		}
	}
}
