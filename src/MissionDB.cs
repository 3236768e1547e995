/*
 * Keeps the client's table of slot levels, filled from the server's "getSlotInfo" XML reply.
 * F_GetAllSlotsInfo posts the request, and SlotsInfo_CallBack rebuilds the sorted table keyed by
 * each level's Index. UpdateSlotsInfo_CallBack later refreshes a subset of fields on levels
 * already in that table. Both callbacks raise missionInfoOk when they finish. The lookup, unlock
 * and free-spin methods all read or change the same MissionInfo objects in place, so callers share
 * them rather than copies.
 */
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

public class MissionDB : DataBase {
    /// <summary>
    /// One slot level as parsed from a "slots" node; attributes the node leaves out keep the
    /// defaults set here, so a level is locked and has an empty name until the XML says otherwise.
    /// </summary>
    public class MissionInfo
    {
        public int Id;
        public int Index;
        public string name = string.Empty;
        public string icon;
        public bool islcok = true;
        public int RewardPool;
        public int OpenRule;
        public EM_MiniGameType GameType = EM_MiniGameType.Selectlimit;
        public float LastUseBet;
        public float ConstUseBet;
        public List<string> SlotsType = new List<string>();
        public int askType;
        public int askValue;
        public bool isNew;
        public bool isRace;
        public int CloseTime;
        public int AllTime;
        public string RacePool = string.Empty; 
        public int popleNum;
        public int FreeTime;
        public int FreeAll;
        public float FreeBonusAll;
        public int MiniGame;
        public string DownUrl = string.Empty;
        public string IconUrl = string.Empty;
        public string IconAniUrl = string.Empty;
        public long FileSize;
        public float NeedVer;
        public bool IsQuickRoll;
        public bool IsMovieBack;
        public bool IsMovieFont;
        public bool IsUseMiniGame;
        public List<EM_PlayMovieTrigger> requireMovie = new List<EM_PlayMovieTrigger>();      
        /// <summary>
        /// Maps a bet value to a count parsed from the "iconbet" attribute; the callback replaces
        /// it with null when that attribute is absent or empty, so readers must check for null.
        /// </summary>
        public Dictionary<float, int> IconBet = new Dictionary<float, int>();      
        public int IconNowNum;  
        public int IconFullNum;  
        public int IconBonus;    
    }
    /// <summary>
    /// Setting V_NowGroupIndex also copies the value into the settings store's V_LastShowGroup, so
    /// the two always match after a write through the property.
    /// </summary>
    int m_NowGroupIndexVal = 0;
    public int V_NowGroupIndex
    {
        get { return m_NowGroupIndexVal; }
        set
        {
            m_NowGroupIndexVal = value;
            m_ControlMgr.m_DBMgr.m_SettingDB.V_LastShowGroup = m_NowGroupIndexVal;
        }
    }
    int m_IconIndex = 0;
    public int V_IconIndex
    {
        get { return m_IconIndex; }
        set
        {
            m_IconIndex = value;
        }
    }

    /// <summary>
    /// Keyed by MissionInfo.Index rather than Id, and sorted, so enumeration runs in ascending
    /// Index order; the positional and search methods below depend on that order.
    /// </summary>
    SortedDictionary<int, MissionInfo> m_MissionDic = new SortedDictionary<int, MissionInfo>();
    public int V_MissionNum
    {
        get { return m_MissionDic.Count; }
    }

    /// <summary>
    /// One document reused by every callback; each LoadXml replaces the previous content, and a
    /// null resolver stops external references in the reply from being fetched.
    /// </summary>
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };
    /// <summary>
    /// -1 is the value held until a caller sets a level to enter.
    /// </summary>
    int m_WantEnterMission = -1;
    
    public int V_WantEnterMission
    {
        get { return m_WantEnterMission; }
        set { m_WantEnterMission = value; }
    }

    List<string> m_ComingSoon = new List<string>();
    /// <summary>
    /// Returns the live list, so callers' changes show up here too.
    /// </summary>
    public List<string> V_ComingSoon
    { get { return m_ComingSoon; } }

    public MissionDB() : base() { }
    public override void F_InitData()
    { }


    protected override void CheckAllDataReal()
    { }


    /// <summary>
    /// Appends the two names on each call, so calling it twice leaves each name listed twice.
    /// </summary>
    public void AddComingSoon()
    {
        m_ComingSoon.Add("VampireCash");
        m_ComingSoon.Add("TellersMagic");
    }
    /// <summary>
    /// List.Remove drops only the first match, so a name added twice needs two calls to disappear.
    /// </summary>
    public void DelComingSoon(string temp)
    {
        if (m_ComingSoon.Contains(temp))
        {
            m_ComingSoon.Remove(temp);
        }
    }
    public void ClearComingSoon()
    {
        m_ComingSoon.Clear();
    }
    


    /// <summary>
    /// The table is keyed by Index, so finding by Id needs a linear scan; the first entry in Index
    /// order with a matching Id wins, and a miss logs an error and returns null.
    /// </summary>
    public MissionInfo F_GetChapterInfoById(int id)
    {
        foreach (var item in m_MissionDic)
        {
            if (item.Value.Id == id)
            {
                return item.Value;
            }
        }
        UnityEngine.Debug.LogError("没有找到对应id下的章节信息，章节序号为：" + id);
        return null;
    }
    /// <summary>
    /// Returns the Index-th entry in ascending key order, which is not necessarily the level whose
    /// Index field equals the argument. An index out of range logs an error and returns null.
    /// </summary>
    public MissionInfo F_GetChapterInfoByIndex(int Index)
    {
        int i = 0;
        if(Index>=m_MissionDic.Count || Index<0)
        {
            UnityEngine.Debug.LogError("没有找到对应index下的章节信息，章节序号为：" + Index);
        }
        else
        {
            foreach (var item in m_MissionDic)
            {
                if (i == Index)
                {
                    return item.Value;
                }
                i++;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear scan with an exact, case-sensitive match; levels whose node had no name attribute
    /// carry an empty name, so searching for "" returns the first of them. A miss returns null
    /// without logging.
    /// </summary>
    public MissionInfo F_GetChapterInfoByName(string name)
    {
        foreach (var item in m_MissionDic)
        {
            if (item.Value.name == name)
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks the argument up as a table key and adds or subtracts time from that entry's FreeTime;
    /// a key that is not present is ignored silently, and no lower bound is applied, so FreeTime
    /// can go negative.
    /// </summary>
    public void F_ChangeMissionFreeSpin(int id, bool isAdd, int time)
    {

        if (m_MissionDic.ContainsKey(id))
        {
            if (isAdd)
            {
                m_MissionDic[id].FreeTime += time;
            }
            else
            {
                m_MissionDic[id].FreeTime -= time;
            }


        }
    }

    /// <summary>
    /// Only unlocks: levels with askType 0 whose askValue is at most lv become unlocked, others
    /// keep their state. For example lv 10 unlocks a level asking 8 or 10 but not one asking 12.
    /// </summary>
    public void CheckIsMissionIsOpen(int lv)
    {
        foreach (var item in m_MissionDic)
        {
            if (item.Value.askType == 0 && item.Value.askValue <= lv)
            {
                item.Value.islcok = false;
            }
        }
    }

    public override void F_GetGameDataFromServer()
    {
    }
    /// <summary>
    /// Passes no parameters; the reply is handled asynchronously by SlotsInfo_CallBack.
    /// </summary>
    public void F_GetAllSlotsInfo()
    {
        NetManager.RequestCallbackStringTable call = new NetManager.RequestCallbackStringTable(SlotsInfo_CallBack);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotInfo", null, call);
    }
    /// <summary>
    /// Rebuilds the whole table from the reply. Attributes sid, free, freenum, freebonus, game,
    /// defBet, isOpen, istm and sv are read without a null check, so a node missing one of them
    /// stops parsing with an exception, leaving the table holding only the levels read before it.
    /// </summary>
    public void SlotsInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList SlotNodeList = m_xmlDoc.SelectNodes("root/slots");
        if (SlotNodeList != null)
        {
            // An empty slot list returns before Clear, so the previous table survives a reply with
            // no levels, and no event is raised.
            if (SlotNodeList.Count == 0) { return; }
            m_MissionDic.Clear();
            for (int i = 0; i < SlotNodeList.Count; i++)
            {
                MissionInfo temp = new MissionInfo();

                temp.Id = int.Parse(SlotNodeList[i].Attributes["sid"].Value);
                if (SlotNodeList[i].Attributes["res"] != null)
                {
                    temp.DownUrl = SlotNodeList[i].Attributes["res"].Value;
                }
                if (SlotNodeList[i].Attributes["levelani"] != null)
                {
                  temp.IconAniUrl = SlotNodeList[i].Attributes["levelani"].Value;
                }
                if (SlotNodeList[i].Attributes["sicon"] != null)
                {
                    temp.IconUrl = SlotNodeList[i].Attributes["sicon"].Value;
                }
                temp.FreeTime = int.Parse(SlotNodeList[i].Attributes["free"].Value);
                temp.FreeAll = int.Parse(SlotNodeList[i].Attributes["freenum"].Value);
                // Float fields are parsed with the invariant culture so a "." decimal separator
                // works whatever the device locale.
                temp.FreeBonusAll = float.Parse(SlotNodeList[i].Attributes["freebonus"].Value, CultureInfo.InvariantCulture);
                temp.MiniGame = int.Parse(SlotNodeList[i].Attributes["game"].Value);
                if (SlotNodeList[i].Attributes["gametype"] != null)
                {
                    temp.GameType = (EM_MiniGameType)int.Parse(SlotNodeList[i].Attributes["gametype"].Value);
                }
                if (SlotNodeList[i].Attributes["index"] != null)
                {
                    // When "index" is absent the level keeps Index 0 and is stored under key 0.
                    temp.Index = int.Parse(SlotNodeList[i].Attributes["index"].Value);//序号
                }
                if (SlotNodeList[i].Attributes["pool"] != null)
                {
                    temp.RewardPool= int.Parse(SlotNodeList[i].Attributes["pool"].Value); //奖励池
                }
                if (SlotNodeList[i].Attributes["rule"] != null)
                {
                    temp.OpenRule = int.Parse(SlotNodeList[i].Attributes["rule"].Value);//开启规则
                }
                if (SlotNodeList[i].Attributes["require"] != null)
                {
                    temp.askType = int.Parse(SlotNodeList[i].Attributes["require"].Value);
                }
                if (SlotNodeList[i].Attributes["ask"] != null)
                {
                    temp.askValue = int.Parse(SlotNodeList[i].Attributes["ask"].Value);
                }
                if (SlotNodeList[i].Attributes["name"] != null)
                {
                    temp.name = SlotNodeList[i].Attributes["name"].Value;//关卡名字
                }
                if (SlotNodeList[i].Attributes["icons"] != null)
                {
                    temp.icon = SlotNodeList[i].Attributes["icons"].Value;//关卡icon
                }
                if (SlotNodeList[i].Attributes["resize"] != null)
                {
                    temp.FileSize = long.Parse(SlotNodeList[i].Attributes["resize"].Value);//文件大小
                }
                temp.LastUseBet = float.Parse(SlotNodeList[i].Attributes["defBet"].Value, CultureInfo.InvariantCulture);
                if (SlotNodeList[i].Attributes["levelbet"] != null)
                {
                    temp.ConstUseBet = float.Parse(SlotNodeList[i].Attributes["levelbet"].Value, CultureInfo.InvariantCulture);//注码
                }
                // isOpen 0 means locked; any other number unlocks the level.
                temp.islcok = int.Parse( SlotNodeList[i].Attributes["isOpen"].Value)==0;//是否开启
                temp.isRace = int.Parse(SlotNodeList[i].Attributes["istm"].Value)==1;//是否是锦标赛
                temp.NeedVer = float.Parse(SlotNodeList[i].Attributes["sv"].Value, CultureInfo.InvariantCulture);

                if (SlotNodeList[i].Attributes["stype"] != null)
                {
                    temp.SlotsType = new List<string>(SlotNodeList[i].Attributes["stype"].Value.Split(','));//关卡类别
                }

                if (SlotNodeList[i].Attributes["show"] != null)
                {
                    // Expected form "q,b,f,triggers[,m]": for "1,0,1,2_5,1" IsQuickRoll and
                    // IsMovieFont become true, IsMovieBack false, requireMovie gets triggers 2 and
                    // 5, and IsUseMiniGame becomes true. At least four comma-separated parts are
                    // needed.
                    string[] showSet = SlotNodeList[i].Attributes["show"].Value.Split(',');//影片idx
                    temp.IsQuickRoll = int.Parse(showSet[0]) == 1;//快速滚动
                    temp.IsMovieBack = int.Parse(showSet[1]) == 1;//背景影片idx
                    temp.IsMovieFont = int.Parse(showSet[2]) == 1;//字幕影片idx
                    // A fourth part of "0" means no movie triggers, leaving requireMovie empty.
                    if (showSet[3] != "0")
                    {
                        string[] movieSet = showSet[3].Split('_');//影片trigger idx
                        for (int j = 0; j < movieSet.Length; j++)
                        {
                            temp.requireMovie.Add((EM_PlayMovieTrigger)int.Parse(movieSet[j]));
                        }
                    }
                   
                    // The fifth part is optional; without it the mini game flag is false and a
                    // warning is logged.
                    if (showSet.Length > 4) { temp.IsUseMiniGame = int.Parse(showSet[4]) == 1; }//迷你游戏idx
                    else
                    {
                        temp.IsUseMiniGame = false;
                        UnityEngine.Debug.LogWarning("小游戏模板信息没有收到");
                    }
                }

                // The tournament attributes are required only for levels flagged as a race; other
                // levels keep zero times and an empty pool.
                if (temp.isRace)
                {
                    temp.AllTime = int.Parse(SlotNodeList[i].Attributes["tmdutime"].Value);
                    temp.CloseTime = int.Parse(SlotNodeList[i].Attributes["tmtime"].Value);
                    temp.RacePool = SlotNodeList[i].Attributes["tmpool"].Value;
                    temp.popleNum = int.Parse(SlotNodeList[i].Attributes["tmplayers"].Value);
                }

                if (SlotNodeList[i].Attributes["isnew"] != null)
                {
                    temp.isNew = int.Parse(SlotNodeList[i].Attributes["isnew"].Value) == 1;
                }
                else
                {
                    temp.isNew = false;
                }

                // On a repeated Index the first level read is kept and the later one is logged and
                // dropped, though the rest of the loop still fills the dropped object.
                if (m_MissionDic.ContainsKey(temp.Index))
                {
                    UnityEngine.Debug.LogError("收到重复序号的关卡，关卡序号为:" + temp.Index);
                }
                else
                {
                    m_MissionDic.Add(temp.Index, temp);
                }

                // The entry is already in the table, but temp is the same object, so the icon
                // fields set from here on still reach the stored level.
                if (SlotNodeList[i].Attributes["iconbet"] != null)
                {
                    if (SlotNodeList[i].Attributes["iconbet"].Value == string.Empty)
                    { temp.IconBet = null; }
                    else
                    {
                        // Pairs are "bet_count" separated by commas: "1.5_3,2_4" gives {1.5: 3, 2:
                        // 4}.
                        string[] iconMulSet = SlotNodeList[i].Attributes["iconbet"].Value.Split(',');//iconmul
                        temp.IconBet.Clear();
                        foreach (string info in iconMulSet)
                        {
                            string[] iconMul = info.Split('_');
                            temp.IconBet.Add(float.Parse(iconMul[0], CultureInfo.InvariantCulture), int.Parse(iconMul[1]));
                        }
                    }
                }
                else
                {
                    temp.IconBet = null;
                }
                if (SlotNodeList[i].Attributes["icon_num"] != null)
                {
                    temp.IconNowNum = int.Parse(SlotNodeList[i].Attributes["icon_num"].Value);
                }
                else
                {
                    temp.IconNowNum = 0;
                }
                if (SlotNodeList[i].Attributes["icon_nums"] != null)
                {
                    temp.IconFullNum = int.Parse(SlotNodeList[i].Attributes["icon_nums"].Value);
                }
                else
                {
                    temp.IconFullNum = 0;
                }
                if (SlotNodeList[i].Attributes["ic_bonus"] != null)
                {
                    temp.IconBonus = int.Parse(SlotNodeList[i].Attributes["ic_bonus"].Value);
                }
                else
                {
                    temp.IconBonus = 0;
                }
            }
            // Raised once after all nodes are processed, including when some were dropped as
            // duplicates.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk,null,null);
        }
    }

    /// <summary>
    /// Refreshes only levels whose Index is already in the table; unknown indexes are skipped and
    /// nothing is added or removed. Here "index", "name" and the other fields read below are all
    /// required.
    /// </summary>
    public void UpdateSlotsInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList SlotNodeList = m_xmlDoc.SelectNodes("root/slots");
        if (SlotNodeList != null)
        {
            if (SlotNodeList.Count == 0) { return; }
            for (int i = 0; i < SlotNodeList.Count; i++)
            {
                int index = int.Parse(SlotNodeList[i].Attributes["index"].Value);
                if (m_MissionDic.ContainsKey(index))
                {
                    m_MissionDic[index].Index = index;
                    m_MissionDic[index].Id = int.Parse(SlotNodeList[i].Attributes["sid"].Value);
                    m_MissionDic[index].name = SlotNodeList[i].Attributes["name"].Value;
                    m_MissionDic[index].FreeTime = int.Parse(SlotNodeList[i].Attributes["free"].Value);
                    m_MissionDic[index].MiniGame = int.Parse(SlotNodeList[i].Attributes["game"].Value);
                    m_MissionDic[index].LastUseBet = float.Parse(SlotNodeList[i].Attributes["defBet"].Value, CultureInfo.InvariantCulture);
                    m_MissionDic[index].islcok = int.Parse(SlotNodeList[i].Attributes["isOpen"].Value) == 0;//是否开启
                    m_MissionDic[index].isRace = int.Parse(SlotNodeList[i].Attributes["istm"].Value) == 1;//是否是锦标赛

                    // When a level is not a race its earlier tournament values are left as they
                    // were.
                    if (m_MissionDic[index].isRace)
                    {
                        m_MissionDic[index].AllTime = int.Parse(SlotNodeList[i].Attributes["tmdutime"].Value);
                        m_MissionDic[index].CloseTime = int.Parse(SlotNodeList[i].Attributes["tmtime"].Value);
                        m_MissionDic[index].RacePool = SlotNodeList[i].Attributes["tmpool"].Value;
                        m_MissionDic[index].popleNum = int.Parse(SlotNodeList[i].Attributes["tmplayers"].Value);
                    }
                }
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk, null, null);
        }
    }
    public override void F_ReSetData()
    {
    }
}
