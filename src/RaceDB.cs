/*
 * Holds tournament state for the current slot level and loads it from the server. Each F_Get
 * method posts a request carrying the current level's Id from the slots store, and the matching
 * callback parses the XML "result" node into shared fields, then raises RaceInfoChange or
 * RaceOpenValue so listeners re-read them. Rank lists are pipe-separated records of
 * comma-separated fields. F_GetRaceEnd sends the tournament id saved by RaceInfo_CallBack, so that
 * reply must arrive first for a real id to be sent. Two flags reset themselves when read, so each
 * raised state is reported once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
public class RaceDB : DataBase
{
    /// <summary>
    /// One player row; rank and points stay strings as received, and only VipLv is parsed to a
    /// number.
    /// </summary>
    public class RankInfo
    {
        public string UserId;
        public string FBID;
        public string rank;
        public string pts;
        public string reward;
        public string Nick;
        public int VipLv;
    }

    public class RaceInfo
    {
        public string m_RaceId;
        public int m_raceLenth;
        public int m_endLenth;
        public int m_PopNum;
        public string m_poolNum;
    }

    public class RaceEndInfo
    {
        public int Rank;
        public string Reward;
        public string Pts;
        public string RaceMissionName;
        public string VipMore;
    }

    public class HistoryInfo
    {
        public int index;
        public string missionName;
        public string reward;
        public string rank;
        public string WinTime;
    
    }
    bool m_isOpenRace = false;
    public bool V_IsOpenRace 
    {
        get { return m_isOpenRace; }
        set {m_isOpenRace = value;}
    }


    /// <summary>
    /// m_AllGetRewardInfo is keyed by the parsed rank, m_nearPopInfo by position in the received
    /// list starting at 0, and m_HistoryInfo by the record's own index number.
    /// </summary>
    Dictionary<int, RankInfo> m_AllGetRewardInfo = new Dictionary<int, RankInfo>();
    Dictionary<int, RankInfo> m_nearPopInfo = new Dictionary<int, RankInfo>();
    Dictionary<int, HistoryInfo> m_HistoryInfo = new Dictionary<int, HistoryInfo>();

    public int V_GetHistoryNum
    {
        get{ return m_HistoryInfo.Count; }
    }
    public int V_GetReawardNum
    {
        get { return m_AllGetRewardInfo.Count; }
    }


    RaceInfo m_raceInfo = new RaceInfo();
    public RaceInfo V_GetRaceInfo 
    {
        get { return m_raceInfo; }
    }

    RaceEndInfo m_raceEndInfo = new RaceEndInfo();
    public RaceEndInfo V_GetRaceEndInfo
    {
        get { return m_raceEndInfo; }
    }

    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };

    bool m_isJustEndRace = false;
    /// <summary>
    /// Read-once: a true value is returned one time and cleared by that read, so a second read
    /// returns false until it is set again.
    /// </summary>
    public bool V_JustEndRace
    {
        get 
        {
            if (m_isJustEndRace)
            { 
                m_isJustEndRace = false;
                return true;
            }
            return false;

        }
        set { m_isJustEndRace = value; }
    }
    bool m_isHaveRankBonus = false;
    /// <summary>
    /// Read-once like V_JustEndRace; it has no setter and is raised only when the open-check reply
    /// carries end-of-race results.
    /// </summary>
    public bool V_HasRankBonus
    {
        get
        {
            if (m_isHaveRankBonus)
            {
                m_isHaveRankBonus = false;
                return true;
            }
            return false;
        }
    }
    bool m_getRankBonus = false;
    /// <summary>
    /// Unlike V_HasRankBonus this flag stays set until a caller clears it.
    /// </summary>
    public bool V_GetRankBonus
    {
        get { return m_getRankBonus; }
        set { m_getRankBonus = value; }
    }
    public RaceDB() : base()
    { }
    public override void F_InitData()
    { }


    protected override void CheckAllDataReal()
    { }

    public void F_GetRaceInfo()
    {
        NetManager.RequestCallbackStringTable call = new NetManager.RequestCallbackStringTable(RaceInfo_CallBack);
        Hashtable pars = new Hashtable();
        pars.Add("sid", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("tournament", pars, call);
    }
    /// <summary>
    /// A tournament id of "0" means none is running: the open flag goes false, RaceOpenValue is
    /// raised, and the other race fields keep their old values. Otherwise the "times", "time",
    /// "players" and "pool" attributes are required.
    /// </summary>
    void RaceInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode raceMain = m_xmlDoc.SelectSingleNode("result");
        if (raceMain != null)
        {
            m_raceInfo.m_RaceId = raceMain.Attributes["tid"].Value;
            if (m_raceInfo.m_RaceId != "0")
            {
                m_raceInfo.m_raceLenth = int.Parse(raceMain.Attributes["times"].Value);
                m_raceInfo.m_endLenth = int.Parse(raceMain.Attributes["time"].Value);
                m_raceInfo.m_PopNum = int.Parse(raceMain.Attributes["players"].Value);
                m_raceInfo.m_poolNum = raceMain.Attributes["pool"].Value;


                // Cleared before parsing, so an empty or absent rank attribute leaves no nearby
                // rows from an earlier reply.
                m_nearPopInfo.Clear();
                if (raceMain.Attributes["rank"] != null)
                {
                    if (string.IsNullOrEmpty(raceMain.Attributes["rank"].Value))
                    {
                        UnityEngine.Debug.LogError("比赛排名信息为空");
                    }
                    else
                    {
                        // Each record is "fbid,rank,pts,nick,userid,vip": "f1,3,120,nick,77,2"
                        // gives rank "3", UserId "77" and VipLv 2, stored under its position in
                        // the list.
                        string[] rankInfos = raceMain.Attributes["rank"].Value.Split('|');
                        for (int i = 0; i < rankInfos.Length; i++)
                        {
                            string[] oneRank = rankInfos[i].Split(',');
                            RankInfo rankTemp = new RankInfo();
                            rankTemp.FBID = oneRank[0];
                            rankTemp.rank = oneRank[1];
                            rankTemp.pts = oneRank[2];
                            rankTemp.Nick = oneRank[3];
                            rankTemp.UserId = oneRank[4];
                            rankTemp.VipLv = int.Parse(oneRank[5]);
                            m_nearPopInfo.Add(i, rankTemp);
                        }
                    }

                }
                //开启锦标赛
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceInfoChange, null, null);
            }
            else
            {
                m_isOpenRace = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceOpenValue, null, null);
            }
        }
    }

    public void F_GetRaceMore()
    {
        NetManager.RequestCallbackStringTable call = new NetManager.RequestCallbackStringTable(RaceMore_CallBack);
        Hashtable pars = new Hashtable();
        pars.Add("sid", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("tournament_more", pars, call);
    }

    /// <summary>
    /// Both the "winplayers" and "history" attributes must be present, even if empty; the two
    /// tables are cleared first, so an empty attribute leaves that table empty.
    /// </summary>
    void RaceMore_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode raceMain = m_xmlDoc.SelectSingleNode("result");
        if (raceMain != null)
        {
            m_AllGetRewardInfo.Clear();
            m_HistoryInfo.Clear();

            if (raceMain.Attributes["winplayers"].Value != string.Empty)
            {
                // Winner records carry a reward as a fourth field, giving seven fields, and are
                // keyed by their rank parsed as a number, so two records with the same rank make
                // Add throw.
                string[] winInfos = raceMain.Attributes["winplayers"].Value.Split('|');
                for (int i = 0; i < winInfos.Length; i++)
                {
                    string[] oneRank = winInfos[i].Split(',');
                    RankInfo rankTemp = new RankInfo();
                    rankTemp.FBID = oneRank[0];
                    rankTemp.rank = oneRank[1];
                    rankTemp.pts = oneRank[2];
                    rankTemp.reward = oneRank[3];
                    rankTemp.Nick = oneRank[4];
                    rankTemp.UserId = oneRank[5];
                    rankTemp.VipLv = int.Parse(oneRank[6]);
                    m_AllGetRewardInfo.Add(int.Parse(rankTemp.rank), rankTemp);
                }
            }

            if (!string.IsNullOrEmpty(raceMain.Attributes["history"].Value))
            {
                // History records are "index,name,rank,reward,time", keyed by the first field.
                string[] historInfos = raceMain.Attributes["history"].Value.Split('|');
                for (int i = 0; i < historInfos.Length; i++)
                {
                    string[] histor = historInfos[i].Split(',');
                    HistoryInfo historyTemp = new HistoryInfo();
                    historyTemp.index = int.Parse(histor[0]);
                    historyTemp.missionName = histor[1];
                    historyTemp.rank = histor[2];
                    historyTemp.reward = histor[3];
                    historyTemp.WinTime = histor[4];
                    m_HistoryInfo.Add(historyTemp.index, historyTemp);
                }
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceInfoChange, null, null);
        }
    }

    /// <summary>
    /// Sends the id stored by the last RaceInfo_CallBack; before that reply it is null.
    /// </summary>
    public void F_GetRaceEnd()
    {
        NetManager.RequestCallbackStringTable call = new NetManager.RequestCallbackStringTable(RaceEnd_CallBack);
        Hashtable pars = new Hashtable();
        pars.Add("sid", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id);
        pars.Add("tid", m_raceInfo.m_RaceId);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("tournament_result", pars, call);
    }
    void RaceEnd_CallBack(string xml)
    {

    } 

    public void F_GetRaceOpen()
    {
        NetManager.RequestCallbackStringTable call = new NetManager.RequestCallbackStringTable(RaceOpen_CallBack);
        Hashtable pars = new Hashtable();
        pars.Add("sid", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id);
       // Unlike the other requests this also sends the account id from the level store.
       pars.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("istournament", pars, call);
    }
    /// <summary>
    /// RaceOpenValue is raised before the end-of-race fields are read, so a listener running at
    /// that moment still sees the previous results.
    /// </summary>
    void RaceOpen_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode resultN = m_xmlDoc.SelectSingleNode("result");
        if (resultN != null)
        {
            m_isOpenRace = int.Parse(resultN.Attributes["isopen"].Value)==1;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceOpenValue, null, null);

            // A rank attribute means a finished tournament has results: score, bonus, level,
            // vipbonus and plg are then required, the player point is updated, and both bonus
            // flags are raised.
            if (resultN.Attributes["rank"] != null)
            {
                m_raceEndInfo.Rank = int.Parse(resultN.Attributes["rank"].Value);
                m_raceEndInfo.Pts = resultN.Attributes["score"].Value;
                m_raceEndInfo.Reward = resultN.Attributes["bonus"].Value;
                m_raceEndInfo.RaceMissionName = resultN.Attributes["level"].Value;
                m_raceEndInfo.VipMore = resultN.Attributes["vipbonus"].Value;

                int newPoint = int.Parse(resultN.Attributes["plg"].Value);
                m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(newPoint);

                m_isHaveRankBonus = true;
                m_getRankBonus = true;
            }
        }
    }

    /// <summary>
    /// Callers pass a zero-based position while history keys start at 1, so index 0 reads key 1; a
    /// missing key logs and returns null.
    /// </summary>
    public RaceDB.HistoryInfo F_GetHistoryByIndex(int index)
    {
        if (m_HistoryInfo.ContainsKey(index +1))
        {
            return m_HistoryInfo[index+1];
        }
        else
        {
            UnityEngine.Debug.LogError("没有找到指定历史记录");
            return null;
        }
    }

    /// <summary>
    /// Same offset: index 0 returns the rank-1 winner.
    /// </summary>
    public RaceDB.RankInfo F_GetAllRankInfoByIndex(int index)
    {
        if (m_AllGetRewardInfo.ContainsKey(index +1))
        {
            return m_AllGetRewardInfo[index+1];
        }
        else
        {
            UnityEngine.Debug.LogError("没有找到对应序号的总排名信息");
            return null;
        }
    }

    /// <summary>
    /// No offset here because nearby rows are keyed from 0.
    /// </summary>
    public RaceDB.RankInfo F_GetNearRankInfoByIndex(int index)
    {
        if (m_nearPopInfo.ContainsKey(index))
        {
            return m_nearPopInfo[index];
        }
        else
        {
            UnityEngine.Debug.LogError("没有找到玩家附近排名信息" + index);
            return null;
        }
    }

    /// <summary>
    /// Compares each nearby row's UserId with the local player's id and returns that row's
    /// position, or -1 with an error log when the player is not in the list.
    /// </summary>
    public int F_GetSelfRankIndex()
    {
        foreach (var item in m_nearPopInfo)
        {
            if (item.Value.UserId == m_ControlMgr.m_DBMgr.m_LvDB.V_UserId)
            {
                return item.Key;
            }
           
        }
        UnityEngine.Debug.LogError("没有找到自己的比赛排名信息");
        return -1;
    }



    public override void F_GetGameDataFromServer()
    { }
    public override void F_ReSetData()
    { }
}
