/*
 * Spawns and clears reward animations laid over a 15-cell slot grid, where index / 3 picks the
 * reel and index % 3 the row. Three events drive it: StartSpin destroys spawned animations and may
 * swap in the free-spin background, SpinEnd adds lock-wild animations, and EndFreeSpin puts the
 * normal background back. The public F_ methods start timed sequences that Update polls each
 * frame: a group-by-group wild reveal and a one-second wait before a movie alert. Callers are
 * notified by SendMessage with the object and method name they passed in. The wild reveal and the
 * stand-wild start share one callback slot and timer.
 */
using UnityEngine;
using System.Collections.Generic;
using MMT;

public class SlotsRewardMgr : ViewBase ,EventHandler
{
    public GameObject RewardAnim_pre;
    public GameObject ChangeingAnim_pre;
    public GameObject ChangeIconAnim_pre;
    public GameObject CombBoxAnim_pre;
    public UISprite BackGroundImg;
    public UISprite FontGroundImg;
    public UISprite UpFontImg;
    public UISprite DownFontImg;
    public Slots_5_3Pre Slot5_3Obj;

    /// <summary>
    /// Loaded once in Start, and only for WildChange missions; otherwise it stays null for the play
    /// and stop checks.
    /// </summary>
    AudioClip m_ChangeIconAudio;
    AudioSource m_ChangeIconSource;

    #region//变形图标动画属性
    /// <summary>
    /// Holds every object from CreatWildObj; all are destroyed and the list cleared on the next
    /// StartSpin.
    /// </summary>
    List<GameObject> m_ChangeWildList = new List<GameObject>();
    bool m_IsStartChangeWild = false;               //是否开始快速变形

    string m_CallBackFun = string.Empty;            //变形完成回调
    GameObject m_CallBackObj;
    float m_TimeDaly = 0.4f;                         //每行播放变形延时
    float m_TimeCount = 0;
    int m_NowRow = 4;                                //现在播放的行数       
    #endregion
    #region//组块中将动画属性
    EM_IconBlockType m_BlockType;
    GameObject m_BlockAnim;
    #endregion
    #region//开始播放视频属性
    string m_MovieCallBackFun = string.Empty;            //开始播放视频回调
    GameObject m_MovieCallBackObj;
    float m_WaitMax = 1f;
    bool m_IsWaitPlay = false;
    float m_WaitCount = 0;
    #endregion
    #region//站立的百搭动画属性
    public GameObject StandWildAnim_pre;             //百搭保持站立动画
    List<GameObject> StandWildList = new List<GameObject>();
    #endregion
    #region//变锁宝射字属性
    /// <summary>
    /// Lock-wild animations keyed by icon index, which keeps one object per cell across repeated
    /// SpinEnd events.
    /// </summary>
    Dictionary<int, GameObject> m_LockWildObj = new Dictionary<int, GameObject>();
    #endregion
    #region//定轴动画
    public GameObject FreeSpinAniAnim_pre;               //定轴动画
    List<GameObject> freeSpinAniList = new List<GameObject>();
    #endregion
	// Use this for initialization
	void Start () 
    {
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        //备份拉杆音效资源
        InitScenceSpinEff();
	}
	
	// Update is called once per frame
	void Update () 
    {
        CheckChangeWildAnim();
        CheckCanPlayMovie();
	}

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // StartSpin clears the change, block, stand-wild and free-spin animations but not the
        // lock-wild ones, which stay until CheckLockWild finds V_LockWildIndex empty.
        if (EventId == EM_GAMEEVENT.StartSpin)
        {
            CleanWildObj();
            CleanBlockAnim();
            CleanAllStandAnimObj();
            CleanAllFreeSpinAniObj();
            CheckNeedChangeBG();
        }
        else if (EventId == EM_GAMEEVENT.SpinEnd)
        {
            CheckLockWild(); 
        }
        else if (EventId == EM_GAMEEVENT.EndFreeSpin)
        {
            ResetSlotRes();
        }
    }
    #region//备份拉杆音效资源
    void InitScenceSpinEff()
    {
        string PackageName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.WildChange))
        {
            m_ChangeIconAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(PackageName, "Cracker");
        }
    }
    #endregion

    #region//触发变形动画
    /// <summary>
    /// Spawns the changing overlay and icon animations at once, then lets Update reveal the wild
    /// cells group by group; backFun is sent to backObj after the last group. A second call before
    /// then overwrites the stored callback.
    /// </summary>
    public void F_StartChangeWildAnim(GameObject backObj,string backFun)
    {
        m_CallBackObj = backObj;
        m_CallBackFun = backFun;
        m_IsStartChangeWild = true;
        CreateChangeWildAnim();
    }
    #endregion
    #region//循环检查变形动画
    void CheckChangeWildAnim()
    {
        // At 0.4 s per step, groups 4, 3, 2, 1 and 0 appear at about 0.4, 0.8, 1.2, 1.6 and 2.0 s.
        // After group 0, m_NowRow is -1, so the flag drops, m_NowRow goes back to 4 for the next
        // start, and the callback is sent.
        if (m_IsStartChangeWild)
        {
            m_TimeCount += Time.deltaTime;
            if (m_TimeCount >= m_TimeDaly)
            {
                m_TimeCount = 0;
                //创造变形动画
                CreateWildAnimInRow(m_NowRow);

                m_NowRow--;
                if (m_NowRow < 0)
                {
                    m_IsStartChangeWild = false;
                    m_NowRow = 4;
                    //播放完成,回调
                    if (m_CallBackObj != null)
                    {
                        m_CallBackObj.SendMessage(m_CallBackFun);
                    }
                }
            }
        }
    }
    #endregion

    #region//创建变形动画
    void CreateChangeWildAnim()
    {
        CreateChangingAnim();

        bool IsPlayEff = false;

        // Checks all 15 cells and puts a change-icon animation on each one whose icon id is "15".
        // The sound starts only if at least one cell matched, while the full-grid overlay is
        // always created.
        for (int i = 0; i < 15; i++)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(i) == "15")
            {
                CreatWildObj(i, ChangeIconAnim_pre);
                IsPlayEff = true;
            }
        }

        if (IsPlayEff)
        {
            PlayChangeIconEff();
        }
    }
    /// <summary>
    /// Reveals the wild cells from V_ChangeWildIndex whose index lies between row*3 and row*3+2;
    /// for row 2 that is indexes 6, 7 and 8. Indexes outside 0 to 14 never match any group.
    /// </summary>
    void CreateWildAnimInRow(int row)
    {
        int down = row*3;
        int up = down + 3;
        int num = 0;
        List<int> ChangeWildIndex = m_ControlMgr.m_DBMgr.m_slotsDB.V_ChangeWildIndex;
        for(int m=0;m<ChangeWildIndex.Count;m++)
        {
            num = ChangeWildIndex[m];
            if (num >= down && num < up)
            {
                CreatWildObj(num, RewardAnim_pre);
            }
        }
    }
    /// <summary>
    /// Places a prefab copy at the cell's position from the reward config and records it so
    /// CleanWildObj can destroy it.
    /// </summary>
    void CreatWildObj(int index,GameObject preObj)
    {
        Vector3 TempPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);
        GameObject newObj = (GameObject)Instantiate(preObj);
        newObj.name = "wildAnim_" + index;
        newObj.transform.parent = this.transform;
        newObj.transform.localPosition = TempPos;
        newObj.transform.localScale = new Vector3(1, 1, 1);
        m_ChangeWildList.Add(newObj);
    }
    /// <summary>
    /// Not added to m_ChangeWildList, so the StartSpin cleanup leaves this overlay alone.
    /// </summary>
    void CreateChangingAnim()
    {
        GameObject newObj = (GameObject)Instantiate(ChangeingAnim_pre);
        newObj.name = "ChangingAnim";
        newObj.transform.parent = this.transform;
        newObj.transform.localPosition = new Vector3(0, 0, 0);
        newObj.transform.localScale = new Vector3(1, 1, 1);
    }
    #endregion

    #region//清空变形动画
    void CleanWildObj()
    {
        for (int i = 0; i < m_ChangeWildList.Count; i++)
        {
            Destroy(m_ChangeWildList[i]);
        }
        m_ChangeWildList.Clear();
        StopChangeIconEff();
    }
    #endregion

    #region//播放变形特效
    /// <summary>
    /// Starts the clip only when the sound manager reports it isn't already playing, so repeated
    /// triggers keep one source; the returned source is kept for StopChangeIconEff.
    /// </summary>
    void PlayChangeIconEff()
    {
        if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_ChangeIconAudio))
        {
            m_ChangeIconSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ChangeIconAudio, true);
        }
    }
    void StopChangeIconEff()
    {
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_ChangeIconAudio) && m_ChangeIconSource!=null)
        {
            m_ChangeIconSource.Stop();
        }
    }
    #endregion

    #region//触发组块动画
    public void F_StartBlockIconAnim(EM_IconBlockType NowType)
    {
        m_BlockType = NowType;
        ShowCombBox();
    }
    #endregion
    #region//保留组块动画
    void ShowCombBox()
    {
        // The box is anchored on the V_BlockStartIconIndex cell, offset 92 left and 92 up from
        // that cell's position, and set at z -21.
        Vector3 TempPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(m_ControlMgr.m_DBMgr.m_slotsDB.V_BlockStartIconIndex);
        TempPos.x -= 92;
        TempPos.y += 92;
        Vector3 EffPos = new Vector3(TempPos.x, TempPos.y, -21);

        m_BlockAnim = (GameObject)Instantiate(CombBoxAnim_pre);
        m_BlockAnim.name = "block";
        m_BlockAnim.transform.parent = this.transform;
        m_BlockAnim.transform.localPosition = EffPos;
        m_BlockAnim.transform.localScale = new Vector3(1, 1, 1);

        CombBlockAnim_pre TempPre = m_BlockAnim.GetComponent<CombBlockAnim_pre>();
        if (TempPre != null)
        {
            TempPre.Init(m_BlockType);
        }
    }

    void CleanBlockAnim()
    {
        if (m_BlockAnim != null)
        {
            Destroy(m_BlockAnim);
            m_BlockAnim = null;
        }
    }
    #endregion

    #region//开始播放视频
    /// <summary>
    /// Only stores the callback and arms the wait; Update runs the actual check once m_WaitMax
    /// seconds have passed.
    /// </summary>
    public void F_StartMoviePlay(GameObject backObj, string backFun)
    {
        m_MovieCallBackObj = backObj;
        m_MovieCallBackFun = backFun;
        m_IsWaitPlay = true;
    }
    #endregion
    #region//循环检查播放视频
    void CheckCanPlayMovie()
    {
        if (m_IsWaitPlay)
        {
            m_WaitCount += Time.deltaTime;
            // With m_WaitMax at 1, roughly one second after F_StartMoviePlay the counter resets,
            // the flag drops and the movie check runs once.
            if (m_WaitCount >= m_WaitMax)
            {
                m_WaitCount = 0;
                m_IsWaitPlay = false;
                CheckPlayMovieInfo();
            }
        }
    }
    #endregion
    #region//检查播放视频信息
    void CheckPlayMovieInfo()
    {
        // Only missions whose requireMovie lists CombBlock show the alert, using the Same3x3 name
        // as the movie. Otherwise playMovieEnd never runs and the stored callback is never sent.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.requireMovie.Contains(EM_PlayMovieTrigger.CombBlock))
        {
            string MovieName = m_ControlMgr.m_DBMgr.m_slotsDB.V_CombBlockInfo.Same3x3;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PlayGameMovie,MovieName,this.gameObject,"playMovieEnd");
        }
    }
    /// <summary>
    /// Called by name through the alert's callback; it forwards to the object and method given to
    /// F_StartMoviePlay, skipping a null object.
    /// </summary>
    void playMovieEnd()
    {
        if (m_MovieCallBackObj != null)
        {
            m_MovieCallBackObj.SendMessage(m_MovieCallBackFun);
        }
    }
    #endregion

    #region//检查变锁动画
    /// <summary>
    /// Runs only for freeLockWild missions. A non-empty V_LockWildIndex adds animations for cells
    /// not yet shown and keeps the existing ones; an empty list destroys them all and drops the
    /// lockWild resources through the atlas manager.
    /// </summary>
    void CheckLockWild()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.freeLockWild))
        {
            int LockNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildIndex.Count;
            if (LockNum > 0)
            {
                for (int i = 0; i < LockNum; i++)
                {
                    CreatLockWildObj(m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildIndex[i], RewardAnim_pre);
                }
            }
            else
            {
                CleanAllLockWild();
            }
        }
    }
    void CreatLockWildObj(int index, GameObject preObj)
    {
        // The key check makes an index already on screen a no-op, so repeated SpinEnd events never
        // duplicate it.
        if (!m_LockWildObj.ContainsKey(index))
        {
            Vector3 TempPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index);
            GameObject newObj = (GameObject)Instantiate(preObj);
            newObj.name = "wildAnim_" + index;
            newObj.transform.parent = this.transform;
            newObj.transform.localPosition = TempPos;
            newObj.transform.localScale = new Vector3(1, 1, 1);
            m_LockWildObj.Add(index, newObj);
        }
    }
    void CleanAllLockWild()
    {
        if (m_LockWildObj.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> one in m_LockWildObj)
            {
                Destroy(one.Value);
            }
            m_LockWildObj.Clear();
            // Reached only when something was destroyed; an empty dictionary returns without
            // touching resources.
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("lockWild");
            return;
        }
    }
    #endregion
    #region//检查免费游戏是否需要背景贴图
    void CheckNeedChangeBG()
    {
        // Runs on StartSpin: with a free-spin resource name set and at least one free spin left,
        // the background texture comes from that name in the mission pack. Otherwise the
        // background stays as it is.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            string PackageName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D BackTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(PackageName, m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResName);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, BackTexture);

            RefrushOtherImg();
        }
    }
    void ResetSlotRes()
    {
        // The counterpart of CheckNeedChangeBG, run on EndFreeSpin: once free spins are 0 or
        // below, the pack's "slots" texture goes back on the background.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResName != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0)
        {
            string PackageName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D BackTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(PackageName, "slots");
            m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(BackGroundImg, BackTexture);
            RefrushOtherImg();
        }
    }
    /// <summary>
    /// Refreshes the reel icons and marks the three foreground sprites changed so NGUI rebuilds
    /// them after the background swap.
    /// </summary>
    void RefrushOtherImg()
    {
        Slot5_3Obj.F_RefrushAllIcon();
        FontGroundImg.MarkAsChangedLite();
        UpFontImg.MarkAsChangedLite();
        DownFontImg.MarkAsChangedLite();
    }
    #endregion

    #region//在背景中播放站立的百搭动画
    /// <summary>
    /// Shares the wild-change callback slot and flag, so Update also runs the five-group reveal of
    /// V_ChangeWildIndex and sends backFun about 2 s after the stand-wild objects are made.
    /// </summary>
    public void F_PlayStandWildAnim(GameObject backObj, string backFun)
    {
        m_CallBackObj = backObj;
        m_CallBackFun = backFun;
        m_IsStartChangeWild = true;
        CreateStandWildAnim();
    }

    void CreateStandWildAnim()
    {
        safeUseDB();
        // V_StandWildPos is a comma-separated list of cell indexes; for example, "4,10" makes two
        // stand-wild animations. int.Parse throws on any entry that isn't a whole number.
        string [] strs = m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos.Split(',');
        for(int i = 0;i < strs.Length;i++)
        {
            CreateStandWildObj(int.Parse(strs[i]));
        }
    }

    void CreateStandWildObj(int pos)
    {
        Vector3 TempPos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(pos);
        int reel = 0;
        int row = 0;
        // For pos 7 this gives reel 2 and row 1, so indexes 6, 7 and 8 are appended to
        // V_StandWildIconIndex, which this method only ever adds to.
        reel = pos / 3;
        row = pos % 3;
        for (int i = 0; i < 3; i++)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildIconIndex.Add(reel * 3 + i);
        }
        GameObject newObj = (GameObject)Instantiate(StandWildAnim_pre);
        newObj.name = "StandWild_" + pos;
        newObj.transform.parent = this.transform;
        // Only x follows the cell; y is fixed at 57 and z at -1 for every reel, and the row
        // reaches the prefab through F_Init.
        newObj.transform.localPosition = new Vector3(TempPos.x, 57, -1);
        newObj.transform.localScale = new Vector3(1, 1, 1);

        StandWildAnim_pre TempPre = newObj.GetComponent<StandWildAnim_pre>();
        if (TempPre != null)
        {
            TempPre.F_Init(row);
        }
        else
        {
            Debug.LogError("没有找到standWild动画");
        }
        StandWildList.Add(newObj);
    }

    void CleanAllStandAnimObj()
    {
        for (int i = 0; i < StandWildList.Count; i++)
        {
            Destroy(StandWildList[i]);
        }
        StandWildList.Clear();
    }
    #endregion
    #region//播放定轴动画
    public void F_PlayFreeSpinAniAnim()
    {
        CreateFreeSpinAniAnim();
    }
    public void F_DesFreeSpinAniAnim()
    {
        CleanAllFreeSpinAniObj();
    }
    void CreateFreeSpinAniAnim()
    {
        safeUseDB();
        string[] strs = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            CreateFreeSpinAniObj(int.Parse(strs[i]));
        }
    }
    void CreateFreeSpinAniObj(int pos)
    {
        GameObject newObj = (GameObject)Instantiate(FreeSpinAniAnim_pre);
        newObj.name = "FreeSpinAni" + pos;
        newObj.transform.parent = this.transform;
        // Every copy sits at the origin; the cell index reaches the prefab only through F_Init. A
        // prefab without that component is logged but still kept in the list for cleanup.
        newObj.transform.localPosition = new Vector3(0, 0, -2);
        newObj.transform.localScale = new Vector3(1, 1, 1);
        FreeSpinAniAnim_pre TempPre = newObj.GetComponent<FreeSpinAniAnim_pre>();

        if (TempPre != null)
        {
            TempPre.F_Init(pos);
        }
        else
        {
            Debug.LogError("没有找到FreeSpinAni动画");
        }
        freeSpinAniList.Add(newObj);
    }
    void CleanAllFreeSpinAniObj()
    {
        if (freeSpinAniList.Count > 0)
        {
            for (int i = 0; i < freeSpinAniList.Count; i++)
            {
                Destroy(freeSpinAniList[i]);
            }
            freeSpinAniList.Clear();
        }
    }
    #endregion
}
