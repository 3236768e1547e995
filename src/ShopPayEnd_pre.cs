/*
 * Shows the result of a shop purchase. When V_GetGold is above zero, the success panel lists the
 * bought coins, a bonus row, the total and the VIP experience gained; otherwise the failure panel
 * is shown. Every close plays the close sound when effects are on, unregisters Esc and reports
 * Cancel. If the purchase succeeded and the VIP level went up, it then opens the VIP info pop-up.
 */
using UnityEngine;

public class ShopPayEnd_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel FirstBuyStr;
    public UILabel FirstBuyNum;
    public UILabel BuyCoins;
    public UILabel TotalNum;
    public UILabel VipExp;
    public UnityEngine.AudioClip GetCollectAudioClip;
    public GameObject SucessObj;
    public GameObject FailsObj;

    public AudioClip CloseSound;

	// Use this for initialization
	void Start () 
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold > 0)
        {
            SucessObj.SetActive(true);
            showInfo();
        }
        else
        {
            FailsObj.SetActive(true);
        }        
	}

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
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

    void showInfo()
    {
        BuyCoins.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_NorGold.ToString("n0");
        // The bonus row shows the first-purchase bonus under string 30032 when there is one, else
        // the VIP bonus under string 30034.
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_FirstBuy > 0)
        {
            FirstBuyStr.text = m_ControlMgr.m_DBMgr.F_GetStrById(30032);
            FirstBuyNum.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_FirstBuy.ToString("n0");
        }
        else
        {
            FirstBuyStr.text = m_ControlMgr.m_DBMgr.F_GetStrById(30034);
            FirstBuyNum.text =  m_ControlMgr.m_DBMgr.m_ShopDB.V_VipBonus.ToString("n0");
        }

        TotalNum.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold.ToString("n0");

        // ShopAddExp is held as text, and int.Parse throws if it is not an integer.
        int exp =int.Parse( m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.ShopAddExp);
        VipExp.text = exp.ToString("n0");

        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(GetCollectAudioClip, false);
    }

    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);

        // The VIP pop-up is requested only after this alert has reported its own result.
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold > 0&& m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.isLvUp )
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipInfo, "1", null,string.Empty);
        }
    }
}
