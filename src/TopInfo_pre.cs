/*
 * Fills one leaderboard row. F_initTopInfo sets the row index and board style. Start fetches the
 * matching rank entry from SettingDB and, if one exists, shows the rank, name, level text, VIP
 * badge and a self marker. F_StartGetIcon shows a cached Facebook avatar or requests one through
 * the Graph API, and Picture_Callback turns the downloaded texture into the head sprite.
 */
using UnityEngine;
using Facebook;

public class TopInfo_pre : ViewBase {
	public UISprite UserHeadIcon;
	public UISprite UserRank;
	public UISprite SelfTag;
	public UISprite InfoTypeImg;
	public UILabel RankNum;
	public UILabel UserLevel;
	public UILabel UserName;
	public GameObject VipObj;
	public UILabel VipLv;

	private SettingDB.RankInfo m_info;
	private int m_index;
	private EM_TopStyle m_style;
	private bool m_IsDownLoadIcon;
	private string m_top1 = "Top1";
	private string m_top2 = "Top2";
	private string m_top3 = "Top3";
	private string m_start = "LvImg";
	private string m_gold = "ConisImg";
	
	// Use this for initialization
	public void F_initTopInfo (int index,EM_TopStyle style) {
		safeUseDB();
		m_index = index;
		m_style = style;
	}
	
	// Use this for initialization
	void Start () {
		safeUseDB();
		GetInfoByStyle();
		if(m_info != null)
		{
			ShowInfo();
		}
	}
	
	void ShowInfo()
	{
		// Ranks 1 to 3 get the Top1–Top3 sprite instead of a number. Any other index, including 0,
		// shows the number label.
		switch (m_info.Index) {
			case 1 : UserRank.spriteName = m_top1;UserRank.enabled = true;RankNum.enabled = false;break;
			case 2 :  UserRank.spriteName = m_top2;UserRank.enabled = true;RankNum.enabled = false;break;
			case 3 :  UserRank.spriteName = m_top3;UserRank.enabled = true;RankNum.enabled = false;break;
			default: UserRank.enabled = false;
				 RankNum.text = m_info.Index.ToString();RankNum.enabled = true;break;
			
		}
		UserName.text = m_info.Nick;
		UserLevel.text = m_info.info;
		if(m_info.vipLv>0)
		{
			VipObj.SetActive(true);
			// The VIP level itself is not inserted, because the format string gets an empty
			// argument.
			VipLv.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(30022),"");
		}
		else
		{
			VipObj.SetActive(false);
		}
		
		// The self tag marks the row whose uid equals the current user's id.
		if(m_info.uid == m_ControlMgr.m_DBMgr.m_LvDB.V_UserId)
		{
			SelfTag.enabled = true;
		}
		else
		{
			SelfTag.enabled = false;
		}
		
	}
	
	public void F_StartGetIcon()
	{
				
		// A Facebook id of "0" means no linked account, and a row without data has none: the
		// default avatar stays.
		if(m_info != null && m_info.FBId !=  "0")
		{
			if(m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_info.FBId,"AllPngWH"))
			{
				m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(UserHeadIcon,m_info.FBId,"AllPngWH","");
			}
			else
			{
				// Guards against a second Graph request while one is still pending; a failed one
				// clears the flag, so the next drag asks again.
				if(!m_IsDownLoadIcon)
				{
					m_IsDownLoadIcon=true;
					FB.API(FBHelper.GetPictureURL(m_info.FBId, 64, 64), HttpMethod.GET, new FacebookDelegate(Picture_Callback), null);
				}

			}
		}
	}
	
	void Picture_Callback(FBResult result)
	{
		// On failure the download flag is cleared, while on success it stays set.
		if (result.Error != null)
		{
			Debug.LogError("头像获取失败，错误信息为：" + result.Error);
			m_IsDownLoadIcon=false;
			return;
		}
		else
		{
			Debug.Log("排行头像加载完成");
			if(UserHeadIcon != null)
			{
				m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(UserHeadIcon, result.Texture, m_info.FBId,"AllPngWH", "FBHead");
				// The avatar is scaled to 76×76, although the request asks for a 64×64 picture.
				UserHeadIcon.transform.localScale = new Vector3(76,76,1);
			}
		}
	}
	
	void GetInfoByStyle()
	{
		SettingDB settingDB = m_ControlMgr.m_DBMgr.m_SettingDB;
		// LvTop and WinRatio use the level icon, and BestWin and Contests use the coin icon. Any
		// other style leaves m_info null, so Start shows nothing.
		switch (m_style) {
			case EM_TopStyle.LvTop: m_info = settingDB.F_GetRankByIndex(m_index);  InfoTypeImg.spriteName = m_start; break;
			case EM_TopStyle.BestWin: m_info = settingDB.F_GetWinByIndex(m_index); InfoTypeImg.spriteName = m_gold;break;
			
			case EM_TopStyle.WinRatio: m_info = settingDB.F_GetRatioByIndex(m_index);InfoTypeImg.spriteName = m_start; break;
			case EM_TopStyle.Contests: m_info = settingDB.F_GetContByIndex(m_index);InfoTypeImg.spriteName = m_gold; break;
			
		}
	}
}
