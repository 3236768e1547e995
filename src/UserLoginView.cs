/*
 * Hosts the start-up, login and loading panels, and shows one at a time when a panel sends
 * ShowLoginPanel or ShowGetServerInfo through SendMessage. The Escape key closes an open alert
 * through the EscCloseAlert event; with no alert open, it asks whether to quit.
 */
using UnityEngine;

public class UserLoginView : ViewBase
{
    // Use this for initialization

    public UserInitMgr InitPanel;
    public UserLoginMgr LoginPanel;
    public UserLoadingMgr LoadingPanel;
    // Use this for initialization
    void Start()
    {
        safeUseDB();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_ControlMgr.m_AlertMgr.F_IsHasAlert())
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
            }
            else
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Quit,string.Empty,null,string.Empty);
            }
        }

    }
    //三界面切换
    private  void ShowLoginPanel()
    {
        InitPanel.transform.gameObject.SetActive(false);
        LoginPanel.transform.gameObject.SetActive(true);
        LoadingPanel.transform.gameObject.SetActive(false);
    }
    private void ShowGetServerInfo()
    {
        InitPanel.transform.gameObject.SetActive(false);
        LoginPanel.transform.gameObject.SetActive(false);
        LoadingPanel.transform.gameObject.SetActive(true);
    }
    /// <summary>
    /// Opens the contact alert with no target object and no callback name.
    /// </summary>
    private void OnClickHelp()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs, string.Empty, null, string.Empty);
    }

}
