/*
 * Back-button handler: returns to the "Scence" scene, except while novice tips are still on.
 */
using UnityEngine;

public class SlotsPanelMgr : ViewBase
{


    #region//返回按钮
    void OnClickBackChapter()
    {
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
        {
            return;
        }
        m_ControlMgr.m_DBMgr.F_ChangeScence("Scence");
    }
    #endregion

}
