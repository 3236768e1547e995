using UnityEngine;
using System.Collections.Generic;

public class CheckBag_pre : ViewBase, AlertHandler, EventHandler 
{
	public GameObject BagRoot;
	public GameObject BagInfoPre;
	public GameObject WaitAnimObj;
	public GameObject WaitAnimObj2;
	
	public GameObject CheckBagObj;
	
	public UIDraggablePanel ScrollBar;

	private List<BagInfo_pre> m_BagInfoList = new List<BagInfo_pre>();
	
	//countSIZE is the max num which you can show less than scroller limitation 
	private int m_countSize = 3;
	//the height of every item
	private float m_topHeight = 165;
	//the list top height,so the item should plus it
	private float m_ListTopY = 136;
	
	public int BagOnlyID;
	
	/// <summary>
	/// True when every item fits without scrolling, which turns dragging off on each created row.
	/// </summary>
	private bool ifCountLess = true;//判断加载个数是否大于countSize
	
	#region MonoBehaviour function
	void Start () 
	{
		RegisterEventHandle(EM_GAMEEVENT.bagListOK,this);
		RegisterEventHandle(EM_GAMEEVENT.bagListNotOK,this);
		RegisterEventHandle(EM_GAMEEVENT.GetBagOK,this);
		RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert,this);
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetALLGift();
	}

	#endregion
	
	#region AlertHandlerDelegate
  	public void F_ShowAlert(string Parameter)
  	{
  		
  	}
	
	public void F_ClosedAlert()
	{
		// Refreshes the bag data before closing, unlike the ESC close path.
		safeUseDB();
		OnClickClose();
	}
  	#endregion
  	
  	#region GetBouns 
  	public void GetBouns()
	{
		//delete the old res
		CleanAllObjAndRes();
		
		Transform[] allChild = BagRoot.GetComponentsInChildren<Transform>();
		// Starts at 1 because GetComponentsInChildren includes BagRoot's own Transform at index 0.
		for(int i=1;i<allChild.Length;i++)
		{
			Destroy(allChild[i].gameObject);
		}
		
		m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(BagOnlyID);

		WaitAnimObj2.SetActive(true);
	}
	
	#endregion
	
	#region EventHandler
	public void HandleEventMsg(EM_GAMEEVENT EventId, System.Object Parameter1, System.Object Parameter2)
	{
		// An empty bag (bagListNotOK) clears the rows and the waiting too.
		if(EventId == EM_GAMEEVENT.bagListOK || EventId == EM_GAMEEVENT.bagListNotOK)
		{
			WaitAnimObj.SetActive(false);
			WaitAnimObj2.SetActive(false);
			ShowCheckBagInfo();
		}
		else if(EventId == EM_GAMEEVENT.GetBagOK)
		{
			// After a claim, the full list is fetched again; the bagListOK that follows
			// rebuilds the rows.
			m_ControlMgr.m_DBMgr.m_BagDB.F_GetALLGift();
		}
		else if(EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickClose();
		}
	}
	
	private void OnClickClose()
	{
		UnregisterObjEvent(this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel,string.Empty,string.Empty);
		//clean all res
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");

	}
	
	#endregion
	
	private void CreateOneBag(int index)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(BagInfoPre);
		obj.name = "bag_" + index;
		obj.transform.parent = BagRoot.transform;
		obj.transform.localScale = new Vector3(1,1,1);
		// Rows are stacked downward from the list top, e.g. index 2 sits at 136 - 165*2 = -194.
		obj.transform.localPosition = new Vector3(0,m_ListTopY - m_topHeight*index,-1);
		
		BagInfo_pre bagInfo = obj.GetComponent<BagInfo_pre>();
		if(bagInfo != null)
		{
			//set the register info
			bagInfo.F_initBagInfo(index,this.gameObject);
			//set bag info data to the view
			bagInfo.F_StartGetIcon();
			m_BagInfoList.Add(bagInfo);
		}
		
		//if the count of bags are big then countsize,we need make the UIdragpanel to show, 
		//else we must disable it, make infinite scroller reset to 0 
		if(ifCountLess)
		{
			obj.GetComponent<UIDragPanelContents>().enabled = false;
		}
			
	}
	
	private void ShowCheckBagInfo()
	{
		//clean all res
		CleanAllObjAndRes();
		
		int bagNum = m_ControlMgr.m_DBMgr.m_BagDB.V_BagInfoNum;
		
		// Three or fewer bags fit in the view, so the drag panel is left without scrolling.
		if(bagNum <= m_countSize)
		{
			ifCountLess = true;
		}
		else
		{
			ifCountLess = false;
		}
		
		for(int i=0;i<bagNum;i++)
		{
			CreateOneBag(i);
		}
		
		// Resets the scroll bar to the top so a rebuilt list does not keep the previous offset.
		ScrollBar.verticalScrollBar.scrollValue = 0;
	}
	
	private void CleanAllObjAndRes()
	{
		for(int i=0,length=m_BagInfoList.Count; i<length; i++)
		{
			Destroy(m_BagInfoList[i].gameObject);
		}
		m_BagInfoList.Clear();

		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FBHead");
	}
}
