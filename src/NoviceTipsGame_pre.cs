/*
 * Runs the in-game tutorial overlay, stepped by the slot console. F_Init shows the spin prompt,
 * OnSpin clears it when the tutorial spin starts, OnSpinOK shows the coin step, and the OK click
 * moves on to the second animation. Each step changes the background alpha and the z positions
 * that put one control in front of the dimmed background.
 */
using UnityEngine;

public class NoviceTipsGame_pre : ViewBase {

    public GameObject DiamondNotice;
    public GameObject TellersNotice;
    public GameObject EnterSound;

    public Anim_300x300_pre Anim1;
    public GameObject Anim1_Obj;
    public Anim_300x300_pre Anim2;
    public GameObject Anim2_Obj;

    public GameObject Background;
    public GameObject SpinBox;
    public GameObject CoinPic;

    public GameObject BackHome;
    public GameObject BackHome1;
    public GameObject BackHome2;

    private bool m_IfNewNotice;
    
    // Use this for initialization
    public void F_Init()
    {
        m_IfNewNotice = true;
        // Brings the spin button forward to z -130 so it sits above the overlay. This must run
        // before Start to hold back the mission notices.
        SpinBox.transform.localPosition=new Vector3(SpinBox.transform.localPosition.x,SpinBox.transform.localPosition.y,-130);
        Anim1_Obj.SetActive(true);
        Anim1.gameObject.SetActive(true);
        Anim1.F_StartPlay();
    }

    void Start()
    {
        // Without F_Init, the overlay only shows the notices that match the mission's bar name and
        // its enter sound.
        if (!m_IfNewNotice)
        {
            safeUseDB();
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar")
            {
                DiamondNotice.SetActive(true);
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar")
            {
                TellersNotice.SetActive(true);
            }

            if ((m_ControlMgr.m_DBMgr.m_slotsDB.V_EnterSound!= string.Empty))
            {
                EnterSound.SetActive(true);
            }
        }
        
    }

	// Update is called once per frame
	void Update () {

            
	}

    public void OnSpin()
    {
        CoinPic.gameObject.SetActive(false);
        Color tempColor = Background.GetComponentInChildren<UISprite>().color;
        Background.GetComponentInChildren<UISprite>().color = new Color(tempColor.r,tempColor.g,tempColor.b,0.3f);
        // Returns the spin button to z -1, behind the overlay layers.
        SpinBox.transform.localPosition = new Vector3(SpinBox.transform.localPosition.x, SpinBox.transform.localPosition.y, -1);
        Anim1_Obj.SetActive(false);
        Anim1.gameObject.SetActive(false);

    }

    public void OnSpinOK()
    {
        Color tempColor = Background.GetComponentInChildren<UISprite>().color;
        Background.GetComponentInChildren<UISprite>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.3f);

        BackHome1.SetActive(false);
        BackHome2.SetActive(false);

        CoinPic.gameObject.SetActive(true);

    }

    private void OnClickOK()
    {
        Color tempColor = Background.GetComponentInChildren<UISprite>().color;
        CoinPic.gameObject.SetActive(false);
        Background.GetComponentInChildren<UISprite>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);
        // BackHome moves to -70, in front of the background at -60, so it is the control left to
        // press.
        BackHome.transform.localPosition = new Vector3(BackHome.transform.localPosition.x, BackHome.transform.localPosition.y, -70);
        Background.transform.localPosition = new Vector3(Background.transform.localPosition.x, Background.transform.localPosition.y, -60);


        Anim2_Obj.SetActive(true);
        Anim2.gameObject.SetActive(true);
        Anim2.F_StartPlay();
    }

    
}
