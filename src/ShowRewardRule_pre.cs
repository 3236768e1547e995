/*
 * Uses the same pooled-box logic over RewardBox_pre, and adds a payline sprite Img_line with an
 * alpha tween. The init methods size and set up the pool, then load the line image. F_OnlyShowLine
 * shows the line with all boxes hidden, F_ShowDetailedInfo shows the line and boxes and triggers
 * the special sounds, and F_Close hides everything and resets the tween. Sounds are guarded per
 * init, and OnEnable retries them only after F_ShowDetailedInfo has allowed them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowRewardRule_pre : ViewBase
{
    public UISprite Img_line;
    public TweenAlpha alphaAnim;
    public GameObject RewardBoxObj;
    private List<RewardBox_pre> m_BoxList = new List<RewardBox_pre>();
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
    /// Retries the special sounds on re-enable only after F_ShowDetailedInfo; the played flags stop
    /// repeats within one init.
    /// </summary>
    void OnEnable()
    {
        if (m_isCanPlaySpecAudio)
        {
            PlayRandAudioEff();
        }
    }
    /// <summary>
    /// Clears the audio flags, records the line and icon count, and builds the boxes before the
    /// line sprite; CountLineImg needs m_lineId set first.
    /// </summary>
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
        CountLineImg();
    }

    /// <summary>
    /// Pos holds slot indices separated by underscores; for example "0_5_10" gives three boxes at
    /// slots 0, 5 and 10.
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
        CountLineImg();
    }

    /// <summary>
    /// Clears m_isCanPlaySpecAudio so that a later OnEnable plays no sound. The line shows only for
    /// ids above 0, and the boxes are hidden across the whole pool.
    /// </summary>
    public void F_OnlyShowLine(bool NeedShow)
    {
        m_IsActive = true;
        m_isCanPlaySpecAudio = false;
        if (NeedShow)
        {
            if (m_lineId > 0)
            {
                Img_line.enabled = true;
            }
            else
            {
                Img_line.enabled = false;
            }
        }
        else
        {
            Img_line.enabled = false;
            // Hiding resets the line to opaque white and rewinds the alpha tween, so the next show
            // starts from the initial state.
            Img_line.color = new Color(1f, 1f, 1f, 1f);
            alphaAnim.Reset();
        }
        m_IsShowBox = false;
        ControlBoxImg(m_IsShowBox);
    }

    /// <summary>
    /// Unlike F_OnlyShowLine, this allows and triggers the special sounds, and it shows the boxes
    /// exactly when the line is requested.
    /// </summary>
    public void F_ShowDetailedInfo(bool NeedShow)
    {
        m_IsActive = true;
        m_isCanPlaySpecAudio = true;
        PlayRandAudioEff();
        if (NeedShow)
        {
            if (m_lineId > 0)
            {
                Img_line.enabled = true;
            }
            else
            {
                Img_line.enabled = false;
            }
        }
        else
        {
            alphaAnim.enabled = false;
            Img_line.enabled = false;
            Img_line.color = new Color(1f, 1f, 1f, 1f);
            alphaAnim.Reset();
        }
        // With true only the boxes in use are shown; with false the whole pool is hidden.
        m_IsShowBox = NeedShow;
        ControlBoxImg(m_IsShowBox);
    }

    /// <summary>
    /// Closes only the boxes in use, then disables the alpha tween and restores the line colour.
    /// </summary>
    public void F_Close()
    {
        m_IsActive = false;
        Img_line.enabled = false;
        for (int i = 0; i < m_NeedBoxNum; i++)
        {
            m_BoxList[i].F_CloseThisBox();
            m_BoxList[i].F_PlayAnimEnd();
        }

        alphaAnim.enabled = false;
        Img_line.color = new Color(1f, 1f, 1f, 1f);
        alphaAnim.Reset();
    }

    /// <summary>
    /// 检查需要多少个箱子
    /// </summary>
    private void CheckRewardBox()
    {
        // Example: a pool of 4 with 2 needed keeps boxes 0-1 active and deactivates boxes 2-3. A
        // pool of 1 with 3 needed creates 2 more.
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



        // Special rewards pass each box a slot index; a normal line passes each box its position
        // along the line.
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
        // Nothing is added if the prefab is missing or lacks RewardBox_pre; names follow the pool
        // size at creation time.
        if (RewardBoxObj != null)
        {

            GameObject newRewBox = GameObject.Instantiate(RewardBoxObj) as GameObject;
            newRewBox.name = "Box_" + m_BoxList.Count;
            newRewBox.transform.parent = transform;
            newRewBox.transform.localPosition = new Vector3(0, 0, -1);
            newRewBox.transform.localScale = new Vector3(1, 1, 1);

            RewardBox_pre boxObj = newRewBox.GetComponent<RewardBox_pre>();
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
    /// For ids above 0, loads sprite "RuleLine/" plus the id and sets its pivot from the line style
    /// in rule config. A style outside the three cases keeps the current pivot. The sprite is then
    /// placed at (0, 56, 0) in opaque white. For an id of 0 or below, the sprite is left as it was.
    /// </summary>
    private void CountLineImg()
    {
        if (m_lineId > 0)
        {
            string imgHead = "RuleLine/" + m_lineId;
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(Img_line, imgHead, "AllPngWH", "line");

            EM_LineStyle pivotStyle = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetPivotById(m_lineId);
            switch (pivotStyle)
            {
                case EM_LineStyle.center:
                    Img_line.pivot = UIWidget.Pivot.Center;
                    break;
                case EM_LineStyle.down:
                    Img_line.pivot = UIWidget.Pivot.Bottom;
                    break;
                case EM_LineStyle.top:
                    Img_line.pivot = UIWidget.Pivot.Top;
                    break;

            }
            Img_line.transform.localPosition = new Vector3(0, 56, 0);
            Img_line.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            //选配显示，也是初始化显示状态
        }
    }

    private void ControlBoxImg(bool isShow)
    {
        // Showing affects only the boxes in use; hiding covers the whole pool, so inactive
        // leftovers are reset too.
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

    /// <summary>
    /// Each clip is loaded from the current mission's resource pack only while it is still null.
    /// </summary>
    private void InitGetAudio()
    {
        string resName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ScatterAudio == null)
        {
            m_ScatterAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resName, "RandScatter");
        }
        if (m_BounsAudio == null)
        {
            m_BounsAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resName, "RandBonus");
        }
    }

    /// <summary>
    /// The bonus branch plays once per init and only while the mini game has not been played; the
    /// scatter branch plays once per init and only while the view is active. The flags are set
    /// before the symbol check, so a call that plays nothing still uses up that chance until the
    /// next init.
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
