/*
 * Keeps the player's local settings and per-mission bet values in two comma-separated files under
 * the resource path, and caches ranking, news, activity, shortfall-offer, notice and statistics
 * data fetched from the server. F_InitData must run first: it builds both file paths and loads
 * them, and SettingApply then pushes the loaded sound, cleanup and group values into other
 * managers. Every persisting setter rewrites the whole settings line through GetSavFileStr. Each
 * server request posts through the web helper with a callback that parses the reply into one
 * shared XmlDocument and replaces the matching dictionary, and most callbacks then raise an event
 * for listeners. Most lookup methods turn a zero-based UI index into the one-based key the replies
 * carry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

/// <summary>
/// Holds both file-backed settings and server-fed caches, so it relies on m_ControlMgr being set
/// before F_InitData or any request method is called.
/// </summary>
public class SettingDB : DataBase
{
    #region 常用數值

    /// <summary>
    /// 最後一天登入公告序號
    /// </summary>
    private int m_ShowIndex;

    /// <summary>
    /// 是否需要每日登入取得金幣獎勵(false:已領取)
    /// </summary>
    private bool m_NeedShowRate = false;

    /// <summary>
    /// 最後一次取得公告時間
    /// </summary>
    private long m_LastNewTicks;

    /// <summary>
    /// 不夠玩遊戲的配置ID
    /// </summary>
    private int m_notEnoughCoinId;

    /// <summary>
    /// 1代表不显示商店首页，0代表显示
    /// </summary>
    private int m_ifShopFirst;

    /// <summary>
    ///當所有的排行都拿到的時候
    /// </summary>
    private bool m_isAllRankOk;

    /// <summary>
    /// Written as the tenth field of the settings line; it starts at 1 and LoadSettingInfo raises a
    /// loaded 0 back to 1.
    /// </summary>
    private int m_ifNoviceTipsSave = 1;
    #endregion


    #region 文件相關
    /// <summary>
    /// 用來保存基礎信息的文件路徑
    /// </summary>
    private string m_savePath = string.Empty;
    /// <summary>
    /// File of mission-id and bet pairs, separate from the settings file so bets can be rewritten
    /// without touching settings.
    /// </summary>
    private string m_BetPath = string.Empty;

    /// <summary>
    /// 基礎設定信息
    /// </summary>
    private SettingInfo m_BaseInfoFile = new SettingInfo();

    /// <summary>
    /// 用來保存從服務器上取到的數據然後在前台解析數據的xml
    /// </summary>
    private XmlDocument m_xmlDoc = new XmlDocument();
    #endregion

    #region 排名用到的信息
    /// <summary>
    /// 用戶自己的排名信息
    /// </summary>
    private RankInfo m_SelfRank = new RankInfo();

    /// <summary>
    /// 保存用戶玩家排行資料
    /// </summary>
    private Dictionary<int, RankInfo> m_RankLv = new Dictionary<int, RankInfo>();

    /// <summary>
    /// 保存用戶玩家金幣排行資訊
    /// </summary>
    private Dictionary<int, RankInfo> m_RankWin = new Dictionary<int, RankInfo>();

    /// <summary>
    /// 保存用戶玩家倍率排行資訊
    /// </summary>
    private Dictionary<int, RankInfo> m_RankRatio = new Dictionary<int, RankInfo>();

    /// <summary>
    /// 保存用戶玩家遊戲贏取次數排行資訊
    /// </summary>
    private Dictionary<int, RankInfo> m_RankCont = new Dictionary<int, RankInfo>();

    #endregion

    #region 道具商城相關信息
    /// <summary>
    /// 用來保存最新消息的字典
    /// </summary>
    private Dictionary<int, NewInfo> m_NewInfo = new Dictionary<int, NewInfo>();
    /// <summary>
    /// 用以保存優惠活動
    /// </summary>
    private Dictionary<int, ActivityInfo> m_ActiveInfo = new Dictionary<int, ActivityInfo>();

    /// <summary>
    /// 不夠玩遊戲的配置
    /// </summary>
    private Dictionary<int, NotEnoughCoinsInfo> m_notEnoughCoinsInfo = new Dictionary<int, NotEnoughCoinsInfo>();
    #endregion

    #region 統計用信息
    /// <summary>
    /// 用戶自己的統計值
    /// </summary>
    private SettingDB.WinsLog m_SelfLog = new WinsLog();


    /// <summary>
    /// 上次取新聞公告時間與這次時間差距範圍
    /// </summary>
    private long m_differNewTicks = 30L * 60 * 1000 * 10000;

    #endregion


    #region 記錄每關上次使用的下注資訊

    /// <summary>
    /// Mission id to the last bet used for it; filled from Be.ach at init and rewritten to disk on
    /// every change.
    /// </summary>
    private Dictionary<int, float> m_UseBetInfo = new Dictionary<int, float>();

     

    #endregion

    /// <summary>
    /// m_xmlDoc is reused for every server reply, so its resolver is set once here.
    /// </summary>
    public SettingDB()
    {
        // With no resolver, LoadXml does not fetch external DTDs or entities referenced in a
        // server reply.
        m_xmlDoc.XmlResolver = null;
    }

    /// <summary>
    /// Both paths sit under V_ResPath, so m_DBMgr must already have that path before this runs;
    /// settings load before bets, and loading settings can already write the settings file.
    /// </summary>
    public override void F_InitData()
    {
        m_savePath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, "le.ach");
        m_BetPath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, "Be.ach");
        Debug.LogWarning("讀取地址爲：" + m_savePath);
        LoadSettingInfo();
        LoadUseBetInfo();
    }

    /// <summary>
    /// These three base overrides are empty; server data reaches this class only through the F_Get
    /// request methods and their callbacks below.
    /// </summary>
    protected override void CheckAllDataReal()
    {

    }

    public override void F_GetGameDataFromServer()
    {
    }

    public override void F_ReSetData()
    {

    }

    /// <summary>
    /// Every non-empty line of the file is parsed in turn and overwrites the same m_BaseInfoFile
    /// fields, so the last non-empty line wins; SettingApply runs once per parsed line.
    /// </summary>
    private void LoadSettingInfo()
    {
        ConfigHelper helperFile = new ConfigHelper();
        // A file that cannot be read falls to the else branch, which writes the SettingInfo
        // defaults so the next start finds a file.
        if (helperFile.F_ReadSavFile(this.m_savePath))
        {
            for (int i = 0; i < helperFile.V_SavLineNum; i++)
            {
                string msgStr = helperFile.F_GetSavFileByLine(i);
                if (msgStr != string.Empty)
                {
                    string[] tempInfo = msgStr.Split(new char[] { ',' });
                    // The first four fields are read unconditionally, so a line with fewer than
                    // four comma-separated fields throws here; fields five to ten are optional and
                    // get defaults when absent.
                    if (tempInfo.Length > 0)
                    {
                        m_BaseInfoFile.IsFBLogin = (EM_AccoutStyle)(int.Parse(tempInfo[0]));
                        m_BaseInfoFile.soundOpen = int.Parse(tempInfo[1]);
                        m_BaseInfoFile.effectOpen = int.Parse(tempInfo[2]);
                        m_BaseInfoFile.UsedUserId = tempInfo[3];
                        if (tempInfo.Length >= 5)
                        {
                            m_BaseInfoFile.ViewPlayStore = int.Parse(tempInfo[4]);
                        }
                        else {
                            // A line with only four fields goes through the V_IsVistPlay setter,
                            // which stores 0 and writes the settings file at once.
                            V_IsVistPlay = false;
                        }

                        if (tempInfo.Length >= 6)
                        {
                            m_BaseInfoFile.FBNick = tempInfo[5];
                        }
                        else
                        {
                            m_BaseInfoFile.FBNick = "0";
                        }

                        if (tempInfo.Length >= 7)
                        {
                            m_BaseInfoFile.FBUserId = tempInfo[6];
                        }
                        else
                        {
                            m_BaseInfoFile.FBUserId = "0";
                        }

                        if (tempInfo.Length >= 8)
                        {
                            m_BaseInfoFile.LastPlayMissionIndex = int.Parse(tempInfo[7]);
                        }
                        else
                        {
                            m_BaseInfoFile.LastPlayMissionIndex = 0;
                        }

                        if (tempInfo.Length >= 9)
                        {
                            m_BaseInfoFile.Clean4_5Res = int.Parse(tempInfo[8]);
                        }
                        else {
                            m_BaseInfoFile.Clean4_5Res = 0;
                        }

                        if (tempInfo.Length >= 10)
                        {
                            m_BaseInfoFile.IfNoviceTips = int.Parse(tempInfo[9]);
                        }
                        else {
                            m_BaseInfoFile.IfNoviceTips = 0;
                        }

                        // Example: a line with nine fields leaves IfNoviceTips at 0,
                        // m_ifNoviceTipsSave becomes 1, and the line is saved again with 1 as its
                        // tenth field.
                        m_ifNoviceTipsSave = m_BaseInfoFile.IfNoviceTips;
                        if (m_ifNoviceTipsSave == 0) {
                            m_ifNoviceTipsSave = 1;
                            SaveSettingInfo();
                        }

                        // Runs inside the loop, so the managers pick up the values of each parsed
                        // line.
                        SettingApply();
                    }
                }
            }
        }
        else
        {
            SaveSettingInfo();
        }
    }

    /// <summary>
    /// Writes one line built by GetSavFileStr, replacing whatever the file held, so every setter
    /// that calls this persists all fields together.
    /// </summary>
    private void SaveSettingInfo()
    {
        ConfigHelper helperFile = new ConfigHelper();
        helperFile.F_SaveFileInfo(m_savePath, GetSavFileStr(), false);
    }

    /// <summary>
    /// Field order must match the indexes LoadSettingInfo parses. The tenth field comes from
    /// m_ifNoviceTipsSave, not from m_BaseInfoFile.IfNoviceTips. Example: "0,1,1,0,0,0,0,3,1,1".
    /// </summary>
    private string GetSavFileStr()
    {
        string str = string.Empty;
        str = str + (int)m_BaseInfoFile.IsFBLogin + "," + m_BaseInfoFile.soundOpen + "," + m_BaseInfoFile.effectOpen;
        str = str + "," + m_BaseInfoFile.UsedUserId + "," + m_BaseInfoFile.ViewPlayStore + "," + m_BaseInfoFile.FBNick + "," + m_BaseInfoFile.FBUserId;
        str = str + "," + m_BaseInfoFile.LastPlayMissionIndex + "," + m_BaseInfoFile.Clean4_5Res + "," + m_ifNoviceTipsSave;
        return str;
    }

    /// <summary>
    /// Lines have the form "12,1.5|13,0.25"; all lines are merged into m_UseBetInfo, and a mission
    /// id seen again overwrites the earlier bet.
    /// </summary>
    private void LoadUseBetInfo() {
        ConfigHelper helperFile = new ConfigHelper();
        if (helperFile.F_ReadSavFile(this.m_BetPath))
        {
            for (int i = 0; i < helperFile.V_SavLineNum; i++)
            {
                string msgStr = helperFile.F_GetSavFileByLine(i);
                if (msgStr != string.Empty)
                {
                    int tempMisSid = 0;
                    float tempUseBet = 0f;
                    string[] pairs = msgStr.Split(new char[] { '|' });
                    // Each pair must hold an id and a bet; a pair without a comma throws when
                    // pair[1] is read, and a non-number throws in Parse.
                    for (int x = 0; x < pairs.Length; x++) {
                         string[] pair = pairs[x].Split(new char[] { ',' });
                         tempMisSid = int.Parse(pair[0]);
                         // float.Parse and the float ToString in GetSaveBetStr both use the
                         // invariant culture, so a decimal comma never meets the field separator.
                         tempUseBet = float.Parse(pair[1], CultureInfo.InvariantCulture);
                         if (m_UseBetInfo.ContainsKey(tempMisSid))
                         {
                             m_UseBetInfo[tempMisSid] = tempUseBet;
                         }
                         else
                         {
                             m_UseBetInfo.Add(tempMisSid, tempUseBet);
                         }
                    }
                   
                }
            }
        }
    }

    /// <summary>
    /// Rewrites the whole bet file from m_UseBetInfo, so the file always mirrors the dictionary
    /// after each change.
    /// </summary>
    private void SaveBetInfo()
    {
        ConfigHelper helperFile = new ConfigHelper();
        helperFile.F_SaveFileInfo(m_BetPath, GetSaveBetStr(), false);
    }

    /// <summary>
    /// Example: {12: 1.5, 13: 0.25} becomes "12,1.5|13,0.25"; the flag puts a bar only between
    /// pairs, and an empty dictionary gives an empty string.
    /// </summary>
    private string GetSaveBetStr()
    {
        string str = string.Empty;
        bool first = true;
        foreach (KeyValuePair<int, float> info in m_UseBetInfo)
        {
            if (first)
            {
                first = false;
            }
            else
            {
               str += "|";
            }
            str = str + info.Key + "," + info.Value.ToString(CultureInfo.InvariantCulture);
        }

        return str;
    }

    /// <summary>
    /// Inserts or replaces the bet for the mission, then persists the full dictionary on every
    /// call.
    /// </summary>
    public void F_SaveMissionUseBet(int MisSid, float UseBet)
    {
        if (m_UseBetInfo.ContainsKey(MisSid))
        {
            m_UseBetInfo[MisSid] = UseBet;
        }
        else
        {
            m_UseBetInfo.Add(MisSid, UseBet);
        }
        SaveBetInfo();
    }

    /// <summary>
    /// Returns -1 when no bet was stored for the mission, so callers can tell it apart from a
    /// stored bet.
    /// </summary>
    public float F_GetMissionUseBet(int MisSid) {
        if (m_UseBetInfo.ContainsKey(MisSid))
        {
            return m_UseBetInfo[MisSid];
        }
        return -1f;
    }

    /// <summary>
    /// Empties the dictionary and writes the resulting empty string to the bet file.
    /// </summary>
    public void F_CleanUseBetInfo() {
        m_UseBetInfo.Clear();
        SaveBetInfo();
    }

    /// <summary>
    /// Any value other than 1 for soundOpen or effectOpen maps to volume 0, so only 1 turns a
    /// channel on.
    /// </summary>
    private void SettingApply()
    {
        if (m_BaseInfoFile.soundOpen == 1)
        {
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 1;
        }
        else
        {
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 0;
        }

        if (m_BaseInfoFile.effectOpen == 1)
        {
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 1;
        }
        else
        {
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 0;
        }

        // Runs only while Clean4_5Res is 0; once the folder is deleted the flag becomes 1 and is
        // saved, so the deletion happens at most once.
        if (m_BaseInfoFile.Clean4_5Res == 0)
        {
            // The string with id 50009 is parsed with the invariant culture. Example: "1.2" gives
            // 1.2, above 1.15, so the ms folder is deleted; "1.1" leaves the folder and the flag
            // at 0, so the check repeats on each later apply.
            float tempNum = float.Parse(m_ControlMgr.m_DBMgr.F_GetStrById(50009), CultureInfo.InvariantCulture);
            if (tempNum > 1.15f)
            {
                //只有在版本大於1.15的時候才進行刪除，否則不刪除
                string resPath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, "ms");
                m_ControlMgr.m_ResHelper.F_DelPathAllFile(resPath);
                m_BaseInfoFile.Clean4_5Res = 1;
                SaveSettingInfo();
            }
        }
        else { 
        
        }

        // Hands the saved group value to the mission data on every apply, including the applies
        // from the sound toggles.
        m_ControlMgr.m_DBMgr.m_MissionDB.V_NowGroupIndex = m_BaseInfoFile.LastPlayMissionIndex;

    }

    /// <summary>
    /// Sets the account style and FB user id together, reapplies the settings and saves; the stored
    /// nickname is left unchanged.
    /// </summary>
    public void F_FBUserLogin(bool isLogin, string userId)
    {
        if (isLogin)
        {
            m_BaseInfoFile.IsFBLogin = EM_AccoutStyle.FaceBook;
        }
        else
        {
            m_BaseInfoFile.IsFBLogin = EM_AccoutStyle.Guest;
        }
        m_BaseInfoFile.FBUserId = userId;
        SettingApply();
        SaveSettingInfo();
    }

    /// <summary>
    /// 改變音樂播放狀態
    /// </summary>
    public void F_ChangeSoundOpenState()
    {
        // Flips the in-memory flag and volume, then SettingApply sets the volume again from the
        // flag; nothing here calls SaveSettingInfo, so the file gets the new flag on the next save
        // made elsewhere in this class.
        if (m_BaseInfoFile.soundOpen == 1)
        {
            m_BaseInfoFile.soundOpen = 0;
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 0;
        }
        else
        {
            m_BaseInfoFile.soundOpen = 1;
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 1;
        }
        SettingApply();
    }

    /// <summary>
    /// Works like the music toggle above, for the effect channel, and likewise does not save the
    /// file itself.
    /// </summary>
    public void F_ChangeEffectOpenState()
    {
        if (m_BaseInfoFile.effectOpen == 1)
        {
            m_BaseInfoFile.effectOpen = 0;
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 0;
        }
        else
        {
            m_BaseInfoFile.effectOpen = 1;
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 1;
        }
        SettingApply();
    }



    #region 訪問用的屬性
    /// <summary>
    /// Each persisting setter below writes the whole settings line at once, so one assignment saves
    /// every field.
    /// </summary>
    public EM_AccoutStyle V_FBState
    {
        get
        {
            return m_BaseInfoFile.IsFBLogin;
        }
        set
        {
            m_BaseInfoFile.IsFBLogin = value;
            SaveSettingInfo();
        }
    }

    /// <summary>
    /// Only stores and saves the value; the sound manager's volume follows it on the next
    /// SettingApply.
    /// </summary>
    public int V_Sound
    {
        get
        {
            return m_BaseInfoFile.soundOpen;
        }
        set
        {
            m_BaseInfoFile.soundOpen = value;
            SaveSettingInfo();
        }
    }

    public int V_Effect
    {
        get
        {
            return m_BaseInfoFile.effectOpen;
        }
        set
        {
            m_BaseInfoFile.effectOpen = value;
            SaveSettingInfo();
        }
    }

   
    /// <summary>
    /// 玩家排行信息的數量
    /// </summary>
    public int V_RankInfoNum
    {
        // Counts the level ranking entries filled by AllPlayerRank_CallBack; it is 0 before the
        // first reply.
        get { return m_RankLv.Count; }
    }

    /// <summary>
    /// 玩家金幣排行信息的數量
    /// </summary>
    public int V_RankWinNum
    {
        get { return m_RankWin.Count; }
    }

    /// <summary>
    /// 玩家贏取次數排行信息的數量
    /// </summary>
    public int V_RankContNum
    {
        get { return m_RankCont.Count; }
    }

    /// <summary>
    /// 玩家倍率排行資訊的數量
    /// </summary>
    public int V_RankRatioNum
    {
        get { return m_RankRatio.Count; }
    }

    /// <summary>
    /// 從伺服器取得的訊息數量
    /// </summary>
    public int V_NewInfoNum
    {
        get { return m_NewInfo.Count; }
    }

    public int V_ActivityInfoNum
    {
        get { return m_ActiveInfo.Count; }
    }

    /// <summary>
    /// Both of these values come from NotEnoughCoinsInfo_CallBack and keep their last values when a
    /// reply has no event nodes.
    /// </summary>
    public int V_NotEnoughCoinId
    {
        get {
            return m_notEnoughCoinId;
        }
    }

    public int V_IfShopFirst
    {
        get {
            return m_ifShopFirst;
        }
    }

    /// <summary>
    /// Held in memory only; unlike the settings-backed properties it is not written to any file.
    /// </summary>
    public int V_ShowActiveIndex
    {
        get
        {
            return m_ShowIndex;
        }
        set
        {
            m_ShowIndex = value;
        }
    }

    public string V_UsedUserId
    {
        get
        {
            return m_BaseInfoFile.UsedUserId;
        }
        set
        {
            m_BaseInfoFile.UsedUserId = value;
            SaveSettingInfo();
        }
    }

    public string V_UsedFBId
    {
        get
        {
            return m_BaseInfoFile.FBUserId;
        }
        set
        {
            m_BaseInfoFile.FBUserId = value;
            SaveSettingInfo();
        }
    }

    public RankInfo V_SelfRankInfo
    {
        get
        {
            return m_SelfRank;
        }
    }

    /// <summary>
    /// Any nonzero ViewPlayStore reads as true; the setter stores only 1 or 0 and saves.
    /// </summary>
    public bool V_IsVistPlay
    {
        get
        {
            if (m_BaseInfoFile.ViewPlayStore == 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value)
            {
                m_BaseInfoFile.ViewPlayStore = 1;
            }
            else
            {
                m_BaseInfoFile.ViewPlayStore = 0;
            }
            SaveSettingInfo();
        }

    }

    public string V_FBNickName
    {
        get
        {
            return m_BaseInfoFile.FBNick;
        }
        set
        {
            m_BaseInfoFile.FBNick = value;
            SaveSettingInfo();
        }
    }

    /// <summary>
    /// Reading consumes the flag: the first read after it is set to true returns true and clears
    /// it, and later reads return false until it is set again.
    /// </summary>
    public bool V_NeedShowRate
    {
        get
        {
            if (m_NeedShowRate)
            {
                m_NeedShowRate = false;
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            m_NeedShowRate = value;
        }
    }

    public SettingDB.WinsLog V_SelfLog
    {
        get
        {
            return m_SelfLog;
        }
    }


    /// <summary>
    /// Write-only. The value is read back only through LoadSettingInfo and SettingApply on the next
    /// load.
    /// </summary>
    public int V_LastShowGroup
    {
        set
        {
            m_BaseInfoFile.LastPlayMissionIndex = value;
            SaveSettingInfo();
        }
    }

    public int V_NoviceTips {
        get {
            return m_BaseInfoFile.IfNoviceTips;
        }
        set {
            m_BaseInfoFile.IfNoviceTips = value;
            SaveSettingInfo();
        }    
    }

    /// <summary>
    /// Set to true by AllPlayerRank_CallBack after all four rankings are parsed.
    /// </summary>
    public bool V_isAllRankOk {
        get {
            return m_isAllRankOk;
        }
        set {
            m_isAllRankOk = value;
        }
    }

    #endregion

    #region 從伺服器上取到的資訊
    /// <summary>
    /// 持續向伺服器要求拿所有排行榜名單
    /// </summary>
    public void F_GetAllPlayerRank()
    {
        // Posts getPlayerRank with oid "-1"; AllPlayerRank_CallBack handles the reply.
        Hashtable hash = new Hashtable();
        hash.Add("oid", "-1");
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerRank", hash, new NetManager.RequestCallbackStringTable(AllPlayerRank_CallBack));
    }

    /// <summary>
    /// 返回訊息時做排名訊息的存儲
    /// </summary>
    /// <param name="xml"></param>
    private void AllPlayerRank_CallBack(string xml)
    {
        // LoadXml replaces the contents of the shared document, so each callback reads only its
        // own reply; malformed XML throws here before any dictionary is touched.
        m_xmlDoc.LoadXml(xml);
        string strTemp = string.Empty;

        //首先是等級的排行榜
        XmlNodeList nodeList = m_xmlDoc.SelectNodes("root/rank_lvl/player");
        // The four sections below use the same steps: clear the dictionary, build a RankInfo per
        // player node, and key it by its sort attribute.
        if (nodeList != null)
        {
            m_RankLv.Clear();
            int num = nodeList.Count;
            for (int i = 0; i < num; i++)
            {
                RankInfo singleInfo = new RankInfo();
                // The sort value becomes the dictionary key, which the F_Get...ByIndex methods
                // read as a one-based position.
                singleInfo.Index = int.Parse(nodeList[i].Attributes["sort"].Value);
                singleInfo.uid = nodeList[i].Attributes["id"].Value;
                singleInfo.FBId = nodeList[i].Attributes["aid"].Value;
                // The "n0" format uses the current culture and adds group separators with no
                // decimals; for example 1234567 shows as "1,234,567" under an English culture.
                strTemp = (int.Parse(nodeList[i].Attributes["lvl"].Value)).ToString("n0");
                singleInfo.info = strTemp;
                singleInfo.Nick = nodeList[i].Attributes["acc"].Value;
                singleInfo.vipLv = int.Parse(nodeList[i].Attributes["vipid"].Value);

                // A repeated sort value is logged and the first player with that value is kept.
                if (m_RankLv.ContainsKey(singleInfo.Index))
                {
                    Debug.LogError("用户排名信息里面已经有对应排名了");
                }
                else
                {
                    m_RankLv.Add(singleInfo.Index, singleInfo);
                }
            }
        }

        //然後是贏得的排行榜
        nodeList = m_xmlDoc.SelectNodes("root/rank_win/player");
        if (nodeList != null)
        {
            m_RankWin.Clear();
            int num = nodeList.Count;
            for (int i = 0; i < num; i++)
            {
                RankInfo singleInfo = new RankInfo();
                singleInfo.Index = int.Parse(nodeList[i].Attributes["sort"].Value);
                singleInfo.uid = nodeList[i].Attributes["id"].Value;
                singleInfo.FBId = nodeList[i].Attributes["aid"].Value;
                strTemp = (int.Parse(nodeList[i].Attributes["win"].Value)).ToString("n0");
                singleInfo.info = strTemp;
                singleInfo.Nick = nodeList[i].Attributes["acc"].Value;
                singleInfo.vipLv = int.Parse(nodeList[i].Attributes["vipid"].Value);

                if (m_RankWin.ContainsKey(singleInfo.Index))
                {
                    Debug.LogError("用户排名信息里面已经有对应排名了");
                }
                else
                {
                    m_RankWin.Add(singleInfo.Index, singleInfo);
                }
            }
        }

        //盈利比例的排行榜
        nodeList = m_xmlDoc.SelectNodes("root/rank_ratio/player");
        if (nodeList != null)
        {
            m_RankRatio.Clear();
            int num = nodeList.Count;
            for (int i = 0; i < num; i++)
            {
                RankInfo singleInfo = new RankInfo();
                singleInfo.Index = int.Parse(nodeList[i].Attributes["sort"].Value);
                singleInfo.uid = nodeList[i].Attributes["id"].Value;
                singleInfo.FBId = nodeList[i].Attributes["aid"].Value;
                strTemp = (int.Parse(nodeList[i].Attributes["ratio"].Value)).ToString("n0");
                // The ratio text gets ":1" appended, so 25 shows as "25:1".
                singleInfo.info = strTemp + ":1";
                singleInfo.Nick = nodeList[i].Attributes["acc"].Value;
                singleInfo.vipLv = int.Parse(nodeList[i].Attributes["vipid"].Value);

                if (m_RankRatio.ContainsKey(singleInfo.Index))
                {
                    Debug.LogError("用户排名信息里面已经有对应排名了");
                }
                else
                {
                    m_RankRatio.Add(singleInfo.Index, singleInfo);
                }
            }
        }

        //玩遊戲次數的排行榜
        nodeList = m_xmlDoc.SelectNodes("root/rank_cont/player");
        if (nodeList != null)
        {
            m_RankCont.Clear();
            int num = nodeList.Count;
            for (int i = 0; i < num; i++)
            {
                RankInfo singleInfo = new RankInfo();
                singleInfo.Index = int.Parse(nodeList[i].Attributes["sort"].Value);
                singleInfo.uid = nodeList[i].Attributes["id"].Value;
                singleInfo.FBId = nodeList[i].Attributes["aid"].Value;
                strTemp = (int.Parse(nodeList[i].Attributes["cont"].Value)).ToString("n0");
                singleInfo.info = strTemp;
                singleInfo.Nick = nodeList[i].Attributes["acc"].Value;
                singleInfo.vipLv = int.Parse(nodeList[i].Attributes["vipid"].Value);
                if (m_RankCont.ContainsKey(singleInfo.Index))
                {
                    Debug.LogError("用户排名信息里面已经有对应排名了");
                }
                else
                {
                    m_RankCont.Add(singleInfo.Index, singleInfo);
                }
            }
        }

        // Reached only if every player node in all four sections had all its attributes; a missing
        // attribute throws before the flag and the AllRankOk event are set.
        m_isAllRankOk = true;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AllRankOk, null, null);
    }
    
    /// <summary>
    /// 根據下表取得當前條目的排名信息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RankInfo F_GetRankByIndex(int index)
    {
        // Shifts the zero-based index to the one-based sort key: index 0 reads the entry with sort
        // 1; a missing key logs and returns null.
        if (m_RankLv.ContainsKey(index + 1))
        {
            return m_RankLv[index + 1];
        }
        else
        {
            Debug.LogError("玩家排名没有指定序号，序号为：" + (index+1));
            return null;
        }
    }

    /// <summary>
    /// 根據下表取得當前條目的賺取排名訊息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RankInfo F_GetWinByIndex(int index)
    {
        // Same shift as F_GetRankByIndex, over the win ranking.
        if (m_RankWin.ContainsKey(index+1))
        {
            return m_RankWin[index + 1];
        }
        else
        {
            Debug.LogError("赢取金额没有指定序号，序号为：" + (index + 1));
            return null;
        }
    }

    /// <summary>
    /// 根據下表取得當前條目的盈利比例排名
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RankInfo F_GetRatioByIndex(int index)
    {
        // Same shift over the ratio ranking.
        if (m_RankRatio.ContainsKey(index + 1))
        {
            return m_RankRatio[index + 1];
        }
        else
        {
            Debug.LogError("赢取比例没有指定序号，序号为：" + (index + 1));
            return null;
        }
    }

    /// <summary>
    /// 根據下表取得當前條目的遊戲獲得次數排名
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RankInfo F_GetContByIndex(int index)
    {
        // Same shift over the count ranking.
        if (m_RankCont.ContainsKey(index + 1))
        {
            return m_RankCont[index + 1];
        }
        else
        {
            Debug.LogError("比赛赢取没有指定序号，序号为：" + (index + 1));
            return null;
        }
    }

    /// <summary>
    /// 呼叫取得所有的消息
    /// </summary>
    public void F_GetAllNews()
    {
        // DateTime ticks are 100 ns, so m_differNewTicks is 30 minutes. m_LastNewTicks starts at
        // 0, so the first call always sends; within 30 minutes of the last parsed reply no request
        // is sent and no AllNewsOk event follows.
        long timeDiffer = System.DateTime.Now.Ticks - m_LastNewTicks;
        if (timeDiffer >= m_differNewTicks)
        {
            NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(newInfo_CallBack);
            m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getNews", null, callback);
        }
    }

    /// <summary>
    /// 獲得從伺服器上取得的公告
    /// </summary>
    /// <param name="xml"></param>
    public void newInfo_CallBack(string xml)
    {

        // Replaces all cached news with the reply's root/news nodes.
        m_xmlDoc.LoadXml(xml);
        XmlNodeList nodeList = m_xmlDoc.SelectNodes("root/news");
        if (nodeList != null)
        {
            m_NewInfo.Clear();
            for (int i = 0; i < nodeList.Count; i++)
            {
                NewInfo infoTemp = new NewInfo();
                infoTemp.Index = int.Parse(nodeList[i].Attributes["index"].Value);
                infoTemp.title = nodeList[i].Attributes["title"].Value;
                // The reply carries line breaks as a backslash followed by n; this turns each of
                // them into a real newline.
                infoTemp.info = nodeList[i].Attributes["msg"].Value.Replace("\\n", "\n");
                infoTemp.IsNew = int.Parse(nodeList[i].Attributes["stu"].Value);
                // The href attribute decides whether an entry gets a button; its label comes from
                // the separate hreft attribute.
                if (nodeList[i].Attributes["href"] != null)
                {
                    infoTemp.HasBtn = true;
                    infoTemp.BtnName = nodeList[i].Attributes["hreft"].Value;
                    infoTemp.Url = nodeList[i].Attributes["href"].Value;
                }
                else
                {
                    infoTemp.HasBtn = false;
                }
                // Unlike the rankings, a repeated index makes Dictionary.Add throw, which stops
                // the parse.
                m_NewInfo.Add(infoTemp.Index, infoTemp);
            }
            // The throttle timestamp is taken only after all nodes are parsed.
            m_LastNewTicks = System.DateTime.Now.Ticks;
        }
        // Sent after every parsed reply, including one with no news nodes.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AllNewsOk, null, null);
    }

    /// <summary>
    /// 根據下表取得當前條目的消息
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public NewInfo F_GetNewByIndex(int index)
    {
        // Same zero-based to one-based shift as the ranking lookups, over the news entries.
        if (m_NewInfo.ContainsKey(index + 1))
        {
            return m_NewInfo[index + 1];
        }
        else
        {
            Debug.LogError("新闻没有指定序号，序号为：" + (index + 1));
            return null;
        }
    }

    /// <summary>
    /// 是否有新的未看的訊息
    /// </summary>
    /// <returns></returns>
    public bool F_IsHasNewsInToday()
    {
        // True when any cached entry has IsNew 0, the value the NewInfo field comment gives for
        // unseen; with no news it returns false.
        foreach(KeyValuePair<int, NewInfo> info in m_NewInfo){
            if (info.Value.IsNew == 0)
            {
                return true;
            }
        }
        return false;
    }
    #endregion//獲取資訊

    #region 從伺服器上獲取到的優惠資訊

    /// <summary>
    /// 向伺服器要求獲得全部優惠活動
    /// </summary>
    public void F_GetAllPreferential() {
        // Posts getActivities with no parameters; PreferentialInfo_CallBack handles the reply.
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(PreferentialInfo_CallBack);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getActivities", null, callback);
    }

    /// <summary>
    /// 返回訊息時做優惠活動訊息的存儲
    /// </summary>
    /// <param name="xml"></param>
    public void PreferentialInfo_CallBack(string xml)
    {
        // Replaces the cached activities with the reply's root/activity nodes and raises ActiveOk
        // at the end.
        m_xmlDoc.LoadXml(xml);

        XmlNodeList nodeList = m_xmlDoc.SelectNodes("root/activity");
        if (nodeList != null)
        {
            m_ActiveInfo.Clear();
            for (int i = 0; i < nodeList.Count; i++)
            {
                ActivityInfo singleInfo = new ActivityInfo();
                singleInfo.Id = nodeList[i].Attributes["eid"].Value;
                singleInfo.index = int.Parse(nodeList[i].Attributes["index"].Value);
                singleInfo.type = int.Parse(nodeList[i].Attributes["type"].Value);
                singleInfo.ActiveImgAdd = nodeList[i].Attributes["img"].Value;
                singleInfo.GotoImgAdd = nodeList[i].Attributes["btnbg"].Value;
                singleInfo.CloseImgAdd = nodeList[i].Attributes["closebg"].Value;
                if (nodeList[i].Attributes["href"] != null)
                {
                    singleInfo.GotoUrl = nodeList[i].Attributes["href"].Value;
                }
                else
                {
                    singleInfo.GotoUrl = string.Empty;
                }

                string strTemp = nodeList[i].Attributes["btn"].Value;
                string[] infoTemp = strTemp.Split(new char[] { ',' });
                // The four numbers in btn are reordered: "10,20,300,40" becomes Vector4(300, 40,
                // 10, 20). The close attribute below is reordered the same way.
                singleInfo.GotoInfo = new Vector4(int.Parse(infoTemp[2]), int.Parse(infoTemp[3]), int.Parse(infoTemp[0]), int.Parse(infoTemp[1]));

                strTemp = nodeList[i].Attributes["close"].Value;
                infoTemp = strTemp.Split(new char[] { ',' });
                singleInfo.CloseInfo = new Vector4(int.Parse(infoTemp[2]), int.Parse(infoTemp[3]), int.Parse(infoTemp[0]), int.Parse(infoTemp[1]));

                // Only type 3 entries read proid, time and timepos; other types leave info,
                // CountTime and TimePos at their defaults.
                if (singleInfo.type == 3)
                {
                    singleInfo.info = nodeList[i].Attributes["proid"].Value;
                    singleInfo.CountTime = int.Parse(nodeList[i].Attributes["time"].Value);

                    strTemp = nodeList[i].Attributes["timepos"].Value;
                    infoTemp = strTemp.Split(new char[] { ',' });
                    singleInfo.TimePos = new Vector2(int.Parse(infoTemp[0]), int.Parse(infoTemp[1]));
                }
                
                // A repeated index is logged and the first activity with it is kept.
                if (m_ActiveInfo.ContainsKey(singleInfo.index))
                {
                    Debug.LogError("已经存在相同序号的活动，序号为：" + singleInfo.index);
                }
                else
                {
                    m_ActiveInfo.Add(singleInfo.index, singleInfo);
                }
            }

            //如果沒有活動，就要刪除當前已下載的活動圖片
            if (nodeList.Count == 0) {
                // A reply with no activity nodes deletes everything under the active folder of the
                // resource path.
                string activeResPath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, "active");
                m_ControlMgr.m_ResHelper.F_DelPathAllFile(activeResPath);
            }

            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk, null, null);
        }
    }

    /// <summary>
    /// 根據下表取得活動資訊
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public ActivityInfo F_GetActiveByIndex(int index)
    {
        // Looks up key index + 1, while the error log prints the zero-based index as passed in.
        if (m_ActiveInfo.ContainsKey(index + 1))
        {
            return m_ActiveInfo[index + 1];
        }
        else
        {
            Debug.LogError("没有找到指定活动信息，序号为：" + index);
            return null;
        }
    }

    /// <summary>
    /// 獲得從伺服器取得的不夠玩游戏時的优惠信息
    /// </summary>
    /// <param name="xml"></param>
    public void NotEnoughCoinsInfo_CallBack(string xml)
    {
        // Replaces the cached offers with the reply's root/event nodes; unlike the other callbacks
        // it raises no event.
        m_xmlDoc.LoadXml(xml);

        XmlNodeList nodeList = m_xmlDoc.SelectNodes("root/event");
        if (nodeList != null)
        {
            m_notEnoughCoinsInfo.Clear();
            for (int i = 0; i < nodeList.Count; i++)
            {
                NotEnoughCoinsInfo singleInfo = new NotEnoughCoinsInfo();
                singleInfo.Id = int.Parse(nodeList[i].Attributes["eid"].Value);
                // Overwritten for each node, so after the loop this holds the last event's id.
                // m_ifShopFirst below works the same way.
                m_notEnoughCoinId = singleInfo.Id;
                singleInfo.ActiveImgAdd = nodeList[i].Attributes["img"].Value;
                singleInfo.GotoImgAdd = nodeList[i].Attributes["btnbg"].Value;
                singleInfo.CloseImgAdd = nodeList[i].Attributes["closebg"].Value;

                string strTemp = nodeList[i].Attributes["btn"].Value;
                string[] infoTemp = strTemp.Split(new char[] { ',' });
                // Same reordering as in PreferentialInfo_CallBack: "10,20,300,40" becomes
                // Vector4(300, 40, 10, 20).
                singleInfo.GotoInfo = new Vector4(int.Parse(infoTemp[2]), int.Parse(infoTemp[3]), int.Parse(infoTemp[0]), int.Parse(infoTemp[1]));

                strTemp = nodeList[i].Attributes["close"].Value;
                infoTemp = strTemp.Split(new char[] { ',' });
                singleInfo.CloseInfo = new Vector4(int.Parse(infoTemp[2]), int.Parse(infoTemp[3]), int.Parse(infoTemp[0]), int.Parse(infoTemp[1]));

                singleInfo.info = nodeList[i].Attributes["proid"].Value;
                // The flag attribute is stored both on the entry and in m_ifShopFirst, so
                // V_IfShopFirst reflects the last event node.
                singleInfo.ifShopFirst = int.Parse(nodeList[i].Attributes["flag"].Value);
                m_ifShopFirst = singleInfo.ifShopFirst;
                // Keyed by event id; a repeated id is logged and the first entry is kept.
                if (m_notEnoughCoinsInfo.ContainsKey(singleInfo.Id))
                {
                    Debug.LogError("已经存在相同序号的活动，序号为：" + singleInfo.Id);
                }
                else
                {
                    m_notEnoughCoinsInfo.Add(singleInfo.Id, singleInfo);
                }
            }
        }
    }

    /// <summary>
    /// 根據ID取得活動資訊
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public NotEnoughCoinsInfo F_GetNotEnoughCoinsByIndex(int id)
    {
        // Looks up by event id directly, with no index shift; a missing id logs and returns null.
        if (m_notEnoughCoinsInfo.ContainsKey(id))
        {
            return m_notEnoughCoinsInfo[id];
        }
        else
        {
            Debug.LogError("没有找到指定活动信息，序号为：" + id);
            return null;
        }
    }
    #endregion////優惠資訊

    #region 從伺服器上返回的公告信息
    /// <summary>
    /// 向伺服器要求獲得全部公告資訊
    /// </summary>
    public void F_GetPostInfo()
    {
        // Posts getNotice; the reply is shown as a popup, not cached.
        NetManager.RequestCallbackStringTable callback = new NetManager.RequestCallbackStringTable(PostInfo_CallBack);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getNotice", null, callback);
    }

    /// <summary>
    /// 返回訊息時做公布訊息的存儲
    /// </summary>
    /// <param name="xml"></param>
    private void PostInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);

        // Expects notice as the root element; a reply without it shows nothing.
        XmlNode nodeTemp = m_xmlDoc.SelectSingleNode("notice");
        if (nodeTemp != null)
        {
            string strTemp = nodeTemp.Attributes["text"].Value;
            if (!string.IsNullOrEmpty(strTemp))
            {
                // Shows the text only when it is non-empty, passing the fixed values 0, 338 and
                // -200 to the alert manager.
                m_ControlMgr.m_AlertMgr.F_ShowPopTipsWindow(EM_TipsStyle.Notice, strTemp, 0, 338, -200);
            }
        }
    }

    #endregion//公共訊息

    #region 從伺服器上返回的統計值
    public void F_GetSelfLog()
    {
        // Posts getPlayerWins; SelfLog_CallBack fills m_SelfLog and raises SelfLog.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerWins", null, new NetManager.RequestCallbackStringTable(SelfLog_CallBack));
    }

    private void SelfLog_CallBack(string xml)
    {
        // Writes the raw reply to the Unity log before parsing.
        Debug.Log("统计返回为：" + xml);
        m_xmlDoc.LoadXml(xml);

        XmlNode nodeTemp = m_xmlDoc.SelectSingleNode("player");
        if (nodeTemp != null)
        {
            // Values of a million or more are divided and shown with "M"; "n0" drops decimals, so
            // 3,400,000 becomes "3M" and 999,999 stays "999,999".
            float money = float.Parse(nodeTemp.Attributes["highwin"].Value, CultureInfo.InvariantCulture);
            if (money >= 1000000)
            {
                money = money / 1000000;
                m_SelfLog.HightWin = money.ToString("n0") + "M";
            }
            else {
                m_SelfLog.HightWin = money.ToString("n0");
            }

            // Ratio steps down in three bands: 2,500,000 gives "3M:1", 12,345 gives "12K:1", and
            // 850 gives "850:1".
            money = float.Parse(nodeTemp.Attributes["ration"].Value, CultureInfo.InvariantCulture);
            if (money >= 1000000)
            {
                money = money / 1000000;
                m_SelfLog.Hightration = money.ToString("n0") + "M:1";
            }
            else if (money >= 1000)
            {
                money = money / 1000;
                m_SelfLog.Hightration = money.ToString("n0") + "K:1";
            }
            else
            {
                m_SelfLog.Hightration = money.ToString("n0") + ":1";
            }

            // Free spin and mini game counts are stored as the raw attribute text.
            m_SelfLog.FreeSpin = nodeTemp.Attributes["freespin"].Value;
            m_SelfLog.MiniGame = nodeTemp.Attributes["game"].Value;
            // Sent only when the player node exists, after all four fields are set.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SelfLog, null, null);
        }
    }

    /// <summary>
    /// 用戶是否有限時購買項目存在
    /// </summary>
    /// <returns></returns>
    public bool F_IsLimitShopping()
    {
        // Decides on the first type 3 entry the enumeration reaches: true if its CountTime is
        // above 0, false otherwise, without looking at later type 3 entries; no type 3 entry gives
        // false.
        foreach (KeyValuePair<int, ActivityInfo> info in m_ActiveInfo)
        {
            if (info.Value.type == 3)
            {
                if (info.Value.CountTime > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 取得限時商品時間
    /// </summary>
    /// <returns></returns>
    public ActivityInfo F_GetLimitShoppingTime()
    {
        // Returns the first type 3 entry whatever its CountTime; with none it logs and returns
        // null.
        foreach (KeyValuePair<int, ActivityInfo> info in m_ActiveInfo)
        {
            if (info.Value.type == 3)
            {
                return info.Value;
            }
        }

        Debug.LogError("没有找到合适的限时购买信息");
        return null;
    }

    /// <summary>
    /// 取得限時商品的序號
    /// </summary>
    /// <returns></returns>
    public string F_GetLimitShoppingIndex()
    {
        // Counts enumeration positions, not activity keys: with a type 1 entry followed by a type
        // 3 entry whose CountTime is 60, the result is "1". Type 3 entries with CountTime 0 are
        // skipped, and no match gives an empty string.
        int index = 0;
        foreach (KeyValuePair<int, ActivityInfo> info in m_ActiveInfo)
        {
            if (info.Value.type == 3)
            {
                if (info.Value.CountTime > 0)
                {
                    return index.ToString();
                }
            }
            index++;
        }

        return string.Empty;
    }
    #endregion

    /// <summary>
    /// 玩家信息的排名
    /// </summary>
    public class RankInfo
    {
        //排名
        public int Index;

        //玩家排名信息中涉及到的用戶ID訊息
        public string uid;
        /// <summary>
        /// Filled from the aid attribute of each ranking player node, next to uid from the id
        /// attribute.
        /// </summary>
        public string FBId;

        //玩家排名中所屬的數據信息
        public string info;

        //玩家排名中的昵稱
        public string Nick;

        //玩家排名VIP等級
        public int vipLv;
    }

    /// <summary>
    /// 用戶首頁消息公告資訊類
    /// </summary>
    public class NewInfo
    {
        //用來排序的Index
        public int Index;
        //標題
        public string title;
        //訊息內容
        public string info;

        //判斷是否有跳轉按鈕存在的變數
        public bool HasBtn;

        //跳轉按鈕的名稱
        public string BtnName;

        //跳轉位置的地址
        public string Url;

        //用來顯示他是不是已經看過，0是還沒看，1是看過了
        public int IsNew;

    }

    /// <summary>
    /// 內容是各種活動的資訊
    /// </summary>
    public class ActivityInfo
    {
        /// <summary>
        /// 活動的ID訊息
        /// </summary>
        public string Id;

        /// <summary>
        /// 排序用的索引訊息
        /// </summary>
        public int index;

        /// <summary>
        /// 活動的類別1代表首購贈送，2代表購買贈送，3代表限時購買
        /// </summary>
        public int type;

        /// <summary>
        /// 當前活動的圖片地址
        /// </summary>
        public string ActiveImgAdd;

        /// <summary>
        /// 關閉按鈕地址
        /// </summary>
        public string CloseImgAdd;

        /// <summary>
        /// 購買按鈕的地址
        /// </summary>
        public string GotoImgAdd;

        /// <summary>
        /// 跳轉的URL
        /// </summary>
        public string GotoUrl;

        /// <summary>
        /// 關閉按鈕的位置，XY 代表了X到Y的座標，wh代錶長寬 
        /// </summary>
        public Vector4 CloseInfo;

        /// <summary>
        /// 購買按鈕的位置，xywh
        /// </summary>
        public Vector4 GotoInfo;

        /// <summary>
        /// 活動倒數的計時參數
        /// </summary>
        public int CountTime;

        /// <summary>
        /// 时间的坐标位置
        /// </summary>
        public Vector2 TimePos;

        /// <summary>
        /// 獲取的道具資訊
        /// </summary>
        public string info;
    }

    /// <summary>
    /// 不夠玩遊戲的優惠
    /// </summary>
    public class NotEnoughCoinsInfo
    {
        /// <summary>
        /// 活動的ID訊息
        /// </summary>
        public int Id;

        /// <summary>
        /// 當前活動的圖片地址
        /// </summary>
        public string ActiveImgAdd;

        /// <summary>
        /// 關閉按鈕地址
        /// </summary>
        public string CloseImgAdd;

        /// <summary>
        /// 購買按鈕的地址
        /// </summary>
        public string GotoImgAdd;

        /// <summary>
        /// 關閉按鈕的位置，XY 代表了X到Y的座標，wh代錶長寬 
        /// </summary>
        public Vector4 CloseInfo;

        /// <summary>
        /// 購買按鈕的位置，xywh
        /// </summary>
        public Vector4 GotoInfo;

        /// <summary>
        /// 獲取的道具資訊
        /// </summary>
        public string info;

        /// <summary>
        /// 1代表购买后不显示首页商店，0代表显示首页商店
        /// </summary>
        public int ifShopFirst;
    }

    /// <summary>
    /// 用戶本地化設定的基礎資訊類型
    /// </summary>
    public class SettingInfo
    {
        /// <summary>
        /// 設定用使否是審查組，如果不審查，就顯示所有內容，如果審查，就過濾掉以下這些金額大的
        /// </summary>
        public int ViewPlayStore = 0;

        /// <summary>
        /// 玩家最後玩的組ID
        /// </summary>
        public int LastPlayMissionIndex = 0;

        /// <summary>
        /// 是不是已經刪除舊版本的資源
        /// </summary>
        public int Clean4_5Res = 0;

        /// <summary>
        /// 是否顯示提示，1代表顯示，0代表不顯示
        /// </summary>
        public int IfNoviceTips = 0;

        /// <summary>
        /// 用戶是不是已經登入了FB
        /// </summary>
        public EM_AccoutStyle IsFBLogin = EM_AccoutStyle.None;

        /// <summary>
        /// 玩家之前使用的用戶ID
        /// </summary>
        public string UsedUserId = "0";

        /// <summary>
        /// 玩家登入FB後的暱稱
        /// </summary>
        public string FBNick = "0";

        /// <summary>
        /// 玩家登入FB後的Uid
        /// </summary>
        public string FBUserId = "0";

        /// <summary>
        /// 用來設定是不是背景音樂，1是有聲音，0是沒有
        /// </summary>
        public int soundOpen = 1;

        /// <summary>
        /// 用來設定是不是有音效，1是有聲音，0是沒有
        /// </summary>
        public int effectOpen = 1;

    }

    /// <summary>
    /// 各項統計數據
    /// </summary>
    public class WinsLog
    {
        /// <summary>
        /// 最高贏取金額
        /// </summary>
        public string HightWin = "0";

        /// <summary>
        /// 最高盈利比例
        /// </summary>
        public string Hightration = "1:1";

        /// <summary>
        /// 免費旋轉次數
        /// </summary>
        public string FreeSpin = "0";

        /// <summary>
        /// 小遊戲次數
        /// </summary>
        public string MiniGame = "0";
    }


}
