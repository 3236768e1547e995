/*
 * Shows a level-up pop-up. Start plays the level sound when effects are on, registers for Escape,
 * and shows the bonus and new level. It also picks the share or Facebook button by login state and
 * shows or hides the new-bet line. All closes go through OnClickShowBonus, which returns forgo
 * with PlayLevelAddCoinAnim as the result text.
 */
using UnityEngine;

public class PlayerLevelUp_pre : ViewBase, AlertHandler, EventHandler
{
    #region Fields
    public UILabel BonusNum;
    public UILabel LvNum;


    public UILabel NewBet;
    public UILabel BetNUm;


    public GameObject FaceBookObj;
    public GameObject ShareObj;

    public AudioClip LevelSoundEff;
    private AudioSource m_EffSource;
    public AudioClip CloseSound;
    #endregion
    #region Public Methods
    public void F_ShowAlert(string Parameter)
    {

    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickShowBonus();
    }
    void OnClickShowBonus()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        if (m_EffSource != null) { m_EffSource.Stop(); }
        UnregisterObjEvent(this);

        // The close sound plays before the level sound is stopped. The second string is handed to
        // whatever handles the alert result.
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "PlayLevelAddCoinAnim", string.Empty);
    }

    void OnClickShare()// 分享
    {
        // When logged in, sharing posts the level-up feed and closes. Otherwise it starts a
        // Facebook login and the pop-up stays open.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.LevelUp);
            OnClickShowBonus();
        }
        else
        {

			m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
        }

    }
    #endregion
    #region Game Callback
    void Start()
    {
        safeUseDB();
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            //播放动画音效
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(LevelSoundEff, false);
        }

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // 显示奖励
        ShowBonusNum();

        ShowBtnBack();
        showNewBetInfo();
    }
    #endregion
    #region Private Methods
    void ShowBonusNum()
    {
        BonusNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString("n0");
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickShowBonus();
        }
    }

    void ShowBtnBack()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            ShareObj.SetActive(true);
            FaceBookObj.SetActive(false);
        }
        else
        {
            ShareObj.SetActive(false);
            FaceBookObj.SetActive(true);
        }
    }

    void showNewBetInfo()
    {
        float newBet = m_ControlMgr.m_DBMgr.m_LvDB.V_NewBet;
        // String 10050 is used as a format, with the new bet as its argument. A bet of zero or
        // less hides both bet labels.
        if (newBet > 0)
        {
            BetNUm.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050), newBet);
        }
        else
        {
            NewBet.enabled = false;
            BetNUm.enabled = false;
        }
    }

    #endregion
}
