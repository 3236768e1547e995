/*
 * Holds the player's VIP level and reward rates, filled from a server reply. F_GetVipInfo posts a
 * "getPlayerRank" request whose reply reaches VipInfo_CallBack as XML. The callback rewrites the
 * fields of the one shared VIPInfo instance, then sends VipInfoOk even when no vip node was found.
 * V_VipInfo hands out that same instance, so readers see its values change in place. The data
 * lifecycle overrides have empty bodies.
 */
using UnityEngine;
using System.Xml;

public class VIPDB : DataBase 
{
	/// <summary>
	/// The only VIPInfo instance; it is never replaced, only its fields are rewritten.
	/// </summary>
	private VIPInfo m_VipInfo = new VIPInfo();
	/// <summary>
	/// Reused for each reply; LoadXml replaces its previous content.
	/// </summary>
	private XmlDocument m_xmlDoc = new XmlDocument();

	public class VIPInfo
	{
		/// <summary>
		/// Lv stays -1 and the rate strings stay "-" until a reply fills them.
		/// </summary>
		public int Lv = -1;								//vip等级
		public string Discount = "-";					// 折扣
		public string NextDiscount = "-";				// 下级折扣
		public string AddExp = "-";						// 积分加成
		public string NextAddExp = "-";					// 下级积分加成
		public string RaceReward = "-";					// 比赛领奖
		public string NextRaceReward = "-";				// 下级比赛领奖
		public string WeekReward = "-";					// 周转运金
		public string NextWeekReward = "-";             // 下级周转运金
		public string ShopAddExp = string.Empty;		//商店额外加成（没有填空）
		public long NowExp;								//当前积分
		public long NextExp;							//下级升级所需积分
		/// <summary>
		/// Set only when the isvip attribute exists, and true only for the value "1".
		/// </summary>
		public bool isLvUp;								//可否直接升级
	}

	public VIPDB()
	{
	}

	public override void F_InitData()
	{
	}

	protected override void CheckAllDataReal()
	{

	}

	public override void F_GetGameDataFromServer()
	{
		
	}

	public override void F_ReSetData()
	{

	}

    public VIPInfo V_VipInfo
    {
        get
        {
            return m_VipInfo;
        }
    }

    public void F_GetVipInfo()
    {
        NetManager.RequestCallbackStringTable CallFun = new NetManager.RequestCallbackStringTable(VipInfo_CallBack);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPlayerRank", null, CallFun);
    }

    public void VipInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Each vip node overwrites the same fields, so with several nodes the last one wins.
        XmlNodeList list = m_xmlDoc.SelectNodes("root/vip");
        if (list != null)
        {
            string[] strs;
            int discout = 0;
            float scale = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // Lv is stored even when negative; a negative level takes the reset branch below.
                m_VipInfo.Lv = int.Parse(list[i].Attributes["vipid"].Value);
                if (m_VipInfo.Lv >= 0)
                {
                    // vipvalue and nextvip both read as exp,discount,addexp,racereward with an
                    // optional fifth weekly value. Fewer than four entries makes the indexing
                    // throw, and a non-numeric exp makes long.Parse throw.
                    strs = list[i].Attributes["vipvalue"].Value.Split(',');
                    m_VipInfo.NowExp = long.Parse(strs[0]);

                    // Rates arrive as fractions and become whole percents by truncation: "0.855"
                    // gives 85.5, is cast to 85, and is shown as "85%". A rate that fails to parse
                    // keeps whatever the field held before.
                    if (float.TryParse(strs[1], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.Discount = discout.ToString() + "%";
                    }

                    if (float.TryParse(strs[2], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.AddExp = discout.ToString() + "%";
                    }

                    if (float.TryParse(strs[3], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.RaceReward = discout.ToString() + "%";
                    }

                    // The fifth entry is optional; without it the weekly value stays as it was.
                    if (strs.Length > 4 && float.TryParse(strs[4], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.WeekReward = discout.ToString() + "%";
                    }

                    strs = list[i].Attributes["nextvip"].Value.Split(',');
                    m_VipInfo.NextExp = long.Parse(strs[0]);

                    if (float.TryParse(strs[1], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.NextDiscount = discout.ToString() + "%";
                    }

                    if (float.TryParse(strs[2], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.NextAddExp = discout.ToString() + "%";
                    }

                    if (float.TryParse(strs[3], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.NextRaceReward = discout.ToString() + "%";
                    }

                    if (strs.Length > 4 && float.TryParse(strs[4], out scale))
                    {
                        scale = scale * 100;
                        discout = (int)scale;
                        m_VipInfo.NextWeekReward = discout.ToString() + "%";
                    }

                    // vipadd and isvip are optional attributes; when absent, the previous values
                    // stay.
                    if (list[i].Attributes["vipadd"] != null)
                    {
                        m_VipInfo.ShopAddExp = list[i].Attributes["vipadd"].Value;
                    }

                    if (list[i].Attributes["isvip"] != null)
                    {
                        m_VipInfo.isLvUp = list[i].Attributes["isvip"].Value == "1";
                    }
                }
                else
                {
                    // A negative level resets exp to 0 and every rate to "-", but leaves
                    // ShopAddExp and isLvUp as they were.
                    m_VipInfo.NowExp = 0;
                    m_VipInfo.NextExp = 0;
                    m_VipInfo.Discount = "-";
                    m_VipInfo.NextDiscount = "-";
                    m_VipInfo.AddExp = "-";
                    m_VipInfo.NextAddExp = "-";
                    m_VipInfo.RaceReward = "-";
                    m_VipInfo.NextRaceReward = "-";
                    m_VipInfo.WeekReward = "-";
                    m_VipInfo.NextWeekReward = "-";
                }
            }
        }

        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.VipInfoOk, null, null);
    }
}
