/*
 * Shows a shop popup with six item slots, keeps one item selected, starts purchases through the
 * phone helper, and skins the background, buy and close sprites with images cached under "shop/".
 * Start registers for CheckPay and Esc-close events, picks the default selection, marks it on all
 * six slots, then either shows the cached images or clears the cache and downloads four new ones.
 * The shared m_IsEnough flag is set only when the alert sends "1". It chooses which background
 * image is shown and, on close, whether bets are re-enabled or a limit-shopping alert may appear.
 * Every close path unregisters events and frees the "shop" atlas.
 */
using UnityEngine;

public class Shop_pre : ViewBase, AlertHandler,EventHandler 
{	
	public ShopItem_pre Item1;
	public ShopItem_pre Item2;
	public ShopItem_pre Item3;
	public ShopItem_pre Item4;
	public ShopItem_pre Item5;
	public ShopItem_pre Item6;
	
	public GameObject WaitView;
	public GameObject ShopView;
	
	public UISprite ShopBackImg;
	public UISprite ShopCloseImg;
	public UISprite ShopBuyImg;
	
	private bool m_IsEnough = false;
	
	private ShopDB.ShopItem m_ItemInfo = null;
	
	/// <summary>
	/// Slot indices are 1-based. This stays 1 unless SetPopIsSelect finds an item of type 2.
	/// </summary>
	private int m_SelIndex = 1;
	
	private string m_BackImg = string.Empty;
	private string m_GoToImg = string.Empty;
	private string m_CloseImg = string.Empty;
	private string m_NotEnough = string.Empty;
	
	public AudioClip CloseSound;
	
	/// <summary>
	/// Counts download callbacks whether or not each download worked, because the string argument
	/// is ignored.
	/// </summary>
	private int m_FinshNum = 0;
	
 	void Start () 
	{		
		RegisterEventHandle(EM_GAMEEVENT.CheckPay,this);		
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert,this);
		
		// SetPopIsSelect must run before SetSelItem, or the slots would highlight index 1 instead
		// of the default item.
		SetPopIsSelect();
		SetSelItem();
		IsShopImgExit();
		
		m_ControlMgr.m_PhoneHelper.F_InitShopItem();
	} 
	
	
	#region AlertHandlerDelegate
  	public void F_ShowAlert(string Parameter)
	{
		////////////////
		////return        1 enough
		////return        0	not enough
		
		if(Parameter == "1")
		{
			m_IsEnough = true;
		}
	}
	
	public void F_ClosedAlert()
	{ 
		OnClickClose();
	}

  	#endregion	
	
	#region EventHandler
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if(EventId == EM_GAMEEVENT.EscCloseAlert)
		{	
			OnClickClose();
		}
		else if(EventId == EM_GAMEEVENT.CheckPay)
		{
			// CheckPay ends the shop with forgo instead of Cancel and frees the "shop" atlas, but
			// skips the close sound that OnClickClose plays.
			UnregisterObjEvent(this);
			m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo,string.Empty,string.Empty);
			m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("shop");
		}
	}
	#endregion
	
	private void OnClickClose()
	{	
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
		}
		
		UnregisterObjEvent(this);
  		
  		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("shop");

		if(m_IsEnough)
		{	//gold enough
			m_ControlMgr.m_DBMgr.m_slotsDB.F_SetCanUseBet();
		}
		else if(m_ControlMgr.m_DBMgr.m_SettingDB.F_IsLimitShopping())
		{	//gold not enough, show tip message		
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo,m_ControlMgr.m_DBMgr.m_SettingDB.F_GetLimitShoppingIndex(),null,string.Empty);
		}
		
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel,string.Empty,string.Empty);
	}
	
	#region OnSelOneItem
	private void OnSelItem(int index)
	{
		// Reselecting the current slot does nothing; otherwise m_ItemInfo follows the new index.
		if(index == m_SelIndex)
		{
			return ;
		}
		else
		{
			m_SelIndex = index;
			m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(m_SelIndex);
			SetSelItem();			
		}
	}
	#endregion
	
	#region OnClickBuy
	private void OnClickBuy()
	{	
		// The item is looked up again here because SetPopIsSelect can leave m_ItemInfo pointing at
		// the last item it scanned.
		m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(m_SelIndex);
		if(m_ItemInfo == null)
		{
			return ;
		}
		m_ControlMgr.m_PhoneHelper.F_BuyItem(m_ItemInfo.Pid,10001,"PRODUCT_SKU_AND_USER_ID_AND_DATE");	
	}
	#endregion

	
	#region SetSelItem
	private void SetSelItem()
	{
		Item1.F_SetCheckIndex(m_SelIndex);
		Item2.F_SetCheckIndex(m_SelIndex);
		Item3.F_SetCheckIndex(m_SelIndex);
		Item4.F_SetCheckIndex(m_SelIndex);
		Item5.F_SetCheckIndex(m_SelIndex);
		Item6.F_SetCheckIndex(m_SelIndex);		
	}
	#endregion
	
	private void SetPopIsSelect()
	{
		// Scans indices 1 through V_ShopItemNum inclusive, skips null entries and stops at the
		// first type-2 item.
		for(int i=1;i<=m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopItemNum;i++)
		{
			m_ItemInfo = m_ControlMgr.m_DBMgr.m_ShopDB.F_GetItemByIndex(i);
			if(m_ItemInfo != null)
			{
				if(m_ItemInfo.type == 2)
				{				
					m_SelIndex = m_ItemInfo.index;
					break;
				}
			}
		}
		
	}

	private void IsShopImgExit()
	{
		string backUrl = m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopBGPic;
		string closeUrl = m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopClosePic;
		string buyUrl = m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopBuyPic;
		string notEnoughUrl = m_ControlMgr.m_DBMgr.m_ShopDB.V_NotEnoughPic;
		
		// With V_ShopInfoId 7 this gives "shop/7_back.png"; the other three names follow the same
		// pattern.
		m_BackImg = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_back.png";
		m_GoToImg = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_goto.png";
		m_CloseImg = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_close.png";
		m_NotEnough = "shop/" + m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoId + "_NotEnough.png";
		
		// Only the back and NotEnough files are checked; the goto and close images are loaded as
		// if they exist.
		if(m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg) &&
			m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_NotEnough))
		{
			ShowShopImg();
		}
		else
		{
			// Deletes every file in the shop folder, then downloads all four images again, even
			// ones that were already cached.
			string fullPath = System.IO.Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath,"shop");
		
			m_ControlMgr.m_ResHelper.F_DelPathAllFile(fullPath);
			
			m_ControlMgr.m_ResHelper.F_DownLoadFile(backUrl,m_BackImg,DownFinsh_CallBack);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(closeUrl,m_CloseImg,DownFinsh_CallBack);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(buyUrl,m_GoToImg,DownFinsh_CallBack);
			m_ControlMgr.m_ResHelper.F_DownLoadFile(notEnoughUrl,m_NotEnough,DownFinsh_CallBack);
		}	
	}
	
	private void DownFinsh_CallBack(string xml)
	{
		m_FinshNum ++;
		
		// The fourth callback triggers ShowShopImg, and any later callback would trigger it again.
		if(m_FinshNum>=4)
		{
			ShowShopImg();
		}
	}
	
	private void ShowShopImg()
  	{
  		Texture2D tmpT2D = null; 
  		
		if(m_IsEnough)
		{
			tmpT2D = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_NotEnough);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopBackImg,m_NotEnough,tmpT2D,"AllPngWH","shop");
		}
		else
		{
			tmpT2D = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_BackImg);
			m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopBackImg,m_BackImg,tmpT2D,"AllPngWH","shop");
		}
		
		tmpT2D = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_GoToImg);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopBuyImg,m_GoToImg,tmpT2D,"AllPngWH","shop");
		
		tmpT2D = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_CloseImg);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ShopCloseImg,m_CloseImg,tmpT2D,"AllPngWH","shop");

  		// The wait view is hidden only here, so the shop stays hidden until the images are
  		// applied.
  		WaitView.SetActive(false);
  		ShopView.SetActive(true);
  	}

}
