/*
 * Shows a popup for one activity from the settings database, picked by an index that F_ShowAlert
 * parses and Start reads. Start looks up the activity, then ShowActiveInfo places both hit boxes
 * from the activity data and either uses three cached images or downloads them. DownFinsh_CallBack
 * counts finished loads and at three swaps the images in. The goto button acts by activity type,
 * and every close path plays the sound, unregisters events, reports Cancel and frees the "active"
 * images. Type 3 is a purchase with a countdown label, closed by a CheckPay event.
 */
using System;
using UnityEngine;

public class ActiveInfoBox_pre : ViewBase, AlertHandler, EventHandler
{
    public BoxCollider BtnBox;
    public BoxCollider CloseBox;
    public UISprite BtnImg;
    public UISprite CloseImg;
    public UISprite backImg;
    public GameObject loadingAnim;
    public UILabel CloseTime;
    public AudioClip CloseSound;
    private SettingDB.ActivityInfo m_activeInfo;
    /// <summary>
    /// Read only in Start, so it stays 0 unless F_ShowAlert runs first.
    /// </summary>
    private int m_ActiveIndex;
    /// <summary>
    /// Counts finished image loads; 3 or more means all images are ready.
    /// </summary>
    private int m_FinshNum;
    private string m_BackImg = string.Empty;
    private string m_GoToImg = string.Empty;
    private string m_CloseImg = string.Empty;

    private void Start ()
    {
        this.safeUseDB();
        this.RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // If no activity matches the index, nothing is shown and no CheckPay handler is
        // registered.
        this.m_activeInfo = this.m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(this.m_ActiveIndex);
        if (this.m_activeInfo != null)
        {
            this.ShowActiveInfo();
            if (this.m_activeInfo.type == 3)
            {
                this.m_ControlMgr.m_PhoneHelper.F_InitShopItem();
                this.RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
            }
        }
    }

    private void Update ()
    {
        // The countdown label is refreshed only after the images have loaded. For example,
        // CountTime 125 gives "00:02:05".
        if ((this.m_FinshNum >= 3) && (this.m_activeInfo.type == 3))
        {
            TimeSpan span = new TimeSpan(0, 0, this.m_activeInfo.CountTime);
            this.CloseTime.text = span.ToString();
        }
    }

    /// <summary>
    /// CheckPay is registered only for type 3, so a finished payment closes the purchase popup.
    /// </summary>
    public void HandleEventMsg (EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.CheckPay)
        {
            this.OnClickClose();
        }
        else if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            this.OnClickClose();
        }
    }

    public void F_ShowAlert (string Parameter)
    {
        // A non-numeric parameter makes int.Parse throw.
        this.m_ActiveIndex = int.Parse(Parameter);
    }

    /// <summary>
    /// Close requested from outside; it runs the same teardown as the close button.
    /// </summary>
    public void F_ClosedAlert ()
    {
        this.safeUseDB();
        this.OnClickClose();
    }

    private void OnClickClose ()
    {
        // The close sound plays only when the effect setting is nonzero.
        if (this.m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            this.m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.CloseSound, false);
        }
        this.UnregisterObjEvent(this);
        // Cancel is reported on every close, including after a goto action.
        this.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
        // Frees the images added under the "active" tag in DownFinsh_CallBack.
        this.m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("active");
    }

    private void OnClickGoto ()
    {
        // All types except 3 close the box before acting. Type 3 leaves it open until CheckPay
        // closes it, and unknown types do nothing.
        switch (this.m_activeInfo.type)
        {
            case 0:
                this.OnClickClose();
                this.m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
                break;

            case 1:
                this.OnClickClose();
                this.m_ControlMgr.m_PhoneHelper.F_GotoPlayLike();
                break;

            case 2:
                this.OnClickClose();
                this.m_ControlMgr.m_PhoneHelper.F_LikeUs();
                break;

            case 3:
                this.m_ControlMgr.m_PhoneHelper.F_BuyItem(this.m_activeInfo.info, 0x2711, "PRODUCT_SKU_AND_USER_ID_AND_DATE");
                break;

            case 4:
                this.OnClickClose();
                this.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.InviteFriend, string.Empty, null, string.Empty);
                break;

            case 5:
                this.OnClickClose();
                Application.OpenURL(this.m_activeInfo.GotoUrl);
                break;
        }
    }

    private void ShowActiveInfo ()
    {
        // Names are keyed by Id. For example, Id 7 gives "active/7_back.png". All three must be
        // cached; a download cut short leaves one missing.
        this.m_BackImg = "active/" + this.m_activeInfo.Id + "_back.png";
        this.m_GoToImg = "active/" + this.m_activeInfo.Id + "_goto.png";
        this.m_CloseImg = "active/" + this.m_activeInfo.Id + "_close.png";
        if (this.m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(this.m_BackImg) && this.m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(this.m_GoToImg) && this.m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(this.m_CloseImg))
        {
            // The callback adds one more, giving 4, which still passes its >= 3 check, so the
            // cached images are applied at once.
            this.m_FinshNum = 3;
            this.DownFinsh_CallBack(string.Empty);
        }
        else
        {
            // All three downloads share one callback, so the images are applied only once the
            // counter reaches 3.
            this.m_ControlMgr.m_ResHelper.F_DownLoadFile(this.m_activeInfo.ActiveImgAdd, this.m_BackImg, new NetManager.RequestCallbackStringTable(this.DownFinsh_CallBack));
            this.m_ControlMgr.m_ResHelper.F_DownLoadFile(this.m_activeInfo.GotoImgAdd, this.m_GoToImg, new NetManager.RequestCallbackStringTable(this.DownFinsh_CallBack));
            this.m_ControlMgr.m_ResHelper.F_DownLoadFile(this.m_activeInfo.CloseImgAdd, this.m_CloseImg, new NetManager.RequestCallbackStringTable(this.DownFinsh_CallBack));
        }
        // Each info vector packs the position in x and y and the size in z and w. The two boxes
        // sit at different z depths.
        this.BtnBox.size = new Vector3(this.m_activeInfo.GotoInfo.z, this.m_activeInfo.GotoInfo.w, 1f);
        this.BtnBox.transform.localPosition = new Vector3(this.m_activeInfo.GotoInfo.x, this.m_activeInfo.GotoInfo.y, -1f);
        this.CloseBox.size = new Vector3(this.m_activeInfo.CloseInfo.z, this.m_activeInfo.CloseInfo.w, 1f);
        this.CloseBox.transform.localPosition = new Vector3(this.m_activeInfo.CloseInfo.x, this.m_activeInfo.CloseInfo.y, -2f);
        if (this.m_activeInfo.type == 3)
        {
            this.CloseTime.transform.localPosition = new Vector3(this.m_activeInfo.TimePos.x, this.m_activeInfo.TimePos.y, -2f);
        }
    }

    private void DownFinsh_CallBack (string xml)
    {
        // Each call counts as one finished load.
        this.m_FinshNum++;
        if (this.m_FinshNum >= 3)
        {
            Texture2D texture = this.m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(this.m_BackImg);
            // Tagged "active" so that OnClickClose can free these atlas entries together.
            this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.backImg, this.m_BackImg, texture, "AllPngWH", "active");
            texture = this.m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(this.m_GoToImg);
            this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.BtnImg, this.m_GoToImg, texture, "AllPngWH", "active");
            texture = this.m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(this.m_CloseImg);
            this.m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(this.CloseImg, this.m_CloseImg, texture, "AllPngWH", "active");
            this.loadingAnim.SetActive(false);
            this.backImg.enabled = true;
            this.CloseImg.enabled = true;
            this.BtnImg.enabled = true;
            // Only purchase activities show the countdown.
            if (this.m_activeInfo.type == 3)
            {
                this.CloseTime.enabled = true;
            }
        }
    }
}
