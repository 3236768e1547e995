/*
 * One row in a send-gift selection list. F_initGiftsInfo stores the player and Facebook ids, the
 * parent FriendSystem_pre and the shown name. F_StartGetIcon loads the avatar from the atlas cache
 * or requests it once. The two buttons add or remove this player in the parent's gift list: a
 * visible BtnYes marks the row as selected, a visible BtnAdd as not selected.
 */
using UnityEngine;

public class GiftsInfo_pre : ViewBase
{
    public UISprite GiftsIcon;
    public UILabel GiftsName;
    public GameObject BtnYes;
    public GameObject BtnAdd;

    private FriendSystem_pre m_parentScr;
    private bool m_IsDownLoadIcon;
    private string m_PlayerID = string.Empty;
    private string m_FBID = string.Empty;

    public void F_initGiftsInfo(string PlayerID, string FBID, string name, GameObject parent)
    {
        safeUseDB();
        m_parentScr = parent.GetComponent<FriendSystem_pre>();
        m_PlayerID = PlayerID;
        m_FBID = FBID;
        GiftsName.text = name;
    }

    public void F_StartGetIcon()
    {
        if (m_FBID != "0")
        {
            if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_FBID, "AllPngWH"))
            {
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(GiftsIcon, m_FBID, "AllPngWH", string.Empty);
            }
            else if (!m_IsDownLoadIcon)
            {
                m_IsDownLoadIcon = true;
                FB.API(FBHelper.GetPictureURL(m_FBID, 64, 64, null), Facebook.HttpMethod.GET, Picture_Callback);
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
        if (GiftsIcon != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(GiftsIcon, result.Texture, m_FBID, "AllPngWH", "FBHead");
            GiftsIcon.transform.localScale = new Vector3(76, 76, 1);
        }
    } 

    public void OnClickYes()        //不送
    {
        BtnYes.SetActive(false);
        BtnAdd.SetActive(true);
        // The player id, not the Facebook id, identifies the entry in the parent's list.
        m_parentScr.OnRemoveGifts(m_PlayerID);
    }
    public void OnClickAdd()       //送
    {
        // The parent caps the selection: with m_nowSendNumGo at 3 and m_nowSendNum at 3, the click
        // does nothing and the buttons stay as they are.
        if (m_parentScr.m_nowSendNumGo < m_parentScr.m_nowSendNum)
        {
            BtnYes.SetActive(true);
            BtnAdd.SetActive(false);
            m_parentScr.OnAddGifts(m_PlayerID);
        }
    }

    void Start()
    {
    }

}
