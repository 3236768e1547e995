/*
 * Holds one machine's mini game layout and the outcome of one round. F_InitMiniGame picks a layout
 * node by the current mission's game type, parses it into a SelectLimtMiniGame and a MiniGameInfo,
 * and resets the round state. F_GetMiniGameInfo posts a request; its callback parses the reply,
 * fills the box and pick lists, updates the player's coins and sends miniGameOk. The views then
 * call F_GetShowScore or F_GetGameSelNum once per opened box; both walk m_ScoreList in order and
 * add up reward, misses, picks and multiplier only up to m_StopStep. F_InitMiniGame must come
 * before the reply, because padding uses the layout's box count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Mini game and double-up data: the layout comes from the "MiniGameSet" text in the machine's
/// pack, the outcome from the server's getMiniGameInfo reply.
/// </summary>
public class RedoubleDB : DataBase
{
	//选择类小游戏的界面布局信息
	public class SelectLimtMiniGame
	{
		public List<Vector2> ContentInfo = new List<Vector2>();      //每个箱子的位置
		public List<string> CovertImgList = new List<string>();      //每个箱子的覆盖图
		public List<string> ContentImgList = new List<string>();     //相同分数使用的图片(会被取走)
		public List<string> ResultImgList = new List<string>();      //打开后的覆盖图(可为空)
		public List<float> CovertImgZoom = new List<float>();        //每个箱子图片的缩放
		/// <summary>
		/// Positions and sizes parsed by ToVector2 stay zero when the layout lacks that attribute,
		/// and the colors below stay white in the same way.
		/// </summary>
		public Vector2 CovertImgSize;
		public Vector2 UpLabPos;
		public Vector2 UpLabSize;
		public Vector2 scor;
		public Vector2 LabSize;
		public Vector2 Err1;
		public Vector2 Err2;
		public Vector2 ErrInfo;
		public Vector2 ErrLabSize;
		public Vector2 MultipPos;
		public Vector2 MultipSize;
		public Vector2 startWinPos;
		public Vector2 startBtnPos;
		public Vector2 startInfoPos;
		public Vector2 endWinPos;
		public Vector2 endBtnPos;
		public Vector2 endInfoPos;
		public Vector2 endScorePos;
		public Color ScoreColor = Color.white;
		public Color NotSelColor = Color.white;
		public Color LabColor = Color.white;
		public Color ErrInfoColor = Color.white;
		public Color MultipColor = Color.white;
		public Color SelectImgColor = Color.white;
		public Color SelectFontColor = Color.white;
		public Color NotPicksImgColor = Color.white;
		public Color NotPicksFontColor = Color.white;
		/// <summary>
		/// These strings are empty when the layout lacks the attribute; StartBtnInfo is split on
		/// '|', and its part count sets how many start buttons ResetPlayInfo gives a pick count.
		/// </summary>
		public string ContentScore = string.Empty;
		public string ContentMulti = string.Empty;
		public string ContentPicks = string.Empty;
		public string ContentFails = string.Empty;
		public string LightLeft = string.Empty;
		public string LightRight = string.Empty;
		public string OpenAnim = string.Empty;
		public string EndLight = string.Empty;
		public string ChangePicks = string.Empty;
		public string ChangeMutil = string.Empty;
		public string SelectPicks = string.Empty;
		public string NotPicks = string.Empty;
		public string LabFails = string.Empty;
		public string StartBtnInfo = string.Empty;
	}

	//通用小游戏(MiniGame场景)的窗口信息，值都是字串
	public class MiniGameInfo
	{
		/// <summary>
		/// Each type comes from the part node's "type" attribute, cast from an int, and is 0 when
		/// the node or attribute is absent; each Hashtable holds the node's other attributes as
		/// strings.
		/// </summary>
		public EM_GameStartWin StartType;
		public Hashtable StartData = new Hashtable();
		public EM_GameEndWin EndType;
		public Hashtable EndData = new Hashtable();
		public EM_MiniGameType GameType;
		public Hashtable GameData = new Hashtable();
		public EM_GameBox BoxType;
		public Hashtable BoxData = new Hashtable();
	}

	private SelectLimtMiniGame m_GamePos = new SelectLimtMiniGame();   //当前小游戏布局
	private MiniGameInfo m_MiniGameInfo = new MiniGameInfo();          //通用小游戏信息
	/// <summary>
	/// One document is reused for the pack text and for the server reply, and each LoadXml replaces
	/// what it held.
	/// </summary>
	private XmlDocument m_xmlDoc = new XmlDocument();
	private List<string> m_ScoreList = new List<string>();             //按打开顺序的箱子内容
	private List<int> m_PicksList = new List<int>();                   //开始按钮上的次数
	private int m_PickIndex = 0;                                       //获得的次数下标
	private int m_StopStep = 0;                                        //可选次数-1
	private int m_OpenIndex = 0;                                       //已取出的内容个数
	private int m_ErrNum = 0;                                          //选中的空箱子数
	private int m_SelectReward = 0;                                    //选中的金币累计
	private int m_PicksMax = 0;                                        //可选次数上限
	/// <summary>
	/// The label texts stay "0" and "x1" until a counted pick changes them.
	/// </summary>
	private string m_LeftPicks = "0";
	private string m_LeftMutil = "x1";
	private int m_AllReward = 0;                                       //本次小游戏总奖励
	private long m_PlayMiniGameGet = 0;                                //尚未在游戏界面显示的奖励
	private int m_PlayMiniGameGetSpc = 0;                              //刚结束小游戏的标记
	private bool m_IsPlayedMiniGame = false;

	/// <summary>
	/// These overrides do no work; all state is rebuilt by F_InitMiniGame and the server callback.
	/// </summary>
	public override void F_InitData()
	{
	}

	protected override void CheckAllDataReal()
	{
	}

	public override void F_ReSetData()
	{
	}

	/// <summary>
	/// Reads the layout for the current machine before its mini scene opens; the lists are built
	/// anew each time because the views take items out of them.
	/// </summary>
	public void F_InitMiniGame()
	{
		MissionDB.MissionInfo tempMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
		// New objects, not cleared ones, so views still holding the old lists keep them, and
		// ReadGamePos appends to empty lists.
		m_GamePos = new SelectLimtMiniGame();
		m_MiniGameInfo = new MiniGameInfo();
		m_AllReward = 0;
		// Same choice as SlotsWinLineMgr.CloseMiniGame makes for the scene.
		string layoutName = "MiniGame";
		// When the mission uses the generic mini game, "MiniGame" is kept; otherwise the game type
		// chooses the layout, and any type not in the switch also keeps "MiniGame".
		if (!tempMission.IsUseMiniGame)
		{
			switch (tempMission.GameType)
			{
			case EM_MiniGameType.Selectlimit:
				layoutName = "Redouble";
				break;
			case EM_MiniGameType.SelectSame:
				layoutName = "SameDouble";
				break;
			case EM_MiniGameType.SelectPickNum:
				layoutName = "PicksDouble";
				break;
			case EM_MiniGameType.SelectMutli:
				layoutName = "PicksMutli";
				break;
			}
		}
		// When the pack has no text, the layout stays at its defaults and ResetPlayInfo still
		// runs.
		string tempString = m_ControlMgr.m_ResHelper.F_GetStringInResPack(tempMission.name, "MiniGameSet");
		if (!string.IsNullOrEmpty(tempString))
		{
			// With no resolver set, external entities in the text are not fetched.
			m_xmlDoc.XmlResolver = null;
			m_xmlDoc.LoadXml(tempString);
			// For example, a SelectSame mission without the generic mini game reads
			// "root/SameDouble".
			XmlNode tempNode = m_xmlDoc.SelectSingleNode("root/" + layoutName);
			if (tempNode != null)
			{
				ReadGamePos(tempNode);
				// A missing part node leaves its Hashtable empty and its type 0.
				m_MiniGameInfo.StartType = (EM_GameStartWin)ReadPartInfo(tempNode, "Start", m_MiniGameInfo.StartData);
				m_MiniGameInfo.EndType = (EM_GameEndWin)ReadPartInfo(tempNode, "End", m_MiniGameInfo.EndData);
				m_MiniGameInfo.GameType = (EM_MiniGameType)ReadPartInfo(tempNode, "Game", m_MiniGameInfo.GameData);
				m_MiniGameInfo.BoxType = (EM_GameBox)ReadPartInfo(tempNode, "Box", m_MiniGameInfo.BoxData);
			}
			else
			{
				Debug.LogError("小游戏配置中没有布局：" + layoutName);
			}
		}
		// This runs last because it pads the score list to ContentInfo.Count, which is known only
		// after the layout is read.
		ResetPlayInfo();
	}

	/// <summary>
	/// Asks the server for the outcome; miniGameOk carries -1 on failure.
	/// </summary>
	public void F_GetMiniGameInfo()
	{
		NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(MiniGameInfo_CallBack);
		Hashtable hash = new Hashtable();
		// The request names the current machine by its mission id and the player by the account
		// value.
		hash.Add("sid", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id);
		hash.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getMiniGameInfo", hash, callback);
	}

	private void MiniGameInfo_CallBack(string xml)
	{
		// The result stays -1 when the reply has no result node, so listeners can tell a failure
		// from a win of zero.
		int result = -1;
		m_xmlDoc.XmlResolver = null;
		m_xmlDoc.LoadXml(xml);
		XmlNode tempNode = m_xmlDoc.SelectSingleNode("root/result");
		if (tempNode != null)
		{
			// The reset comes first so the reply's values replace what the last round left.
			ResetPlayInfo();
			m_AllReward = int.Parse(tempNode.Attributes["win"].Value);
			m_StopStep = int.Parse(tempNode.Attributes["step"].Value);
			string tempScore = tempNode.Attributes["score"].Value;
			// The score list is padded with "0" to the box count; for example, "100,0,M_2" with
			// five boxes gives 100, 0, M_2, 0, 0.
			m_ScoreList = ToList(tempScore);
			FillList(m_ScoreList, m_GamePos.ContentInfo.Count);
			// "start" is optional; without it m_PicksMax stays 0 from the reset.
			if (tempNode.Attributes["start"] != null)
			{
				m_PicksMax = int.Parse(tempNode.Attributes["start"].Value);
			}
			m_LeftPicks = m_PicksMax.ToString();
			// Whenever "picks" is present, "pick" must be present too, since it is parsed without
			// a check.
			if (tempNode.Attributes["picks"] != null)
			{
				m_PicksList.Clear();
				string[] tempPicks = tempNode.Attributes["picks"].Value.Split(',');
				for (int i = 0; i < tempPicks.Length; i++)
				{
					m_PicksList.Add(int.Parse(tempPicks[i]));
				}
				m_PickIndex = int.Parse(tempNode.Attributes["pick"].Value);
			}
			// The MiniGame scene reads its outcome from GameData.
			m_MiniGameInfo.GameData["num"] = tempScore;
			m_MiniGameInfo.GameData["endFlag"] = m_StopStep.ToString();
			m_MiniGameInfo.GameData["numFlag"] = m_PicksMax.ToString();
			//更新玩家金币
			if (!string.IsNullOrEmpty(tempNode.Attributes["plg"].Value))
			{
				long NewPoint = long.Parse(tempNode.Attributes["plg"].Value);
				if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint != NewPoint)
				{
					m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(NewPoint);
				}
			}
			// The reward is kept for the game view to show later, and the flag marks that a mini
			// game has just ended.
			m_PlayMiniGameGet = m_AllReward;
			m_PlayMiniGameGetSpc = 1;
			m_IsPlayedMiniGame = true;
			result = m_AllReward;
		}
		// The event is sent on every reply, carrying the total win or -1.
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameOk, result, null);
	}

	//清空一局的过程数据，列表按箱子和按钮个数补0
	private void ResetPlayInfo()
	{
		m_ScoreList = new List<string>();
		FillList(m_ScoreList, m_GamePos.ContentInfo.Count);
		m_PicksList = new List<int>();
		if (m_GamePos.StartBtnInfo != string.Empty)
		{
			// For example, a StartBtnInfo of "a|b|c" gives three zero pick counts until the reply
			// fills them.
			int btnNum = m_GamePos.StartBtnInfo.Split('|').Length;
			for (int i = 0; i < btnNum; i++)
			{
				m_PicksList.Add(0);
			}
		}
		m_PickIndex = 0;
		m_StopStep = 0;
		m_OpenIndex = 0;
		m_ErrNum = 0;
		m_SelectReward = 0;
		m_PicksMax = 0;
		m_LeftPicks = "0";
		m_LeftMutil = "x1";
	}

	/// <summary>
	/// Next box content as coins (0 = miss); only the picks before the end count in the panels.
	/// </summary>
	public int F_GetShowScore()
	{
		// For example, with m_StopStep 2 and the list 100, 0, 50, 200, the first three calls make
		// the reward 150 and the misses 1; the fourth returns 200 without counting it.
		int tempScore = 0;
		if (m_OpenIndex < m_ScoreList.Count)
		{
			// Text that is not a number, such as "M_2", parses to 0, so here it counts as a miss.
			int.TryParse(m_ScoreList[m_OpenIndex], out tempScore);
		}
		if (m_OpenIndex <= m_StopStep)
		{
			if (tempScore > 0)
			{
				m_SelectReward += tempScore;
			}
			else
			{
				m_ErrNum++;
			}
		}
		// The index advances even past the end of the list, where each call returns 0.
		m_OpenIndex++;
		return tempScore;
	}

	/// <summary>
	/// Next box content: coins (>0), -1 multiplier ("M_n"), -2 extra picks ("P_n"), 0 empty.
	/// </summary>
	public int F_GetGameSelNum()
	{
		int tempScore = 0;
		// Only boxes up to m_StopStep change the totals and labels; later ones only report their
		// content.
		bool isPlay = m_OpenIndex <= m_StopStep;
		if (m_OpenIndex < m_ScoreList.Count)
		{
			string[] xxNum = m_ScoreList[m_OpenIndex].Split('_');
			// A two-part entry with a prefix other than M or P returns 0.
			if (xxNum.Length == 2)
			{
				if (xxNum[0] == "M")
				{
					tempScore = -1;
					if (isPlay)
					{
						m_LeftMutil = "x" + xxNum[1];
					}
				}
				else if (xxNum[0] == "P")
				{
					tempScore = -2;
					if (isPlay)
					{
						m_PicksMax += int.Parse(xxNum[1]);
					}
				}
			}
			else
			{
				int.TryParse(xxNum[0], out tempScore);
			}
		}
		if (isPlay)
		{
			if (tempScore > 0)
			{
				m_SelectReward += tempScore;
			}
			// For example, with 3 picks and the list P_2, 100, M_3, the left picks go 4, 3, 2, the
			// reward becomes 100, and the multiplier label becomes "x3".
			m_LeftPicks = (m_PicksMax - m_OpenIndex - 1).ToString();
		}
		m_OpenIndex++;
		return tempScore;
	}

	/// <summary>
	/// Stage 0: the pick counts of the start buttons; stage 1: one prize per box.
	/// </summary>
	public List<int> F_GetGameNumInfoByScence(int stage)
	{
		if (stage == 0)
		{
			// This returns the held list itself, not a copy, so a caller's changes reach this
			// object.
			return m_PicksList;
		}
		List<int> tempList = new List<int>();
		for (int i = 0; i < m_ScoreList.Count; i++)
		{
			int tempScore = 0;
			// Entries that are not plain numbers, such as "M_2" or "P_1", become 0.
			int.TryParse(m_ScoreList[i], out tempScore);
			tempList.Add(tempScore);
		}
		return tempList;
	}

	/// <summary>
	/// Stage 0: index of the awarded pick count; stage 1: boxes that may be opened, minus one.
	/// </summary>
	public int F_GEtGameEndInfoByScence(int stage)
	{
		if (stage == 0)
		{
			return m_PickIndex;
		}
		// Any stage other than 0 returns the stop step.
		return m_StopStep;
	}

	public int V_StopGameStepNum
	{
		get { return m_StopStep; }
	}

	public int V_GetErrNum
	{
		get { return m_ErrNum; }
	}

	public int V_SelectReward
	{
		get { return m_SelectReward; }
	}

	public string V_LeftPicks
	{
		get { return m_LeftPicks; }
	}

	public string V_LeftMutil
	{
		get { return m_LeftMutil; }
	}

	public int V_GetAllReward
	{
		get { return m_AllReward; }
		set { m_AllReward = value; }
	}

	public long V_PlayMiniGameGet
	{
		get { return m_PlayMiniGameGet; }
		set { m_PlayMiniGameGet = value; }
	}

	public int V_PlayMiniGameGetSpc
	{
		get { return m_PlayMiniGameGetSpc; }
		set { m_PlayMiniGameGetSpc = value; }
	}

	public bool V_IsPlayedMiniGame
	{
		get { return m_IsPlayedMiniGame; }
		set { m_IsPlayedMiniGame = value; }
	}

	public MiniGameInfo V_NewMiniGameInfo
	{
		get { return m_MiniGameInfo; }
	}

	public SelectLimtMiniGame V_GetGamePos
	{
		get { return m_GamePos; }
	}

	//读取布局节点上的属性
	private void ReadGamePos(XmlNode Layout)
	{
		// ContentInfo is "x,y|x,y|...", one point per box.
		string tempInfo = GetAttr(Layout, "ContentInfo");
		// Each point is appended, so ContentInfo must start empty, which F_InitMiniGame ensures by
		// creating a new layout object.
		if (tempInfo != string.Empty)
		{
			string[] tempPos = tempInfo.Split('|');
			for (int i = 0; i < tempPos.Length; i++)
			{
				m_GamePos.ContentInfo.Add(ToVector2(tempPos[i]));
			}
		}
		m_GamePos.CovertImgList = ToList(GetAttr(Layout, "CovertImgList"));
		m_GamePos.ContentImgList = ToList(GetAttr(Layout, "ContentImgList"));
		m_GamePos.ResultImgList = ToList(GetAttr(Layout, "ResultImgList"));
		List<string> tempZoom = ToList(GetAttr(Layout, "CovertImgZoom"));
		for (int i = 0; i < tempZoom.Count; i++)
		{
			// A missing zoom attribute gives an empty list, so no zoom values are added.
			m_GamePos.CovertImgZoom.Add(float.Parse(tempZoom[i]));
		}
		m_GamePos.CovertImgSize = ToVector2(GetAttr(Layout, "CovertImgSize"));
		m_GamePos.UpLabPos = ToVector2(GetAttr(Layout, "UpLabPos"));
		m_GamePos.UpLabSize = ToVector2(GetAttr(Layout, "UpLabSize"));
		m_GamePos.scor = ToVector2(GetAttr(Layout, "scor"));
		m_GamePos.LabSize = ToVector2(GetAttr(Layout, "LabSize"));
		m_GamePos.Err1 = ToVector2(GetAttr(Layout, "Err1"));
		m_GamePos.Err2 = ToVector2(GetAttr(Layout, "Err2"));
		m_GamePos.ErrInfo = ToVector2(GetAttr(Layout, "ErrInfo"));
		m_GamePos.ErrLabSize = ToVector2(GetAttr(Layout, "ErrLabSize"));
		m_GamePos.MultipPos = ToVector2(GetAttr(Layout, "MultipPos"));
		m_GamePos.MultipSize = ToVector2(GetAttr(Layout, "MultipSize"));
		m_GamePos.startWinPos = ToVector2(GetAttr(Layout, "startWinPos"));
		m_GamePos.startBtnPos = ToVector2(GetAttr(Layout, "startBtnPos"));
		m_GamePos.startInfoPos = ToVector2(GetAttr(Layout, "startInfoPos"));
		m_GamePos.endWinPos = ToVector2(GetAttr(Layout, "endWinPos"));
		m_GamePos.endBtnPos = ToVector2(GetAttr(Layout, "endBtnPos"));
		m_GamePos.endInfoPos = ToVector2(GetAttr(Layout, "endInfoPos"));
		m_GamePos.endScorePos = ToVector2(GetAttr(Layout, "endScorePos"));
		m_GamePos.ScoreColor = ToColor(GetAttr(Layout, "ScoreColor"));
		m_GamePos.NotSelColor = ToColor(GetAttr(Layout, "NotSelColor"));
		m_GamePos.LabColor = ToColor(GetAttr(Layout, "LabColor"));
		m_GamePos.ErrInfoColor = ToColor(GetAttr(Layout, "ErrInfoColor"));
		m_GamePos.MultipColor = ToColor(GetAttr(Layout, "MultipColor"));
		m_GamePos.SelectImgColor = ToColor(GetAttr(Layout, "SelectImgColor"));
		m_GamePos.SelectFontColor = ToColor(GetAttr(Layout, "SelectFontColor"));
		m_GamePos.NotPicksImgColor = ToColor(GetAttr(Layout, "NotPicksImgColor"));
		m_GamePos.NotPicksFontColor = ToColor(GetAttr(Layout, "NotPicksFontColor"));
		m_GamePos.ContentScore = GetAttr(Layout, "ContentScore");
		m_GamePos.ContentMulti = GetAttr(Layout, "ContentMulti");
		m_GamePos.ContentPicks = GetAttr(Layout, "ContentPicks");
		m_GamePos.ContentFails = GetAttr(Layout, "ContentFails");
		m_GamePos.LightLeft = GetAttr(Layout, "LightLeft");
		m_GamePos.LightRight = GetAttr(Layout, "LightRight");
		m_GamePos.OpenAnim = GetAttr(Layout, "OpenAnim");
		m_GamePos.EndLight = GetAttr(Layout, "EndLight");
		m_GamePos.ChangePicks = GetAttr(Layout, "ChangePicks");
		m_GamePos.ChangeMutil = GetAttr(Layout, "ChangeMutil");
		m_GamePos.SelectPicks = GetAttr(Layout, "SelectPicks");
		m_GamePos.NotPicks = GetAttr(Layout, "NotPicks");
		m_GamePos.LabFails = GetAttr(Layout, "LabFails");
		m_GamePos.StartBtnInfo = GetAttr(Layout, "StartBtnInfo");
	}

	/// <summary>
	/// Copies a child window node's attributes into Data and returns its "type" (0 when absent).
	/// </summary>
	private int ReadPartInfo(XmlNode Layout, string PartName, Hashtable Data)
	{
		int tempType = 0;
		XmlNode tempNode = Layout.SelectSingleNode(PartName);
		if (tempNode != null)
		{
			foreach (XmlAttribute tempAttr in tempNode.Attributes)
			{
				// For example, a node with type="2" and a="x" returns 2 and stores Data["a"] =
				// "x"; only "type" is parsed as a number.
				if (tempAttr.Name == "type")
				{
					tempType = int.Parse(tempAttr.Value);
				}
				else
				{
					Data[tempAttr.Name] = tempAttr.Value;
				}
			}
		}
		return tempType;
	}

	private string GetAttr(XmlNode Node, string AttrName)
	{
		// A missing attribute gives an empty string, which the To* helpers below turn into their
		// defaults.
		if (Node.Attributes[AttrName] != null)
		{
			return Node.Attributes[AttrName].Value;
		}
		return string.Empty;
	}

	private List<string> ToList(string Info)
	{
		// An empty input gives an empty list rather than a list with one empty entry, so counts
		// come out 0.
		if (Info == string.Empty)
		{
			return new List<string>();
		}
		return new List<string>(Info.Split(','));
	}

	private void FillList(List<string> Info, int Count)
	{
		// Only pads with "0" and never trims, so a longer list keeps all its entries.
		while (Info.Count < Count)
		{
			Info.Add("0");
		}
	}

	//"x,y"
	private Vector2 ToVector2(string Info)
	{
		if (Info == string.Empty)
		{
			return Vector2.zero;
		}
		// The input needs two comma-separated numbers; any parts after the second are ignored.
		string[] temp = Info.Split(',');
		return new Vector2(float.Parse(temp[0]), float.Parse(temp[1]));
	}

	//"r,g,b" 0-255
	private Color ToColor(string Info)
	{
		if (Info == string.Empty)
		{
			return Color.white;
		}
		string[] temp = Info.Split(',');
		// Each channel is divided by 255, and alpha stays 1; for example, "255,0,51" gives (1, 0,
		// 0.2).
		return new Color(float.Parse(temp[0]) / 255, float.Parse(temp[1]) / 255, float.Parse(temp[2]) / 255);
	}
}
