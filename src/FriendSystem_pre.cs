/*
 * Drives a Facebook friends view with three flows: inviting friends, sending daily gifts to
 * friends, and listing bag items whose rewards can be claimed. Start shows the connect panel, or,
 * when logged in or when ifTest is set, registers for the result events and requests the sorted
 * friend list and the bag contents. HandleEventMsg then switches panels as each reply arrives.
 * Each list is built by instantiating one prefab per entry under its root and keeping the item
 * scripts in a list. After each drag stops, head icons load only for a window of up to ten
 * entries. Every clean-up path drops the cached "FBHead" images.
 */
using UnityEngine; 
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class FriendSystem_pre : ViewBase , AlertHandler ,EventHandler
{
	//界面1
	//没绑号
	public GameObject WaitAnim;
	public GameObject NoFBPanel;

	//绑好了
	public GameObject FBPanel;

	//绑好了但是没有好友
	public GameObject NoFriendPanel;

	//绑好了有好友
	public GameObject FriendListPanel;

	//邀请面板
	public GameObject InvitePanel;

	//邀请成功面板
	public GameObject InviteEndPanel;

	//赠送体力面板
	public GameObject GiftsStartPanel;
	public GameObject GiftsPanel;
	public GameObject GiftsEndPanel;

	//好友列表根节点;
	public Transform InviteListRoot;
	
	//好友item
	public GameObject InviteItemObj;
	//全选button
	public UISprite InviteSelectAll;
	public UIDraggablePanel InviteDragPanel;

	//背包
	public GameObject NoBagNotice;
	//好友礼物列表根节点;
	public Transform GiftsListRoot;
	//好友礼物item
	public GameObject GiftsItemObj;
	//全选button
	public UISprite GiftsSelectAll;
	public UIDraggablePanel GiftsDragPanel;
	//开始面板
	public UILabel GiftStartMsg;
	public GameObject GiftStartBtn;
	//赠送面板
	public UILabel GiftMsg;
	//赠送按钮
	public GameObject SendGiftsBtn;

	//背包
	//背包根节点;
	public Transform BagListRoot;	
	//背包item
	public GameObject BagItemObj;
	public UIDraggablePanel BagDragPanel;

	/// <summary>
	/// When true, Start and ShowInviteFriendInfo take the logged-in and has-friends branches even
	/// without a Facebook login or any sorted friends.
	/// </summary>
	public bool ifTest = true;

	//背包控制
	private float m_BagListStartY=150.0f;
	/// <summary>
	/// Bag items stack in one column, with item i at y = 150 - 100*i, so the third item (i=2) sits
	/// at -50. m_BagMaxnum is how many fit before dragging is turned on.
	/// </summary>
	private float m_BagItemH=100.0f;
	private int m_BagMaxnum=4;
	//中间显示的人物
	private List<FriendInfo_pre> m_BagInfoList = new List<FriendInfo_pre>();

	//邀请控制
	private float m_InviteListStartX=-207.0f;
	/// <summary>
	/// Invite items fill a two-column grid row by row: index i goes to column i%2 and row i/2. For
	/// example, item 3 sits at x = -207 + 414 = 207 and y = 150 - 100 = 50. More than
	/// m_InviteMaxNum entries turns dragging on.
	/// </summary>
	private float m_InviteListStartY=150.0f;
	private float m_InviteItemW=414.0f;
	private float m_InviteItemH=100.0f;
	private int m_InviteRowMaxNum=2;				//两行
	private int m_InviteMaxNum=8;					//最多8个

	private int m_InviteRowIndex;
	private int m_InviteColIndex;
	/// <summary>
	/// This is the grid cursor used by CreateInfo. It counts items created since the last
	/// CleanAllInviteScr, which resets it to 0.
	/// </summary>
	private int m_Inviteindex;

	//可以邀请好友列表
	private List<string> m_FBIDInviteList = new List<string> ();
	//最后选择好友列表
	private List<string> m_FBIDRealInviteList = new List<string> ();
	//中间显示的人物
	private List<InviteInfo_pre> m_inviteInfoScr = new List<InviteInfo_pre>();
	
	//送礼物控制
	private float m_GiftsListStartX=-207.0f;
	/// <summary>
	/// Gift items use the same two-column layout and numbers as the invite grid.
	/// </summary>
	private float m_GiftsListStartY=150.0f;
	private float m_GiftsItemW=414.0f;
	private float m_GiftsItemH=100.0f;
	private int m_GiftsRowMaxNum=2;				//两行
	private int m_GiftsMaxNum=8;					//最多8个

	private int m_GiftsRowIndex;
	private int m_GiftsColIndex;
	private int m_Giftsindex;

	/// <summary>
	/// Today's sent count and the daily cap are copied from BagDB when GetSendGiftsOK arrives.
	/// ShowGiftsList uses their difference.
	/// </summary>
	private int m_dayNowNum;
	private int m_dayMaxNum;
	/// <summary>
	/// m_nowSendNum holds how many gifts remain for today, and m_nowSendNumGo counts the friends
	/// currently chosen. The label shows remaining minus chosen.
	/// </summary>
	public int m_nowSendNum=0;
	public int m_nowSendNumGo=0;

	//可以送礼好友列表
	private List<string> m_FBIDGiftsList = new List<string> ();
	//最后选择好友列表
	private List<string> m_FBIDRealGiftsList = new List<string> ();
	//中间显示的人物
	private List<GiftsInfo_pre> m_GiftsInfoScr = new List<GiftsInfo_pre>();

	public AudioClip CloseSound;

	/// <summary>
	/// This is the gift id taken from the first entry of V_GiftsMsg by OnClickCoin. OnClickGifts
	/// sends it with the chosen player IDs.
	/// </summary>
	private int m_giftID;
	private BagDB.GiftsMsg m_giftsMsg;
	private BagDB.GiftsFriendsMsg m_giftFriendMsg;

	private void Start()
	{
		safeUseDB();

		RegisterEventHandle (EM_GAMEEVENT.EscCloseAlert, this);
		RegisterEventHandle (EM_GAMEEVENT.FriendListSortOk, this);
		RegisterEventHandle (EM_GAMEEVENT.FriendListSortNotOk, this);
		RegisterEventHandle (EM_GAMEEVENT.SendGiftButtenOn, this);
		// 判断fb登陆，如果登有就直接获得好友数据
		if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin||ifTest) {
			NoFBPanel.SetActive (false);
			FBPanel.SetActive (true);
			// Result events for the logged-in flows are registered only in this branch, so a view
			// opened without login never reacts to them.
			RegisterEventHandle (EM_GAMEEVENT.InviteSuccessOk, this);
			RegisterEventHandle (EM_GAMEEVENT.InviteSuccessNotOk, this);
			RegisterEventHandle (EM_GAMEEVENT.GetSendGiftsOK, this);
			RegisterEventHandle (EM_GAMEEVENT.GetSendGiftsNotOK, this);
			RegisterEventHandle (EM_GAMEEVENT.SendGiftsFriendOK, this);
			RegisterEventHandle (EM_GAMEEVENT.SendGiftsFriendNotOK, this);
			RegisterEventHandle (EM_GAMEEVENT.bagListOK, this);
			RegisterEventHandle (EM_GAMEEVENT.bagListNotOK, this);
			RegisterEventHandle (EM_GAMEEVENT.GetBagOK, this);
			RegisterEventHandle (EM_GAMEEVENT.GetFBFriendOK, this);
			RegisterEventHandle (EM_GAMEEVENT.GetFBFriendNotOK, this);

			// The reply, FriendListSortOk or FriendListSortNotOk, decides between showing the
			// friend panels and closing the view.
			m_ControlMgr.m_DBMgr.m_LvDB.F_GetFBFriendSort ();

			//获取背包物品
			m_ControlMgr.m_DBMgr.m_BagDB.F_GetALLGift();
		
		} else {
			//直接显示待连接Facebook面板
			WaitAnim.SetActive (false);
			NoFBPanel.SetActive (true);
			FBPanel.SetActive (false);
		}
	}

	
	/// <summary>
	/// Each reply event maps to one panel change. The NotOk cases for invites, the gift list and
	/// the gift send all return to FBPanel and ask BagDB again for the send-gifts button, which is
	/// then shown on SendGiftButtenOn.
	/// </summary>
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		switch (EventId)
		{
			case EM_GAMEEVENT.EscCloseAlert:
			{
				OnClickClose();
			}
			break;
			case EM_GAMEEVENT.FriendListSortOk:
				{
				ShowInviteFriendInfo();
				}
				break;
		case EM_GAMEEVENT.FriendListSortNotOk:
			{
			OnClickClose();
			}
			break;
		//邀请成功
		case EM_GAMEEVENT.InviteSuccessOk:
			{
				InviteEndPanel.SetActive(true);
			}
			break;
		case EM_GAMEEVENT.InviteSuccessNotOk:
			{
				FBPanel.SetActive(true);
				m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGiftsBtn();
			}
			break;
		case EM_GAMEEVENT.GetSendGiftsOK:
			{
				//开始界面
				WaitAnim.SetActive(false);
				GiftsStartPanel.SetActive(true);
				
				//显示今天已经送了多少。
				m_dayNowNum=m_ControlMgr.m_DBMgr.m_BagDB.V_DayNowSendGifts;
				m_dayMaxNum=m_ControlMgr.m_DBMgr.m_BagDB.V_DayMaxSendGifts;
				// The string with id 10100 is formatted with the daily cap first and today's sent
				// count second, before OnClickCoin picks the gift.
				GiftStartMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10100),m_dayMaxNum,m_dayNowNum);
				OnClickCoin();
			}
			break;
		case EM_GAMEEVENT.GetSendGiftsNotOK:
			{
				FBPanel.SetActive(true);
				m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGiftsBtn();
				WaitAnim.SetActive(false);
			}
			break;
		case EM_GAMEEVENT.SendGiftsFriendOK:
			{
				GiftsEndPanel.SetActive(true);
				WaitAnim.SetActive(false);
			}
			break;
		case EM_GAMEEVENT.SendGiftsFriendNotOK:
			{
				FBPanel.SetActive(true);
				m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGiftsBtn();
				WaitAnim.SetActive(false);
			}
			break;
		//查看上次赠送回馈
		case EM_GAMEEVENT.bagListOK:
			{
				WaitAnim.SetActive(false);
				ShowCheckBagInfo();
			}
			break;
		case EM_GAMEEVENT.bagListNotOK:
			{
				NoBagNotice.SetActive(true);
				WaitAnim.SetActive(false);
			}
			break;

		// After a reward is claimed, the whole bag is requested again; its bagListOK reply
		// rebuilds the bag list.
		case EM_GAMEEVENT.GetBagOK:
			{
				//重新获取物品列表
				m_ControlMgr.m_DBMgr.m_BagDB.F_GetALLGift();
			}
			break;
		case EM_GAMEEVENT.GetFBFriendOK:
			{
				WaitAnim.SetActive(false);
				InviteSelectAll.enabled = true;
				InvitePanel.SetActive(true);
				ShowFriendList();
			}
			break;
		case EM_GAMEEVENT.GetFBFriendNotOK:
			{
				WaitAnim.SetActive(false);
				InvitePanel.SetActive(false);
				// With no friend list to pick from, the invite call gets null instead of chosen
				// IDs, and leftover invite items are removed.
				m_ControlMgr.m_PhoneHelper.F_FBInvitFriend(null);
				CleanAllInviteScr();
			}
			break;
		case EM_GAMEEVENT.SendGiftButtenOn:
			{
				SendGiftsBtn.SetActive(true);
			}
			break;
		default:
			break;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 好友邀请界面
	/// </summary>
	void ShowInviteFriendInfo()
	{
		safeUseDB();
		//如果fb好友数量和显示的人数为0，那就不显示。
		if(m_ControlMgr.m_DBMgr.m_LvDB.V_FBFriendSortNum>0||ifTest)
		{
			// With friends present, the send-gifts button is requested again. Otherwise only the
			// empty-friends panel shows.
			NoFriendPanel.SetActive(false);
			FriendListPanel.SetActive(true);
			//有好友，再获取一下送礼按钮。
			m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGiftsBtn();
			WaitAnim.SetActive(true);
		}else{
			NoFriendPanel.SetActive(true);
			FriendListPanel.SetActive(false);
		}
		WaitAnim.SetActive (false);
	}

	/// <summary>
	/// 领取奖励
	/// </summary>
	/// <param name="bagID">Bag I.</param>
	public void GetBouns(int bagID)
	{
		// Index 0 is skipped below because GetComponentsInChildren also returns BagListRoot's own
		// Transform, which must survive.
		CleanAllObjAndRes ();
		//先清理obj，再获取新的
		Transform[] allInfo=BagListRoot.GetComponentsInChildren<Transform>();
		for(int i=1;i<allInfo.Length;i++)
		{
			Destroy(allInfo[i].gameObject);
		}
		
		// The reply, GetBagOK, makes HandleEventMsg request the full bag again.
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById (bagID);
		WaitAnim.SetActive (true);
	}

	/// <summary>
	//查看礼物物品列表回调函数
	/// </summary>
	private void ShowCheckBagInfo()
	{
		// Rebuilds the bag list from BagDB's count, creating items for indices 0 to num-1.
		CleanAllObjAndRes ();
		int num=m_ControlMgr.m_DBMgr.m_BagDB.V_BagInfoNum;
		if(num>m_BagMaxnum)
		{
			BagDragPanel.enabled=true;
		}else{
			BagDragPanel.enabled=false;
		}
		for(int i=0;i<num;i++)
		{
			CreateOneBag(i);
		}

		// The scroll resets to the top before the handler is attached, and OnDragStopBag runs once
		// so the first window of icons loads without a drag.
		BagDragPanel.verticalScrollBar.scrollValue=0.0f;
		BagDragPanel.onDragFinished=OnDragStopBag;
		OnDragStopBag ();

	}

	/// <summary>
	/// 创建背包.
	/// </summary>
	/// <param name="index">Bag index.</param>
	void CreateOneBag( int index)
	{
		//创建一个obj
		//根节点控制
		GameObject go = (GameObject)GameObject.Instantiate(BagItemObj);
		go.name = "bag_" + index;
		go.transform.parent = BagListRoot.transform;
		//scale控制为1
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		//位置控制，得到相应xy
		go.transform.localPosition = new Vector3(0.0f,m_BagListStartY-(m_BagItemH*index),-1.0f);
		
		//初始化这个初始化里面再取图片相关资源
		FriendInfo_pre fin = go.GetComponent<FriendInfo_pre>();
		if(fin != null)
		{
			// Only items carrying a FriendInfo_pre are tracked, so only they get icon loads and
			// clean-up. Each is given its index and this view's GameObject.
			fin.F_initBagInfo(index,this.gameObject);
			m_BagInfoList.Add(fin);
		}
	}

	void OnDragStopBag()
	{
		Debug.LogError ("OnDragStopBag");
		// Maps the scroll fraction to a start index and loads icons for at most ten items from
		// there. With 25 items at scroll 0.8, beg = ceil(20) = 20, which is clamped to 25 - 10 =
		// 15, so items 15 to 24 load. With 6 items, beg becomes 6 - 10 = -4, the second check
		// raises it to 0, and end is cut to 6.
		int beg= Mathf.CeilToInt( BagDragPanel.verticalScrollBar.scrollValue*  m_BagInfoList.Count);
		if(beg < 0)
		{
			beg = 0;
		}
		else if(beg > m_BagInfoList.Count- 10)
		{
			beg = m_BagInfoList.Count- 10;
		}
		int end = beg + 10;
		//进行一个2层筛选
		if (beg < 0)
		{
			beg = 0;
		}
		if (end >= m_BagInfoList.Count)
		{
			end = m_BagInfoList.Count;
		}
		for (int i = beg; i < end; i++)
		{
			Debug.LogError ("OnDragStopBaga qingqiu");
			//发送一个urlicon加载
			m_BagInfoList[i].F_StartGetIcon();
		}
	}
	//清楚list，panel，icon
	void CleanAllObjAndRes()
	{
		// This can run repeatedly, because removing a handler that is not attached has no effect
		// and an empty list destroys nothing.
		BagDragPanel.onDragFinished -=this. OnDragStopBag;

		//清理缓存panel
		for(int i=m_BagInfoList.Count,j=0;j<i;j++)
		{
			GameObject.Destroy(m_BagInfoList[j].gameObject);
		}
		m_BagInfoList.Clear ();

		//删除加载的urlimage资源
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
	}

	/// <summary>
	/// Builds invite candidates as the keys of V_Friend minus the keys of V_FBFriend, creates one
	/// grid item per candidate, and starts with every candidate chosen. CleanAllInviteScr must run
	/// between calls, since both lists are only appended to here.
	/// </summary>
	void ShowFriendList()
	{
		//把剩余的好友放到m_FBIDInviteList
		foreach(string Key in m_ControlMgr.m_DBMgr.m_LvDB.V_Friend.Keys)
		{
			m_FBIDInviteList.Add(Key);
			Debug.LogError (Key);
		}

		//减去已经存在的
		foreach(string Key in m_ControlMgr.m_DBMgr.m_LvDB.V_FBFriend.Keys)
		{
			m_FBIDInviteList.Remove(Key);
			Debug.LogError (Key);
		}

		foreach(string Key in m_FBIDInviteList)
		{
			// V_Friend maps each key to the name passed to the item.
			CreateInfo(Key,m_ControlMgr.m_DBMgr.m_LvDB.V_Friend[Key],this.gameObject);
		}
		//根据数字调整拉不      
		if(m_FBIDInviteList.Count > m_InviteMaxNum)
		{
			InviteDragPanel.enabled = true;
		}
		else
		{
			InviteDragPanel.enabled = false;
		}
		//选择第一页    
		InviteDragPanel.verticalScrollBar.scrollValue = 0.0f;
		InviteDragPanel.onDragFinished = OnDragStopInvite;
		
		OnDragStopInvite();
		
		//把默认选好放到列表里
		foreach(string Key in m_FBIDInviteList)
		{
			// The public OnRemoveInvite and OnAddInvite edit this chosen list afterwards.
			m_FBIDRealInviteList.Add (Key);
		}
	}

	void CreateInfo(string key,string name,GameObject parent)
	{
		//根据数量控制两排，右和第几排
		m_InviteRowIndex =m_Inviteindex/ m_InviteRowMaxNum;
		m_InviteColIndex = m_Inviteindex%m_InviteRowMaxNum;
		float x=m_InviteColIndex* m_InviteItemW + m_InviteListStartX;
		float y=m_InviteListStartY - m_InviteRowIndex* m_InviteItemH;
		//根节点控制
		GameObject go = (GameObject)GameObject.Instantiate(InviteItemObj);
		go.name = "Invite_" + m_Inviteindex;
		go.transform.parent = InviteListRoot;
		//位置控制，得到相应xy
		go.transform.localPosition = new Vector3(x, y,-1.0f);
		//scale控制为1
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		//初始化这个初始化里面再取图片相关资源
		InviteInfo_pre fin = go.GetComponent<InviteInfo_pre>();
		if(fin != null)
		{
			fin.F_initInviteInfo(key,name,parent);
			m_inviteInfoScr.Add(fin);
		}
		else
		{
			Debug.LogError ("没有找到sort脚本");
		}
		m_Inviteindex++;
	}

	void OnDragStopInvite()
	{
		//及时加载图片
		//对有效显示区域进行计算，在之内的进行加载显示
		int beg= Mathf.CeilToInt( InviteDragPanel.verticalScrollBar.scrollValue*  m_inviteInfoScr.Count);
		if(beg < 0)
		{
			beg = 0;
		}
		else if(beg > m_inviteInfoScr.Count- 10)
		{
			beg = m_inviteInfoScr.Count- 10;
		}
		int end = beg + 10;
		//进行一个2层筛选
		if (beg < 0)
		{
			beg = 0;
		}
		if (end >= m_inviteInfoScr.Count)
		{
			end = m_inviteInfoScr.Count;
		}
		for (int i = beg; i < end; i++)
		{
			//发送一个urlicon加载
			m_inviteInfoScr[i].F_StartGetIcon();
		}
	}
	
	//清楚list，panel，icon
	void CleanAllInviteScr()
	{
		// Resetting m_Inviteindex makes the next list start again at the top-left cell. Both the
		// candidate and chosen lists are emptied.
		InviteDragPanel.onDragFinished -=this. OnDragStopInvite;
		//重置Inviteindex
		m_Inviteindex = 0;
		//清理缓存
		m_FBIDInviteList.Clear ();
		m_FBIDRealInviteList.Clear ();
		//清理缓存panel
		for(int i=m_inviteInfoScr.Count,j=0;j<i;j++)
		{
			GameObject.Destroy(m_inviteInfoScr[j].gameObject);
		}
		m_inviteInfoScr.Clear ();

		//删除加载的urlimage资源
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
	}

	//减少
	public void OnRemoveInvite(string key)
	{
		// List.Remove drops only the first match and does nothing when the key is absent.
		// OnAddInvite does not check for duplicates.
		m_FBIDRealInviteList.Remove (key);
	}
	//增加
	public void OnAddInvite(string key)
	{
		m_FBIDRealInviteList.Add (key);
	}

//送礼列表

	void ShowGiftsList()
	{

		//着里暂时显示所有的玩家可送礼玩家。
		//计算还可以送多少个。。
		m_nowSendNum=m_dayMaxNum-m_dayNowNum;
		//把剩余的好友放到m_FBIDGiftsList:避免重复性，需要两个list显示和储存的这个list不能删除。
		for(int i=m_ControlMgr.m_DBMgr.m_BagDB.V_GiftsFriendsMsgNum,j=0;j<i;j++)
		{
			// For each friend record from BagDB, the player ID becomes the candidate key, and the
			// item is built with that ID, the Facebook ID and the name.
			m_giftFriendMsg=m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftsFriendByIndex(j);

			m_FBIDGiftsList.Add(m_giftFriendMsg.PlayerID);
			CreateGiftsInfo(m_giftFriendMsg.PlayerID,m_giftFriendMsg.PlayerFBID,m_giftFriendMsg.PlayerName,this.gameObject);
		}
		// The first min(remaining, friends) candidates are chosen by default. With a cap of 5, 2
		// already sent and 7 friends, 3 are chosen and the label reads 0 left.
		int chooseNum=m_nowSendNum<m_FBIDGiftsList.Count?m_nowSendNum:m_FBIDGiftsList.Count;
		//生成默认选择列表
		m_nowSendNumGo=0;
		while(m_nowSendNumGo<chooseNum)
		{
			m_FBIDRealGiftsList.Add (m_FBIDGiftsList[m_nowSendNumGo]);
			m_nowSendNumGo++;
		}


		//显示选择几个
		if(m_nowSendNum>=m_FBIDRealGiftsList.Count)
		{
			// If today's count is over the cap, remaining is negative and nothing is chosen. The
			// else branch then shows 0 instead of a negative number.
			GiftMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10101),(m_nowSendNum-m_FBIDRealGiftsList.Count));
		}else{
			GiftMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10101),0);
		}
		//根据数字调整拉不      
		if(m_FBIDGiftsList.Count > m_GiftsMaxNum)
		{
			GiftsDragPanel.enabled = true;
		}
		else
		{
			GiftsDragPanel.enabled = false;
		}
		//选择第一页    
		GiftsDragPanel.verticalScrollBar.scrollValue = 0.0f;
		// Resets the scroll to the top and loads the first icon window immediately, as the invite
		// list does.
		GiftsDragPanel.onDragFinished = OnDragStopGifts;
		
		OnDragStopGifts();
	}
	
	void CreateGiftsInfo(string PlayerID,string key,string name,GameObject parent)
	{
		//根据数量控制两排，右和第几排
		m_GiftsRowIndex =m_Giftsindex/ m_GiftsRowMaxNum;
		m_GiftsColIndex = m_Giftsindex%m_GiftsRowMaxNum;
		float x=m_GiftsColIndex* m_GiftsItemW + m_GiftsListStartX;
		float y=m_GiftsListStartY - m_GiftsRowIndex* m_GiftsItemH;
		//根节点控制
		GameObject go = (GameObject)GameObject.Instantiate(GiftsItemObj);
		go.name = "Invite_" + m_Giftsindex;
		go.transform.parent = GiftsListRoot;
		//位置控制，得到相应xy
		go.transform.localPosition = new Vector3(x, y,-1.0f);
		//scale控制为1
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		//初始化这个初始化里面再取图片相关资源
		GiftsInfo_pre fin = go.GetComponent<GiftsInfo_pre>();
		if(fin != null)
		{
			// Here key is the Facebook ID, passed alongside the player ID that the send request
			// uses.
			fin.F_initGiftsInfo(PlayerID,key,name,parent);
			m_GiftsInfoScr.Add(fin);
		}
		else
		{
			Debug.LogError ("没有找到sort脚本");
		}
		m_Giftsindex++;
	}
	
	void OnDragStopGifts()
	{
		//及时加载图片
		//对有效显示区域进行计算，在之内的进行加载显示
		int beg= Mathf.CeilToInt( GiftsDragPanel.verticalScrollBar.scrollValue*  m_GiftsInfoScr.Count);
		if(beg < 0)
		{
			beg = 0;
		}
		else if(beg > m_GiftsInfoScr.Count- 10)
		{
			beg = m_GiftsInfoScr.Count- 10;
		}
		int end = beg + 10;
		//进行一个2层筛选
		if (beg < 0)
		{
			beg = 0;
		}
		if (end >= m_GiftsInfoScr.Count)
		{
			end = m_GiftsInfoScr.Count;
		}
		for (int i = beg; i < end; i++)
		{
			//发送一个urlicon加载
			m_GiftsInfoScr[i].F_StartGetIcon();
		}
	}
	
	//清楚list，panel，icon
	void CleanAllGiftsScr()
	{
		// Resetting m_Giftsindex restarts the gift grid at the top-left cell.
		GiftsDragPanel.onDragFinished -=this. OnDragStopGifts;
		//重置Giftsindex
		m_Giftsindex = 0;
		//清理缓存
		m_FBIDGiftsList.Clear ();
		m_FBIDRealGiftsList.Clear ();
		//清理缓存panel
		for(int i=m_GiftsInfoScr.Count,j=0;j<i;j++)
		{
			GameObject.Destroy(m_GiftsInfoScr[j].gameObject);
		}
		m_GiftsInfoScr.Clear ();

		//删除加载的urlimage资源
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
	}

	//减少
	public void OnRemoveGifts(string key)
	{
		m_FBIDRealGiftsList.Remove (key);
		//从送礼里面减少
		m_nowSendNumGo--;
		GiftMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10101),(m_nowSendNum-m_nowSendNumGo));
	}
	//增加
	public void OnAddGifts(string key)
	{
		m_FBIDRealGiftsList.Add (key);
		//每天上限
		m_nowSendNumGo++;
		GiftMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10101),(m_nowSendNum-m_nowSendNumGo));
	}

	//按钮响应
	void OnClickCoin()
	{
		//内部变量交换
		m_giftsMsg = m_ControlMgr.m_DBMgr.m_BagDB.V_GiftsMsg [0];
		// Reads index 0, so V_GiftsMsg must hold at least one entry when GetSendGiftsOK arrives.
		// The start button appears only after m_giftID is set.
		m_giftID = m_giftsMsg.GiftsOnlyID;
		GiftStartBtn.SetActive (true);
	}

	//关闭
	void OnClickClose()
	{
		// The close sound plays only when the effect setting is nonzero.
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)
		{
			//播放Sound
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
		}

		// Events are unregistered before the lists are torn down, so no later reply reaches this
		// view.
		UnregisterObjEvent (this);

		//删除图片缓存
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");

		// Cancel is reported to the alert manager with empty strings.
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);

		//清空所有list
		CleanAllInviteScr ();
		CleanAllGiftsScr();
		//清理缓存panel
		CleanAllObjAndRes ();
	}

	/// <summary>
	/// 邀请按钮
	/// </summary>
	void OnClickInviteFriend()
	{
		//如果未登录就先登陆，成功之后再拉起界面。
		if(m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
		{
			// The friend panel and gift button stay hidden while the friend list is fetched.
			NoBagNotice.SetActive (false);
			FBPanel.SetActive (false);
			SendGiftsBtn.SetActive (false);
			// The friend list comes back as GetFBFriendOK (the picker) or GetFBFriendNotOK (the plain dialog).
			m_ControlMgr.m_FbHelper.FB_GetUserFriend();
		}else{
			NoBagNotice.SetActive (false);
			// When not logged in, only the login is started, and the invite flow does not continue
			// here.
			m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
		}
	}
	void OnClickSendGifts()
	{
		//赠送全选重置
		GiftsSelectAll.enabled = true;
		//隐藏之前面板
		FBPanel.SetActive (false);
		//隐藏之前按钮
		SendGiftsBtn.SetActive (false);
		// The reply arrives as GetSendGiftsOK or GetSendGiftsNotOK in HandleEventMsg.
		WaitAnim.SetActive (true);
		//向服务器提交赠送请求
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGifts ();
	}
	//全选
	void OnClickInviteSelectAll()
	{
		// InviteSelectAll.enabled doubles as the toggle state, with enabled meaning all are
		// chosen. Deselecting empties the chosen list after each item's OnClickYes. Selecting
		// empties it before each item's OnClickAdd.
		if (InviteSelectAll.enabled) 
		{ 
			InviteSelectAll.enabled=false;
			foreach(InviteInfo_pre item in m_inviteInfoScr)
			{
				//都退掉
				item.OnClickYes();
			}
			m_FBIDRealInviteList.Clear ();
		} else {
			m_FBIDRealInviteList.Clear ();
			InviteSelectAll.enabled=true;
			foreach(InviteInfo_pre item in m_inviteInfoScr)
			{
				item.OnClickAdd();
			}
		}

	}
	//邀请
	void OnClickInvite()
	{
		//输出选中的好友
		if(m_FBIDRealInviteList.Count>0)
		{
			InvitePanel.SetActive(false);
			//传入list变成arry
			string[] inviteIds = m_FBIDRealInviteList.ToArray ();
			Debug.LogError ("发送到facebook的:"+inviteIds);

			m_ControlMgr.m_PhoneHelper.F_FBInvitFriend(inviteIds);

			CleanAllInviteScr ();

		}
	}

	//关闭1
	void OnClickInviteOK()
	{
		// OK goes straight back into the invite flow. Close returns to the friend panel and asks
		// for the send-gifts button again.
		InviteEndPanel.SetActive (false);

		//打开下面页面
		OnClickInviteFriend ();
	}

	//关闭2
	void OnClickInviteClose()
	{

		InviteEndPanel.SetActive (false);
		FBPanel.SetActive (true);
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGiftsBtn();
	}

	//赠送全选
	void OnClickGiftsSelectAll()
	{
		NoBagNotice.SetActive (false);
		// GiftsSelectAll.enabled is the toggle state. Selecting all re-chooses only the first
		// min(remaining, friends) items.
		if (GiftsSelectAll.enabled) 
		{ 
			GiftsSelectAll.enabled=false;
			foreach(GiftsInfo_pre item in m_GiftsInfoScr)
			{
				//都退掉
				item.OnClickYes();
			}
			m_FBIDRealGiftsList.Clear ();
			m_nowSendNumGo=0;
			GiftMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10101),(m_nowSendNum-m_nowSendNumGo));
		} else {
			GiftsSelectAll.enabled=true;
			m_FBIDRealGiftsList.Clear ();
			int chooseNum=m_nowSendNum<m_FBIDGiftsList.Count?m_nowSendNum:m_FBIDGiftsList.Count;
			//生成默认选择列表
			m_nowSendNumGo=0;
			while(m_nowSendNumGo<chooseNum)
			{
				m_GiftsInfoScr[m_nowSendNumGo].OnClickAdd();
			}
			GiftMsg.text=string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10101),(m_nowSendNum-m_nowSendNumGo));
		}
	}
	//发送赠送
	void OnClickGiftsStart()
	{
		//隐藏gift start
		GiftsStartPanel.SetActive (false);
		//显示列表
		GiftsPanel.SetActive (true);
		//显示列表
		ShowGiftsList ();
	}
	void OnClickGifts()
	{
		//输出选中的好友
		if(m_FBIDRealGiftsList.Count>0)
		{
			GiftsPanel.SetActive(false);
			WaitAnim.SetActive (true);
			//传入list变成arry
			string playerIds=string.Empty;
			// Joins the chosen player IDs with commas and no trailing comma, so a, b, c becomes
			// "a,b,c".
			for(int i=0;i<m_FBIDRealGiftsList.Count;i++)
			{
				playerIds+=m_FBIDRealGiftsList[i];
				if(i<m_FBIDRealGiftsList.Count-1)
				{
					playerIds+=",";
				}
			}

			m_ControlMgr.m_DBMgr.m_BagDB.F_SendGiftsFriend(playerIds,m_giftID);

			CleanAllGiftsScr ();
		}
	}

	//关闭2
	void OnClickGiftsClose()
	{
		
		GiftsEndPanel.SetActive (false);
		FBPanel.SetActive (true);
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetSendGiftsBtn();
	}
	//关闭1
	void OnClickGiftsOK()
	{
		// After a gift send, OK moves on to the invite flow, while OnClickGiftsClose returns to
		// the friend panel.
		GiftsEndPanel.SetActive (false);
		
		//打开下面页面
		OnClickInviteFriend ();
	}

	//视图返回
	public void F_ShowAlert(string Parameter)
	{
		
	}

	public void F_ClosedAlert() 
	{
		// Closing from the alert manager runs the same teardown as the close button.
		safeUseDB();
		OnClickClose ();
	}
}
