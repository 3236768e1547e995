/*
 * Shows the local player's own ranking row. On Start, if a Facebook session with a non-empty user
 * id exists, it hides the login prompt and fills the rank, level text, name and avatar from the
 * settings database's self-rank entry. Otherwise it shows the login prompt, whose button calls the
 * Facebook helper's login. The avatar comes from the atlas cache or from one Graph API request
 * whose callback caches the texture.
 */
using UnityEngine;

public class SelfTopInfo_pre : ViewBase
{
    public GameObject NeedFBObj;         //需要FB登陆物体
    public GameObject RankInfo;          //rank预制
    public UISprite UserHeadIcon;       //头像显示
    public UISprite UserRank;           //user等级图片
    public UILabel RankNum;             //user等级显示
    public UILabel UserLevel;           //user等级具体数目
    public UILabel UserName;            //user名称

    private SettingDB.RankInfo m_info;

    private string m_top1 = "gold";
    private string m_top2 = "silver";
    private string m_top3 = "copper";
    void Start()
    {
        safeUseDB();
        // Read before the login check, on every Start.
        m_info = m_ControlMgr.m_DBMgr.m_SettingDB.V_SelfRankInfo;
        if (FB.IsLoggedIn && FB.UserId != string.Empty)
        {
            NeedFBObj.SetActive(false);
            RankInfo.SetActive(true);
            ShowInfo();
        }
        else
        {
            NeedFBObj.SetActive(true);
            RankInfo.SetActive(false);
        }
    }

    private void ShowInfo()
    {
        // Ranks 1 to 3 get a medal sprite and hide the number. Any other Index, including 0, hides
        // the medal and shows the number; for example, Index 12 shows "12".
        switch (m_info.Index)
        {
            case 1:
                UserRank.spriteName = m_top1;
                UserRank.enabled = true;
                RankNum.enabled = false;
                break;
            case 2:
                UserRank.spriteName = m_top2;
                UserRank.enabled = true;
                RankNum.enabled = false;
                break;
            case 3:
                UserRank.spriteName = m_top3;
                UserRank.enabled = true;
                RankNum.enabled = false;
                break;
            default:
                UserRank.enabled = false;
                RankNum.text = m_info.Index.ToString();
                RankNum.enabled = true;
                break;
        }
        UserName.text = m_info.Nick;
        UserLevel.text = m_info.info;
        if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_info.FBId, "AllPngWH"))
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(UserHeadIcon, m_info.FBId, "AllPngWH", string.Empty); 
        }
        else
        {
            FB.API(FBHelper.GetPictureURL(m_info.FBId, 64, 64, null), Facebook.HttpMethod.GET, Picture_Callback);
        }
    }

    private void Picture_Callback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("头像获取失败，错误信息为：" + result.Error);
            return;
        }
        m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(UserHeadIcon, result.Texture, m_info.FBId, "AllPngWH", "FBHead");
        Debug.Log("头像加载完成");
    }

    void OnClickFBLogin()
    {
        // The row's content is filled only in Start, so a login started from here does not update
        // the row by itself.
        m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        
    }
}
