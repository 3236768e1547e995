/*
 * Displays one bag bonus row. F_initBagInfo loads the entry at an index from the bag database and
 * fills the labels. F_StartGetIcon shows the sender's Facebook avatar, and OnClickYes hands the
 * entry's Id to the parent CheckBag_pre. The avatar comes from the atlas cache when it is already
 * there; otherwise one Graph API request is sent, and its callback stores the texture in the cache
 * and on the sprite. F_initBagInfo must run first, because the other members read myBagInfo and
 * parentScr.
 */
using UnityEngine;

public class BagInfo_pre : ViewBase
{
    public UISprite BagIcon;
    public UILabel BagNums;
    public UILabel BagSendName;
    public UILabel BagScre;
    public UILabel BagSendTime;

    private BagDB.BagBonus myBagInfo;
    private int m_index;
    private CheckBag_pre parentScr;
    /// <summary>
    /// Set before the first download request, so repeated F_StartGetIcon calls send only one
    /// request; the error branch of the callback leaves it set.
    /// </summary>
    private bool m_IsDownLoadIcon;

    public void F_initBagInfo(int index,GameObject parent)
    {
        safeUseDB();
        parentScr = parent.GetComponent<CheckBag_pre>();
        m_index = index;
        safeUseDB();
        GetInfoByIndex(m_index);
        if (myBagInfo != null)
        {
            ShowInfo();
        }
    }
    /// <summary>
    /// Needs F_initBagInfo to have found an entry; when FBId is the string "0", no avatar is
    /// loaded.
    /// </summary>
    public void F_StartGetIcon()
    {
        if (myBagInfo.FBId != "0")
        {
            if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(myBagInfo.FBId, "AllPngWH"))
            {
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(BagIcon, myBagInfo.FBId, "AllPngWH", string.Empty);
            }
            else if (!m_IsDownLoadIcon)
            {
                m_IsDownLoadIcon = true;
                FB.API(FBHelper.GetPictureURL(myBagInfo.FBId, 64, 64, null), Facebook.HttpMethod.GET, Picture_Callback);
            }
        }
    }
    private void Picture_Callback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("头像获取失败，错误信息为：" + result.Error);
            return;
        }
        Debug.Log("排行头像加载完成");
        if (BagIcon != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(BagIcon, result.Texture, myBagInfo.FBId, "AllPngWH", "FBHead");
            BagIcon.transform.localScale = new Vector3(76, 76, 1);
        }
    } 

    void OnClickYes()        //领取礼品
    {
        // BagOnlyID is assigned before GetBouns is called, so that call sees this entry's Id.
        parentScr.BagOnlyID = myBagInfo.Id;
        parentScr.GetBouns();
    }
    void Start()
    {
    }
    private void ShowInfo()
    {
        BagNums.text = myBagInfo.NumID;
        BagSendName.text = myBagInfo.SendName;
        switch ((EM_BonusStyle)myBagInfo.Type)
        {
            case EM_BonusStyle.invite:
                break;
            case EM_BonusStyle.receive:
                break;
            case EM_BonusStyle.send:
                break;
            case EM_BonusStyle.GCM:
                break;
            default:
                break;
        }
        BagSendTime.text = myBagInfo.Time;
    }
    private void GetInfoByIndex(int index)
    {
        myBagInfo = m_ControlMgr.m_DBMgr.m_BagDB.F_GetBagBonusByIndex(index);
    }
}
