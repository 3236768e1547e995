/*
 * Shows the race countdown and prize pool for a player who is not logged in. After InitRaceBegin
 * finds race info, Update ticks once per second. Each tick lowers the remaining time on the object
 * read from RaceDB, redraws it and refreshes race info every 25 ticks. When the time runs out, it
 * ends the race: it sets flags, shows an alert, requests the open state, sends RaceOpenValue and
 * deletes images tagged "FBHead". With no race, it only asks RaceDB whether a race is open, every
 * 25 ticks.
 */
using UnityEngine;

public class RaceNoFBLoginPanel_pre : ViewBase 
{
    /// <summary>
    /// 游戏剩余时间
    /// </summary>
    public UISlider GameEndProg;
    /// <summary>
    /// 游戏剩余时间的背景颜色
    /// </summary>
    public UISprite ProgBackImg;
    /// <summary>
    /// 游戏剩余时间
    /// </summary>
    public UILabel GameEndTime;
    /// <summary>
    /// 游戏的奖池
    /// </summary>
    public UILabel GameRewardPool;

    public AudioClip RaceStopAudio;

    private RaceDB.RaceInfo m_raceInfo;

    private bool m_IsRaceBegin = false;
    private float m_Refresh = 0;
    /// <summary>
    /// 25秒请求一次 刷新自己排名信息
    /// </summary>
    private int m_RefreshRank = 0;
    private int m_IntervalRank = 25;
    private string m_GreenBack = "TimeBarGreen";
    private string m_YellowBack = "TimeBarYellow";
    private string m_RedBack = "TimeBarRed";

    void Update()
    {
        if (m_IsRaceBegin)
        {
            // Subtracting 1 keeps the fractional remainder, so ticks stay one per second on
            // average. A single frame longer than 2 s still gives only one tick.
            m_Refresh += Time.deltaTime;
            if (m_Refresh >= 1)
            {
                m_Refresh -= 1;
                m_RefreshRank++;
                // The decrement is made on the race info object read from RaceDB, not on a local
                // count.
                m_raceInfo.m_endLenth -= 1;
                ShowRaceInfo();
                if (m_RefreshRank >= m_IntervalRank)
                {
                    m_RefreshRank = 0;
                    m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceInfo();
                }
                // The race ends once the time drops below 1, meaning 0 or negative. Clearing
                // m_IsRaceBegin first means the end runs once and Update switches to polling.
                if (m_raceInfo.m_endLenth < 1)
                {
                    m_IsRaceBegin = false;
                    m_ControlMgr.m_DBMgr.m_RaceDB.V_JustEndRace = true;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.RaceEndOnly, string.Empty, null, string.Empty);
                    m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceOpen();
                    m_ControlMgr.m_DBMgr.m_RaceDB.V_IsOpenRace = false;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceOpenValue, null, null);
                    m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
                }
            }
        }
        else
        {
            // The counter is shared with the race branch, so polling starts from whatever count
            // was reached.
            m_Refresh += Time.deltaTime;
            if (m_Refresh >= 1)
            {
                m_Refresh -= 1;
                m_RefreshRank++;
                if (m_RefreshRank >= m_IntervalRank)
                {
                    m_RefreshRank = 0;
                    m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceOpen();
                }
            }
        }
    }

    public void InitRaceBegin()
    {
        safeUseDB();
        Debug.Log("更新比赛总信息");
        m_raceInfo = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceInfo;
        // Without race info the countdown stays off and Update only polls for an open race.
        if (m_raceInfo != null)
        {
            ShowRaceInfo();
            m_IsRaceBegin = true;
        }
        else
        {
            m_IsRaceBegin = false;
        }
    }

    private void OnClickFBLogin()
    {
        m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
    }

    private void ShowRaceInfo()
    {
        GameRewardPool.text = m_raceInfo.m_poolNum;
        ShowRaceProg();
    }

    private void ShowRaceProg()
    {
        // The slider shows the elapsed fraction. A race of 3600 with 900 left gives 0.75, which is
        // yellow. The bands are up to 0.7 green, up to 0.9 yellow, and red above that. m_raceLenth
        // must not be 0.
        float SliderVal = 1 - (float)m_raceInfo.m_endLenth / (float)m_raceInfo.m_raceLenth;
        GameEndProg.sliderValue = SliderVal;
        if (SliderVal <= 0.7f)
        {
            ProgBackImg.spriteName = m_GreenBack;
        }
        else if (SliderVal > 0.7 && SliderVal <= 0.9f)
        {
            ProgBackImg.spriteName = m_YellowBack;
        }
        else 
        {
            ProgBackImg.spriteName = m_RedBack;
        }
        // Above 10 s, TimeSpan formats the time, so 3725 shows as "01:02:05". At 10 or less, the
        // bare seconds show and the stop sound plays on every call, which means each tick.
        if (m_raceInfo.m_endLenth > 10)
        {
            System.TimeSpan ts = new System.TimeSpan(0, 0, m_raceInfo.m_endLenth);
            GameEndTime.text = ts.ToString();
        }
        else
        {
            GameEndTime.text = m_raceInfo.m_endLenth.ToString();
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(RaceStopAudio, false);
        }
    }
}
