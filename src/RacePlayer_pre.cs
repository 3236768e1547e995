/*
 * Fills one row of the nearby race ranking. F_InitRacePlayer fetches the entry at an index from
 * RaceDB, and SetInfo sets the rank, points, VIP styling, the own-player marker and the head
 * picture. A head not yet in the atlas is shown as a default picture and requested through FB.API,
 * and Picture_Callback swaps it in if the row still shows that player.
 */
using UnityEngine;

public class RacePlayer_pre : ViewBase 
{
    /// <summary>
    /// 头像
    /// </summary>
    public UISprite HeadIcon;
    /// <summary>
    /// 背景
    /// </summary>
    public UISprite BackImg;
    /// <summary>
    /// 是不是我自己的信息
    /// </summary>
    public UISprite SelfImg;
    /// <summary>
    /// VIP标志
    /// </summary>
    public UISprite VipFlag;
    /// <summary>
    /// 数字背后的图片
    /// </summary>
    public UISprite RankBack;
    /// <summary>
    /// 排名为0的标记
    /// </summary>
    public UILabel WinToRank;
    /// <summary>
    /// 排位
    /// </summary>
    public UILabel RankNum;
    /// <summary>
    /// 胜利点数
    /// </summary>
    public UILabel ScoreNum;
    /// <summary>
    /// 本机的atlas列表
    /// </summary>
    public UIAtlas NorImgAtlas;



    private int m_index;
    /// <summary>
    /// If RaceDB returns null, SetInfo is skipped and the row keeps whatever it showed before.
    /// </summary>
    private RaceDB.RankInfo m_PlayerRankInfo = null;

    private string m_BKIsVip = "VipBg";
    private string m_BKNotVip = "OtherBg";
    private string m_RankIsVip = "VipLeveBg";
    private string m_RankNotVip = "OtherLeveBg";

    public void F_InitRacePlayer(int index)
    {
        safeUseDB();
        m_index = index;
        m_PlayerRankInfo = m_ControlMgr.m_DBMgr.m_RaceDB.F_GetNearRankInfoByIndex(m_index);
        if (m_PlayerRankInfo != null)
        {
            SetInfo();
        }
    }

    private void SetInfo()
    {
        RankNum.text = m_PlayerRankInfo.rank;
        // Points are parsed as an invariant-culture float and truncated. Non-numeric text makes
        // Parse throw.
        int perPoint = (int)(float.Parse(m_PlayerRankInfo.pts, System.Globalization.CultureInfo.InvariantCulture));
        if (m_PlayerRankInfo.VipLv > 0)
        {
            BackImg.spriteName = m_BKIsVip;
            RankBack.spriteName = m_RankIsVip;
            VipFlag.enabled = true;
        }
        else
        {
            BackImg.spriteName = m_BKNotVip;
            RankBack.spriteName = m_RankNotVip;
            VipFlag.enabled = false;
        }
        if (m_PlayerRankInfo.UserId == m_ControlMgr.m_DBMgr.m_LvDB.V_UserId)
        {
            SelfImg.enabled = true;
            // Only the player's own row can show the WinToRank label. With 0 points it replaces
            // the rank number and its background.
            if (perPoint == 0)
            {
                WinToRank.enabled = true;
                RankNum.enabled = false;
                RankBack.enabled = false;
            }
            else
            {
                WinToRank.enabled = false;
                RankNum.enabled = true;
                RankBack.enabled = true;
            }
        }
        else
        {
            SelfImg.enabled = false;
            WinToRank.enabled = false;
            RankNum.enabled = true;
            RankBack.enabled = true;
        }
        // Resizes the background to fit the sprite that was just chosen.
        BackImg.MakePixelPerfect();
        // Integer division drops the remainder: "12345.6" becomes 12345, then 123, and is shown
        // with "n0".
        perPoint /= 100;
        ScoreNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10023), perPoint.ToString("n0"));

        // An id of "0" means there is no picture to fetch, so the default head is used.
        if (m_PlayerRankInfo.FBID != "0")
        {
            // A head already in the atlas is reused without a request. Otherwise the default shows
            // until the callback arrives, and the id is captured for the check there.
            if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_PlayerRankInfo.FBID, "AllPngWH"))
            {
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(HeadIcon, m_PlayerRankInfo.FBID, "AllPngWH", string.Empty);
                HeadIcon.transform.localScale = new Vector3(60, 60, 1);
            }
            else
            {
                HeadIcon.atlas = NorImgAtlas;
                HeadIcon.spriteName = "NotFBHead";
                string fbid = m_PlayerRankInfo.FBID;
                FB.API(FBHelper.GetPictureURL(fbid, 128, 128, null), Facebook.HttpMethod.GET, result => Picture_Callback(result, fbid), null); 
            }
        }
        else
        {
            HeadIcon.atlas = NorImgAtlas;
            HeadIcon.spriteName = "NotFBHead";
        }
    }

    private void Picture_Callback(FBResult result, string fbid)
    {
        // On error the default head stays.
        if (result.Error != null)
        {
            Debug.LogError("头像获取失败，错误信息为：" + result.Error);
            return;
        }
        // A slot given another player meanwhile keeps that player's head.
        if (fbid != m_PlayerRankInfo.FBID)
        {
            return;
        }

        // The FBHead tag lets the picture be deleted when the race ends.
        m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(HeadIcon, result.Texture,m_PlayerRankInfo.FBID , "AllPngWH", "FBHead");
        HeadIcon.transform.localScale = new Vector3(60, 60, 1);
        Debug.Log("头像加载完成");
    }
}
