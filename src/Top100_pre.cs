/*
 * Leaderboard window with four ranking tabs. Start registers for the rank and Esc events, requests
 * all player rankings and hooks OnDragStop to the scroll panel. On AllRankOk the wait animation
 * gives way to the data and the level tab is built. Each tab switch destroys the previous rows and
 * the FBHead resources, then builds one TopInfo_pre row per entry of that ranking. Finishing a
 * drag asks the ten rows at the scroll position to load their icons, and closing clears
 * everything, unhooks the drag handler and reports Cancel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Top100_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject TopListRoot;          //前100顺序列表        所有的顺序项目你要挂在这个节点下
    public GameObject TopInfoPre;           //单个排名顺序信息
    public GameObject WaitAnimObj;          //等待接收网络信息
    public GameObject TopDataInfo;          //显示顺序数据
    public UIDraggablePanel ScrollBar;
    public GameObject LvTop;                //Lv排行标签
    public GameObject winTop;               //最高赢分标签
    public GameObject Ratio;                //赢钱率排行
    public GameObject Contests;             //比赛场数排行
    public AudioClip CloseSound;           //关闭音效




    /// <summary>
    /// Holds the selected tab; it starts at the enum's default value, and the OnClick handlers
    /// rebuild the list only when it changes.
    /// </summary>
    EM_TopStyle m_SelTop;
    // 单个 Top 100 信息的高度
    float m_topHeight = 91.0f; 
    //列表起始显示Y坐标
    float m_ListTopY = 210.0f;

    /// <summary>
    /// Holds only the rows that carry a TopInfo_pre; OnDragStop indexes into this list, and
    /// CleanAllObjAndRes destroys the rows it holds.
    /// </summary>
    List<TopInfo_pre> m_TopInfoList = new List<TopInfo_pre>();     //存储上100数据

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.AllRankOk, this);
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPlayerRank();

        ScrollBar.onDragFinished = OnDragStop;

    }

    // Update is called once per frame
    void Update()
    {
        


    }


    void ShowAllRankOkInfo()
    {
        WaitAnimObj.SetActive(false);
        TopDataInfo.SetActive(true);
        OnClickRank();
    }

    // 网络收发:
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            #region 成功返回前100排行数据
            case EM_GAMEEVENT.AllRankOk:
                WaitAnimObj.SetActive(false);
                TopDataInfo.SetActive(true);
                // OnClickRank rebuilds only if the level tab is not already selected.
                OnClickRank();
                break;
            #endregion
            #region 关闭
            case EM_GAMEEVENT.EscCloseAlert:
                OnClickClose();
                break;
            #endregion
            default: break;
        }
    }


    void CreateOneTop(int index)
    {
        GameObject TopObj = (GameObject)Instantiate(TopInfoPre);
        TopObj.name = "top_" + index;
        TopObj.transform.parent = TopListRoot.transform;
        // Rows stack downward from y 210 in steps of 91, so index 3 sits at 210 - 273 = -63.
        TopObj.transform.localPosition = new Vector3(0, m_ListTopY - m_topHeight * index, -1.0f);
        TopObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        TopInfo_pre tempScript = TopObj.GetComponent<TopInfo_pre>();
        if (tempScript != null)
        {
            tempScript.F_initTopInfo(index, m_SelTop);
            m_TopInfoList.Add(tempScript);
        }
    }

    //向下兼容:
    public void F_ShowAlert(string Parameter)
    {
    }
    //alert窗口关闭（该函数只有在点击XUI的关闭按钮时才会被调用）
    public void F_ClosedAlert()
    {

    }


    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        CleanAllObjAndRes();
        UnregisterObjEvent(this);
        // Removing the handler keeps a later drag end from calling into a closed view.
        ScrollBar.onDragFinished -= OnDragStop;
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    //滑动结束时需要判断加载PI图片信息
    void OnDragStop()
    {
        // Maps the scroll value 0..1 onto a start row 0..(rows - 10), clamped to 0..90; example:
        // 0.37 of 100 rows gives rows 34 to 43, and a list of 10 rows or fewer starts at row 0.
        int startRow = Mathf.CeilToInt(ScrollBar.verticalScrollBar.scrollValue * (m_TopInfoList.Count - 10));
        if (startRow < 0)
        {
            startRow = 0;
        }
        else if (startRow > 90)
        {
            // Capping the start at 90 keeps the window inside 100 rows: 105 rows scrolled to 1.0
            // give 95, which is cut to 90, so rows 90 to 99 load.
            startRow = 90;
        }
        int endRow = startRow + 10;
        // If fewer than ten rows follow the start, as with 7 rows in total, the window ends at the
        // list's length.
        if (endRow > m_TopInfoList.Count)
        {
            endRow = m_TopInfoList.Count;
        }

        for (int i = startRow; i < endRow; i++)
        {
            m_TopInfoList[i].F_StartGetIcon();
        }
    }

    //创建顺序列表
    void ShowTopInfo()
    {
        // The old rows must go first, or the new rows would pile onto them and m_TopInfoList would
        // mix two rankings.
        CleanAllObjAndRes();
        int Total = 0;
        switch (m_SelTop)
        {
            case EM_TopStyle.LvTop:
                Total = m_ControlMgr.m_DBMgr.m_SettingDB.V_RankInfoNum;
                break;
            case EM_TopStyle.BestWin:
                Total = m_ControlMgr.m_DBMgr.m_SettingDB.V_RankWinNum;         //最大赢分
                break;
            case EM_TopStyle.Contests:
                Total = m_ControlMgr.m_DBMgr.m_SettingDB.V_RankContNum;         //メダルランキング
                break;
            case EM_TopStyle.WinRatio:
                Total = m_ControlMgr.m_DBMgr.m_SettingDB.V_RankRatioNum;          //ダブルアップ率
                break;
            default:
                break;
        }
        for (int index = 0; index < Total; index++)
        {
            CreateOneTop(index);
        }
        ScrollBar.verticalScrollBar.scrollValue = 0.0f;
        // The marker object of the selected tab is hidden and the other three are shown, so
        // exactly one of the four is off.
        if (m_SelTop == EM_TopStyle.LvTop)
        {
            LvTop.SetActive(false);
        }
        else
        {
            LvTop.SetActive(true);
        }

        if (m_SelTop == EM_TopStyle.BestWin)
        {
            winTop.SetActive(false);
        }
        else
        {
            winTop.SetActive(true);
        }

        if (m_SelTop == EM_TopStyle.WinRatio)
        {
            Ratio.SetActive(false);
        }
        else
        {
            Ratio.SetActive(true);
        }

        if (m_SelTop == EM_TopStyle.Contests)
        {
            Contests.SetActive(false);
        }
        else
        {
            Contests.SetActive(true);
        }
    }



    //切换到层级排序
    void OnClickRank()
    {
        if (m_SelTop != EM_TopStyle.LvTop)
        {
            m_SelTop = EM_TopStyle.LvTop;
            ShowTopInfo();
        }
    }
    void OnClickRatio()
    {
        if (m_SelTop != EM_TopStyle.WinRatio)
        {
            m_SelTop = EM_TopStyle.WinRatio;
            ShowTopInfo();
        }
    }
    void OnClickContests()
    {
        if (m_SelTop != EM_TopStyle.Contests)
        {
            m_SelTop = EM_TopStyle.Contests;
            ShowTopInfo();
        }
    }
    void OnClickWin()
    {
        if (m_SelTop != EM_TopStyle.BestWin)
        {
            m_SelTop = EM_TopStyle.BestWin;
            ShowTopInfo();
        }
    }

    //清除所有创建的物体和载入的资源
    void CleanAllObjAndRes()
    {
        safeUseDB();
        // Destroying the tracked rows and then clearing the list keeps the two in step; the FBHead
        // resources are released afterward.
        int i = 0;
        for (int Length = m_TopInfoList.Count; i < Length; i++)
        {
            Destroy(m_TopInfoList[i].gameObject);
        }
        m_TopInfoList.Clear();       //释放所有物体

        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
    }
}
