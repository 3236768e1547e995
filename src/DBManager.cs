/*
 * Creates and initializes the local game data stores and configuration objects in Start and keeps
 * them alive across scene loads. It also offers shared helpers: string lookup, row counting for
 * text, storage paths, screen size, a key-value store for views and scene changes. A System.Timers
 * timer raises Elapsed every five minutes on a thread-pool thread, where theout only sets a flag;
 * Update, on the main thread, sees the flag and calls m_SettingDB.F_GetPostInfo. F_ChangeScence
 * stores the target scene and asks AlertManager to play the closing animation, and
 * OnChangeAnimPlayEnd then loads that scene.
 */
using System.Timers;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 维护本地数据，提供DB操作接口
/// </summary>
public class DBManager : ViewBase{
    int m_ScreenWidth;
    int m_ScreenHeight;

    //全局游戏数据存储对象
    public LevelDB m_LvDB;                      //玩家等级数据
    public MissionDB m_MissionDB;               //玩家关卡数据
    public SlotsMachineDB m_slotsDB;            //玩家老虎机ID数据
    public RedoubleDB m_RedoubleDB;             //玩家幸运翻倍数据
    public SettingDB m_SettingDB;               //玩家记录设置数据
    public RaceDB m_RaceDB;                     //玩家竞速数据
    public ShopDB m_ShopDB;                     //玩家商店信息
    public FriendGiftDB m_FriendGiftDB;         //玩家好友送礼记录
    public VIPDB m_VipDB;                       //vip礼包信息
    public BagDB m_BagDB;                       //玩家礼品栏信息

    //全局配置文件数据存储对象
    public StringInfoConfig m_StringConfig;     //全局字符串备份信息
    public RewardInfoConfig m_RewardConfig;     //优惠重发奖励配置信息
    public RuleInfoConfig  m_RuleConfig;        //游戏规则配置信息

    System.Timers.Timer m_waitTime;
    bool m_IsNeedGetInfo = false;
    void initTime() {
        m_waitTime = new System.Timers.Timer();
        // 300000 ms is five minutes.
        m_waitTime.Interval = 300000;
        m_waitTime.Elapsed += new System.Timers.ElapsedEventHandler(theout);
        m_waitTime.AutoReset = true; //设置是执行一次（false）还是一直执行(true)；
        m_waitTime.Enabled = true; //是否执行System.Timers.Timer.Elapsed事件；
    }

    // The timer stops with the manager.
    void OnDestroy() {
        if (m_waitTime != null) {
            m_waitTime.Dispose();
        }
    }

    //处理5分钟定时事件，读取一下服务器玩家金币数量信息
    public void theout(object source, ElapsedEventArgs e) {
        // Runs off the main thread, so it only raises a flag for Update to act on.
        m_IsNeedGetInfo = true;
    }

    void Update() {
        if (m_IsNeedGetInfo) {
            m_IsNeedGetInfo = false;
            GetPostInfo();
        }

    }
    
	// Use this for initialization
    void Start() {
        DontDestroyOnLoad(this.gameObject);
        // Configs are loaded first, then game data, then safeUseDB runs, and only then are the
        // screen size and timer set up.
        CreatConfigDB();        //初始化配置信息
        CreatGameDB();        //初始化游戏数据
        safeUseDB();

        // Captured once; later resolution changes are not reflected in V_ScreenW and V_ScreenH.
        m_ScreenWidth = Screen.width;
        m_ScreenHeight = Screen.height;
        initTime();
    }

    void CreatGameDB() {
        m_LvDB = new LevelDB();
        m_LvDB.F_InitData();

        m_MissionDB = new MissionDB();
        m_MissionDB.F_InitData();

        m_slotsDB = new SlotsMachineDB();
        m_slotsDB.F_InitData();

        m_RedoubleDB = new RedoubleDB();
        m_RedoubleDB.F_InitData();

        m_SettingDB = new SettingDB();
        m_SettingDB.F_InitData();

        m_RaceDB = new RaceDB();
        m_RaceDB.F_InitData();

        m_ShopDB = new ShopDB();
        m_ShopDB.F_InitData();

        m_FriendGiftDB = new FriendGiftDB();
        m_FriendGiftDB.F_InitData();

        m_VipDB = new VIPDB();
        m_VipDB.F_InitData();

        m_BagDB = new BagDB();
        m_BagDB.F_InitData();
    }

    void CreatConfigDB() {
        m_StringConfig = new StringInfoConfig();
        m_StringConfig.F_LoadConfig();

        m_RewardConfig = new RewardInfoConfig();
        m_RewardConfig.F_LoadConfig();

        m_RuleConfig = new RuleInfoConfig();
        m_RuleConfig.F_LoadConfig();
    }

    /// 字符串备份方法接口
    public string  F_GetStrById(int strId) {
        return m_StringConfig.F_GetStrById(strId);
    }

    /// <summary>
    /// 根据字符内容以及限制每一行的字符个数计算共有多少行要显示
    /// 说明：句子里面的：\n 为换行符号;[-]也是换行符号;[ffff00]颜色域
    /// </summary>
    public int F_GetStrRowNum(int fontNumInLine, string str) {
        // Width is counted in half-width units: a char 0–255 takes 1, any other char takes 2, and
        // a row holds fontNumInLine*2 units. A char that would overflow starts a new row and
        // counts there. E.g. fontNumInLine 2 gives 4 units; "ab中文" goes a→1, b→2, 中→4, and 文
        // overflows to row 2, so the result is 2.
        int iRowNum = 1;
        int fontCountRevThis = 0;
        //表示该行的半角字符数量最大为
        int halfFontNum = fontNumInLine * 2;
        // Turns the two-character text backslash-n into a real newline before counting.
        string allTips = str.Replace("\\n", "\n");
        int strLenth = allTips.Length;
        for (int i = 0; i < strLenth; i++) {
            char c = allTips[i];
            if (c == '\n') {
                fontCountRevThis = 0;
                iRowNum = iRowNum + 1;  //有换行符号
            }
            else {
                //[-]代表结束颜色域；[123456]为起始颜色，其它全部
                if (c == '[') {
                    if (i + 2 < strLenth && allTips[i + 1] == '-' && allTips[i + 2] == ']') { i = i + 2; continue; } //该句子代表结束颜色域，长度为0
                    // Any '[' with a ']' seven places later is skipped as a colour tag, whatever
                    // lies between them.
                    if (i + 7 < strLenth && allTips[i + 7] == ']') { i = i + 7; continue; }//该句子代表起始颜色域，长度为0
                }

                if (c >= 0 && c <= 255) {//半角字符个数加1
                    if (fontCountRevThis + 1 > halfFontNum) {
                        fontCountRevThis = 1;
                        iRowNum = iRowNum + 1;
                    }
                    else
                        fontCountRevThis = fontCountRevThis + 1;
                } else {
                   if (fontCountRevThis + 2 > halfFontNum) {
                        fontCountRevThis = 2;
                        iRowNum = iRowNum + 1;
                    }
                    else
                        fontCountRevThis = fontCountRevThis + 2;
                }
            }
        }
        return iRowNum;  
    }

    /// <summary>
    /// 获取当前可读写文件路径
    /// </summary>
    public string V_ResPath {
        get { return Application.persistentDataPath; }
    }
    /// <summary>
    /// 获取当前只读文件路径
    /// </summary>
    public string V_StreamPath {
        get { return Application.streamingAssetsPath; }
    }

    //场景切换即将切换的场景
    string m_wantScence =string.Empty;

    public string V_GetWantScenceName {
        get { return m_wantScence; }
    }

    public int V_ScreenW {
        get { return m_ScreenWidth; }
    }

    public int V_ScreenH {
        get { return m_ScreenHeight; }
    }

    /// <summary>
    /// 场景切换
    /// </summary>
    public void F_ChangeScence(string scenceName) {
        //播放场景切换背景动画
        m_wantScence = scenceName;
        // The scene itself is loaded later by OnChangeAnimPlayEnd, from m_wantScence.
        m_ControlMgr.m_AlertMgr.F_PlayChangeAnim(true);
    }

    /// <summary>
    /// 在场景切换关门动画结束后调用，加载目标场景
    /// </summary>
    void OnChangeAnimPlayEnd() {
        Application.LoadLevel(m_wantScence);
    }

    void OnLevelWasLoaded(int level)
    {
        //清除所有的图集，换场景的时候图集文件需要全部切换
        if (m_ControlMgr != null)
        {
            // Every scene load clears all atlases.
            m_ControlMgr.m_AtlasMgr.F_RemoveAllAtlas();
        }
    }

    //各个界面传递消息的全局变量
    Dictionary<EM_GlobalKey, string> m_GlobalKey = new Dictionary<EM_GlobalKey, string>();

    public void F_SetGlobalVal(EM_GlobalKey key,string value) {
        // Net effect is add-or-replace for the key.
        if (!m_GlobalKey.ContainsKey(key)) {
            m_GlobalKey.Add(key, "-1");
        }
        m_GlobalKey[key] = value;
    }

    /// <summary>
    /// A missing key returns DefRetVal, "-1" by default, so a stored "-1" can't be told apart from
    /// an absent key.
    /// </summary>
    public string F_GetGlobalVal(EM_GlobalKey key, string DefRetVal = "-1") {
        if (!m_GlobalKey.ContainsKey(key))
        {
            return DefRetVal;
        }
        return m_GlobalKey[key];
    }

    void GetPostInfo() {
        m_SettingDB.F_GetPostInfo();   //更新金币数目和玩家等级信息
    }
}
