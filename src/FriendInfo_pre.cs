/*
 * Displays one bag bonus entry in the friend system list. F_initBagInfo binds the row to an index
 * in the bag database and to the parent FriendSystem_pre. ShowInfo fills the sender, message and
 * button labels and picks an icon sprite from the entry's Type, and OnClickCollect passes the
 * entry's Id to the parent's GetBouns. F_StartGetIcon loads the sender's avatar from the atlas
 * cache, or requests it once and caches the returned texture in Picture_Callback. F_initBagInfo
 * must be called first, because the other members read myBagInfo and parentScr.
 */
using UnityEngine;

public class FriendInfo_pre : ViewBase
{
    public UISprite BagIcon;
    public UILabel BagSendName;
    public UILabel BagScre;
    public UILabel BagReceiveBtn;
    public UISprite BagSprite;

    private BagDB.BagBonus myBagInfo;
    private int m_index;
    private FriendSystem_pre parentScr;
    private bool m_IsDownLoadIcon;
   
    /// <summary>
    /// Sprite names for each bonus type; the friend, GCM and return gifts share one sprite.
    /// </summary>
    private string m_FBGift = "SmallFb";
    private string m_FriendGift = "SmallGift";
    private string m_GcmGift = "SmallGift";
    private string m_RaceGift = "trophy";
    private string m_LevelGift = "Smallevel";
    private string m_GiftBack = "SmallGift";

    public void F_initBagInfo(int index,GameObject parent)
    {
        safeUseDB();
        parentScr = parent.GetComponent<FriendSystem_pre>();
        m_index = index;
        safeUseDB();
        GetInfoByIndex(m_index);
        if (myBagInfo != null)
        {
            ShowInfo();
        }
    }
    public void F_StartGetIcon()
    {
        // An FBId equal to the string "0" skips the avatar entirely.
        if (myBagInfo.FBId != "0")
        {
            if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(myBagInfo.FBId, "AllPngWH"))
            {
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(BagIcon, myBagInfo.FBId, "AllPngWH", string.Empty);
            }
            else if(!m_IsDownLoadIcon)
            {
                // Marked before the request goes out, so further calls while the download is
                // pending or after it has failed send nothing.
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

    void OnClickCollect()        //领取礼品
    {
        parentScr.GetBouns(myBagInfo.Id);
    }
    void Start()
    {
    }
    private void ShowInfo()
    {
        BagSendName.text = myBagInfo.SendName;
        BagScre.text= myBagInfo.Msg;
        BagReceiveBtn.text = myBagInfo.Btn;
        // A Type outside these six cases leaves the sprite the prefab already shows.
        if(myBagInfo.Type == (int)EM_BonusStyle.invite)     //FB好友礼物
        {
            BagSprite.spriteName = m_FBGift;
        }
        else if(myBagInfo.Type == (int)EM_BonusStyle.send)
        {
            BagSprite.spriteName = m_FriendGift;
        }
        else if (myBagInfo.Type == (int)EM_BonusStyle.receive)
        {
            BagSprite.spriteName = m_GiftBack;
        }
        else if (myBagInfo.Type == (int)EM_BonusStyle.GCM)
        {
            BagSprite.spriteName = m_GcmGift;
        }
        else if (myBagInfo.Type == (int)EM_BonusStyle.LevelUP)
        {
            BagSprite.spriteName = m_LevelGift;
        }
        else if (myBagInfo.Type == (int)EM_BonusStyle.Race)
        {
            BagSprite.spriteName = m_RaceGift;
        }
    }
    private void GetInfoByIndex(int index)
    {
        myBagInfo = m_ControlMgr.m_DBMgr.m_BagDB.F_GetBagBonusByIndex(index);
    }
}
