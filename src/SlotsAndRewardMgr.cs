/*
 * Adds a race bar under DiamondPlane and slides the slots panel when the race opens or closes.
 * Start picks the prefab by V_DiamondBarName: "DiamondBar" and "TellersBar" each create their own
 * bar at a fixed local position, and any other name creates none. Both prefabs are driven through
 * DiamondBar_pre, with InitDiamond or InitTellers.
 */
using UnityEngine;

public class SlotsAndRewardMgr : ViewBase ,EventHandler
{
    public TweenPosition MovePanelTween;
    public GameObject DiamondPlane;
    public GameObject DiamondPre;
    public GameObject TellersPre;

	// Use this for initialization
	void Start () 
    {
        safeUseDB();
        //创建比赛条
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar")
        {
            InitDiamondBar();
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
        {
            InitTellersBar();
        }

        RegisterEventHandle(EM_GAMEEVENT.RaceOpenValue, this);
	}

    #region//钻石赛条
    void InitDiamondBar()
    {
        GameObject newOBj = (GameObject)Instantiate(DiamondPre);
        newOBj.name = "DiamondBar";
        newOBj.transform.parent = DiamondPlane.transform;
        newOBj.transform.localPosition = new Vector3(0, -235, -20);
        newOBj.transform.localScale = new Vector3(1, 1, 1);
        DiamondBar_pre tempPre = newOBj.GetComponent<DiamondBar_pre>();
        // A prefab without DiamondBar_pre is still placed but left uninitialised.
        if (tempPre != null)
        {
            tempPre.InitDiamond();
        }
    }
    #endregion
    #region//女郎赛条
    void InitTellersBar()
    {
        GameObject newOBj = (GameObject)Instantiate(TellersPre);
        newOBj.name = "TellersBar";
        newOBj.transform.parent = DiamondPlane.transform;
        newOBj.transform.localPosition = new Vector3(508, -100, -20);
        newOBj.transform.localScale = new Vector3(1, 1, 1);
        DiamondBar_pre tempPre = newOBj.GetComponent<DiamondBar_pre>();
        if (tempPre != null)
        {
            tempPre.InitTellers();
        }
    }
    #endregion

    /// <summary>
    /// Only RaceOpenValue is registered here, so EventId and both parameters are ignored.
    /// V_IsOpenRace alone decides the tween direction: true plays MovePanelTween forward, false
    /// plays it in reverse.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        ChangeSlotsPanel();
    }

    #region//改变老虎机面板
    void ChangeSlotsPanel()
    {
        if (m_ControlMgr.m_DBMgr.m_RaceDB.V_IsOpenRace)
        {
            MovePanelTween.Play(true);
        }
        else
        {
            MovePanelTween.Play(false);
        }
    }
    #endregion

}
