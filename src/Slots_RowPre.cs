/*
 * Drives one reel column. Icons are instantiated as children stacked upward 184 units apart, and
 * Update slides the column down, using m_NextCheckPos as the next position where something
 * happens. While spinning, each crossing appends more random icons. After F_RecvEnd, the strip is
 * trimmed or padded so that it stops with the result icons written into place; it then overshoots
 * by 110 units, eases back up and sends RowInEnd. A later F_RunOut lets the stopped column fall
 * away and destroy itself, and the grandparent Slots_5_3Pre plays the shared effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slots_RowPre : ViewBase
{
    public GameObject SlotsPic_pre;		// prefab
    #region -------- 老虎机滚动动画对象 --------
    public TweenPosition StartAnim;     // 下落动画   
    #endregion

    #region -------- 音效控制对象 --------
    public GameObject recvObj;
    public AudioClip SlotsStopSoundEff;

    #endregion

    private int m_RowNum;
    /// <summary>
    /// Serves both as icons per second (speed = m_RollSpeed * m_IconH units per second, 1840 at 10)
    /// and as the number of icons appended per refill.
    /// </summary>
    private int m_RollSpeed = 10;
    private int m_IconH = 184;
    private int m_IconW = 184;
    /// <summary>
    /// Icon index i is placed at local y -184 + 184 * i, so index 0 is one icon below the column
    /// origin and index 5 is at 736.
    /// </summary>
    private int m_IconStart = -1 * 184;
    private int m_RollFixPosY;
    /// <summary>
    /// m_Img holds sprite names and m_ImgObj the sprites at the same indices, with a sprite added
    /// only when CreateIcon succeeds. The last four entries form the stop window, and the result
    /// rows are Count-4 to Count-2.
    /// </summary>
    private List<string> m_Img = new List<string>();
    private List<UISprite> m_ImgObj = new List<UISprite>();
    private float m_movePos;
    /// <summary>
    /// The local y at which Update next acts. While moving down, reaching or passing it triggers a
    /// refill, a stop step or destruction, depending on the flags.
    /// </summary>
    private float m_NextCheckPos;
    private float m_nowRollPos;

    private bool m_isRecv;
    private bool m_isRoll;
    private bool m_IsDestroy;
    private bool m_IsFirstNew;
    private bool m_IsEndAnimStart;
    private bool m_IsRollEndNeedAnim;
    private bool m_IsSlowDown;
    private bool m_IsSlowDownStart;
    /// <summary>
    /// Set in Start to (int)(-184 * 0.6f) = -110: how far past the stop point the column overshoots
    /// before easing back.
    /// </summary>
    private int m_RollBackHeight;
    private float slowDownTimeGo = 0f;
    private float slowDownTime = 2f;
    /// <summary>
    /// Seconds of fast spinning before a delayed stop; m_BonusScatterDelayTimeGo counts them down.
    /// </summary>
    public float m_BonusScatterDelayTime = 4f;
    private float m_BonusScatterDelayTimeGo = 4f;
    private bool m_IfBonusScatterDelay;

    private bool m_SlowDownFirst;
    private float m_SlowDownTimeAdd;

    private bool m_NewStopVoice;
    private bool m_DelayNext;
    private bool m_EndChangeIcon;
    private int m_EndChangeIconIndex;

    public void F_InitImg(int rowNum,bool isFirst)
    {
        safeUseDB();
        m_RowNum = rowNum;
        m_IsFirstNew = isFirst;
    }

    void Start()
    {
        safeUseDB();
        InitStartRoll();
        m_RollBackHeight = (int)(-m_IconH * 0.6f);
    }

    void Update()
    {
        // When the countdown ends, the same stop setup as F_RecvEnd(false) runs, unless the column
        // has already stopped and set m_IsDestroy.
        if (m_IfBonusScatterDelay)
        {
            m_BonusScatterDelayTimeGo -= Time.deltaTime;
            if (m_BonusScatterDelayTimeGo <= 0f)
            {
                m_IfBonusScatterDelay = false;
                if (!m_IsDestroy)
                {
                    m_isRecv = true;
                    CountStopIconPos();
                }
            }
        }

        if (m_isRoll)
        {
            // m_movePos is in units per second: positive moves down and negative moves up during
            // the ease-back. The new y is applied at the end of the frame, after any clamping.
            m_nowRollPos = transform.localPosition.y - m_movePos * Time.deltaTime;
            if (m_IsSlowDown)
            {
                // If this phase lasts longer than slowDownTime (2 s), the speed returns to full
                // magnitude with its sign kept.
                slowDownTimeGo += Time.deltaTime;
                if (slowDownTimeGo > slowDownTime)
                {
                    if (m_movePos > 0)
                    {
                        m_movePos = m_RollSpeed * m_IconH;
                    }
                    if (m_movePos < 0)
                    {
                        m_movePos = -m_RollSpeed * m_IconH;
                    }
                    m_IsSlowDown = false;
                }
            }
            if (m_IsSlowDownStart)
            {
                if (m_SlowDownFirst)
                {
                    // Runs once when the ease-back begins. It plays the speed-change sound if
                    // F_ChangeSpeedSound asked for it, otherwise the stop sound when effects are
                    // on, plus the lock-wild sound when this row is listed.
                    if (m_IsEndAnimStart)
                    {
                        m_IsEndAnimStart = false;

                        if (m_NewStopVoice)
                        {
                            m_NewStopVoice = false;
                            PlayNewSpeedEff();
                        }
                        else if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
                        {
                            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SlotsStopSoundEff, false);
                        }

                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSound != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_LockWildSoundList.Contains(m_RowNum))
                        {
                            PlayLockWildEff();
                        }
                    }

                    // t grows by 25 per second, so with m_RollSpeed 10 the upward speed drops from
                    // 1000 to 50 units per second within 0.04 s. It then holds at 50 because
                    // Mathf.Lerp clamps t.
                    m_SlowDownTimeAdd += Time.deltaTime * 25;
                    m_movePos = Mathf.Lerp(-m_RollSpeed * 100, -m_RollSpeed * 5, m_SlowDownTimeAdd);
                }

                // When the ease-back is done, y is clamped to the stop point, all motion flags are
                // cleared and the speed is reset for the next run. The stop is reported, and then
                // any icon change queued by F_EndChangeIcon is applied.
                if (m_nowRollPos >= m_NextCheckPos)
                {
                    m_nowRollPos = m_NextCheckPos;
                    m_IsSlowDownStart = false;
                    slowDownTimeGo = 0f;
                    m_IsSlowDown = false;
                    m_isRoll = false;
                    m_movePos = m_RollSpeed * m_IconH;

                    m_SlowDownFirst = false;
                    m_SlowDownFirst = false;
                    m_SlowDownTimeAdd = 0f;
                    OnBounceInEnd();
                    if (m_EndChangeIcon)
                    {
                        F_RealEndChangeIcon(m_EndChangeIconIndex);
                    }
                }
            }
            else if (m_nowRollPos <= m_NextCheckPos)
            {
                
                // A stopped column that was run out again is destroyed once it passes the
                // threshold set in OnBounceInEnd.
                if (m_IsDestroy)
                {
                    CanEndAnim();
                }
                else if (m_isRecv)
                {
                    // On the first crossing after a stop request, the threshold moves 110 below
                    // the stop point. recvObj is told unless F_RecvEndDelay was called, and
                    // SendMessage without options logs an error if it has no receiver.
                    m_isRecv = false;
                    InitStartAnim();
                    if (!m_DelayNext)
                    {
                        recvObj.SendMessage("RowStartEnd");
                    }
                }
                else if (m_IsRollEndNeedAnim)
                {
                    // At the overshoot, y jumps back up by 44 units (0.4 * 110), the threshold
                    // returns to the stop point and the direction reverses for the ease-back.
                    m_nowRollPos = m_NextCheckPos;
                    m_nowRollPos += -m_RollBackHeight * 0.4f;
                    m_IsRollEndNeedAnim = false;
                    m_NextCheckPos -= m_RollBackHeight;

                    m_movePos = -m_RollSpeed * m_IconH;
                    m_IsSlowDown = true;
                    m_IsSlowDownStart = true;
                    m_IsEndAnimStart = true;
                    m_SlowDownFirst = true;
                }
                else
                {
                    // While still spinning, m_RollSpeed more icons are appended and the threshold
                    // moves down by as many icons.
                    AddRollIcon(m_RollSpeed);
                    m_NextCheckPos += -m_IconH * m_RollSpeed;
                }
            }
            transform.localPosition = new Vector3(transform.localPosition.x, m_nowRollPos, transform.localPosition.z);
        }
    }
    public void F_ChangeSpeedSound()
    {
        m_NewStopVoice = true;
    }
    /// <summary>
    /// Starts rolling at 10 icons per second, or 14 when accelerated. On a stopped column this
    /// begins the fall-away, measured against the threshold set in OnBounceInEnd.
    /// </summary>
    public void F_RunOut(bool isAccelerate = false)
    {
        if (isAccelerate)
        {
            m_RollSpeed = 14;
        }
        else
        {
            m_RollSpeed = 10;
        }

        m_isRoll = true;
        m_movePos = m_RollSpeed * m_IconH;
    }

    /// <summary>
    /// Only queues the change; F_RealEndChangeIcon applies it when the ease-back finishes.
    /// </summary>
    public void F_EndChangeIcon(int index)
    {
        m_EndChangeIcon = true;
        m_EndChangeIconIndex = index;
    }

    public void F_RealEndChangeIcon(int index)
    {
        // Replaces the three result rows, Count-4 to Count-2, with the given icon id.
        int checkImgListindex = m_ImgObj.Count - 4;
        m_ImgObj[checkImgListindex].spriteName = index.ToString();
        m_ImgObj[checkImgListindex+1].spriteName = index.ToString();
        m_ImgObj[checkImgListindex+2].spriteName = index.ToString();
    }

    public void F_RecvEndDelay()
    {
        // Suppresses the RowStartEnd message when the column starts to stop.
        m_DelayNext = true;
    }

    /// <summary>
    /// With ifDelay, the column spins at 14 icons per second for m_BonusScatterDelayTime seconds
    /// before the stop is set up in Update. Without it, the stop is set up now, unless the column
    /// has already stopped.
    /// </summary>
    public void F_RecvEnd(bool ifDelay)
    {
        if (ifDelay)
        {
            PlayBonusScatterEff();
            m_IfBonusScatterDelay = true;
            m_RollSpeed = 14;
            m_movePos = m_RollSpeed * m_IconH;
            m_BonusScatterDelayTimeGo = m_BonusScatterDelayTime;
        }else if (!m_IsDestroy)
        {
            m_isRecv = true;
            CountStopIconPos();
        }
    }

    void PlayBonusScatterEff()
    {
        // This row must sit two levels below an object with Slots_5_3Pre; the same holds for the
        // two effect calls that follow.
        transform.parent.parent.GetComponent<Slots_5_3Pre>().PlayBonusScatterEff();
    }

    void PlayNewSpeedEff()
    {
        transform.parent.parent.GetComponent<Slots_5_3Pre>().PlayNewSpeedEff();
    }

    void PlayLockWildEff()
    {
        transform.parent.parent.GetComponent<Slots_5_3Pre>().PlayLockWildEff();
    }

    void AddRollIcon(int NeedNum)
    {
        int invokeCount = 0;
        int imgID = 0;
        // Each new icon takes the next index, so it is placed one icon higher than the previous
        // one.
        for (int i = 0; i < NeedNum; i++)
        {
            invokeCount = m_Img.Count;
            imgID = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetRandomSlotsIcon();
            m_Img.Add(imgID.ToString());
            CreateIcon(invokeCount);
        }
    }

    void InitStartRoll()
    {
        AddRollIcon(m_RollSpeed);
        m_movePos = m_RollSpeed * m_IconH;
        // With m_RollSpeed 10 the first threshold is -184 * 6 = -1104 (plus m_RollFixPosY), which
        // leaves four of the ten icons ahead of it.
        m_NextCheckPos = -m_IconH * (m_RollSpeed - 4) + m_RollFixPosY;

        if (m_IsFirstNew)
        {
            ChangeIconInStart();
        }

        CheckLongIconNeedChange();
    }

    void ChangeIconInStart()
    {
        // Only used for a column created with isFirst: results are written from entry 1 upward, so
        // entry 0 keeps a random icon.
        string slotsInfo = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSlotsRowInfo(m_RowNum);
        string[] strs = slotsInfo.Split(',');
        //先修改中间的四个图标
        for (int i = 0; i < strs.Length; i++)
        {
            m_ImgObj[i+1].spriteName = strs[i];
        }
    }

    //创建图标
    bool CreateIcon(int index)
    {
        if (SlotsPic_pre != null)
        {
            // Icons are named by row and index and scaled to 184 by 184; false is returned when
            // there is no prefab, no instance or no UISprite.
            GameObject obj = Instantiate(SlotsPic_pre) as GameObject;
            if (obj != null)
            {
                obj.name = "SlotsIcon_" + m_RowNum + "_" + index;
                obj.transform.parent = transform;
                int localY = m_IconStart + index * m_IconH;
                obj.transform.localPosition = new Vector3(0f, localY, 0f);
                obj.transform.localScale = new Vector3(m_IconW, m_IconH, 1f);
                UISprite uisprite = obj.GetComponentInChildren<UISprite>();
                if (uisprite != null)
                {
                    uisprite.spriteName = m_Img[index];
                    m_ImgObj.Add(uisprite);
                    return true;
                }
            }
        }
        return false;
    }

    void splitImgList()
    {
        string slotsInfo = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSlotsRowInfo(m_RowNum);
        string[] strs = slotsInfo.Split(',');
        if (strs.Length == 0)
        {
            Debug.LogError("当前老虎机图标信息数目不足！");
        }
        else
        {
            // Results are written backward from Count-2. With 14 icons and three values they land
            // at 12, 11 and 10, the first value lowest, and entry Count-1 keeps its random icon.
            int newImgListCount = m_Img.Count - 2;
            //这里需要倒序
            for (int i = strs.Length - 1; i >= 0; i--)
            {
                m_Img[newImgListCount] = strs[i];
                m_ImgObj[newImgListCount].spriteName = m_Img[newImgListCount];
                if (newImgListCount > 0)
                {
                    newImgListCount--;
                }
            }
        }
    }

    void CountStopIconPos()
    {
        // Adjusts the strip so that the distance left to the threshold falls between three and
        // four icons, in (552, 736]. The results are then written into the window.
        if (m_nowRollPos - m_NextCheckPos >= 4 * m_IconH)
        {
            StopChangeHasIcon();
        }
        else
        {
            StopAddNoneIcon();
        }

        splitImgList();
        CheckLongIconNeedChange();

        if (m_nowRollPos < m_NextCheckPos)
        {
            Debug.Log("当前位置:" + m_nowRollPos + "\n停下位置:" + m_NextCheckPos + "\n有异常");
        }
    }


    void StopChangeHasIcon()
    {
        // For example, with 1000 units left, ceil(5.43) = 6, so the two top icons are removed and
        // the threshold rises by 368, leaving 632.
        float iconsLeft = (m_nowRollPos - m_NextCheckPos) / m_IconH;
        int needStopNum = Mathf.CeilToInt(iconsLeft);
        int changeNum = 0;
        if (needStopNum > 4)
        {
            changeNum = needStopNum - 4;
            for (int i = 0; i < changeNum; i++)
            {
                UnityEngine.Object.Destroy(m_ImgObj[m_ImgObj.Count - 1].gameObject);
                m_ImgObj.RemoveAt(m_ImgObj.Count - 1);
                m_Img.RemoveAt(m_Img.Count - 1);
            }
        }

        m_NextCheckPos += changeNum * m_IconH;
    }
    void StopAddNoneIcon()
    {
        float iconsLeft = (m_nowRollPos - m_NextCheckPos) / m_IconH;
        // For example, with 500 units left, ceil(2.72) = 3, so one icon is added and the threshold
        // drops by 184, leaving 684.
        int needStopNum = Mathf.CeilToInt(iconsLeft);
        int addNumber = 4 - needStopNum;
        AddRollIcon(addNumber);
        m_NextCheckPos -= addNumber * m_IconH;
    }
    public void F_HideIconByIndexSpec(int index)
    {
        // Index 0 to 2 addresses the result rows; a position reaching Count-1 is rejected with a
        // log.
        int checkImgListindex = m_ImgObj.Count - 4;
        checkImgListindex += index;
        if (checkImgListindex >= m_ImgObj.Count - 1)
        {
            Debug.Log("需要显示的图标超出了控制范围");
        }
        else
        {
            m_ImgObj[checkImgListindex].enabled = false;
        }
    }
    public void F_HideIconByIndex(int index)
    {
        // Acts only on a column that has stopped or was created with isFirst; otherwise the call
        // is ignored.
        if (m_IsDestroy || m_IsFirstNew)
        {
            int checkImgListindex = m_ImgObj.Count - 4;
            checkImgListindex += index;
            if (checkImgListindex >= m_ImgObj.Count - 1)
            {
                Debug.Log("需要显示的图标超出了控制范围");
            }
            else
            {
                m_ImgObj[checkImgListindex].enabled = false;
            }
        }
    }

    public void F_ShowHideIcon()
    {
        // Re-enables only the three result rows and leaves entry Count-1 unchanged.
        int startIndex = m_ImgObj.Count - 4;
        int endIndex = m_ImgObj.Count - 1;
        for (int i = startIndex; i < endIndex; i++)
        {
            m_ImgObj[i].enabled = true;
        }
    }

    public void F_RefrushIcon()
    {
        for (int i = m_ImgObj.Count - 1; i >= 0; i--)
        {
            m_ImgObj[i].MarkAsChangedLite();
        }
    }
    void InitStartAnim()
    {
        m_IsRollEndNeedAnim = true;
        // m_RollBackHeight is negative, so this moves the threshold 110 units below the stop
        // point, creating the overshoot.
        m_NextCheckPos += m_RollBackHeight;
    }
    void OnBounceInEnd()
    {
        recvObj.SendMessage("RowInEnd", m_RowNum, SendMessageOptions.DontRequireReceiver);
        m_IsDestroy = true;
        m_isRoll = false;
        // The next threshold is m_RollSpeed icons further down; crossing it with m_IsDestroy set
        // destroys the column.
        m_NextCheckPos += -m_IconH * m_RollSpeed;
    }
    void CanEndAnim()
    {
        OnLevelQuit();
    }
    void OnLevelQuit()
    {
        CleanAllRes();
        Destroy(gameObject);
    }
    void CheckLongIconNeedChange()
    {
        //如果滚轮允许长图标，则进行长图标处理
        if (m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.LongIcon))
        {
            string changeIconImgName = string.Empty;
            int checkImgListindex = -1;

            //如果老虎机没有停住的话
            if (!m_isRecv)
            {
                //那我们只检查最后一个图标
                changeIconImgName = m_ControlMgr.m_DBMgr.m_slotsDB.F_IsNeedChangeForBigIcon(m_RowNum, 4); 
                checkImgListindex = 0;

                if (changeIconImgName != "-1")
                {
                    m_ImgObj[checkImgListindex].spriteName = changeIconImgName;
                }
                
            }
            else
            {
                //如果老虎机停住的话，那我们需要检查两个，一个是距离头部最近的，一个是末尾的
                changeIconImgName = m_ControlMgr.m_DBMgr.m_slotsDB.F_IsNeedChangeForBigIcon(m_RowNum,-2);
                checkImgListindex = m_ImgObj.Count - 6;
                if (changeIconImgName != "-1")
                {
                    m_ImgObj[checkImgListindex].spriteName = changeIconImgName;
                }
                changeIconImgName = m_ControlMgr.m_DBMgr.m_slotsDB.F_IsNeedChangeForBigIcon(m_RowNum, -1);
                checkImgListindex = m_ImgObj.Count - 5;
                if (changeIconImgName != "-1")
                {
                    m_ImgObj[checkImgListindex].spriteName = changeIconImgName;
                }
                changeIconImgName = m_ControlMgr.m_DBMgr.m_slotsDB.F_IsNeedChangeForBigIcon(m_RowNum, 3);
                checkImgListindex = m_ImgObj.Count - 1;
                if (changeIconImgName != "-1")
                {
                    m_ImgObj[checkImgListindex].spriteName = changeIconImgName;
                }
            }
        }        
    }
    void CleanAllRes()
    {
        m_ImgObj.Clear();
        m_Img.Clear();
    }
}
