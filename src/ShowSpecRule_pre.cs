/*
 * Shows a special-rule image from the current mission pack for a set time. Start loads the sprite
 * named in the slots data, and Update counts frame time until m_MaxShowTime (4 s) passes, then
 * starts the fade. Escape and F_ClosedAlert close it with OK through AllHide.
 */
using UnityEngine;

public class ShowSpecRule_pre : ViewBase ,AlertHandler, EventHandler
{
    public UISprite SpecImg;

    public TweenAlpha HideAnim;

    private float m_TimeCount = 0;

    // 显示时间
    private float m_MaxShowTime = 4;

    private bool m_IsHideInfo = true;

    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        string sprite = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg;
        string ResName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D TextureEle = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(ResName,sprite);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(SpecImg, sprite, TextureEle, "AllPngWH", "line");
        m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg = string.Empty;             // 只用一次
    }

    void Update()
    {
        if (m_IsHideInfo)
        {
            m_TimeCount += Time.deltaTime;
            // Setting m_IsHideInfo to false stops the count, so the fade and the diamond notice
            // start only once. At 60 fps the 4 s mark falls near frame 240.
            if (m_TimeCount >= m_MaxShowTime)
            {
                m_IsHideInfo = false;
                HideAnim.enabled = true;
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 0, null);
                }
            }
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            AllHide();
            // Both the timed path and Escape send EndDiaMondNOtice with 0 when a diamond bar name
            // is set.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, 0, null);
            }
        }
    }
    private void AllHide()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
    }

    #region Public Methods
    public void F_ShowAlert(string Parameter)
    {
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        AllHide();
    }

    #endregion
}
