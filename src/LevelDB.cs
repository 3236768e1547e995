/*
 * Keeps the player's session state: point balance, level and experience, the list of bet
 * multipliers with the chosen one, claim (pay) timing, daily bonus and friend ranking. Each F_Get*
 * method posts a named request through m_ControlMgr.m_WebHelper with a callback. The callback
 * parses the XML reply into the shared m_xmlDoc, overwrites fields and raises events through
 * m_EventMgr so listeners can refresh. UserInfo_CallBack fills m_Multiple, and the bet methods and
 * CanLevelUp_CallBack index into it, so it must hold at least one entry before they run.
 * V_IsLvUped and V_IsFBFirstLogin are one-shot flags that clear when read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class LevelDB : DataBase
{
  #region 玩家相关信息
  //用户登陆
  bool m_isFBLogin = false;

  //[等级相关]
  bool m_IsLvUped = false;
  /// <summary>
  /// Set true together with m_IsLvUped by CanLevelUp_CallBack, but reading it does not clear it; it
  /// stays set until the setter changes it.
  /// </summary>
  bool m_GetLvUpBonue = false;

  //玩家可以获得的倍率
  List<float> m_Multiple = new List<float>();

  /// <summary>
  /// Only F_ReSetData clears this inside the class; otherwise it is changed through its property.
  /// </summary>
  bool m_IsGetFriendSort = false;
  bool m_NotGetFriendSort = false;

  /// <summary>
  /// Keyed by the server's sort rank. F_GetFriendSortByIndex looks up index + 1, so ranks are
  /// expected to start at 1.
  /// </summary>
  Dictionary<int, FBFriendSort> m_FriendSort = new Dictionary<int, FBFriendSort>();

  // [玩家Pay信息]
  public class PlayerPay
  {
    /// <summary>
    /// Filled from the getSlotClaim reply attributes claimtime, lasttime, onetime, claimgold,
    /// onegold, bonus and stu, in field order. m_PayNum is also overwritten by the pay attribute of
    /// a level-up reply.
    /// </summary>
    public int m_coolPayTime = 0;
    public int m_PassTime = 0;
    public int m_PayInterval = 0;
    public int m_PayNum = 0;
    public float m_PartPay = 0f;
    public int m_GetPay = 0;

    /// <summary>
    /// True when the reply's stu is 1. Together with m_GetPay &lt;= 0, it marks a claim as failed
    /// in UserCollect_CallBack.
    /// </summary>
    public bool m_stu = false;
  }

  // [FB好友排名]
  public class FBFriendSort
  {
    /// <summary>
    /// Taken from the sort attribute and used as the key in m_FriendSort. LV and exp stay as the
    /// raw attribute strings.
    /// </summary>
    public int Index;
    public int vipLv;
    public string FBID;
    public string LV;
    public string exp;
    public string nick;
  }

  // [Day Bonus Pay]
  public class DayBonusPay
  {
    //存储各天情况
    public SortedDictionary<string, string> dayBonus = new SortedDictionary<string, string>();

    //天数
    public int day = 0;

    //领取的奖励
    public int Bonus = 0;

    /// <summary>
    /// Set only after a daily-bonus reply is parsed. Starting at 0, the first status query is never
    /// throttled.
    /// </summary>
    public long LastTicks = 0;

    //领取标志
    public bool sign = false;

   /// <summary>
   /// DateTime ticks are 100 ns, so there are 10,000,000 per second. 1800 s × 10,000,000 =
   /// 18,000,000,000 ticks, which is 30 minutes.
   /// </summary>
   public long differTicks = 1800 * 10000000L;
  }

  /// <summary>
  /// Updates through F_SetPlayerPoint raise PlayerInfoChange. UserInfo_CallBack writes the field
  /// directly instead.
  /// </summary>
  long m_NowPoint = 0;
  int m_level = 0;        // 等级
  long m_exp = 0;		      // 当前等级领取Exp
  long m_allExp = 0;      // 领取累积总Exp
  long m_needExp = 0;     // 升级需要的Exp
  long m_NowNeedExp = 0;  // 当前等级升级进度
  int m_LvUpBouns = 0;    //升级奖励
  string m_LvUpOpenMission = string.Empty;//是否解锁关卡
  #endregion

  /// <summary>
  /// Index into m_Multiple. The bet methods keep it between 0 and Count - 1 and store the selected
  /// value per mission.
  /// </summary>
  int m_selMultIndex = 0;

  //FB好友data
  Dictionary<string, string> m_FBFriend = new Dictionary<string, string>();

  #region 属性

  public long V_GetNowPoint
  {
    get { return m_NowPoint; }
  }

  public int V_Level
  {
    get { return m_level; }
  }

  public long V_ExpNum
  {
    get { return m_allExp; }
  }

  public long V_CutExpNum
  {
    get { return m_exp; }
  }

  /// <summary>
  /// The min and max getters read the first and last entries. CanLevelUp_CallBack also treats the
  /// last entry as the current top bet.
  /// </summary>
  public float V_UseBet
  {
    get { return m_Multiple[m_selMultIndex]; }
  }

  public float V_MinBet
  {
    get { return m_Multiple[0]; }
  }

  public float V_MaxBet
  {
    get { return m_Multiple[m_Multiple.Count - 1]; }
  }

  public long V_NeedExpNum
  {
    get { return m_needExp; }
  }

  public long V_NowNeedExpNum
  {
    get { return m_NowNeedExp; }
  }

  string m_userId = "0";
  public string V_UserId
  {
    set { m_userId = value; }
    get { return m_userId; }
  }

  PlayerPay m_PlayerPayInfo = new PlayerPay();
  public PlayerPay V_PlayerPay
  {
    get { return m_PlayerPayInfo; }
  }

  int m_bagNum = 0;
  public int V_BagNum
  {
    get { return m_bagNum; }
    set { m_bagNum = value; }
  }

  string m_userName = string.Empty;
  public string V_UserNickName
  {
    get { return m_userName; }
    set { m_userName = value; }
  }

  Dictionary<string, string> m_friend = null;
  public Dictionary<string, string> V_Friend
  {
    get { return m_friend; }
    set { m_friend = value; }
  }

  /// <summary>
  /// One-shot: returns true once after a level-up reply, then false until the next one.
  /// </summary>
  public bool V_IsLvUped
  {
    get
    {
      if (m_IsLvUped)
      {
        m_IsLvUped = false;
        return true;
      }
      return false;
    }
  }

  public bool V_GetLvUpBonue
  {
    get { return m_GetLvUpBonue; }
    set { m_GetLvUpBonue = value; }
  }

  public int V_LvUpGetBonus
  {
    get { return m_LvUpBouns; }
  }

  /// <summary>
  /// -1 means no new bet. A level-up reply sets it to the new last multiplier when that exceeds the
  /// previous last one.
  /// </summary>
  float m_NewBetCanUse = -1f;
  public float V_NewBet
  {
    get { return m_NewBetCanUse; }
  }

  public string V_LvUpOpenMission
  {
    get { return m_LvUpOpenMission; }
  }

  public bool V_IsFbLogin
  {
    get { return m_isFBLogin; }
    set { m_isFBLogin = value; }
  }

  string m_fbId = string.Empty;
  public string V_FBAccount
  {
    get { return m_fbId; }
    set { m_fbId = value; }
  }


  string m_userHeadPic = string.Empty;
  public string V_FBHeadImgAddress
  {
    get { return m_userHeadPic; }
    set { m_userHeadPic = value; }
  }

  public int V_FBFriendSortNum
  {
    get { return m_FriendSort.Count; }
  }

  public Dictionary<string, string> V_FBFriend
  {
    get { return m_FBFriend; }
  }


  public bool V_IsGetFriendSort
  {
    get { return m_IsGetFriendSort; }
    set { m_IsGetFriendSort = value; }
  }

  public bool V_NotGetFriendSort
  {
    get { return m_NotGetFriendSort; }
    set { m_NotGetFriendSort = value; }
  }

  bool m_IsFirstFBLogin = false;
  /// <summary>
  /// One-shot like V_IsLvUped: true once after a player-info reply with isfb = 1.
  /// </summary>
  public bool V_IsFBFirstLogin
  {
    get
    {
      if (m_IsFirstFBLogin)
      {
        m_IsFirstFBLogin = false;
        return true;
      }
      return false;
    }
  }

  bool m_IsFBLiked = false;
  public bool V_IsFBLiked
  {
    get { return m_IsFBLiked; }
  }

  public DayBonusPay V_PlayerDayPayBonus
  {
    get { return m_PlayerDayBonus; }
  }

  #endregion

  DayBonusPay m_PlayerDayBonus = new DayBonusPay();

  // XML
  XmlDocument m_xmlDoc = new XmlDocument();

  public LevelDB() { }


  #region 初始化

  public override void F_InitData() { }

  protected override void CheckAllDataReal() { }


  // 重载
  public override void F_GetGameDataFromServer() { }

  /// <summary>
  /// Clears only the friend-sort flag. Balance, level, bets and friend data are kept.
  /// </summary>
  public override void F_ReSetData()
  {
    m_IsGetFriendSort = false;
  }
  #endregion

  #region 玩家等级相关算法

  // 玩家创建点数
  public void F_ChangePlayerPoint(long changeNum)
  {
    // The change is applied only if the result is not negative. A change that would bring the
    // balance below zero is dropped without any effect.
    if (m_NowPoint + changeNum >= 0)
    {
      F_SetPlayerPoint(m_NowPoint + changeNum);
    }
  }

  /// <summary>
  /// Writes the value without a sign check and always raises PlayerInfoChange. The server callbacks
  /// call it only when the balance differs.
  /// </summary>
  public void F_SetPlayerPoint(long NowNum)
  {
    m_NowPoint = NowNum;
    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
  }

  // 玩家消费点数
  public bool F_IsEnoughPoint(long costPoint)
  {
    // A cost equal to the balance counts as enough.
    if (m_NowPoint >= costPoint)
    {
      return true;
    }
    return false;
  }

  // 增加玩家经验
  public void F_AddPlayerExp(long changeNum)
  {
    // m_allExp is capped at m_needExp, but m_exp is not. Example: allExp 90, needExp 100, add 30
    // gives allExp 100 and m_exp grows by the full 30. The event is sent either way.
    m_allExp += changeNum;

    m_exp += changeNum;
    if (m_allExp > m_needExp)
      m_allExp = m_needExp;

    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
  }

  public void F_SetPlayerExp(long AllExp, long NowExp)
  {
    // Acts only when the total changes. If AllExp equals the current total, NowExp is ignored and
    // no event is sent.
    if (m_allExp != AllExp)
    {
      m_allExp = AllExp;
      m_exp = NowExp;
      m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }
  }

  // 玩家选择倍数
  public float F_ChangeBet(bool isAdd)
  {
    // Wraps in both directions. With 4 entries, index 3 + 1 gives 4 % 4 = 0, and index 0 - 1 goes
    // to 3. The new choice is saved before it is returned.
    if (isAdd)
    {
      m_selMultIndex++;
      m_selMultIndex = m_selMultIndex % m_Multiple.Count;
    }
    else
    {
      m_selMultIndex--;
      if (m_selMultIndex < 0)
        m_selMultIndex = m_Multiple.Count - 1;
    }
    SaveMissionUseBet();
    return m_Multiple[m_selMultIndex];
  }

  public float F_SetMaxBet()
  {
    m_selMultIndex = m_Multiple.Count - 1;
    SaveMissionUseBet();
    return m_Multiple[m_selMultIndex];
  }

  public float F_GetCanUseMaxBet()
  {
    // Returns the last entry without changing the selection or saving, unlike F_SetMaxBet.
    int MaxBetIndex = m_Multiple.Count - 1;
    return m_Multiple[MaxBetIndex];
  }

  public void F_SetPlayUseBet(float UseBet)
  {
    // Uses exact float equality. If no entry matches, the selection and the saved bet stay as they
    // were.
    for (int i = 0; i < m_Multiple.Count; i++)
    {
      if (m_Multiple[i] == UseBet)
      {
        m_selMultIndex = i;
        SaveMissionUseBet();
        return;
      }
    }
  }

  public float F_FindCanUseBet(int SlotsLineNum)
  {
    // Scans from the last entry down and picks the first one whose line count times multiplier
    // fits the balance. Example: [1, 2, 5], 20 lines, balance 50: 5 × 20 = 100 fails and 2 × 20 =
    // 40 fits, so index 1 is chosen. If nothing fits, it falls back to index 0.
    for (int i = m_Multiple.Count - 1; i >= 0; i--)
    {
      float Need = SlotsLineNum * m_Multiple[i];
      if (m_NowPoint >= Need)
      {
        m_selMultIndex = i;
        SaveMissionUseBet();
        return m_Multiple[m_selMultIndex];
      }
    }
    m_selMultIndex = 0;
    SaveMissionUseBet();
    return m_Multiple[0];
  }

  void SaveMissionUseBet()
  {
    // Stores the selected multiplier under the current mission id in the settings DB, so each bet
    // change is remembered per mission. V_NowMission must be set.
    int missionId = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.Id;
    m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionUseBet(missionId, m_Multiple[m_selMultIndex]);
  }
  #endregion

  #region User Info
  // 获取玩家基本信息
  public void F_GetUserInfo(EM_AccoutStyle style)
  {
    // Sends game version, nickname, account type, FB id and head icon. The reply is parsed by
    // UserInfo_CallBack.
    NetManager.RequestCallbackStringTable d = UserInfo_CallBack;

    Hashtable Param = new Hashtable();
    Param.Add("v", m_ControlMgr.m_PhoneHelper.V_GameVer);
    Param.Add("acc", m_userName);
    Param.Add("accType", (int)style);
    Param.Add("aid", m_fbId);
    Param.Add("icon", m_userHeadPic);
    m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerInfo", Param, d);
  }

  public void UserInfo_CallBack(string xml)
  {
    // m_xmlDoc is shared by every callback, and each LoadXml replaces whatever the previous reply
    // left.
    m_xmlDoc.LoadXml(xml);
    XmlNode node = m_xmlDoc.SelectSingleNode("root/account");

    if (node != null)
    {
      // A flag of 1 shows an account error alert, but parsing still continues with the player
      // node.
      int intFlag = int.Parse(node.Attributes["flag"].Value);
      if (intFlag == 1)
      {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.accountErr).ToString(), null, string.Empty);
      }
    }

    node = m_xmlDoc.SelectSingleNode("root/player");
    if (node != null)
    {
      // The list is rebuilt from the comma-separated bet attribute, parsed with the invariant
      // culture so '.' is the decimal mark on any locale. The selection then moves to the last
      // entry.
      m_Multiple.Clear();

      m_userId = node.Attributes["id"].Value;
      m_NowPoint = long.Parse(node.Attributes["gold"].Value);
      m_level = int.Parse(node.Attributes["lv"].Value);

      m_exp = long.Parse(node.Attributes["cutexp"].Value);
      m_allExp = long.Parse(node.Attributes["exp"].Value);
      m_needExp = long.Parse(node.Attributes["expup"].Value);
      m_NowNeedExp = long.Parse(node.Attributes["cutexpup"].Value);

      //是新账号fb
      m_IsFirstFBLogin = int.Parse(node.Attributes["isfb"].Value) == 1 ? true : false;
      m_IsFBLiked = int.Parse(node.Attributes["isfblike"].Value) == 1 ? true : false;

      string svData = node.Attributes["bet"].Value;
      string[] MultipleStr = svData.Split(',');

      for (int i = 0; i < MultipleStr.Length; i++)
      {
        m_Multiple.Add(float.Parse(MultipleStr[i], CultureInfo.InvariantCulture));
      }
      m_selMultIndex = m_Multiple.Count - 1;
    }
    // playerInfoOk is raised even when the reply has no player node.
    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.playerInfoOk, null, null);
  }


  public void F_GetUserCanLevelUp()
  {
    NetManager.RequestCallbackStringTable d = CanLevelUp_CallBack;
    // Sends getSlotLvlUp with no parameters.
    m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotLvlUp", null, d);
  }

  void CanLevelUp_CallBack(string xml)
  {
    m_xmlDoc.LoadXml(xml);
    XmlNode userNode = m_xmlDoc.SelectSingleNode("root/player");

    if (userNode != null)
    {
      //金币
      long newPoint = long.Parse(userNode.Attributes["gold"].Value);
      // Goes through F_SetPlayerPoint only when the gold differs, so an unchanged balance raises
      // no extra event.
      if (m_NowPoint != newPoint)
        F_SetPlayerPoint(newPoint);

      //等级
      m_level = int.Parse(userNode.Attributes["lv"].Value);
      m_exp = long.Parse(userNode.Attributes["cutexp"].Value);
      m_allExp = long.Parse(userNode.Attributes["exp"].Value);
      m_needExp = long.Parse(userNode.Attributes["expup"].Value);
      m_NowNeedExp = long.Parse(userNode.Attributes["cutexpup"].Value);


      //Pay信息
      m_PlayerPayInfo.m_PayNum = int.Parse(userNode.Attributes["pay"].Value);
      m_LvUpBouns = int.Parse(userNode.Attributes["lvbonus"].Value);
      m_LvUpOpenMission = userNode.Attributes["openLevel"].Value;

      // A non-empty openLevel makes the mission DB re-check which missions the new level opens.
      if (m_LvUpOpenMission != string.Empty)
      {
        m_ControlMgr.m_DBMgr.m_MissionDB.CheckIsMissionIsOpen(m_level);
      }

      string svData = userNode.Attributes["bet"].Value;
      string[] MultipleStr = svData.Split(',');

      //倍率
      float MaxBet = m_Multiple[m_Multiple.Count - 1];//当前最大倍数
      // The old top bet is read before the list is cleared below, so this order matters. Example:
      // old last 5 and new "1,2,5,10" give 10 > 5, so m_NewBetCanUse = 10. A new list ending in 5
      // gives -1.
      float NewBet = float.Parse(MultipleStr[MultipleStr.Length - 1], CultureInfo.InvariantCulture);//newBet

      // 是否是新BET
      if (NewBet > MaxBet)
      {
        m_NewBetCanUse = float.Parse(MultipleStr[MultipleStr.Length - 1], CultureInfo.InvariantCulture);
      }
      else
      {
        m_NewBetCanUse = -1;
      }

      m_Multiple.Clear();
      for (int i = 0; i < MultipleStr.Length; i++)
      {
        m_Multiple.Add(float.Parse(MultipleStr[i], CultureInfo.InvariantCulture));
      }

      m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);

      // Both flags are set after PlayerInfoChange is sent, and only when the reply had a player
      // node.
      m_IsLvUped = true;
      m_GetLvUpBonue = true;
    }

    // Each root/slot node with an iconbet attribute replaces that mission's IconBet. The value is
    // comma-separated bet_count pairs, e.g. "1.5_3,2_4" becomes entries 1.5 → 3 and 2 → 4. Slots
    // without iconbet are left untouched.
    XmlNodeList MissionIconBetNode = m_xmlDoc.SelectNodes("root/slot");
    if (MissionIconBetNode != null && MissionIconBetNode.Count > 0)
    {
      for (int i = 0; i < MissionIconBetNode.Count; i++)
      {
        if (MissionIconBetNode[i].Attributes["iconbet"] != null)
        {
          MissionDB.MissionInfo tmpInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById(int.Parse(MissionIconBetNode[i].Attributes["id"].Value));
          //在这里重置关卡的iconbet
          tmpInfo.IconBet.Clear();
          string[] Betstr = MissionIconBetNode[i].Attributes["iconbet"].Value.Split(',');
          foreach (string bet in Betstr)
          {
            string[] BetNum = bet.Split('_');
            //关卡图标可用的倍数
            tmpInfo.IconBet.Add(float.Parse(BetNum[0], CultureInfo.InvariantCulture), int.Parse(BetNum[1]));
          }
        }
      }
    }
  }
  #endregion

  #region 领取pay
  public void F_GetUserCollect(int isCollect = 0)
  {
    NetManager.RequestCallbackStringTable d = UserCollect_CallBack;

    Hashtable Param = new Hashtable();
    // isCollect is sent as stu; isnew is always "1".
    Param.Add("stu", isCollect);
    Param.Add("isnew", "1");
    m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotClaim", Param, d);
  }

  public void UserCollect_CallBack(string xml)
  {
    m_xmlDoc.LoadXml(xml);
    XmlNode node = m_xmlDoc.SelectSingleNode("root/player");

    if (node != null)
    {
      m_PlayerPayInfo.m_coolPayTime = int.Parse(node.Attributes["claimtime"].Value);
      m_PlayerPayInfo.m_PassTime = int.Parse(node.Attributes["lasttime"].Value);
      m_PlayerPayInfo.m_PayInterval = int.Parse(node.Attributes["onetime"].Value);
      m_PlayerPayInfo.m_PayNum = int.Parse(node.Attributes["claimgold"].Value);
      m_PlayerPayInfo.m_PartPay = float.Parse(node.Attributes["onegold"].Value, CultureInfo.InvariantCulture);
      m_PlayerPayInfo.m_GetPay = int.Parse(node.Attributes["bonus"].Value);
      m_PlayerPayInfo.m_stu = int.Parse(node.Attributes["stu"].Value) == 1 ? true : false;
      // bagnum is optional. The other attributes read here must be present.
      if (node.Attributes["bagnum"] != null)
      {
        m_bagNum = int.Parse(node.Attributes["bagnum"].Value);
      }

      long newPoint = long.Parse(node.Attributes["gold"].Value);
      if (m_NowPoint != newPoint)
        F_SetPlayerPoint(newPoint);

      // A claim counts as failed only when stu is 1 and the bonus is not positive. Otherwise
      // CollectOk is raised, including when stu is 0. A reply without a player node gives
      // CollectNotOk.
      if (m_PlayerPayInfo.m_stu && m_PlayerPayInfo.m_GetPay <= 0)
      {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.BonusErr).ToString(), null, string.Empty);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectNotOk, null, null);
      }
      else
      {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectOk, null, null);
      }
    }
    else
    {
      m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectNotOk, null, null);
    }
  }
  #endregion

  #region 获取好友
  public void F_GetFBFriendSort()
  {
    NetManager.RequestCallbackStringTable d = FBFriend_CallBack;
    m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getFriendsList", null, d);
  }

  void FBFriend_CallBack(string xml)
  {
    m_xmlDoc.LoadXml(xml);
    XmlNodeList node = m_xmlDoc.SelectNodes("root/player");

    if (node != null)
    {
      // Both collections are rebuilt from scratch on every reply.
      m_FriendSort.Clear();
      m_FBFriend.Clear();
      for (int i = 0; i < node.Count; i++)
      {
        FBFriendSort tmpData = new FBFriendSort();
        tmpData.Index = int.Parse(node[i].Attributes["sort"].Value);
        tmpData.vipLv = int.Parse(node[i].Attributes["vipid"].Value);
        tmpData.FBID = node[i].Attributes["aid"].Value;
        tmpData.LV = node[i].Attributes["lvl"].Value;
        tmpData.exp = node[i].Attributes["exp"].Value;
        tmpData.nick = node[i].Attributes["acc"].Value;
        // A repeated aid makes Dictionary.Add throw. A repeated sort index is only logged, and the
        // first friend with it is kept.
        this.m_FBFriend.Add(tmpData.FBID, tmpData.nick);

        if (m_FriendSort.ContainsKey(tmpData.Index))
          Debug.LogError("好友排名已经存在了相同序号" + tmpData.Index);
        else
          m_FriendSort.Add(tmpData.Index, tmpData);
      }
      m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FriendListSortOk, null, null);
    }
    else
    {
      m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FriendListSortNotOk, null, null);
    }
  }

  /// <summary>
  /// Takes a zero-based position and maps it to the one-based rank key, e.g. index 0 reads rank 1.
  /// A missing rank is logged and returns null.
  /// </summary>
  public FBFriendSort F_GetFriendSortByIndex(int index)
  {
    if (m_FriendSort.ContainsKey(index + 1))
    {
      return m_FriendSort[index + 1];
    }
    Debug.LogError("没有在好友排名中找到序号：" + index);
    return null;
  }
  #endregion

  #region 领取的DayBonus

  //FB签到奖励
  public bool F_GetUserDayBonus(bool isCollect)
  {
    // Returns true when a request was sent and false when a status query was skipped.
    Hashtable Param = new Hashtable();
    Param.Add("isnew", "1");

    //是获取奖励情况 还是领取奖励
    if (isCollect)
    {
      Param.Add("stu", "1");
      m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerDaily", Param, DayBonus_CallBack);
    }
    else
    {
      Param.Add("stu", "0");
      //距离上次访问超过三十分钟
      if (System.DateTime.Now.Ticks - m_PlayerDayBonus.LastTicks >= m_PlayerDayBonus.differTicks)
      {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerDaily", Param, DayBonus_CallBack);
      }
      else
      {
        return false;
      }
    }

    return true;
  }

  public void DayBonus_CallBack(string xml)
  {
    m_xmlDoc.LoadXml(xml);
    XmlNode node = m_xmlDoc.SelectSingleNode("root/player");

    if (node != null)
    {
      //获取天数信息
      string[] dayStr = node.Attributes["dailyBonus"].Value.Split(',');
      for (int i = 0; i < dayStr.Length; i++)
      {
        string[] str = dayStr[i].Split(':');

        // Each "day:value" pair is split on ':'. Existing keys are overwritten and keys missing
        // from this reply keep earlier values. SortedDictionary orders string keys, so "10" sorts
        // before "2".
        if (m_PlayerDayBonus.dayBonus.ContainsKey(str[0]))
        {
          m_PlayerDayBonus.dayBonus[str[0]] = str[1];
        }
        else
        {
          m_PlayerDayBonus.dayBonus.Add(str[0], str[1]);
        }
      }

      m_PlayerDayBonus.day = int.Parse(node.Attributes["days"].Value);
      m_PlayerDayBonus.Bonus = int.Parse(node.Attributes["bonus"].Value);
      m_PlayerDayBonus.sign = int.Parse(node.Attributes["isdaily"].Value) == 1 ? true : false;

      bool stu = int.Parse(node.Attributes["stu"].Value) == 1 ? true : false;
      if (stu && m_PlayerDayBonus.Bonus <= 0)
      {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.BonusErr).ToString(), null, string.Empty);
      }

      // CheckDayBonus is raised before the balance is updated below, and F_SetPlayerPoint then
      // raises its own PlayerInfoChange.
      m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckDayBonus, null, null);

      long newPoint = long.Parse(node.Attributes["gold"].Value);
      if (m_NowPoint != newPoint)
        F_SetPlayerPoint(newPoint);

      // The throttle timestamp moves only when the reply had a player node.
      m_PlayerDayBonus.LastTicks = System.DateTime.Now.Ticks;
    }
  }
  #endregion
  #region FB 爱心奖励
  //FBLike奖励 --- 点击即可获取
  public void F_GetUserFBLikeBonus()
  {
    Hashtable Param = new Hashtable();
    Param.Add("like", "1");

    m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerFBLike", Param, FBLikeBonus_CallBack);
  }

  void FBLikeBonus_CallBack(string xml)
  {
    // Marked as liked before the reply is parsed, whatever it contains.
    m_IsFBLiked = true;
    m_xmlDoc.LoadXml(xml);

    // This reply's player node is looked up at the document's top level, not under root like the
    // other replies.
    XmlNode node = m_xmlDoc.SelectSingleNode("player");

    if (node != null)
    {
      int bonus = int.Parse(node.Attributes["bonus"].Value);
      if (bonus > 0)
      {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, ((int)EM_ErrType.FBUserLike).ToString(), null, string.Empty);
      }

      long pay = long.Parse(node.Attributes["gold"].Value);
      if (m_NowPoint != pay)
      {
        F_SetPlayerPoint(pay);
        // CheckPay is raised only when the balance actually changed.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay, null, null);
      }
    }
  }
  #endregion
}
