/*
 * One row in a Facebook invite selection list. F_initInviteInfo stores the Facebook id, the parent
 * FriendSystem_pre and the name. F_StartGetIcon fills the avatar from the atlas cache or requests
 * it. The two buttons add or remove this Facebook id from the parent's invite selection and swap
 * which button is visible. Unlike the gift row, adding has no cap here.
 */
using UnityEngine;

public class InviteInfo_pre : ViewBase
{
    public UISprite InviteIcon;
    public UILabel InviteName;
    public GameObject BtnYes;
    public GameObject BtnAdd;

    private FriendSystem_pre m_parentScr;
    private FriendSystem_pre parentScr;
    private bool m_IsDownLoadIcon;
    private string m_FBID = string.Empty;

    public void F_initInviteInfo(string FBID, string name, GameObject parent)
    {
        safeUseDB();
        m_parentScr = parent.GetComponent<FriendSystem_pre>();
        m_FBID = FBID;
        InviteName.text = name;
    }

    public void F_StartGetIcon()
    {
        if (m_FBID != "0")
        {
            Debug.LogError("开始获取头像");
            if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_FBID, "AllPngWH"))
            {
                Debug.LogError("从数据库提取");
                //改变头像
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(InviteIcon, m_FBID, "AllPngWH", string.Empty);
            }
            else if(!m_IsDownLoadIcon)
            {
                Debug.LogError("从facebook提取");
                // The flag blocks duplicate requests while one is pending; the callback clears it
                // on error, so a later F_StartGetIcon call can request the avatar again.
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
            m_IsDownLoadIcon = false;
            return;
        }
        Debug.Log("排行头像加载完成");
        if (InviteIcon != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(InviteIcon, result.Texture, m_FBID, "AllPngWH", "FBHead");
            InviteIcon.transform.localScale = new Vector3(76, 76, 1);
        }
    }

    public void OnClickYes()        //取消点击
    {
        BtnYes.SetActive(false);
        BtnAdd.SetActive(true);
        // The Facebook id is the key the parent uses for this invite.
        m_parentScr.OnRemoveInvite(m_FBID);
    }
    public void OnClickAdd()       //选择点击
    {
        BtnYes.SetActive(true);
        BtnAdd.SetActive(false);
        m_parentScr.OnAddInvite(m_FBID);
    }

    void Start()
    {
    }
}
