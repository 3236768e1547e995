using UnityEngine;

public class RaceHistoryBox_pre : ViewBase
{
    /// <summary>
    /// 获得的奖励
    /// </summary>
    public UILabel RewardNum;
    /// <summary>
    /// 排名
    /// </summary>
    public UILabel RankNum;
    /// <summary>
    /// 机台名字
    /// </summary>
    public UILabel MissionName;
    /// <summary>
    /// 次数
    /// </summary>
    public UILabel WinTime;
    /// <summary>
    /// 机台的icon
    /// </summary>
    public UISprite MissionIcon;

    private int m_HistoryIndex = -1;

    private RaceDB.HistoryInfo m_info = null;

    /// <summary>
    /// Stores the index and shows its entry at once, so a reused box whose Start has run shows the
    /// current data; Start shows it again for a new box.
    /// </summary>
    public void F_InitHistoryBox(int index)
    {
        safeUseDB();
        m_HistoryIndex = index;
        setHistoryInfo();
    }

	// Use this for initialization
	void Start () 
    {
        setHistoryInfo();
	}

    private void setHistoryInfo()
    {
        m_info = m_ControlMgr.m_DBMgr.m_RaceDB.F_GetHistoryByIndex(m_HistoryIndex);
        // A null entry for the index leaves the labels as they were in the prefab.
        if (m_info != null)
        {
            RankNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30029), m_info.rank);
            RewardNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30030), m_info.reward);
            MissionName.text = m_info.missionName;
            WinTime.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30031), m_info.WinTime);
            string iconResName = "icon/" + m_info.missionName + ".png";
            // The icon is replaced only when the file exists, but the scale is set to 280 either
            // way.
            if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(iconResName))
            {
                Texture2D NeedImg = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(iconResName);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, iconResName, NeedImg, "AllPngWH", string.Empty);
            }
            MissionIcon.transform.localScale = new Vector3(280, 280, 1);
        }
    }
}
