/*
 * Runs the settings dialog for the Facebook account, push notifications and sound. Start reads the
 * current sound volume and notification state into two flags, and ShowSetInfo then draws the
 * account name, user id and on/off sprites from them. Each toggle flips its flag, redraws, then
 * applies the change. The account button logs out and re-prompts Facebook login when logged in, or
 * just prompts when not. Closing plays the close sound when effects are on, drops the event
 * registration and reports forgo.
 */
using UnityEngine;

public class SettingGame_pre : ViewBase, AlertHandler, EventHandler
{
    public UISprite FBAccountBG;
    public UISprite SoundBG;
    public UISprite NotifBG;

    public UILabel AccountStr;
    public UILabel MIDStr;
    public UILabel VersionStr;

    public AudioClip CloseSound;

    /// <summary>
    /// Both flags start false and CheckSet only ever sets them true; ShowSetInfo reads them, so
    /// CheckSet runs first.
    /// </summary>
    private bool m_IsNotifOpen = false;
    private bool m_IsSoundOpen = false;

    private string m_ConFB = "SetFb";
    private string m_SwitchFB = "SetSwitch";
    private string m_OnSet = "SetNo";
    private string m_OffSet = "SetOf";

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        //设置登陆状态
        CheckSet();
        ShowSetInfo();
	}

    //处理接受的自定义消息
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            //手机退出键点击关闭功能
            OnClickClose();
        }
    }

    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    #region Button相应

    /// <summary>
    /// 查询当前状态
    /// </summary>
    private void CheckSet()
    {
        // Sound counts as on when the background volume is above 0; the effect volume is not
        // checked.
        if (m_ControlMgr.m_SoundMgr.V_BGSoundVolume > 0)
        {
            m_IsSoundOpen = true;
        }

        if (m_ControlMgr.m_PhoneHelper.F_GetGcmState())
        {
            m_IsNotifOpen = true;
        }
    }
    /// <summary>
    /// 显示状态
    /// </summary>
    private void ShowSetInfo()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            FBAccountBG.spriteName = m_SwitchFB;
            AccountStr.text = m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName;
        }
        else
        {
            FBAccountBG.spriteName = m_ConFB;
            // "0" is the cleared value OnClickFB writes, and it falls back to GUEST_ plus the user
            // id, e.g. GUEST_12345.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName != "0")
            {
                AccountStr.text = m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName;
            }
            else
            {
                AccountStr.text = "GUEST_" + m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;
            }
        }

        // MakePixelPerfect follows each sprite change so the sprite takes the new sprite's native
        // size.
        FBAccountBG.MakePixelPerfect();

        MIDStr.text = m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;

        if (m_IsNotifOpen)
        {
            NotifBG.spriteName = m_OnSet;
        }
        else
        {
            NotifBG.spriteName = m_OffSet;
        }

        NotifBG.MakePixelPerfect();

        if (m_IsSoundOpen)
        {
            SoundBG.spriteName = m_OnSet;
        }
        else
        {
            SoundBG.spriteName = m_OffSet;
        }
        SoundBG.MakePixelPerfect();
    }

    /// <summary>
    /// FB账号
    /// </summary>
    private void OnClickFB()
    {
        // When logged in, the stored ids and nickname are reset to "0", the login is marked off,
        // bet info is cleared and FB.Logout runs before the login prompt opens. Both branches end
        // in the same FB_CallFBLogin(null).
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            //显示
            m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId = "0";
            m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName = "0";
            m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId = "0";
            m_ControlMgr.m_DBMgr.m_SettingDB.F_FBUserLogin(false, "0");
            m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState = EM_AccoutStyle.None;
            
            m_ControlMgr.m_DBMgr.m_SettingDB.F_CleanUseBetInfo();
            
            FB.Logout();

            //绑定新账号
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }
        else
        {
            //绑定服务器账号
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }
    }
    /// <summary>
    /// gcm推送设置
    /// </summary>
    private void OnClickNotif()
    {
        m_IsNotifOpen = !m_IsNotifOpen;
        ShowSetInfo();
        // The sprite is redrawn from the flipped flag before the phone helper is told.
        m_ControlMgr.m_PhoneHelper.F_SetGcmState(m_IsNotifOpen);
    }

    private void OnClickSound()
    {
        m_IsSoundOpen = !m_IsSoundOpen;
        ShowSetInfo();
        // One toggle drives music and effects together, in both the saved settings and the live
        // volumes. Turning it off sets V_Effect to 0, so OnClickClose then plays no close sound.
        if (m_IsSoundOpen)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Sound = 1;
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect = 1;
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 1;
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 1;
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Sound = 0;
            m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect = 0;
            m_ControlMgr.m_SoundMgr.V_BGSoundVolume = 0;
            m_ControlMgr.m_SoundMgr.V_EffSoundVolume = 0;
        }
    }

    private void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }
    #endregion
}
