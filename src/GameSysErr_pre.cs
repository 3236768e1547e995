/*
 * Shows a message pop-up chosen by an error type. F_ShowAlert parses the type and resolves the
 * title, text and button strings, and Start copies them into the labels, so F_ShowAlert must come
 * first. On close, the code can act on the type, for example by changing scene or sending an
 * email, before it reports Cancel to the alert manager. OnClickClose, used by Esc and
 * F_ClosedAlert, also plays the close sound and unregisters Esc. OnClickCloseForSpc does neither
 * and skips the GameIsPlayed action.
 */
using UnityEngine;

public class GameSysErr_pre : ViewBase,AlertHandler,EventHandler
{
    public UILabel TitleLab;
    public UILabel InfoLab;
    public UILabel BtnLab;

    public AudioClip CloseSound;

    /// <summary>
    /// Only F_ShowAlert sets this field, and both close paths branch on it.
    /// </summary>
    private EM_ErrType m_ErrType;
    private string m_titleStr = string.Empty;
    private string m_InfoStr = string.Empty;
    private string m_BtnStr = string.Empty;

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        TitleLab.text = m_titleStr;
        InfoLab.text = m_InfoStr;
        BtnLab.text = m_BtnStr;
        
	}

    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        // int.Parse throws on text that is not an integer. An enum cast accepts any int, so a
        // number that names no type falls through every case below.
        m_ErrType =(EM_ErrType)(int.Parse(Parameter));
        SetInfoValue();
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId,object Parameter1,object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }

    void OnClickCloseForSpc()
    {
        ErrOnCloseSpc();
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        ErrOnClose();
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void SetInfoValue()
   {
       // BagBonus and any type not listed here leave all three strings empty. StartGameBag,
       // StartGameGcm, MaintainNetWork and HadGetReward set no title, so the title label stays
       // empty.
       switch (m_ErrType)
       {
           case EM_ErrType.GameIsPlayed:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(30017);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(30018);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30014);
               break;
           // NetConnectLost and FBInitTimeOut show the same three strings and differ only in what
           // closing does.
           case EM_ErrType.NetConnectLost:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(30011);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(30012);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
           case EM_ErrType.GameIsNotComp:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(30009);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(30010);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30016);
               break;
           case EM_ErrType.FBUserFirstLogin:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(10032);
               // The phone helper's game name fills the string's placeholder.
               m_InfoStr = string.Format( m_ControlMgr.m_DBMgr.F_GetStrById(10029),m_ControlMgr.m_PhoneHelper.m_GameName );
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
           case EM_ErrType.FBInitTimeOut:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(30011);
               m_InfoStr =m_ControlMgr.m_DBMgr.F_GetStrById(30012);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
           case EM_ErrType.FBUserLike:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(10041);
               m_InfoStr = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10040),m_ControlMgr.m_PhoneHelper.m_GameName);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
           case EM_ErrType.DownLoadResErr:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(60026);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(30012);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
           case EM_ErrType.FreeSpaceNotEnough:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(60026);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(10063);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
           case EM_ErrType.BagBonus:

               break;
           case EM_ErrType.accountErr:
               // This button pairs with ErrOnClose, which starts an email when a pop-up of this
               // type closes.
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(10079);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(10078);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(10018);
               break;
           case EM_ErrType.BonusErr:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(60030);
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(60031);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013); break;
           case EM_ErrType.FBInvite:
               m_titleStr = m_ControlMgr.m_DBMgr.F_GetStrById(10082);
               // Fills the invited-friend count and bonus into the text. It also asks the bag data
               // for the invite gift by id while the pop-up is being set up, before any click.
               m_InfoStr = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10083), m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_FBFriendInvitedNum, m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_FBFriendInvitedBonus);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_FBFriendInvitedID);
               break;
           case EM_ErrType.StartGameBag:
               // The message and button text here come straight from the bag data, not from the
               // string table.
               m_InfoStr = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagMsg;
               m_BtnStr = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagBtn;
               break;
           case EM_ErrType.StartGameGcm:
               m_InfoStr = m_ControlMgr.m_DBMgr.m_BagDB.V_gcmBagText;
               m_BtnStr = m_ControlMgr.m_DBMgr.m_BagDB.V_gcmBagBtn;
               break;
           case EM_ErrType.MaintainNetWork:
               m_InfoStr = m_ControlMgr.m_PhoneHelper.V_MaintainText;
               m_BtnStr = m_ControlMgr.m_PhoneHelper.V_ManitainBtn;
               break;
           case EM_ErrType.HadGetReward:
               m_InfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(10084);
               m_BtnStr = m_ControlMgr.m_DBMgr.F_GetStrById(30013);
               break;
       } 
   }

    void ErrOnClose()
    {
        // Runs before the Cancel result is reported. GameIsPlayed loads the "Game" scene,
        // FBInitTimeOut loads the "Quit" scene, accountErr starts an email, and every other type
        // closes with no action.
        if (m_ErrType == EM_ErrType.GameIsPlayed)
        {
            //进游戏
            m_ControlMgr.m_DBMgr.F_ChangeScence("Game");
        }
        else if (m_ErrType == EM_ErrType.NetConnectLost)
        {
        }
        else if (m_ErrType == EM_ErrType.FBInitTimeOut)
        {
            //退出游戏
            m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
        }
        else if (m_ErrType == EM_ErrType.accountErr)
        {
            m_ControlMgr.m_PhoneHelper.F_SendEmail();
        }
    }

    void ErrOnCloseSpc()
    {
        // Takes the same actions as ErrOnClose, except that GameIsPlayed has none here.
        if (m_ErrType == EM_ErrType.NetConnectLost)
        {

        }
        else if (m_ErrType == EM_ErrType.FBInitTimeOut)
        {
            m_ControlMgr.m_DBMgr.F_ChangeScence("Quit");
        }
        else if (m_ErrType == EM_ErrType.accountErr)
        {
            m_ControlMgr.m_PhoneHelper.F_SendEmail();
        }
    }
}
