/*
 * Draws the boxes for one winning line or one special bonus/scatter win from a reusable pool of
 * RewardBoxNew_pre children. F_InitNewReward or F_InitSpecReward records the line and count.
 * CheckRewardBox then grows the pool from the prefab, activates the first m_NeedBoxNum boxes,
 * deactivates the rest and initialises each box with a position. F_ShowAllAnim or F_ShowBoxAnim
 * reveals the boxes, and F_Close or F_CloseBox shuts them down. The bonus and scatter sounds, with
 * their box animations, play at most once per init, and OnEnable retries them once showing has
 * been allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowRewardRuleNew_pre : ViewBase
{
    public GameObject RewardBoxObjNew;

    private List<RewardBoxNew_pre> m_BoxList = new List<RewardBoxNew_pre>();
    private bool m_IsSpecReward;
    private bool m_IsShowBox;
    private int m_lineId;
    private int m_IconNum;
    private int m_SpecIcon;//special icon
    /// <summary>
    /// Number of boxes used by the current reward; the pool may hold more.
    /// </summary>
    private int m_NeedBoxNum;
    private string[] m_boxIndex;
    private AudioClip m_BounsAudio;
    private AudioClip m_ScatterAudio;
    /// <summary>
    /// Set by F_ShowAllAnim so that OnEnable may retry the special sounds; cleared by each init.
    /// </summary>
    private bool m_isCanPlaySpecAudio;
    private bool m_IsPlayedSpecAudio;
    private bool m_IsPlayedFreeAudio;
    private bool m_IsActive;

    // Use this for initialization
    void Start()
    {
        safeUseDB();
    
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Re-enabling retries the sounds only after F_ShowAllAnim; the played flags stop them from
    /// repeating within one init.
    /// </summary>
    void OnEnable()
    {
        if (m_isCanPlaySpecAudio)
        {
            PlayRandAudioEff();
        }
    }
    public void F_InitNewReward(int LineId, int Num)
    {
        m_isCanPlaySpecAudio = false;
        m_IsPlayedSpecAudio = false;
        m_IsPlayedFreeAudio = false;
        m_IsSpecReward = false;
        safeUseDB();
        m_lineId = LineId;
        m_IconNum = Num;
        m_SpecIcon = -1;
        CheckRewardBox();//创建需要的box
    }

    /// <summary>
    /// Pos is a list of slot indices separated by underscores, so "2_7_12" gives three boxes at
    /// slots 2, 7 and 12. iconId decides which special sound and animation play.
    /// </summary>
    public void F_InitSpecReward(int LineId, string Pos, int iconId)
    {
        m_isCanPlaySpecAudio = false;
        m_IsPlayedSpecAudio = false;
        m_IsPlayedFreeAudio = false;
        m_IsSpecReward = true;
        safeUseDB();
        m_lineId = LineId;
        m_SpecIcon = iconId;
        m_boxIndex = Pos.Split('_');
        m_IconNum = m_boxIndex.Length;
        CheckRewardBox();
    }

    /// <summary>
    /// m_IsActive is set before PlayRandAudioEff because the scatter branch requires it.
    /// </summary>
    public void F_ShowAllAnim()
    {
        m_IsActive = true;
        m_isCanPlaySpecAudio = true;
        PlayRandAudioEff();
        m_IsShowBox = true;
        ControlBoxImg(m_IsShowBox);
    }

    public void F_ShowBoxAnim()
    {
        m_IsShowBox = true;
        ControlOnlyBoxImg(m_IsShowBox);
    }

    /// <summary>
    /// Closes and stops only the boxes in use; the extra pool entries were already deactivated by
    /// CheckRewardBox.
    /// </summary>
    public void F_Close()
    {
        m_IsActive = false;
        for (int i = 0; i < m_NeedBoxNum; i++)
        {
            m_BoxList[i].F_CloseThisBox();
            m_BoxList[i].F_PlayAnimEnd();
        }
    }

    public void F_CloseBox()
    {
        for (int i = 0; i < m_NeedBoxNum; i++)
        {
               m_BoxList[i].F_PlayBoxAnimEnd();
        }
    }
    /// <summary>
    /// 检查需要多少个箱子
    /// </summary>
    private void CheckRewardBox()
    {
        // Example: a pool of 5 with 3 needed keeps boxes 0-2 active and closes and deactivates
        // boxes 3-4. A pool of 2 with 5 needed creates 3 more and activates all 5.
        m_NeedBoxNum = m_IconNum;
        if (m_NeedBoxNum >= m_BoxList.Count)
        {
            int createNum = m_NeedBoxNum - m_BoxList.Count;
            for (int i = 0; i < createNum; i++)
            {
                CreateRewardBox();
            }

            for (int i = 0; i < m_BoxList.Count; i++)
            {
                m_BoxList[i].gameObject.SetActive(true);
                m_BoxList[i].F_ActiveThisBox();
            }
        }
        else if (m_NeedBoxNum < m_BoxList.Count)
        {
            for (int i = 0; i < m_BoxList.Count; i++)
            {
                if (i < m_NeedBoxNum)
                {
                    m_BoxList[i].gameObject.SetActive(true);
                    m_BoxList[i].F_ActiveThisBox();
                }
                else
                {
                    m_BoxList[i].F_CloseThisBox();
                   m_BoxList[i].gameObject.SetActive(false);
                }
            }
        }



        // Special rewards already carry slot indices; a normal line gives each box its position
        // along the line instead.
        if (m_IsSpecReward)
        {
            CountSpecBoxPos();
        }
        else
        {
            string boxIndexStr = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(m_lineId);
            m_boxIndex = boxIndexStr.Split(',');

            CountBoxPos();
        }
    }
    /// <summary>
    /// 创建box
    /// </summary>
    private void CreateRewardBox()
    {
        // Nothing is added if the prefab is missing or lacks the component. Names come from the
        // pool size at creation time, giving Box_0, Box_1 and so on.
        if (RewardBoxObjNew != null)
        {

            GameObject newRewBox = GameObject.Instantiate(RewardBoxObjNew) as GameObject;
            newRewBox.name = "Box_" + m_BoxList.Count;
            newRewBox.transform.parent = transform;
            newRewBox.transform.localPosition = new Vector3(0, 0, -1);
            newRewBox.transform.localScale = new Vector3(1, 1, 1);

            RewardBoxNew_pre boxObj = newRewBox.GetComponent<RewardBoxNew_pre>();
            if (boxObj != null)
            {
                m_BoxList.Add(boxObj);
            }
        }
    }

    private void CountBoxPos()
    {
        for (int i = 0; i < m_IconNum; i++)
        {
            m_BoxList[i].F_InitBox(m_lineId, i);
        }
    }

    private void CountSpecBoxPos()
    {
        for (int i = 0; i < m_IconNum; i++)
        {
            // int.Parse throws on a non-numeric entry in the position string.
            m_BoxList[i].F_InitBoxSpec(m_lineId, int.Parse(m_boxIndex[i]));
        }
    }

    /// <summary>
    /// for spinnew 控制显示光圈
    /// </summary>
    /// <param name="isShow"></param>
    private void ControlOnlyBoxImg(bool isShow)
    {
        // Showing affects only the boxes in use; hiding goes over the whole pool, so leftover
        // boxes are reset as well.
        int Num = 0;
        if (isShow)
        {
            Num = m_NeedBoxNum;
        }
        else
        {
            Num = m_BoxList.Count;
        }
        for (int i = 0; i < Num; i++)
        {
            m_BoxList[i].F_SetOnlyBoxShow(isShow);
        }
    }
    /// <summary>
    /// for old
    /// </summary>
    /// <param name="isShow"></param>
    private void ControlBoxImg(bool isShow)
    {
        // Uses the same count rule as ControlOnlyBoxImg, but calls the box's full show/hide.
        int Num = 0;
        if (isShow)
        {
            Num = m_NeedBoxNum;
        }
        else
        {
            Num = m_BoxList.Count;
        }
        for (int i = 0; i < Num; i++)
        {
            m_BoxList[i].F_SetBoxShow(isShow);
        }

    }

    private void InitGetAudio()
    {
        // Each clip is loaded from the current mission's resource pack only while it is still
        // null; the bonus clip is loaded only while V_NoBonus is empty.
        string resName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ScatterAudio == null)
        {
            m_ScatterAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resName, "RandScatter");
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty && m_BounsAudio == null)
        {
            m_BounsAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resName, "RandBonus");
        }
    }

    /// <summary>
    /// Plays each special sound at most once per init. The bonus sound and animations play only
    /// while the mini game has not been played; the scatter sound and animations play only while
    /// the view is active. Each flag is set before the symbol is checked, so a call that plays
    /// nothing still uses up that chance until the next init.
    /// </summary>
    private void PlayRandAudioEff()
    {

        InitGetAudio();
        if (!m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsPlayedMiniGame)
        {
            if (!m_IsPlayedSpecAudio)
            {
                m_IsPlayedSpecAudio = true;
                if (m_SpecIcon == (int)EM_SoltsIconInfo.icon_bonus)
                {
                    m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BounsAudio, false);
                    for (int i = 0; i < m_NeedBoxNum; i++)
                    {
                        m_BoxList[i].F_PlaySpecAnim(true);
                    }
                }

            }
        }
        if (!m_IsPlayedFreeAudio)
        {
            m_IsPlayedFreeAudio = true;
            if (m_SpecIcon == (int)EM_SoltsIconInfo.icon_scattee && m_IsActive)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ScatterAudio, false);
                for (int i = 0; i < m_NeedBoxNum; i++)
                {
                    m_BoxList[i].F_PlaySpecAnim(false);
                }
            }

        }
    }
}
