/*
 * Shows one Facebook friend in a sorted list. F_CreatFriendBox stores the index, and Start later
 * reads that friend from the level database and fills the level, name, VIP badge and avatar.
 * F_CreatFriendBox must run before Start, or index 0 is loaded.
 */
using UnityEngine;

public class FriendListBox_pre : ViewBase {
    public UISprite VipImg;      		 //VIP图片
    public UISprite HeadImg;     		 //头像图片
    public UILabel LevelStr;    		 //等级信息
    public UILabel NameStr;   		     //名称

    private int m_Index;
    private LevelDB.FBFriendSort m_info;

    public void F_CreatFriendBox(int index)
    {
        m_Index = index;
    }

	void Start () {
        safeUseDB();
        m_info = m_ControlMgr.m_DBMgr.m_LvDB.F_GetFriendSortByIndex(m_Index);
        if (m_info != null)
        {
            ShowInfo();
        }
	}

    private void ShowInfo()
    {
        // Wraps the level in NGUI color markup before it goes into the localized format; for
        // example, level 7 becomes "[f4f627]7[-]".
        string Lvstr = "[f4f627]" + (m_info.LV) + "[-]";
        LevelStr.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10022),Lvstr);
        NameStr.text = m_info.nick;
        if (m_info.vipLv > 0)
        {
            VipImg.enabled = true;
        }
        else
        {
            VipImg.enabled = false;
        }
        if (m_ControlMgr.m_AtlasMgr.F_IsImgInResDic(m_info.FBID, "AllPngWH"))
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlas(HeadImg, m_info.FBID, "AllPngWH", string.Empty);
        }
        else
        {
            // An avatar that is not cached is requested at once; the callback stores the texture
            // in the atlas cache under the friend's FBID.
            FB.API(FBHelper.GetPictureURL(m_info.FBID, 64, 64, null), Facebook.HttpMethod.GET, Picture_Callback);
        }
    }

    private void Picture_Callback(FBResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError("头像获取失败，错误信息为：" + result.Error);
            return;
        }

        m_ControlMgr.m_AtlasMgr.F_ChangeImageFromTexture2d(HeadImg, result.Texture, m_info.FBID, "AllPngWH", "FBHead");
        Debug.Log("头像加载完成");
        HeadImg.transform.localScale = new Vector3(80, 80, 1);
    }
}
