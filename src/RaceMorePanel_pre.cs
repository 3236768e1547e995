/*
 * Drives a race panel with three tabs: reward, rank and history. F_SetMorePanel(true) plays the
 * open animation, requests race data and shows all tab labels with no list. The first tab click
 * only stores the choice and plays MoreInfoOpen, and the list appears when ShowMoreInfo next runs,
 * which MoreInfoPlayEnd does. Later clicks on a different tab switch lists at once. Closing hides
 * every list and resets the choice.
 */
using UnityEngine;

public class RaceMorePanel_pre : ViewBase, EventHandler
{
    /// <summary>
    /// 按钮折叠图片
    /// </summary>
    public UISprite Img_RewardBtnFont;
    public UISprite Img_RankBtnFont;
    public UISprite Img_HistoryBtnFont;
    /// <summary>
    /// 按钮开关的动画
    /// </summary>
    public TweenPosition OpenCloseAnim;
    public TweenPosition MoreInfoOpen;
    /// <summary>
    /// 三个要显示的列表
    /// </summary>
    public RaceHistory_pre HistoryInfo;
    public RaceReward_pre RewardInfo;
    public RaceRank_pre RankInfo;

    public GameObject Img_BackPanel;

    /// <summary>
    /// None means no tab is chosen and the detail area is closed, so the next tab click has to play
    /// the open animation first.
    /// </summary>
    private EM_ShowRaceInfo m_MoreType = EM_ShowRaceInfo.None;

    void Start()
    {
        safeUseDB();
    }

    /// <summary>
    /// Empty, so any event delivered here has no effect.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, System.Object Parameter1, System.Object Parameter2)
    {
       
    }

    /// <summary>
    /// 设置按钮列表的打开和关闭
    /// </summary>
    /// <param name="isShow"></param>
    public void F_SetMorePanel(bool isShow)
    {
        // Both opening and closing clear the tab choice, so the detail area always starts closed.
        m_MoreType = EM_ShowRaceInfo.None;
        OpenCloseAnim.Play(isShow);
        if (!isShow)
        {
            MoreInfoOpen.Play(false);
            HistoryInfo.gameObject.SetActive(isShow);
            RewardInfo.gameObject.SetActive(isShow);
            RankInfo.gameObject.SetActive(isShow);
        }
        else
        {
            // With the choice just cleared, ShowMoreInfo only hides the lists and shows every tab
            // label.
            m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceMore();
            ShowMoreInfo();
        }
    }

    private void ShowMoreInfo()
    {
        // Every label is shown and every list hidden first, so exactly one list, or none, is
        // visible afterwards. The chosen tab's label is hidden.
        Img_RewardBtnFont.enabled = true;
        Img_RankBtnFont.enabled = true;
        Img_HistoryBtnFont.enabled = true;

        HistoryInfo.gameObject.SetActive(false);
        RankInfo.gameObject.SetActive(false);
        RewardInfo.gameObject.SetActive(false);
        if (m_MoreType == EM_ShowRaceInfo.History)
        {
            Img_HistoryBtnFont.enabled = false;
            HistoryInfo.gameObject.SetActive(true);
            // Each switch rebuilds the chosen list from the current DB data.
            HistoryInfo.F_InitAllHistory();
        }
        else if (m_MoreType == EM_ShowRaceInfo.Reward)
        {
            Img_RewardBtnFont.enabled = false;
            RewardInfo.gameObject.SetActive(true);
            RewardInfo.F_InitAllReward();
        }
        else if (m_MoreType == EM_ShowRaceInfo.Rank)
        {
            Img_RankBtnFont.enabled = false;
            RankInfo.gameObject.SetActive(true);
            RankInfo.F_InitAllRank();
        }
    }

    private void OnClickHistory()
    {
        // Clicking the tab that is already chosen does nothing. OnClickRank and OnClickReward
        // follow the same pattern.
        if (m_MoreType == EM_ShowRaceInfo.None)
        {
            m_MoreType = EM_ShowRaceInfo.History;
            MoreInfoOpen.Play(true);
        }
        else
        {
            if (m_MoreType != EM_ShowRaceInfo.History)
            {
                m_MoreType = EM_ShowRaceInfo.History;
                ShowMoreInfo();
            }
        }
    }

    private void OnClickRank()
    {
        if (m_MoreType == EM_ShowRaceInfo.None)
        {
            m_MoreType = EM_ShowRaceInfo.Rank;
            MoreInfoOpen.Play(true);
        }
        else
        {
            if (m_MoreType != EM_ShowRaceInfo.Rank)
            {
                m_MoreType = EM_ShowRaceInfo.Rank;
                ShowMoreInfo();
            }
        }
    }

    private void OnClickReward()
    {
        if (m_MoreType == EM_ShowRaceInfo.None)
        {
            m_MoreType = EM_ShowRaceInfo.Reward;
            MoreInfoOpen.Play(true);
        }
        else
        {
            if (m_MoreType != EM_ShowRaceInfo.Reward)
            {
                m_MoreType = EM_ShowRaceInfo.Reward;
                ShowMoreInfo();
            }
        }
    }

    private void MoreInfoPlayEnd()
    {
        ShowMoreInfo();
    }
}
