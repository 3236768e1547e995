/*
 * Builds the start window for the mini game. Start reads the start type and data from the
 * database's current mini game info and instantiates the matching prefab; OnlyStart and
 * ThreeSelectOne are the only types that create one. StartWinClose destroys whatever was created.
 */
using System;
using System.Collections;
using UnityEngine;

public class MiniStartMgr : ViewBase
{
    public GameObject Pre_OnlyStartBtn;
    public GameObject Pre_ThreeSelectOne;
    private EM_GameStartWin m_StartWinType;
    private Hashtable m_StartWinInfo;
    private GameObject m_StartInitObj;
    public void F_InitStart()
    {

    }
    // Use this for initialization
    void Start()
    {
        safeUseDB();
        m_StartWinType = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.StartType;
        m_StartWinInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.StartData;
        InitStartWin();
    }
    private void StartWinClose()
    {
        Destroy(m_StartInitObj);
    }
    private void InitStartWin()
    {
        switch (m_StartWinType)
        {
            case EM_GameStartWin.OnlyStart:
                m_StartInitObj = (GameObject)Instantiate(Pre_OnlyStartBtn);
                break;
            case EM_GameStartWin.ThreeSelectOne:
                m_StartInitObj = (GameObject)Instantiate(Pre_ThreeSelectOne);
                break;
            default:
                break;
        }

        // Positioning needs both data and an instance; with no data the window is still created
        // but is left unparented at its prefab position.
        if (m_StartWinInfo != null && m_StartInitObj != null)
        {
            // "pos" is "x,y"; z -1 and unit scale match the end window's placement.
            string[] posStr = m_StartWinInfo["pos"].ToString().Split(',');
            float posX = float.Parse(posStr[0]);
            float posY = float.Parse(posStr[1]);
            m_StartInitObj.name = "StartWin";
            m_StartInitObj.transform.parent = transform;
            m_StartInitObj.transform.localPosition = new Vector3(posX, posY, -1f);
            m_StartInitObj.transform.localScale = new Vector3(1, 1, 1);
        }
    }

}
