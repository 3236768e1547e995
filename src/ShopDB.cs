/*
 * Loads the shop's configuration and item list from the server and sends purchase receipts back
 * for verification. F_GetShopInfo posts "getBillingInfo", and ShopInfo_CallBack parses the XML
 * reply into page art, the pay id and a table of ShopItem entries keyed by index, then raises
 * ShopOk. The three verify methods post store-specific data to different endpoints, but all share
 * CheckBuy_CallBack, which reads the result and shows the purchase alert. The shop info must
 * arrive before any verification so that V_ShopInfoId is filled in.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class ShopDB : DataBase
{
	/// <summary>
	/// One row parsed from a root/pay node; NeedMoney holds the price with "$" in front, and
	/// freeBet, payType and AddVipExp stay as raw attribute strings.
	/// </summary>
	public class ShopItem
	{
		public int index;
        public string Pid;
        public int GoldNum;
        public string freeBet;
		public int GiveNum;
        public string NeedMoney;
		public int type;
		public string payType;
		public string  AddVipExp;
	}

	/// <summary>
	/// The last four ints are set only by CheckBuy_CallBack, and the bonus fields only when isSuc
	/// is 0.
	/// </summary>
	public string  V_NotEnoughPic;
	public int V_GetGold;
	public int V_VipBonus;
	public int V_FirstBuy;
	public int V_NorGold;

    /// <summary>
    /// Keyed by each item's index attribute, so V_ShopItemNum counts distinct indexes.
    /// </summary>
    private Dictionary<int, ShopItem> m_ShopInfo = new Dictionary<int, ShopItem>();

    public string V_ShopBGPic = string.Empty;
    public string V_ShopBuyPic = string.Empty;
    public string V_ShopClosePic = string.Empty; 
	public string V_ShopInfoId = string.Empty;
	
	/// <summary>
	/// Both callbacks share this document, and each LoadXml replaces its previous contents.
	/// </summary>
	private XmlDocument m_xmlDoc = new XmlDocument();

    public ShopDB()
    { }

    //初始化数据
    public override void F_InitData()
    {
    }

    protected override void CheckAllDataReal()
    { }
	
	public override void F_GetGameDataFromServer()
	{}
	
	public override void F_ReSetData()
	{}
	
    public int V_ShopItemNum
    {
		get{ return m_ShopInfo.Count;}
	}

    public void F_GetShopInfo()
	{
		NetManager.RequestCallbackStringTable callback = ShopInfo_CallBack;
		
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getBillingInfo",null,callback);
	}

    public void ShopInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList pageNodeList = m_xmlDoc.SelectNodes("root/payinfo");
		if(pageNodeList != null)
		{
			for(int i = 0;i < pageNodeList.Count;i ++)
			{
				// With several payinfo nodes, the last node's values are the ones kept.
				V_ShopBGPic = pageNodeList[i].Attributes["bg"].Value;
				V_ShopBuyPic = pageNodeList[i].Attributes["btn"].Value;
				V_ShopClosePic = pageNodeList[i].Attributes["close"].Value;
				V_ShopInfoId = pageNodeList[i].Attributes["payid"].Value;
				V_NotEnoughPic = pageNodeList[i].Attributes["enou"].Value;
			}
			
		}
		
		pageNodeList = m_xmlDoc.SelectNodes("root/pay");
		if(pageNodeList != null)
		{
			// Earlier items are dropped, so a second reply replaces the whole list. A missing
			// attribute or a non-numeric value throws and stops the parse.
			m_ShopInfo.Clear();
			for(int i = 0;i < pageNodeList.Count;i ++)
			{
				ShopItem info = new ShopItem();
				info.index = int.Parse(pageNodeList[i].Attributes["index"].Value);
				info.type = int.Parse(pageNodeList[i].Attributes["type"].Value);
                info.Pid = pageNodeList[i].Attributes["pid"].Value;
				info.payType = pageNodeList[i].Attributes["ptype"].Value; 
                info.NeedMoney = "$" + pageNodeList[i].Attributes["price"].Value;
                info.GoldNum = int.Parse(pageNodeList[i].Attributes["value"].Value);
                info.freeBet = pageNodeList[i].Attributes["free"].Value;
				info.GiveNum = int.Parse(pageNodeList[i].Attributes["pvalue"].Value);
				info.AddVipExp = pageNodeList[i].Attributes["vippo"].Value;
				
				// On a repeated index the first entry stays and later ones are skipped.
				if(m_ShopInfo.ContainsKey(info.index))
				{
					Debug.LogError("商城有重复序号的信息，序号为："+info.index);
					continue;
				}
				
				m_ShopInfo.Add(info.index,info);
			}
			
			// Raised once the loop ends, even if no pay nodes were found.
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ShopOk);
		}
    }

	/// <summary>
	/// Returns null, after logging, for an index the last reply did not contain.
	/// </summary>
	public ShopItem F_GetItemByIndex(int index)
	{
		if(m_ShopInfo.ContainsKey(index))
			return m_ShopInfo[index];
			
			
		Debug.LogError("无法查到商品信息，序号为："+index);
		return null;
	}

    public void F_CheckBuyIsSuccess(string Json,string sign = "")
	{
        Debug.Log("发送购买验证,json为:"+Json);
		NetManager.RequestCallbackStringTable callBack = CheckBuy_CallBack;
		
		Hashtable postData = new Hashtable();
		postData.Add("pay",Json);
		postData.Add("sign",sign);
		// Stays empty until the billing info reply has been parsed.
		postData.Add("payid",V_ShopInfoId);
		
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getPayVerify",postData,callBack);
	} 

    void CheckBuy_CallBack(string xml)
    {
        // The whole reply goes to the VIP data first, and only then is it parsed here.
        m_ControlMgr.m_DBMgr.m_VipDB.VipInfo_CallBack(xml);
		m_xmlDoc.LoadXml(xml);
        XmlNode pageNode = m_xmlDoc.SelectSingleNode("root/result");
		if(pageNode != null)
		{
			// Player points are updated and CheckPay is sent before the success flag is read.
			int upPlg = int.Parse(pageNode.Attributes["plg"].Value);
			m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(upPlg);
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay);
			
			int flag = int.Parse(pageNode.Attributes["isSuc"].Value);	//是否验证成功
			
			V_GetGold = int.Parse(pageNode.Attributes["gold"].Value);	//获得的筹码
			if(flag == 0)
			{
				V_VipBonus = int.Parse(pageNode.Attributes["vipbonus"].Value);		//先判断是否是第一次充值
				
				V_FirstBuy = int.Parse(pageNode.Attributes["isFirst"].Value);
				
				// For example, gold 1200 with isFirst 200 gives 1000; on a later buy, gold 1200
				// with vipbonus 100 gives 1100.
				if(V_FirstBuy > 0)	//如果是第一次是否有普通筹码
				{
					V_NorGold = V_GetGold - V_FirstBuy;
				}
				else				//如果不是第一次看否有vip额外筹码
				{
					V_NorGold = V_GetGold - V_VipBonus;
				}
				
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd);	//购买成功弹窗
			}
			else
			{
				m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd);	//购买失败弹窗
			}
		}
    }
	
	
	/// <summary>
	/// Shares CheckBuy_CallBack, so the reply must use the same root/result format.
	/// </summary>
	public void F_CheckBuyAmazonIsSuccess(string token,string userid,string sku)
	{
		NetManager.RequestCallbackStringTable callBack = CheckBuy_CallBack;
		
		Hashtable postData = new Hashtable();
		postData.Add("token",token);
		postData.Add("userid",userid);
		postData.Add("pid",sku);
		postData.Add("payid",V_ShopInfoId);
		
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getAmazonPayVerify",postData,callBack);
	}

	public void F_CheckBuyIosIsSuccess(string token, string pid)
	{
		NetManager.RequestCallbackStringTable callBack = CheckBuy_CallBack;
		
		Hashtable postData = new Hashtable();
		postData.Add("receipt",token);
		postData.Add("pid",pid);
		postData.Add("payid",V_ShopInfoId);
		
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getIOSPayVerify",postData,callBack);
	} 

}
