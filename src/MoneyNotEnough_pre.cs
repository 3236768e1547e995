/*
 * Tells the player they lack coins. Back, Escape and F_ClosedAlert all run OnClickClose, and the
 * buy button starts a Google Play payment before closing.
 */
using UnityEngine;

public class MoneyNotEnough_pre : ViewBase, AlertHandler, EventHandler
{
    #region Game Callback
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }
    #endregion

    #region Public Methods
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
    void OnClickClose()
    {
        UnregisterObjEvent(this);
        // The slots data's F_SetCanUseBet runs before the forgo result is returned.
        m_ControlMgr.m_DBMgr.m_slotsDB.F_SetCanUseBet();
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
    }

    void OnClickBack()
    {
        OnClickClose();
    }
    // 买钱处理
    void OnClickBuy()
    {
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();

        OnClickClose();
    }
    
    #endregion
}
