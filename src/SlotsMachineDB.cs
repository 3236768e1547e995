/*
 * Keeps the state of one slot-machine session: a 15-cell icon grid, the chosen bet and line count,
 * and the parsed result of each spin. F_InitSlots loads a mission, picks the bet, fills the grid
 * with random icons and reads per-mission presentation settings from an XML resource.
 * F_RandFromServer then gets a spin result, either a fixed local string or a server reply.
 * RandResult_CallBack parses that result into win lines, special wins, free-spin, mini-game and
 * collection state, and the grid, then raises slotsResultOk. The grid is indexed as five groups of
 * three consecutive cells (the code calls each group a row), and several boolean properties clear
 * themselves when read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SlotsMachineDB : DataBase 
{
	/// <summary>
	/// One long-icon entry from a LongIcon node read by ReadSlotsConfig. ChangeResultForBigIcon and
	/// F_IsNeedChangeForBigIcon index the show list by a cell's offset inside its group of three.
	/// </summary>
	public class LongIcon
	{
		public int id;
		public string active=string.Empty;
		/// <summary>
		/// Icon ids kept as strings from the comma-separated show attribute. Its Count bounds the
		/// offsets F_IsNeedChangeForBigIcon maps, and ChangeResultForBigIcon reads up to show[2],
		/// so a shorter list throws for the start codes that need the missing entries.
		/// </summary>
		public List<string> show;

		public string freeSpinAct = string.Empty;
	}

	/// <summary>
	/// Values come from the last ChangeWild node in the config. ReadSlotsConfig and
	/// ResetSpecRuleVal set them back to 0 and empty strings when there is no such node or no
	/// special game type.
	/// </summary>
	public class ChangeWild
	{
		public int id;
		public string active;
		public string Play;
	}

	/// <summary>
	/// Animation names from the Anim attribute of the last Comb2x2 and Comb3x3 nodes, or empty when
	/// those nodes are absent.
	/// </summary>
	public class CombBlock
	{
		public string Same2x2 = string.Empty;
		public string Same3x3 = string.Empty;
	}

	private MissionDB.MissionInfo m_NowMission;                      //当前游戏的信息
	private float m_selMult;                                         //选择的押注                         
	/// <summary>
	/// m_winLine, m_winPoint and m_winNum are filled together from one result entry each, so the
	/// same index in all three describes one winning line.
	/// </summary>
	private List<int> m_winLine = new List<int>();                   //中奖的线信息列表
	//此处注意，中奖的图标和位置可能会一对多，目前以位置区分，这样先以3*5的方式进行安排
	private List<int> m_winPoint= new List<int>();                   //中奖的图标列表
	private List<int> m_winNum = new List<int> ();                   //中奖的图标数量
	/// <summary>
	/// m_speLine, m_spePoint and m_spePos are filled together by SplitSpecWinStr, so one index
	/// describes one special win.
	/// </summary>
	private List<int> m_speLine = new List<int>();                   //特殊游戏的线列表
	private List<int> m_spePoint = new List<int>();                  //特殊游戏的图标类型
	private List<string> m_spePos = new List<string>();              //特殊游戏的图标位置
	/// <summary>
	/// Stays between 1 and m_ruleNum; F_SetUseRuleLine wraps it at both ends.
	/// </summary>
	private int m_lineNum;                                           //选择的中奖线数
	private int m_ruleNum;                                    //开启的中奖线数
	/// <summary>
	/// Always m_lineNum times m_selMult, and recomputed only in costNeedUseInfo.
	/// </summary>
	private float m_cost;                                            //每盘游戏的 消费

	private float m_lastWin;									     //最后的中奖信息
	/// <summary>
	/// InitSlotsLine rebuilds this as exactly 15 zeros, and 0 marks a cell that stuffSlotsIcon will
	/// still fill.
	/// </summary>
	private List<int> m_slotsIcon = new List<int>(); 				 //3*5的格子里的图标列表
	/// <summary>
	/// ResetRewardLine keeps these three lists at 15, 5 and 5 entries, with -1 meaning nothing at
	/// that cell or group.
	/// </summary>
	private List<string> m_RewardIconList = new List<string>();		 //中奖的图标列表  3*5 用于显示特效
	private List<int> m_BigIconStartIndex = new List<int>();         //长图标开始处
	private List<int> m_BigIconInRow = new List<int>();              //获取当前行是否存在大图标
	private List<int> m_ChangeWildIndex = new List<int>();           //替换为Wild图标的位置信息
	private List<int> m_RewardBoxAnim = new List<int>();             //奖励线播放表动画的信息数组
	private List<int> m_RewardIconAnim = new List<int>();            //奖励线播放图标动画的信息数组
	private XmlDocument m_xmlDoc = new XmlDocument();				 //信息 xml 类对象
	private EM_RewardStyle m_SlotsResult; 							 //老虎机奖励结果类型
	private List<int> m_iconStyle = new List<int>();			     //当前游戏场景使用图标的集合
	private int m_FreeEndAllNum=0;									 //免费赠送场次总数
	private float m_FreeEndWin=0f;								     //免费赠送游戏的筹码盈利
	private bool m_IsNewFreeSpin= false;								     //是否新增了一个游戏场次
	private bool m_IsStartFreeSpin = false;							 //是否开启了免费赠送
	private bool m_IsEndFreeSpin = false;                            //是否完成了免费赠送
	private bool m_IsStartMiniGame = false;							 //是否启用迷你游戏
	private bool m_IsMaxNumIconShow = false;						 //是否有5个图标显示
	private int m_FreeNewNum=0;                                      //免费赠送新增次数
	private bool m_IsMoneyNotCanSpin = false;		                 //检测当前老虎机旋转的钱够不够用于旋转用
	private bool m_IsChangeWild = false;							 //是否有图标替换为Wild图标
	//----------------------------------生财老虎机专用信息-----------------------------------------//
	private int m_IconColl;                                          //图标收集槽中转金币数
	private int m_IconNowNum;                                        //最后生成的图标槽位数量
	/// <summary>
	/// Updated only when the current fill count is nonzero, so it holds the last nonzero value seen
	/// before the current one.
	/// </summary>
	private int m_IconFullNumOld;                                    //上次图标槽是否会满的存储
	private int m_IconFullNum;									     //当前游戏图标槽是否会满
	private int m_IconBonus;                                         //图标槽到满时需要获得的金币数量
	private bool m_IfGetDiamond=false;                               //是否可以获得钻石
	private List<int> m_DiamondList = new List<int>();               //获得图标信息
	/// <summary>
	/// Rebuilt from the isVampire attribute on every parsed result and cleared when that attribute
	/// is absent.
	/// </summary>
	private Dictionary<int,int> m_ChangeIconList = new Dictionary<int, int>();		//变身信息列表  key为4*4的位置   value为3*5的位置
	private bool m_IfGetDiamondBonus = false;                        //钻石是否到限值
	private int m_FreeBet = 0;                                       //免费次数增加
	private SlotsMachineDB.ChangeWild m_ChangeWildInfo = new ChangeWild ();				//替换为Wild图标的播放表现信息(如果为空则数据不对，需要检查表格)
	public EM_LockWildType V_LockWildType;                           //生财游戏旋转时需要变化的立绘种类(为NONE则无立绘变化)
	public string V_CombMovie = string.Empty;                        //组合动画的路径(为空则没有特效6)
	public string V_CombMovieRim = string.Empty;					 //组合动画的光环路径
	public string V_AudioMovie = string.Empty;						 //组合动画的特效声音
	public string V_SlotsBackMovie=string.Empty;                     //老虎机背景变化的视频
	private string m_DiamondBarName = string.Empty;					 //收集槽的收集条名称(如果为空则没有收集槽)
	private string m_DiamondPointName = string.Empty;				 //收集槽上面Wild图标的名称
	public string V_NoWin = string.Empty;				             //老虎机没有中奖时播放的音效
	public string V_EnterSound = string.Empty;						 //入场播放的音效
	public string V_Mulitiply = string.Empty;						 //bonus翻牌奖励时播放的声音
	public string V_Clone = string.Empty;							 //bonus翻牌奖励时克隆出来的图标的声音
	public string V_BGSound = string.Empty;							 //普通模式回去的背景音乐(为空则没有背景)
	public string V_BGFreeSound = string.Empty;						 //免费模式的背景音乐(为空则没有背景)
	public string V_FreeSpinResName = string.Empty;					 //免费摇动中背景的声音
	public string V_LongIconAniName = string.Empty;					 //获得长图标的动画
	public string V_LongIconFreeSpinAniName = string.Empty;          //免费获得长图标的动画
	private string m_NoBonus = string.Empty;                         //传入普通玩法时，将图标替换为bonus图标
	public string V_StandWildPos=string.Empty;							 //免费赠送游戏中，变为随机的wild图标的位置
	public string V_ZeroResName=string.Empty;						 //免费赠送时运行wild的动画打开
	public string V_OneResName=string.Empty;						 //免费赠送时播放wild	动画的音效
	public string V_TwoResName = string.Empty;						 //免费赠送时长时间禁止后wild禁止时的动画
	public string V_LoopResName = string.Empty;						 //免费赠送结束时最后一场的循环播放
	public List<int> V_StandWildIconIndex = new List<int>();             //免费赠送游戏中，变为随机的wild图标位置
	public List<int> V_LockWildIndex = new List<int>();                  //锁定的wild立绘位置
	public List<int> V_LockWildSoundList = new List<int>();               //新增加的wild图标所在列的集合
	public string V_StartStandWildPos=string.Empty;						 //免费赠送游戏中，变为随机的wild图标的初始位置,需要储存，这样才能确保获取是正确的
	public string V_FreeSpinAniPos=string.Empty;                         //图标直接变wild的可播放立绘位置列表
	private string m_ShowSpecImgName = string.Empty;					 //小游戏转盘图
	private string m_LockWildSound = string.Empty;                       //wild立绘锁定时的音效
	private string m_HighIcon = string.Empty;                            //高级图标是哪些

	private SlotsMachineDB.CombBlock m_CombAnimInfo = new CombBlock ();					 //相同图标的组合动画信息
	private EM_IconBlockType m_BlockType;                                //替换图标的类型
	private int m_BlockIconIndex;                                        //进行替换图标的开始位置
	private bool m_IsPlayCombMovie = false;								 //是否播放组合动画视频
	public string V_SpeedUpAnimName = string.Empty;						 //免费赠送新增时，全屏播放的具有变身特效的动画名
	public string V_SpeedUpSoundName = string.Empty;                     //免费赠送新增时，播放具有变身特效的音效名 

	public override void F_InitData()
	{

	}

	//检查数据是否会污染
	protected override void CheckAllDataReal ()
	{
	}

	//等待重连返回以到后去数据
	public override void F_GetGameDataFromServer ()
	{
	}


	public override void F_ReSetData()
	{
	}

	//传入进来数据
	public void F_InitSlots(MissionDB.MissionInfo Mission)
	{
		// Clears flags, result lists and locked wild positions so nothing from an earlier mission
		// leaks into this one.
		RestAllFalgValue();
		m_NowMission = Mission;
		// Both the selected line count and its maximum start at the mission's OpenRule, so a new
		// game plays every open line.
		m_lineNum = m_ruleNum = Mission.OpenRule;
		CountUseBet();
		m_iconStyle.Clear ();
		// The mission icon field is a comma-separated list of integer ids; int.Parse throws on any
		// entry that is not a number.
		string[] tempSlotsIcon = m_NowMission.icon.Split (',');
		for (int i = 0; i < tempSlotsIcon.Length; i++) {
			m_iconStyle.Add(int.Parse(tempSlotsIcon[i]));
		}
		//检查是否有需要开始免费赠送场次
		if (m_NowMission.FreeTime > 0)
		{
			m_IsStartFreeSpin = true;
		}
		else
		{
			m_IsStartFreeSpin = false;
		}
		//检查是否需要启用小游戏
		if (m_NowMission.MiniGame != 0)
		{
			m_IsStartMiniGame = true;
		}
		else
		{
			m_IsStartMiniGame = false;
		}
		// Runs after CountUseBet so m_cost uses the bet just chosen, and listeners of
		// slotsInfoChange see the new values.
		costNeedUseInfo ();
		//随机图标会返回3*5=15个图标
		InitSlotsLine ();
		stuffSlotsIcon ();
		ResetRewardLine ();
		// Reads the per-mission presentation config last; when the mission has no special type,
		// every such value is cleared instead.
		ReadSlotsConfig ();
	}

	//设置计算消耗使用
	private void costNeedUseInfo()
	{
		// For example, 20 lines at a bet of 0.5 give a cost of 10. Every change to lines or bet
		// comes through here, so slotsInfoChange is sent each time.
		m_cost = m_lineNum * m_selMult;
		m_ControlMgr.m_EventMgr.SendEvent (EM_GAMEEVENT.slotsInfoChange, null, null);
	}

	/// <summary>
	/// Resets win totals, result lists, the free-spin and mini-game flags, and the locked wilds.
	/// V_StartStandWildPos is cleared as well.
	/// </summary>
	private void RestAllFalgValue()
	{
		m_IsStartFreeSpin = false;
		m_IsEndFreeSpin = false;
		m_IsStartMiniGame = false;
		m_IsMaxNumIconShow = false;
		m_SlotsResult = EM_RewardStyle.noReward;
		m_lastWin = 0f;
		m_FreeEndAllNum = 0;
		m_FreeEndWin = 0f;
		m_winLine.Clear ();
		m_winPoint.Clear ();
		m_winNum.Clear ();
		m_speLine.Clear ();
		m_spePoint.Clear ();
		m_spePos.Clear ();
		CleanAllLockWild ();
		V_StartStandWildPos = string.Empty;
	}
	//计算使用的押注
	private void CountUseBet()
	{
		if (m_NowMission.FreeTime > 0)
		{
			m_selMult = m_NowMission.LastUseBet;
			m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
		}
		else
		{
			float tempNum = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionUseBet(m_NowMission.Id);
			//如果是0使用上次的，如果比玩家的bet大，则也使用上次，否则使用本次的
			if (tempNum > 0)
			{
				if (tempNum > m_ControlMgr.m_DBMgr.m_LvDB.F_GetCanUseMaxBet())
				{
					m_selMult = m_NowMission.LastUseBet;
					m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
				}
				else
				{
					m_selMult = tempNum;
					m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
				}
			}
			else
			{
				m_selMult = m_NowMission.LastUseBet;
				m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
			}
		}
	}
	//按照线信息将 中奖的图标id放在线的位置上
	//RuleId 线的id
	//WinInfo 当前线里面中奖的图标
	private void SortWinSlotsLine(int RuleId,string WinInfo)
	{
		string Ruleinfo= m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById (RuleId);
		string[] Rules = Ruleinfo.Split (',');
		List<string> RuleList = new List<string> (Rules);
		string[] Winlist = WinInfo.Split (',');
		List<string> WinList = new List<string> (Winlist);
		int index = 0;
		int iconId = 0;
		for(int i=0;i<WinList.Count;i++)
		{
			index = int.Parse(RuleList[i]);
			iconId = int.Parse (WinList [i]);
			if(m_slotsIcon[index]==0)
			{
				m_slotsIcon[index]=iconId;
			}else if(m_slotsIcon[index]!=iconId)
			{
				m_slotsIcon[index]=(int)EM_SoltsIconInfo.icon_wild;
			}
		}
	}

	/// <summary>
	/// 初始化老虎机格子内图标的值
	/// </summary>
	private void InitSlotsLine()
	{
		// Clears the per-spin totals and rebuilds the grid as 15 zeros. It also clears
		// V_LockWildSoundList, so that list only holds groups whose wilds were newly locked in the
		// coming result.
		m_FreeEndAllNum=0;
		m_FreeEndWin=0;
		m_lastWin = 0;
		m_slotsIcon.Clear ();
		for (int i = 0; i < 15; i++)
		{
			m_slotsIcon.Add(0);
		}
		V_LockWildSoundList.Clear ();
	}

	/// <summary>
	/// 填充老虎机的所有格子信息
	/// </summary>
	private void stuffSlotsIcon()
	{
		// Cells are filled in index order. This matters because RandSlotsIcon looks at the
		// previous group of three, which is already filled whenever i is 3 or more.
		for (int i = 0; i < 15; i++)
		{
			if (m_slotsIcon[i] == 0)
			{
				m_slotsIcon[i] = RandSlotsIcon(i);
			}
		}
	}

	/// <summary>
	/// 随机一个指定列表里没有的图标
	/// </summary>
	private int RandSlotsIcon(int pos)
	{
		List<int> temp = new List<int> (m_iconStyle);
		temp.Remove ((int)EM_SoltsIconInfo.icon_wild);
		int tempIndex = pos / 3;
		int posIndex = 0;
		int upIndex = tempIndex - 1;
		if (upIndex >= 0)
		{
			posIndex = upIndex * 3;
			for (int i=0;i<3;i++)
			{
				temp.Remove(m_slotsIcon[posIndex + i]);
			}
		}
		bool IsexitsScatte = HasSameIcon ((int)EM_SoltsIconInfo.icon_scattee);
		bool IsexitsShanghuo = HasSameIcon ((int)EM_SoltsIconInfo.icon_bonus);
		if (IsexitsScatte)
		{
			temp.Remove ((int)EM_SoltsIconInfo.icon_scattee);
		}
		if (IsexitsShanghuo)
		{
			temp.Remove ((int)EM_SoltsIconInfo.icon_bonus);
		}
		// When every icon has been excluded, the error is logged and icon 1 is returned as the
		// fallback.
		if (temp.Count == 0)
		{
			Debug.LogError ("当前没有可以随机的选择，位置是：" + pos);
			return 1;
		}
		// The integer overload of Random.Range gives 0 to 999, and the modulo maps that to a valid
		// candidate index.
		int randNum = Random.Range (0, 1000);
		randNum = randNum % temp.Count;
		return temp [randNum];
	}

	//输出老虎机的图标数据
	private void OutTheSlotsIconData()
	{
		// Prints three text lines of five values each. The first line holds cells 2, 5, 8, 11 and
		// 14, and the last holds 0, 3, 6, 9 and 12, so each group of three is printed as one
		// column.
		string Content = string.Empty;
		for (int i=2;i>=0;i--)
		{
			for (int m=i;m<15;m+=3)
			{
				Content += m_slotsIcon[m] +"\t";
			}
			Content+="\n";
		}
		Debug.Log (Content);
	}

	/// <summary>
	/// Linear scan of the whole grid, including icons the server placed.
	/// </summary>
	private bool HasSameIcon(int IconId)
	{
		for (int i=0;i<m_slotsIcon.Count;i++)
		{
			if (m_slotsIcon[i]==IconId)
			{
				return true;
			}
		}
		return false;
	}

	public float V_SelMult
	{
		get{ return m_selMult;}
	}

	public float V_PlayCost
	{
		get {return m_cost;}
	}

	public float V_LastWin
	{
		get{ return m_lastWin;}
		set{m_lastWin = value;}
	}
	//如果新增加了钻石则进行钻石的动画播放
	public bool V_IfGetDiamond
	{
		get{ return m_IfGetDiamond;}
		set{m_IfGetDiamond = value;}
	}
	//当钻石到达10颗的时候
	public bool V_IfGetDiamondBonus
	{
		get{ return m_IfGetDiamondBonus;}
		set{ m_IfGetDiamondBonus = value;}
	}
	public List<int> V_DiamondList
	{
		get { return m_DiamondList;}
	}

	//返回游戏点信息
	public string F_GetSlotsRowInfo(int rowNum)
	{
		// Accepts groups 0 to 4 only; out of range it logs and returns "-1,-1,-1". For example,
		// rowNum 2 returns cells 6, 7 and 8 as "a,b,c".
		if (rowNum < 0 || rowNum > 4)
		{
			Debug.LogError ("老虎机列信息超出范围，请检查调用位置");
			return "-1,-1,-1";
		}
		int pos = rowNum * 3;
		string rowInfo = m_slotsIcon[pos] + "," + m_slotsIcon[pos+1] + "," + m_slotsIcon[pos+2];
		return rowInfo;
	}

	//返回一个随机的图标数值
	public int F_GetRandomSlotsIcon()
	{
		// Unlike RandSlotsIcon, this can return wild or any mission icon. An empty m_iconStyle
		// makes the modulo divide by zero.
		int NumRandom = Random.Range (0, 1000);
		NumRandom %= m_iconStyle.Count;
		return m_iconStyle [NumRandom];
	}

	public int V_SelectRuleNum
	{
		get { return m_lineNum;}
	}
	//返回中奖的线数
	public int V_WinRuleNum
	{
		get{ return m_winLine.Count; }
	}

	//返回本局获得的奖励结果
	public EM_RewardStyle V_RewardStyle
	{
		get{ return m_SlotsResult;}
	}

	//设置使用线数
	public void F_SetUseRuleLine(bool isAdd)
	{
		// Wraps in both directions. With m_ruleNum 20, adding from 20 gives 1 and subtracting from
		// 1 gives 20.
		if (isAdd)
		{
			m_lineNum++;
			if (m_lineNum > m_ruleNum)
			{
				m_lineNum =  1;
			}
		}
		else
		{
			m_lineNum--;
			if(m_lineNum <= 0)
			{
				m_lineNum = m_ruleNum;
			}
		}
		costNeedUseInfo ();
	}

	//设置下注信息
	public void F_SetSlotsMult(bool isAdd)
	{
		// The level data decides the next bet step and returns it; the cost is then recomputed.
		m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_ChangeBet (isAdd);
		costNeedUseInfo ();
	}

	public void F_SetMaxBet()
	{
		// Max bet also selects every open line before asking the level data for the highest bet.
		m_lineNum = m_ruleNum;
		m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_SetMaxBet ();
		costNeedUseInfo ();
	}

	public void F_SetCanUseBet()
	{
		// Asks the level data for a bet that fits the current line count.
		m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_FindCanUseBet (m_lineNum);
		costNeedUseInfo ();
	}

	/// <summary>
	/// 从服务器申请老虎机的判断结果
	/// </summary>
	public void F_RandFromServer()
	{
		// The grid is zeroed first, so any cell the result does not supply is filled randomly in
		// the callback.
		InitSlotsLine ();
		//从网路获取结果
		//apiname=spin&line=1&bet=10&sid=1&aid=2
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
		{
			//自定义老虎机中奖函数
			string xml = "<root><result  icons=\"1,3,1,1,4,1,12,11,3,1,7,3,4,9,5\"  win=\"999\"  line=\"8,1,4|9,1,3\"  special=\"\"  plg=\"\"  exp=\"0\"  cutexp=\"0\"  /> </root>";
			RandResult_CallBack (xml);
		}
		else 
		{
			NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable (RandResult_CallBack);
			Hashtable hash = new Hashtable ();
			hash.Add ("line", m_lineNum);
			hash.Add ("bet", m_selMult);
			hash.Add ("sid", m_NowMission.Id);
			hash.Add ("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
			m_ControlMgr.m_WebHelper.F_PostInfoGetResult ("spin", hash, callback);
		}
	}

	/// <summary>
	/// Parses one spin result and then always sends slotsResultOk, whether or not the result node
	/// was found.
	/// </summary>
	private void RandResult_CallBack(string xml)
	{
		// Per-spin lists and the result type are reset before parsing. ResetRewardLine also clears
		// the animation lists, the wild-change indexes, the diamond flags and m_FreeBet.
		m_winLine.Clear ();
		m_winPoint.Clear ();
		m_winNum.Clear ();
		m_speLine.Clear ();
		m_spePoint.Clear ();
		m_spePos.Clear ();
		m_SlotsResult = EM_RewardStyle.noReward;
		ResetRewardLine ();
		// With no resolver, loading the XML does not fetch any external resources it refers to.
		m_xmlDoc.XmlResolver = null;
		m_xmlDoc.LoadXml (xml);
		XmlNode tempNode = m_xmlDoc.SelectSingleNode ("root/result");
		if (tempNode != null)
		{
			// The win, line, special and plg attributes are read without null checks, so a result
			// node must carry all four, even if empty.
			m_lastWin = float.Parse (tempNode.Attributes ["win"].Value);
			if (!string.IsNullOrEmpty (tempNode.Attributes ["line"].Value))
			{
				string[] lines = tempNode.Attributes ["line"].Value.Split ('|');
				for (int t = 0; t < lines.Length; t++) 
				{
					string[] Temp = lines [t].Split (',');
					//初始化获得的数据
					m_winLine.Add(int.Parse(Temp[0]));
					m_winPoint.Add(int.Parse(Temp[1]));
					m_winNum.Add(int.Parse(Temp[2]));
				}
				if (lines.Length > 1)
				{
					m_SlotsResult = EM_RewardStyle.multiGoldReward;
				}
				else
				{
					m_SlotsResult = EM_RewardStyle.goldReward;
				}
			}
			if (!string.IsNullOrEmpty (tempNode.Attributes ["special"].Value))
			{
				Debug.LogWarning ("发现特殊中奖，特殊中奖为：" + tempNode.Attributes ["special"].Value);
				// Entries are separated by '|', each as lineId,iconId,positions. With two or more
				// entries, the one whose icon is icon_bonus is stored first, and entries past the
				// second are ignored.
				string[] specs = tempNode.Attributes ["special"].Value.Split ('|');
				if (specs.Length >= 2)
				{
					string[] TempInfo = specs[0].Split(',');
					if(int.Parse(TempInfo[1])== (int)EM_SoltsIconInfo.icon_bonus)
					{
						SplitSpecWinStr(specs[0]);
						SplitSpecWinStr(specs[1]);
					}else
					{
						SplitSpecWinStr(specs[1]);
						SplitSpecWinStr(specs[0]);
					}
				}
				else if(specs.Length > 0)
				{
					SplitSpecWinStr(specs[0]);
				}
				else
				{
					Debug.LogError("特殊中奖字串为空");
				}
				//特殊中奖分离出来，里面应该包含的就是对特殊中奖的解析
				if (m_SlotsResult == EM_RewardStyle.noReward)
				{
					m_SlotsResult = EM_RewardStyle.SpecialReward;
				}
				else
				{
					m_SlotsResult = EM_RewardStyle.goldAndSpecial;
				}
			}
			//更新玩家补充点数
			if (!string.IsNullOrEmpty (tempNode.Attributes ["plg"].Value))
			{
				// plg is the player's new point total, applied only when it differs from the
				// current one.
				int NewPoint = int.Parse ( tempNode.Attributes ["plg"].Value);
				if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint != NewPoint)
				{
					m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint (NewPoint);
				}
			}
			//更新玩家经验值
			if (tempNode.Attributes ["isLvlUp"] != null)
			{
				m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserCanLevelUp ();
			}
			else if (tempNode.Attributes ["exp"] != null)
			{
				long NewUserExp = long.Parse (tempNode.Attributes ["exp"].Value);
				long CutUserExp =  long.Parse(tempNode.Attributes["cutexp"].Value);
				if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
				{
					m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerExp (NewUserExp, CutUserExp);
				}
			}

			//检查是否进入免费赠送场次
			int tempFreeTime = 0;
			// free carries the remaining free spins; an absent attribute resets them to 0. The
			// newfree check below sets m_IsNewFreeSpin in both branches, so that check decides the
			// flag's final value.
			if (tempNode.Attributes ["free"] != null)
			{
				tempFreeTime = int.Parse (tempNode.Attributes ["free"].Value);
				if (tempFreeTime > m_NowMission.FreeTime)
				{
					m_IsNewFreeSpin = true;
				}
				m_NowMission.FreeTime = tempFreeTime;
			}
			else
			{
				m_IsNewFreeSpin = false;
				m_NowMission.FreeTime = 0;
			}

			//检查是否有新的 赠送的次数
			if (tempNode.Attributes ["newfree"] != null)
			{
				// A new award resets the free-spin totals: FreeAll becomes the new count and the
				// bonus total restarts at 0.
				m_FreeNewNum = int.Parse (tempNode.Attributes ["newfree"].Value);
				m_NowMission.FreeAll = m_FreeNewNum;
				m_NowMission.FreeBonusAll = 0f;
				m_IsNewFreeSpin = true;
			}
			else
			{
				m_FreeNewNum = 0;
				m_IsNewFreeSpin = false;
			}

			if (tempNode.Attributes ["freebet"] != null)
			{
				m_FreeBet = int.Parse (tempNode.Attributes ["freebet"].Value);
			}
			else
			{
				m_FreeBet = 0;
			}

			//检查是否需要启用免费场次
			if (tempFreeTime > 0)
			{
				m_IsStartFreeSpin = true;
				m_NowMission.FreeTime = tempFreeTime;
			}
			//检查是否需要结束免费赠送场次
			if (tempNode.Attributes ["freerst"] != null)
			{
				//表示免费赠送游戏场次为0，应该结束了
				if(m_NowMission.FreeTime == 0)
				{
					m_NowMission.FreeTime = 0;
					//启用免费赠送结束
					m_IsEndFreeSpin = true;
					//结束免费赠送游戏
					m_IsStartFreeSpin = false;
					m_IsNewFreeSpin = false;
					string[] FreeResult = tempNode.Attributes ["freerst"].Value.Split (',');
					m_FreeEndAllNum = int.Parse (FreeResult [0]);
					m_FreeEndWin =  float.Parse(FreeResult[1]);
					m_NowMission.FreeAll = m_FreeEndAllNum;
					m_NowMission.FreeBonusAll = m_FreeEndWin;
					CleanAllLockWild ();
				}else
				{
					string[] FreeResult = tempNode.Attributes ["freerst"].Value.Split (',');
					m_FreeEndAllNum = int.Parse (FreeResult [0]);
					m_FreeEndWin =  float.Parse(FreeResult[1]);
					m_NowMission.FreeAll = m_FreeEndAllNum;
					m_NowMission.FreeBonusAll = m_FreeEndWin;
				}
			}
			//检查是否需要启用小游戏
			if (tempNode.Attributes ["game"] != null)
			{
				m_IsStartMiniGame = true;
				m_NowMission.MiniGame = int.Parse (tempNode.Attributes ["game"].Value);
			}
			// Any winning line with five icons raises the read-once five-icon flag.
			for (int i = 0; i < m_winNum.Count;i++)
			{
				if(m_winNum[i] == 5)
				{
					m_IsMaxNumIconShow=true;
					break;
				}
			}
			// The comma list of cell indexes is appended to a list already cleared by
			// ResetRewardLine, then sorted ascending.
			if (tempNode.Attributes ["isWildCh"] != null)
			{
				m_IsChangeWild = true;
				string[] WildIndex = tempNode.Attributes ["isWildCh"].Value.Split(',');
				for (int i = 0; i < WildIndex.Length; i++)
				{
					m_ChangeWildIndex.Add (int.Parse(WildIndex[i]));
				}
				m_ChangeWildIndex.Sort ();
			}
			if (tempNode.Attributes["isSymbol"] != null)
			{
				// Format is type_index. For example, "2_6" gives block type 2 starting at cell 6.
				// The movie flag is raised only when the mission lists CombBlock among its
				// required movies.
				string[] temp = tempNode.Attributes ["isSymbol"].Value.Split ('_');
				m_BlockType = (EM_IconBlockType)(int.Parse(temp[0]));
				m_BlockIconIndex = int.Parse (temp [1]);
				if (m_NowMission.requireMovie.Contains (EM_PlayMovieTrigger.CombBlock))
				{
					m_IsPlayCombMovie = true;
				}
				else
				{
					m_IsPlayCombMovie = false;
				}

			}else
			{
				m_BlockType = EM_IconBlockType.None;
			}
			// Locked wilds are updated only when isLock and freerst are both present and free
			// spins remain.
			if (tempNode.Attributes["isLock"] != null && tempNode.Attributes["freerst"] != null && m_NowMission.FreeTime>0)
			{
				CheckLockWild (tempNode.Attributes["isLock"].Value);
			}
			if (tempNode.Attributes ["isExpWild"] != null)
			{
				V_StandWildPos = tempNode.Attributes ["isExpWild"].Value;
				V_StartStandWildPos = V_StandWildPos;
			}
			if (tempNode.Attributes ["isToCh"] != null)
			{
				V_FreeSpinAniPos = tempNode.Attributes ["isToCh"].Value;
			}
			// Sequence 3, 0, 4 leaves Old at 3: the switch to 0 saves 3, and the switch to 4 saves
			// nothing because the current value is 0.
			if (tempNode.Attributes ["ic_nums"] != null)
			{
				if (m_IconFullNum != 0)
				{
					m_IconFullNumOld = m_IconFullNum;
				}
				m_IconFullNum = int.Parse (tempNode.Attributes ["ic_nums"].Value);
			}
			if (tempNode.Attributes ["ic_bonus"] != null)
			{
				m_IconBonus = int.Parse (tempNode.Attributes ["ic_bonus"].Value);
			}
			//图标变身信息
			if (tempNode.Attributes ["isVampire"] != null)
			{
				m_ChangeIconList.Clear ();
				string[] TempChange = tempNode.Attributes ["isVampire"].Value.Split (',');
				foreach (string tempInfo in TempChange)
				{
					string[] tempValue = tempInfo.Split ('_');
					m_ChangeIconList.Add (int.Parse (tempValue [0]), int.Parse (tempValue [1]));
				}
			}
			else
			{
				m_ChangeIconList.Clear ();
			}
			//检查随机图像是否小于15，不小于就给他填充
			//图标排序应该为1 3 5 2 4 6这样的方式
			if (tempNode.Attributes ["icons"] != null)
			{
				string[] TempIcons = tempNode.Attributes ["icons"].Value.Split (',');
				for (int i=0;i<TempIcons.Length;i++)
				{
					m_slotsIcon[i] = int.Parse(TempIcons[i]);
				}
				//检查是否有特种游戏，需要将图标改为大图标
				CheckSpecAndShow ();
			}
			else
			{
				// With no icons attribute, the whole zeroed grid is filled randomly.
				stuffSlotsIcon();
			}
			//检查当前游戏的钻石图标情况
			if (tempNode.Attributes ["ic_coll"] != null)
			{
				int TempIconColl = int.Parse (tempNode.Attributes ["ic_coll"].Value);
				if (TempIconColl > 0)
				{
					m_IconColl = TempIconColl;
					m_IfGetDiamondBonus = true;
				}
				else
				{
					m_IconColl = 0;
					m_IfGetDiamondBonus = false;
				}
			}
			//检查是否获得了钻石,返回了获得钻石的图标位置(0-14)
			if (tempNode.Attributes ["ic_num"] != null)
			{
				int TempIconNow = int.Parse (tempNode.Attributes ["ic_num"].Value);
				if (m_IconNowNum != TempIconNow)
				{
					m_DiamondList.Clear ();
					//检查获得过钻石了没。找到当前图标是否出现16号猫眼，如果出现了16号猫眼则将猫眼信息储存
					for (int i = 0; i < m_slotsIcon.Count; i++)
					{
						if (m_slotsIcon [i] == 16)
						{
							m_DiamondList.Add (i);
						}
					}
					m_IfGetDiamond = true;
					m_IconNowNum = TempIconNow;
				}
				else if (m_IfGetDiamondBonus)
				{
					m_DiamondList.Clear ();
					for (int i = 0; i < m_slotsIcon.Count; i++)
					{
						if (m_slotsIcon [i] == 16)
						{
							m_DiamondList.Add (i);
						}
					}
					m_IfGetDiamond = true;
					m_IconNowNum = TempIconNow;
				}
				else
				{
					m_IfGetDiamond = false;
				}

			}
			// A parsed result clears the not-enough-money state.
			m_IsMoneyNotCanSpin = false;
		}
		else
		{
			// With no result node, F_ChangePlayerPoint is called with the cost cast to long,
			// dropping any fraction (12.7 becomes 12), but only outside free spins and when points
			// exceed the cost. The grid is then filled randomly and V_NotEnoughMoney becomes true.
			if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint > V_PlayCost && V_FreeSpinNum==0)
			{
				m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint ((long)V_PlayCost);
			}
			stuffSlotsIcon ();
			m_IsMoneyNotCanSpin = true;
		}
		m_ControlMgr.m_EventMgr.SendEvent (EM_GAMEEVENT.slotsResultOk, null, null);
	}

	/// <summary>
	/// Only logs by icon type; any id other than bonus or scatter is logged as an error.
	/// </summary>
	private void HandleSpecialInfo(int IconId)
	{
		//把游戏图标解析出来，调用对应的函数
		EM_SoltsIconInfo TempType = (EM_SoltsIconInfo)IconId;
		switch (TempType)
		{
		case EM_SoltsIconInfo.icon_bonus: 
			//小游戏 此处预留吧，先不用实现  进入小游戏支援中奖
			Debug.Log ("发现小游戏中奖");
			break;
		case EM_SoltsIconInfo.icon_scattee:
			//免费场次，免费场次单独使用其他方式进行验证
			Debug.Log ("发现免费摇动");
			break;
		default:
			Debug.LogError ("特殊中奖类型的图标不存在，图标id为："+IconId);
			break;
		}
	}

	/// <summary>
	/// Expects three comma fields; the positions field is kept as a raw string for
	/// F_GetSpeWinIconPosByIndex.
	/// </summary>
	private void SplitSpecWinStr(string WinStr)
	{
		string[] Temp = WinStr.Split (',');
		m_speLine.Add (int.Parse (Temp [0]));
		m_spePoint.Add (int.Parse (Temp [1]));
		m_spePos.Add(Temp[2]);
	}

	//返回中奖的图标数量
	public int F_GetWinIconNumByLine(int lineIndex)
	{
		// Only the upper bound is checked, so a negative index throws, while one past the end logs
		// and returns 1.
		if (lineIndex < m_winNum.Count)
		{
			return m_winNum [lineIndex];
		}
		else
		{
			Debug.LogError ("查询中奖图标数目的超过了中奖线的上限");
			return 1;
		}
	}

	//返回中奖的图标Id
	public int F_GetWinIconIdByLine(int lineIndex)
	{
		if (lineIndex < m_winPoint.Count)
		{
			return m_winPoint [lineIndex];
		}
		else
		{
			Debug.LogError ("查询中奖图标时超过了中奖线数的上限");
			return 1;
		}
	}

	//返回线数的具体Id
	public int F_GetLineIdByIndex(int index)
	{
		// Returns -1 when the index is past the recorded winning lines.
		if (index < m_winLine.Count)
		{
			return m_winLine [index];
		}
		else
		{
			Debug.LogError ("查询中奖线的序号大于已有线上限");
			return -1;
		}
	}

	//返回slotsicon中的具体Id
	public string F_GetIconByIndex(int index)
	{
		// Returns the id as text, with "1" as the fallback for an index past the grid.
		if (index < m_slotsIcon.Count)
		{
			return m_slotsIcon [index] +"";
		}
		else
		{
			Debug.LogError ("查询位置的图标信息没有，位置为：" + index);
			return "1";
		}
	}

	public int F_GetIconIntByIndex(int index)
	{
		if (index < m_slotsIcon.Count)
		{
			return m_slotsIcon [index];
		}
		else
		{
			Debug.LogError ("查询位置的图标信息没有，位置为：" + index);
			return 0;
		}
	}

	/// <summary>
	/// Writes beyond the grid are ignored without a log; a negative index throws.
	/// </summary>
	public void F_SetIconIntByIndex(int index,int Value)
	{
		if (index < m_slotsIcon.Count)
		{
			m_slotsIcon [index] = Value;
		}
	}

	//返回玩家中奖信息
	public float V_LastPlayerWin
	{
		get{ return m_lastWin;}
	}

	//返回特殊游戏中奖线数
	public int V_SpeWinNum
	{
		get{ return m_speLine.Count;}
	}

	//返回特殊游戏中奖的线编号
	public int F_GetSpeWinLineIdByIndex(int index)
	{
		if (index < m_speLine.Count) 
		{
			return m_speLine [index];
		} else
		{
			Debug.LogError ("当前特殊中奖里面没有指定序号的线：" + index);
			return 0;
		}
			
	}
//返回特殊游戏中的图标Id
	public int F_GetSpeWinIconIdByIndex(int index)
	{
		if (index < m_spePoint.Count) 
		{
			return m_spePoint [index];
		} else
		{
			Debug.LogError ("当前特殊中奖里面没有指定序号的图标：" + index);
			return 0;
		}
	}

	//返回特殊游戏中的图标位置信息
	public string F_GetSpeWinIconPosByIndex(int index)
	{
		if (index < m_spePos.Count) 
		{
			return m_spePos [index];
		} else
		{
			Debug.LogError ("当前特殊中奖里面没有指定序号的图标位置：" + index);
			return string.Empty;
		}
	}

	//是否金币中奖和特殊中奖都具有了线信息
	public bool F_IsAllSpeWinLineHasId()
	{
		// True when every special win has a nonzero line id, and also true when there are no
		// special wins.
		for (int i = 0; i < m_speLine.Count; i++)
		{
			if (m_speLine [i] == 0)
			{
				return false;
			}
		}
		return true;
	}

	//检查当前游戏是否包含指定的老虎机玩法
	public bool F_IsExitsSlotsType(EM_SlotsGameStyle type)
	{
		// Compares the enum's integer value as text with the mission's SlotsType entries. For
		// example, a type whose value is 3 matches the entry "3".
		string typeStr = ((int)type).ToString ();
		if (m_NowMission.SlotsType.Count > 0 && m_NowMission.SlotsType.Contains (typeStr))
		{
			return true;
		}
		return false;
	}

	//有长图标玩法时，将结果中的图标调整为长图标
	private void CheckSpecAndShow()
	{
		if (F_IsExitsSlotsType (EM_SlotsGameStyle.LongIcon))
		{
			CheckLongIcon ();
		}
	}

	/// <summary>
	/// Set only when a spin result had no root/result node.
	/// </summary>
	public bool V_NotEnoughMoney
	{
		get{ return m_IsMoneyNotCanSpin; }
	}
	//检查是否有免费赠送
	public bool V_IsNewFreeSpin
	{
		// Read-once: the first read after a new award returns true and clears the flag.
		get{ 
			if (m_IsNewFreeSpin) 
			{
				m_IsNewFreeSpin = false;
				return true;
			} 
			return false;
		}
	}

	//检查免费赠送新增次数
	public int V_NewFreeSpin
	{
		get{ return m_FreeNewNum;}
	}

	//免费赠送次数
	public int V_FreeSpinNum
	{
		// Reads the mission's remaining free spins; RandResult_CallBack uses it to skip the point
		// change during free spins.
		get{ return m_NowMission.FreeTime;}
	}
	//免费总次数
	public int V_FreeSpinAll
	{
		get{ return m_NowMission.FreeAll; }
		set{ m_NowMission.FreeAll = value; }
	}
	//免费次数中用赢的筹码数
	public float V_FreeSpinBonusAll
	{
		get{ return m_NowMission.FreeBonusAll; }
		set{  m_NowMission.FreeBonusAll=value; }
	}
	//是否是第一次接收免费赠送场次完毕
	public bool V_FirstEndFreeSpin
	{
		get{return m_IsEndFreeSpin;}
		set{ m_IsEndFreeSpin = value;}
	}
	//传给别人判断是否正在进行免费赠送次数
	public bool V_IsStartFreeSpin
	{
		get{ return m_IsStartFreeSpin; }
	}
	//传递当前每场游戏Mission配置表信息
	public MissionDB.MissionInfo V_NowMission
	{
		get{ return m_NowMission; }
	}

	//是否进入小游戏
	public bool V_IsLeftMiniGame
	{
		// Read-once, and it also zeroes the mission's MiniGame, so V_MiniGameNum must be read
		// before this.
		get{
			if (m_IsStartMiniGame)
			{
				m_IsStartMiniGame = false;
				m_NowMission.MiniGame = 0;
				return true;
			} 
			return false;
		}
	}
	//返回游戏的小游戏编号
	public int V_MiniGameNum
	{
		get{ return m_NowMission.MiniGame; }
	}
	//是否有5个Icon显示
	public bool V_IsMaxIconShow
	{
		get
		{
			// Read-once: true once after a spin with a five-icon line.
			if (m_IsMaxNumIconShow)
			{
				m_IsMaxNumIconShow = false;
				return true;
			}
			return false;
		}
	}

	public int V_EndFreeAllNum
	{
		get{ return m_FreeEndAllNum;}
	}

	public float V_EndFreeWin
	{
		get{ return m_FreeEndWin;}
	}

	//返回用于显示动画的信息
	public List<int> V_RewardBoxAnim
	{
		get{ return m_RewardBoxAnim; }
		// The setter replaces the list itself, and ResetRewardLine clears whichever list is
		// current at that time.
		set{ m_RewardBoxAnim = value;}
	}

	public List<int> V_RewardIconAnim
	{
		get{ return m_RewardIconAnim; }
		set{ m_RewardIconAnim = value;}
	}
	//添加生财用的老虎机专用数据
	public int V_IconColl
	{
		get{ return m_IconColl; }
	}

	public int V_IconNowNum
	{
		get{ return m_IconNowNum; }
		set{ m_IconNowNum = value; }
	}

	public int V_IconFullNum
	{
		get{ return m_IconFullNum; }
	}

	public int V_IconFullNumOld
	{
		get{ return m_IconFullNumOld; }
		set{ m_IconFullNumOld = value; }
	}

	public int V_IconBonus
	{
		get{ return m_IconBonus; }
	}

	public int V_FreeBet
	{
		get{ return m_FreeBet; }
		// Assigning any value resets the count to 0.
		set{ m_FreeBet = 0; }
	}

	//返回图标变身信息
	public Dictionary<int,int> V_ChangeIcon
	{
		get{ return m_ChangeIconList; }
	}

	//从游戏配置表获取本轮游戏可以存在的LongIcon信息
	private Dictionary<int,LongIcon> m_CanShowLongIcon = new Dictionary<int, LongIcon> ();

	public Dictionary<int,LongIcon> V_LongIconConfig
	{
		get{ return m_CanShowLongIcon;}
	}

	//返回wild图标替换的信息
	public bool V_IsNeedChangeWild
	{
		// Read-once: true once after a result with isWildCh.
		get{ 
			if (m_IsChangeWild)
			{
				m_IsChangeWild = false;
				return true;
			}
			return false;
		}
	}

	public List<int> V_ChangeWildIndex
	{
		get{ return m_ChangeWildIndex;}
	}

	public ChangeWild V_ChangeWildConfig
	{
		get{ return m_ChangeWildInfo;}
	}

	public string V_DiamondBarName
	{
		get{ return m_DiamondBarName;}
	}

	public string V_DiamondPointName
	{
		get{ return m_DiamondPointName;}
	}

	public string V_NoBonus
	{
		get{ return m_NoBonus; }
	}

	public string V_LockWildSound
	{
		get{ return m_LockWildSound; }
	}

	public string V_HighIcon
	{
		get{ return m_HighIcon; }
	}

	public string V_SpecShowImg
	{
		get{ return m_ShowSpecImgName;}
		set{ m_ShowSpecImgName = value; }
	}

	public CombBlock V_CombBlockInfo
	{
		get{ return m_CombAnimInfo; }
	}

	public EM_IconBlockType V_IconBlock
	{
		get
		{
			// Returns the block type of the last result and resets it to None, so only the first
			// reader sees it.
			EM_IconBlockType TempBlockType = m_BlockType; 
			m_BlockType = EM_IconBlockType.None;
			return TempBlockType;
		}
	}

	public int V_BlockStartIconIndex
	{
		get{return m_BlockIconIndex; }
	}

	public bool V_PlayCombMovie
	{
		get{
			// Read-once copy of the movie flag set with the block type.
			bool tempIsPlay = m_IsPlayCombMovie;
			m_IsPlayCombMovie = false;
			return tempIsPlay;
		}
	}
	//----------------------------------生财老虎机专用信息-----------------------------------------//
	private void ReadSlotsConfig()
	{
		// Runs only when the mission's SlotsType does not contain the None value. It loads the
		// SlotsSet text named by the mission name and reads one section per node name. In sections
		// with several nodes the last node wins, and most attributes are read without null checks.
		m_CanShowLongIcon.Clear ();
		V_SpecShowImg = string.Empty;
		if (!F_IsExitsSlotsType (EM_SlotsGameStyle.None))
		{
			string tempName = m_NowMission.name;
			string tempString = m_ControlMgr.m_ResHelper.F_GetStringInResPack (tempName, "SlotsSet");
			m_xmlDoc.XmlResolver = null;
			m_xmlDoc.LoadXml (tempString);
			XmlNodeList Show = m_xmlDoc.SelectNodes ("root/LongIcon");
			//初始化长图标信息
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int j = 0; j < Show.Count; j++)
					{
						LongIcon LongIconInfo = new LongIcon ();
						LongIconInfo.id = int.Parse (Show [j].Attributes ["id"].Value);
						LongIconInfo.active = Show [j].Attributes ["active"].Value;
						// A long icon's show list is parsed from commas. A later node with the
						// same id is skipped, but V_LongIconAniName still takes the active value
						// of the last node.
						LongIconInfo.show = new List<string> (Show [j].Attributes ["show"].Value.Split (','));
						V_LongIconAniName = Show [j].Attributes ["active"].Value;
						// freeSpinAct is optional, and the shared free-spin animation name follows
						// the last node read.
						if(Show [j].Attributes ["freeSpinAct"] != null)
						{
							LongIconInfo.freeSpinAct = Show [j].Attributes ["freeSpinAct"].Value;
							V_LongIconFreeSpinAniName = Show [j].Attributes ["freeSpinAct"].Value;
						}else
						{
							LongIconInfo.freeSpinAct = string.Empty;
							V_LongIconFreeSpinAniName = string.Empty;
						}
						if (!m_CanShowLongIcon.ContainsKey (LongIconInfo.id))
						{
							m_CanShowLongIcon.Add (LongIconInfo.id, LongIconInfo);
						}
					}
				}
				else
				{
					m_CanShowLongIcon.Clear ();
				}
			}
			//初始化锁定wild图标时播放的音效
			Show = m_xmlDoc.SelectNodes ("root/LockWildSound");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int k = 0; k < Show.Count; k++)
					{
						// Each node overwrites the previous value, so only the last LockWildSound
						// node counts; the same holds for the sections below.
						m_LockWildSound = Show [k].Attributes ["lockWildSound"].Value;
					}
				}
				else
				{
					m_LockWildSound = string.Empty;
				}
			}
			else
			{
				m_LockWildSound = string.Empty;
			}
			//存入高级图标信息
			Show = m_xmlDoc.SelectNodes ("root/HighIcon");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int k = 0; k < Show.Count; k++)
					{
						m_HighIcon = Show [k].Attributes ["high"].Value;
					}
				}
				else
				{
					m_HighIcon = string.Empty;
				}
			}else
			{
				m_HighIcon = string.Empty;
			}
			//入库普通旋转图标信息
			Show = m_xmlDoc.SelectNodes ("root/Bonus");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int k = 0; k < Show.Count; k++)
					{
						m_NoBonus = Show [k].Attributes ["bonus"].Value;
					}
				}
				else
				{
					m_NoBonus = string.Empty;
				}
			}
			else
			{
				m_NoBonus = string.Empty;
			}
			//初始化收集槽名称
			Show = m_xmlDoc.SelectNodes ("root/Diamonds");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						m_DiamondBarName = Show [p].Attributes ["bar"].Value;
						m_DiamondPointName = Show [p].Attributes ["point"].Value;
					}
				}
				else
				{
					m_DiamondBarName = string.Empty;
					m_DiamondPointName = string.Empty;
				}
			}
			//初始化Wild图标信息
			Show = m_xmlDoc.SelectNodes ("root/ChangeWild");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						m_ChangeWildInfo.id = int.Parse(Show [p].Attributes["id"].Value);
						m_ChangeWildInfo.active = Show [p].Attributes ["active"].Value;
						m_ChangeWildInfo.Play = Show [p].Attributes ["play"].Value;
					}
				}
				else
				{
					m_ChangeWildInfo.id = 0;
					m_ChangeWildInfo.active = string.Empty;
					m_ChangeWildInfo.Play = string.Empty;
				}
			}

			//初始化小游戏出场图片
			Show = m_xmlDoc.SelectNodes ("root/ShowSpec");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						V_SpecShowImg = Show [p].Attributes ["img"].Value;
					}
				}
				else
				{
					V_SpecShowImg = string.Empty;
				}
			}

			//初始化2个相同图标连线时播放的特效
			Show = m_xmlDoc.SelectNodes ("root/Comb2x2");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						m_CombAnimInfo.Same2x2 = Show [p].Attributes ["Anim"].Value;
					}
				}
				else
				{
					m_CombAnimInfo.Same2x2 = string.Empty;
				}
			}
			//初始化3个相同图标连线时播放的特效
			Show = m_xmlDoc.SelectNodes ("root/Comb3x3");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						m_CombAnimInfo.Same3x3 = Show [p].Attributes ["Anim"].Value;
					}
				}
				else
				{
					m_CombAnimInfo.Same3x3 = string.Empty;
				}
			}
			//初始化组合动画相关信息
			Show = m_xmlDoc.SelectNodes ("root/CombMovie");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						V_CombMovie = Show [p].Attributes ["Movie"].Value;
						V_CombMovieRim = Show [p].Attributes ["rim"].Value;
						V_AudioMovie = Show [p].Attributes ["Audio"].Value;
					}
				}
				else
				{
					V_CombMovie = string.Empty;
					V_CombMovieRim = string.Empty;
					V_AudioMovie = string.Empty;
				}
			}
			//初始化更换背景地图相关信息
			Show = m_xmlDoc.SelectNodes ("root/GameBack");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						V_SlotsBackMovie = Show [p].Attributes ["movie"].Value;
					}
				}
				else
				{
					V_SlotsBackMovie = string.Empty;
				}
			}
			//初始化wild立绘更换使用的图片集合
			Show = m_xmlDoc.SelectNodes ("root/LockWild");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						// wildStyle is parsed as an integer and cast to EM_LockWildType.
						V_LockWildType = (EM_LockWildType)(int.Parse (Show [p].Attributes ["wildStyle"].Value));
					}
				}
				else
				{
					V_LockWildType = EM_LockWildType.None;
				}
			}
			//背景播放的音乐
			Show = m_xmlDoc.SelectNodes ("root/BGMusic");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						V_BGSound = Show [p].Attributes ["music"].Value;
						V_BGFreeSound = Show [p].Attributes ["freeSpin"].Value;
					}
				}
				else
				{
					V_BGSound = string.Empty;
					V_BGFreeSound = string.Empty;
				}
			}
			//胜利播放的音效
			Show = m_xmlDoc.SelectNodes ("root/WinMusic");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						V_NoWin = Show [p].Attributes ["win"].Value;
					}
				}
				else
				{
					V_NoWin = string.Empty;
				}
			}
			//入场播放的音效
			Show = m_xmlDoc.SelectNodes ("root/EnterSound");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int l = 0; l < Show.Count; l++)
					{
						V_EnterSound = Show [l].Attributes ["enterSound"].Value;
					}
				}
				else
				{
					V_EnterSound = string.Empty;
				}
			}
			//bonus翻倍时播放的音效
			Show = m_xmlDoc.SelectNodes ("root/Mulitiply");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int l = 0; l < Show.Count; l++)
					{
						V_Mulitiply = Show [l].Attributes ["mulitiply"].Value;
					}
				}
				else
				{
					V_Mulitiply = string.Empty;
				}
			}
			//bonus翻倍时克隆播放的音效
			Show = m_xmlDoc.SelectNodes ("root/Clone");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int l = 0; l < Show.Count; l++)
					{
						V_Clone = Show [l].Attributes ["clone"].Value;
					}
				}
				else
				{
					V_Clone = string.Empty;
				}
			}
			//免费摇动中背景的声音
			Show = m_xmlDoc.SelectNodes ("root/ChangeBG");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int l = 0; l < Show.Count; l++)
					{
						V_FreeSpinResName = Show [l].Attributes ["freeSpin"].Value;
					}
				}
				else
				{
					V_FreeSpinResName = string.Empty;
				}
			}
			//免费赠送中 直接变身播放的动画
			Show = m_xmlDoc.SelectNodes ("root/StandWild");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						V_ZeroResName = Show [p].Attributes ["active0"].Value;
						V_OneResName = Show [p].Attributes ["active1"].Value;
						V_TwoResName = Show [p].Attributes ["active2"].Value;
						V_LoopResName = Show [p].Attributes ["loop"].Value;
					}
				}
				else
				{
					V_ZeroResName = string.Empty;
					V_OneResName = string.Empty;
					V_TwoResName = string.Empty;
					V_LoopResName = string.Empty;
				}
			}
			//当免费赠送游戏新增时播放的动画和对应的音效
			Show = m_xmlDoc.SelectNodes ("root/SpeedUp");
			if (Show != null)
			{
				if (Show.Count > 0)
				{
					for (int p = 0; p < Show.Count; p++)
					{
						// speedUp and speedSound are optional and become empty when missing.
						if(Show [p].Attributes ["speedUp"] != null)
						{
							V_SpeedUpAnimName = Show [p].Attributes ["speedUp"].Value;
						}else
						{
							V_SpeedUpAnimName = string.Empty;
						}

						if( Show [p].Attributes ["speedSound"] != null)
						{
							V_SpeedUpSoundName=Show [p].Attributes["speedSound"].Value;
						}else
						{
							V_SpeedUpSoundName=string.Empty;
						}
					}
				}
				else
				{
					V_SpeedUpAnimName=string.Empty;
					V_SpeedUpSoundName = string.Empty;
				}
			}
		}
		else
		{
			// Without a special game type, every config-driven presentation value is cleared.
			ResetSpecRuleVal ();
		}
	}
	//没次抽取结果，对中奖线信息要进行一次重置操作
	private void ResetRewardLine()
	{
		// The first call creates the lists with 15, 5 and 5 entries, and later calls overwrite
		// them in place. This keeps the sizes that cell and group indexing rely on.
		if (m_RewardIconList.Count == 0)
		{
			for (int i = 0; i < 15; i++)
			{
				m_RewardIconList.Add ("-1");
			}
		}
		else
		{
			for (int i = 0; i < 15; i++)
			{
				m_RewardIconList [i] = "-1";
			}
		}
		if (m_BigIconStartIndex.Count == 0)
		{
			for (int i = 0; i < 5; i++)
			{
				m_BigIconStartIndex.Add (-1);
			}
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				m_BigIconStartIndex [i] = -1;
			}
		}
		//收集大的Icon的个数信息
		if (m_BigIconInRow.Count == 0)
		{
			for (int i = 0; i < 5; i++)
			{
				m_BigIconInRow.Add (-1);
			}
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				m_BigIconInRow [i] = -1;
			}
		}
		// Also clears per-spin wild, animation, transform and diamond state, so these reflect only
		// the result being parsed.
		m_ChangeWildIndex.Clear ();
		V_StandWildIconIndex.Clear();
		V_StartStandWildPos=string.Empty;
		m_RewardBoxAnim.Clear ();
		m_RewardIconAnim.Clear ();
		m_ChangeIconList.Clear ();
		m_IfGetDiamond = false;
		m_IfGetDiamondBonus = false;
		m_FreeBet = 0;
	}

	private void ResetSpecRuleVal()
	{
		// Restores the defaults that ReadSlotsConfig sets when its sections are empty.
		m_CanShowLongIcon.Clear ();
		m_ChangeWildInfo.id = 0;
		m_ChangeWildInfo.active = string.Empty;
		m_ChangeWildInfo.Play = string.Empty;
		m_NoBonus = string.Empty;
		m_LockWildSound = string.Empty;
		m_HighIcon = string.Empty;
		m_DiamondBarName = string.Empty;
		m_DiamondPointName = string.Empty;
		V_SpecShowImg = string.Empty;
		m_CombAnimInfo.Same2x2 = string.Empty;
		m_CombAnimInfo.Same3x3 = string.Empty;
		V_CombMovie = string.Empty;
		V_CombMovieRim = string.Empty;
		V_AudioMovie = string.Empty;
		V_SlotsBackMovie = string.Empty;
		V_LockWildType = EM_LockWildType.None;
		V_BGSound = string.Empty;
		V_BGFreeSound = string.Empty;
		V_LongIconAniName = string.Empty;
		V_LongIconFreeSpinAniName = string.Empty;
		V_NoWin = string.Empty;
		V_EnterSound = string.Empty;
		V_Mulitiply = string.Empty;
		V_Clone = string.Empty;
		V_SpeedUpAnimName = string.Empty;
		V_SpeedUpSoundName=string.Empty;
	}

	private void CheckLongIcon()
	{
		// Each of the five groups is checked on its own: find the start code for a long icon, then
		// rewrite that group's cells.
		int longStart=-1;
		//检查每行可不可以播放长图像，如果可以的话记录在BigIconStartIndex
		//Index 行数   返回 0 1 2 3 4 (0~4)
		for (int i=0;i<5;i++)
		{
			longStart = IsExitsBigIconInRow (i);
			//替换长图标需要注意每行有几个大的图标的问题
			if (longStart > -1)
			{
				ChangeResultForBigIcon (i, longStart);
			}
		}
	}

	//检查指定Icon的开始播放的信息
	//Icon 需要检查的图标Id
	private int  LongIconStartIndex(int row,int BigIcon)
	{
		// Encodes which cells of the group hold BigIcon: a only gives 0, a and b give 1, all three
		// give 2, b and c give 3, c only gives 4. For example, cells 6, 7 and 8 holding X, X and Y
		// give 1 for icon X. Any other pattern gives -1 and clears the group's long icon.
		int posNow = row * 3;
		int resInfo=0;
		int aNow = m_slotsIcon [posNow];
		int bNow = m_slotsIcon [posNow + 1];
		int cNow = m_slotsIcon [posNow + 2];
		if (aNow == BigIcon && bNow != BigIcon && cNow != BigIcon) 
		{
			resInfo = 0;
			m_BigIconStartIndex[row] = resInfo;
			m_BigIconInRow [row] = BigIcon;
		} else if (aNow == BigIcon && bNow == BigIcon && cNow != BigIcon)
		{
			resInfo = 1;
			m_BigIconStartIndex[row] = resInfo;
			m_BigIconInRow [row] = BigIcon;
		} else if (aNow == BigIcon && bNow == BigIcon && cNow == BigIcon)
		{
			resInfo = 2;
			m_BigIconStartIndex[row] = resInfo;
			m_BigIconInRow [row] = BigIcon;
		} else if (aNow != BigIcon && bNow == BigIcon && cNow == BigIcon)
		{
			resInfo = 3;
			m_BigIconStartIndex[row] = resInfo;
			m_BigIconInRow [row] = BigIcon;
		} else if (aNow != BigIcon && bNow != BigIcon && cNow == BigIcon)
		{
			resInfo = 4;
			m_BigIconStartIndex[row] = resInfo;
			m_BigIconInRow [row] = BigIcon;
		} else
		{
			resInfo = -1;
			m_BigIconInRow [row] = -1;
		}
		return resInfo;
	}

	//返回指定图标需要播放的图标情况，如果是-1，则正常显示
	public string F_IsNeedChangeForBigIcon(int row,int index)
	{
		// Callers must pass a column 0..4; the show list of the long icon longIconId is used.
		int longIconId = m_BigIconInRow [row];
		// Offset index maps to show[LongStart - index] while that entry exists. For example,
		// LongStart 1 with three show entries gives show[1] at offset 0, show[0] at offset 1, and
		// "-1" at offset 2.
		if (longIconId != -1)
		{
			int MaxLong = m_CanShowLongIcon[longIconId].show.Count;
			int LongStart = m_BigIconStartIndex [row];
			int LowerBound = LongStart - MaxLong ;
			if (index <= LongStart && index > LowerBound)
			{
				return m_CanShowLongIcon [longIconId].show [LongStart - index];
			}
		}
		return "-1";
	}

	//针对getIds获取的信息将所有长图标都进行结果的调整
	private void ChangeResultForBigIcon(int row,int LongStart)
	{
		// Uses the same mapping as F_IsNeedChangeForBigIcon: the cell at offset k gets
		// show[LongStart - k]. For example, code 3 puts show[1] at offset 2 and show[2] at offset
		// 1, leaving offset 0 unchanged.
		if (LongStart > -1)
		{ 
			// Relies on LongIconStartIndex having just stored this group's long icon id.
			int tempBigIcon = F_GetExitsBigIconByRow (row);
			int posNow = row * 3;
			switch (LongStart)
			{
			case 0:
				//1,x
				m_slotsIcon [posNow] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [0]);
				break;
			case 1:
				//1,1,x
				m_slotsIcon [posNow + 1] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [0]);
				m_slotsIcon [posNow] =int.Parse(m_CanShowLongIcon[tempBigIcon].show [1]);
				break;
			case 2:
				//1,1,1
				m_slotsIcon [posNow + 2] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [0]);
				m_slotsIcon [posNow + 1] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [1]);
				m_slotsIcon [posNow] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [2]);
				break;
			case 3:
				//x,1,1
				m_slotsIcon [posNow + 2] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [1]);
				m_slotsIcon [posNow + 1] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [2]);
				break;
			case 4:
				//x,x,1
				m_slotsIcon [posNow + 2] = int.Parse(m_CanShowLongIcon[tempBigIcon].show [2]);
				break;
			}
		}
	}

	/// <summary>
	/// The first cell, in offset order 0 to 2, that holds a configured long icon decides the group;
	/// any other long icon in the same group is ignored. Returns -1 when there is none.
	/// </summary>
	private int IsExitsBigIconInRow(int rowNum)
	{
		int IconNow = 0;
		int Index = 0;
		int longStart = -1;
		for(int i=0;i<3;i++)
		{
			Index = rowNum*3 + i;
			IconNow=m_slotsIcon[Index];
			if (m_CanShowLongIcon.ContainsKey(IconNow))
			{
				longStart =LongIconStartIndex(rowNum,IconNow);
				break;
			}
		}
		return longStart;
	}

	public int F_GetExitsBigIconByRow(int rowNum)
	{
		// Bounds-checked, returning -1 outside 0 to 4.
		if (m_BigIconInRow.Count > rowNum && rowNum >= 0)
		{
			return m_BigIconInRow [rowNum];
		}
		return -1;
	}

	public int F_GetExitsBigIconStartByRow(int rowNum)
	{
		if (m_BigIconStartIndex.Count > rowNum && rowNum >=0)
		{
			return m_BigIconStartIndex [rowNum];
		}
		return -1;
	}

	/// <summary>
	/// LockPos is a comma list of cell indexes. New positions are searched for only when the list
	/// grew, and each new cell adds its group (index / 3) once to V_LockWildSoundList. For example,
	/// previous 1 and 4 with new "1,4,10" add group 3. The stored list is then replaced by the new
	/// one.
	/// </summary>
	private void CheckLockWild(string LockPos)
	{
		string[] Pos = LockPos.Split (',');
		List <int> TempIndex =new List<int>();
		int TempRowNums = 0;
		if (Pos.Length > V_LockWildIndex.Count)
		{
			for (int i = 0; i < Pos.Length; i++)
			{
				if (!V_LockWildIndex.Contains (int.Parse (Pos [i])))
				{
					TempIndex.Add (int.Parse (Pos [i]));
				}
			}
		}
		if (TempIndex.Count > 0)
		{
			foreach (int PosNow in TempIndex)
			{
				TempRowNums = PosNow / 3;
				if (!V_LockWildSoundList.Contains (TempRowNums))
				{
					V_LockWildSoundList.Add (TempRowNums);
				}
			}
		}
		V_LockWildIndex.Clear ();
		for (int i = 0; i < Pos.Length; i++)
		{
			V_LockWildIndex.Add (int.Parse (Pos[i]));
		}
	}

	/// <summary>
	/// Called on session start and when free spins end, so no locked wild carries over.
	/// </summary>
	private void CleanAllLockWild()
	{
		V_LockWildIndex.Clear ();
	}
}
