/*
 * Fills one row of the race ranking list from the rank entry at the given index: rank icon or
 * number, background, VIP flag, score, nickname, a marker for the local user, and an avatar. An
 * avatar already in the AllPngWH atlas is used at once. Otherwise a placeholder is shown and the
 * picture is requested through the Facebook API, and Picture_Callback applies it only if the row
 * still shows the same player.
 */
using UnityEngine;

public class RaceRankBox_pre : ViewBase
{
	//公用变量
	public UISprite TopNumIcon;
	public UISprite HeadIcon;
	public UISprite HeadClip;
	public UISprite VipFlag;
	public UISprite RankBack;
	public UISprite SelfFlag;
	public UILabel NickName;
	public UILabel ScoreNum;
	public UILabel RankNum;
	public UIAtlas NorImgAtlas;
		
	RaceDB.RankInfo m_Rank;
	
	string m_Top1Str="Top1";
	string m_Top2Str="Top2";
	string m_Top3Str="Top3";
	string m_TopOtherStr="TopOther";
	
	string m_RankTop="TopRankOther";
	string m_RankNotTop="RankOther";
	string m_RankVip="RankVip";
	
	public void F_InitRankBox(int index)
	{
		safeUseDB();
		m_Rank=m_ControlMgr.m_DBMgr.m_RaceDB.F_GetAllRankInfoByIndex(index);
		
		if(m_Rank!=null)
		{
			SetRankInfo();
		}
	}
	
	void SetRankInfo()
	{
		// rank arrives as a string, and int.Parse throws if it is not a whole number.
		int rank=int.Parse(m_Rank.rank);
		
		// Ranks above 3 show the number text on the plain background; ranks 1 to 3 use their own
		// top sprite and the top background.
		if(rank>3)
		{
			TopNumIcon.enabled=false;
			RankNum.enabled=true;
			RankNum.text=m_Rank.rank;
			TopNumIcon.spriteName=m_TopOtherStr;
			RankBack.spriteName=m_RankNotTop;
		}
		else
		{
			RankNum.enabled=false;
			RankBack.spriteName=m_RankTop;
			
			switch(rank)
			{
				case 1:
					TopNumIcon.spriteName=m_Top1Str;
					break;
				case 2:
					TopNumIcon.spriteName=m_Top2Str;
					break;
				case 3:
					TopNumIcon.spriteName=m_Top3Str;
					break;
			}
		}
		
		TopNumIcon.enabled=true;
		TopNumIcon.MakePixelPerfect();
		
		// A VIP entry replaces whichever background was chosen above.
		if(m_Rank.VipLv>0)
		{
			RankBack.spriteName=m_RankVip;
			VipFlag.enabled=true;
		}
		else
		{
			VipFlag.enabled=false;
		}
		
		float tempScore=float.Parse(m_Rank.pts,System.Globalization.CultureInfo.InvariantCulture);
		
		int tempScoreNum = (int)tempScore;
		// Points are shown divided by 100 with the fraction dropped, e.g. "12345.6" becomes 12345
		// and then 123.
		tempScoreNum=tempScoreNum/100;
		
		ScoreNum.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10023),tempScoreNum.ToString("n0"));
		
		NickName.text=m_Rank.Nick;
		
		if(m_Rank.UserId==m_ControlMgr.m_DBMgr.m_LvDB.V_UserId)
		{
			SelfFlag.enabled=true;
		}
		else
		{
			SelfFlag.enabled=false;
		}
		
		
		//初始化图片头像
		if(m_Rank.FBID!="0")
		{
			if(m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_Rank.FBID,"AllPngWH"))
			{
				m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(HeadIcon,m_Rank.FBID,"AllPngWH",string.Empty);
				HeadIcon.transform.localScale=new Vector3(72,72,1);
			}
			else
			{
				HeadIcon.atlas=NorImgAtlas;
				HeadIcon.spriteName="RankNotPic";
				string fbid=m_Rank.FBID;
				// fbid is captured here so the callback can compare it with the row's current
				// entry when the picture arrives.
				FB.API(FBHelper.GetPictureURL(fbid,128,128), Facebook.HttpMethod.GET,result=>Picture_Callback(result,fbid));
			}
		}
		else
		{
			HeadIcon.atlas=NorImgAtlas;
			HeadIcon.spriteName="RankNotPic";
		}
	}
	
	void Picture_Callback(FBResult result,string fbid) {
      
		// On error the placeholder avatar stays; so does the avatar of another player the row
		// was given meanwhile.
		if (result.Error != null)
        {
			Debug.LogError("头像获取失败，错误信息为：" + result.Error);
			return;
		}
		if(fbid!=m_Rank.FBID)
			return;

		m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(HeadIcon,result.Texture,m_Rank.FBID,"AllPngWH","FBHead");
		
		HeadIcon.transform.localScale=new Vector3(72,72,1);
		
		Debug.Log("头像加载完成");
		
	}
}
