/*
 * Shows a not-enough-coins offer whose images are fetched at runtime. F_ShowAlert stores the offer
 * id, and Start, which must follow it, looks up the offer in SettingDB. When the offer is found,
 * Start lays out both button colliders, has the phone helper set up shop items and subscribes to
 * CheckPay. The three images come from the local cache or are downloaded, and DownFinsh_CallBack
 * swaps in the sprites on the third arrival. CheckPay, Esc or the alert manager's close run
 * OnClickClose, which reports Cancel and frees the "active" atlas resources.
 */
using UnityEngine;

public class NotEnoughCoinBox_pre : ViewBase, AlertHandler, EventHandler
{
    public BoxCollider BtnBox;
    public BoxCollider CloseBox;

    public UISprite BtnImg;
    public UISprite CloseImg;
    public UISprite backImg;

    public GameObject loadingAnim;

    private SettingDB.NotEnoughCoinsInfo m_notEnoughInfo = null;
    /// <summary>
    /// Offer id from F_ShowAlert; it stays 0 if Start runs first.
    /// </summary>
    private int m_NotEnoughCoinsId;

    /// <summary>
    /// Count of image arrivals; the sprites are applied once it reaches 3.
    /// </summary>
    private int m_FinshNum = 0;

    private string m_BackImg = string.Empty;
    private string m_GoToImg = string.Empty;
    private string m_CloseImg = string.Empty;

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        m_notEnoughInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNotEnoughCoinsByIndex(m_NotEnoughCoinsId);

        // With no offer for this id, no images load, the colliders keep their prefab layout and
        // CheckPay is not subscribed.
        if (m_notEnoughInfo != null)
        {
            ShowNotEnoughCoinsInfo();
            m_ControlMgr.m_PhoneHelper.F_InitShopItem();
            RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    //处理接受的自定义消息
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CheckPay)
        {
            OnClickClose();
        }
        else if(EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            //手机退出键点击关闭功能
            OnClickClose();
        }

    }

    public void F_ShowAlert(string Parameter)
    {
        m_NotEnoughCoinsId = int.Parse(Parameter);
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    //-----------------------------------------Button Click-----------------------------------------
    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("active");
    }

    private void OnClickGoto()
    {
        m_ControlMgr.m_PhoneHelper.F_BuyItem(m_notEnoughInfo.info,10001, "PRODUCT_SKU_AND_USER_ID_AND_DATE");
    }

    //-----------------------自定义方法--------------------------------------

    private void ShowNotEnoughCoinsInfo()
    {
        m_BackImg = "active/" + m_notEnoughInfo.Id + "_back.png";
        m_GoToImg = "active/" + m_notEnoughInfo.Id + "_goto.png";
        m_CloseImg = "active/" + m_notEnoughInfo.Id + "_close.png";

        // All three must be cached; a download cut short leaves one missing.
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg) && m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_GoToImg) && m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_CloseImg))
        {
            // Pre-set to 3 so the single direct call passes the >= 3 check (the count becomes 4).
            m_FinshNum = 3;
            DownFinsh_CallBack(string.Empty);
        }
        else
        {
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_notEnoughInfo.ActiveImgAdd, m_BackImg, DownFinsh_CallBack);
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_notEnoughInfo.GotoImgAdd, m_GoToImg, DownFinsh_CallBack);
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_notEnoughInfo.CloseImgAdd, m_CloseImg, DownFinsh_CallBack);
        }
        //设置按钮和X的范围
        BtnBox.size = new Vector3(m_notEnoughInfo.GotoInfo.z, m_notEnoughInfo.GotoInfo.w, 1);
        // GotoInfo and CloseInfo hold the position in x and y, and the collider width and height
        // in z and w.
        BtnBox.transform.localPosition = new Vector3(m_notEnoughInfo.GotoInfo.x, m_notEnoughInfo.GotoInfo.y, -1.0f);

        CloseBox.size = new Vector3(m_notEnoughInfo.CloseInfo.z, m_notEnoughInfo.CloseInfo.w, 1);
        CloseBox.transform.localPosition = new Vector3(m_notEnoughInfo.CloseInfo.x, m_notEnoughInfo.CloseInfo.y, -2.0f);
    }

    private void DownFinsh_CallBack(string xml)
    {
        // With three downloads the count goes 1, 2, 3 and only the third call loads the images;
        // the xml argument is not read.
        m_FinshNum++;
        if(m_FinshNum >= 3)
        {
            Texture2D temp = null;
            //back
            temp = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_BackImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(backImg, m_BackImg, temp, "AllPngWH", "active");

            //goto
            temp = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_GoToImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BtnImg, m_GoToImg, temp, "AllPngWH", "active");

            //close
            temp = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_CloseImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CloseImg, m_CloseImg, temp, "AllPngWH", "active");

            // The sprites stay hidden behind the loading animation until all three are set.
            loadingAnim.SetActive(false);
            backImg.enabled = true;
            CloseImg.enabled = true;
            BtnImg.enabled = true;

        }
    }
}
