/*
 * Builds a page of six mission tiles and cycles their icon animations. F_InitGroup must run before
 * Start, which reads the group index and the slot positions it fills. The two System.Timers timers
 * only raise flags, because their handlers run off Unity's main thread. Update turns the flags
 * into calls: every 10 s it starts the per-tile timer, which then plays one tile per second until
 * all six have played.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

public class MissionGroup_pre : ViewBase
{
	
	public GameObject MissionBoxObj;
	public GameObject LeftImg;
	public GameObject RightImg;
	private int m_GroupIndex;		//当前组号
	
	private int m_GroupMaxMissionNum=6;
	private List<Vector2>m_pos=new List<Vector2>();
	
	private Timer m_missionShow;		//设置下一张焦点转换
	private Timer m_missionShowEach;	//设置该组当中每张图片的动画开启
	private int m_missionAniIndex;
	private List<MissionBox_pre>m_missionBoxScr=new List<MissionBox_pre>();
	private bool m_ifStartShow;
	private bool m_ifStartShowEach;
	
	private int m_missionShowTime=10000;	//10秒一轮动画 控制是否开启动画
	private int m_missionShowEachTime=1000;	//1秒一个物体动画 决定每张图片动画开始的间隔
	
	// Use this for initialization
	
	public void F_InitGroup(int GroupIndex)
	{
		m_GroupIndex=GroupIndex;
		InitPos();
	}
	
	void Start ()
	{
		safeUseDB();
		// Group 2 covers missions 12 to 17; all six tiles are made whether or not those missions
		// exist.
		int StartMissionIndex=m_GroupIndex*m_GroupMaxMissionNum;
		int EndMissionIndex=StartMissionIndex+m_GroupMaxMissionNum;
		
		for(int Index=StartMissionIndex;Index<EndMissionIndex;Index++)
		{
			CreateMission(Index);
		}
		
		// The first group has no previous page, so its left arrow is hidden.
		if(StartMissionIndex==0)
		{
			LeftImg.SetActive(false);
		}
		initTime();
	}
	
	void Update ()
	{
		if(m_ifStartShow)
		{
			m_ifStartShow=false;
			m_missionShowEach.Enabled=true;
			m_missionAniIndex=0;
		}
		
		if(m_ifStartShowEach)
		{
			m_ifStartShowEach=false;
			m_missionBoxScr[m_missionAniIndex].MissionPlayAnim();
			m_missionAniIndex++;
			// Stops after the group's last tile.
			if(m_missionAniIndex>=m_GroupMaxMissionNum)
				m_missionShowEach.Enabled=false;
		}
		
	}
	
	private void initTime()
	{	
		m_missionShow=new Timer();
		m_missionShow.Interval=m_missionShowTime;
		
		m_missionShow.Elapsed+=new ElapsedEventHandler(StartShow);
		m_missionShow.AutoReset=true;
		m_missionShow.Enabled=true;
		
		m_missionShowEach=new Timer();
		m_missionShowEach.Interval=m_missionShowEachTime;
		m_missionShowEach.Elapsed+=new ElapsedEventHandler(StartShowEach);
		m_missionShowEach.AutoReset=true;
		m_missionShowEach.Enabled=false;
	}
	
	// The timers would tick on after the page is gone.
	void OnDestroy()
	{
		if(m_missionShow!=null)
		{
			m_missionShow.Dispose();
			m_missionShowEach.Dispose();
		}
	}
	
	public void StartShow(object source,ElapsedEventArgs e)
	{
		m_ifStartShow=true;
	}
	
	public void StartShowEach(object source,ElapsedEventArgs e)
	{
		m_ifStartShowEach=true;
	}
	
	private void CreateMission(int MissionIndex)
	{
		// The slot is the index within the group. Mission 14 takes slot 2, at (318, 165), with z
		// -3.
		Vector2 MissionPos=m_pos[MissionIndex%m_GroupMaxMissionNum];
		
		
		
		GameObject CreatMission=null;
		CreatMission=(GameObject)Instantiate(MissionBoxObj);
		
		MissionBox_pre scr=CreatMission.GetComponent<MissionBox_pre>();
		if(scr!=null)
			scr.F_InitMission(MissionIndex,m_GroupIndex);
		else
			Debug.LogError("场景预制件中没有找到对应脚本，场景序号为："+MissionIndex);
		
		
		m_missionBoxScr.Add(scr);
		
		
		CreatMission.name="Mission_"+MissionIndex;
		CreatMission.transform.parent=this.transform;
		
		int zWeight=MissionIndex%m_GroupMaxMissionNum+1;
		
		CreatMission.transform.localPosition=new Vector3(MissionPos.x,MissionPos.y,-zWeight);
		CreatMission.transform.localScale=new Vector3(1,1,1);
		
	}
	
	
	private void InitPos()
	{
		m_pos.Clear();
		// Three columns by two rows, in tile order within the group.
		m_pos.Add(new Vector2(-370,	165));
		m_pos.Add(new Vector2(-26,	165));
		m_pos.Add(new Vector2(318,	165));
		m_pos.Add(new Vector2(-370,	-115));
		m_pos.Add(new Vector2(-26,	-115));
		m_pos.Add(new Vector2(318,	-115));
		
	}
	
	
	void OnClickDown()
	{
		// SendMessage finds the parent's ChangeNextGroup by name.
		transform.parent.SendMessage("ChangeNextGroup");
	}
	
	void OnClickUp()
	{
		transform.parent.SendMessage("ChangeUpGroup");
	}
	
	private void EndThisMissionAni()
	{
		// Stops both timers and every tile's animation.
		m_missionShow.Enabled=false;
		m_missionShowEach.Enabled=false;
		foreach(var i in m_missionBoxScr)
		{
			i.MissionStopAnim();
		}
	}
}
