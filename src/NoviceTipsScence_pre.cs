/*
 * Steps a tutorial overlay from a welcome dialog to the collect box. OnClickStart brings the box
 * forward, the collect handlers change the background alpha and swap the animations, and closing
 * the dialog ends tutorial mode.
 */
using UnityEngine;

public class NoviceTipsScence_pre : ViewBase {

    public GameObject WelcomeAlert;

    public Anim_300x300_pre Anim1;
    public GameObject Anim1_Obj;
    public Anim_300x300_pre Anim2;
    public GameObject Anim2_Obj;



    public GameObject Background;
    public GameObject CollectBox;


    void Start()
    {
        safeUseDB();
    }

	void Update () {

         

        
	}

    private void OnClickClosed()
    {
        // Setting V_NoviceTips to 1 ends tutorial mode: the slot console checks for 0 before its
        // tutorial steps, and for 1 before timed spins and free-spin sounds.
        m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips = 1;
        this.gameObject.SetActive(false);
    }

    private void OnClickStart()
    {
        WelcomeAlert.SetActive(false);
        // The collect box at -90 sits in front of the background at -80, so it stays clickable
        // above the overlay.
        Background.transform.localPosition = new Vector3(Background.transform.localPosition.x, Background.transform.localPosition.y, -80);
        CollectBox.transform.localPosition = new Vector3(CollectBox.transform.localPosition.x, CollectBox.transform.localPosition.y, -90);
        Anim1_Obj.SetActive(true);
        Anim1.gameObject.SetActive(true);
        Anim1.F_StartPlay();
        CollectBox.GetComponent<CollectBox_pre>().F_NoviceError();
    }

    public void OnClickCollect()
    {

        Color tempColor = Background.GetComponentInChildren<UISprite>().color;

        Background.GetComponentInChildren<UISprite>().color = new Color(tempColor.r, tempColor.g, tempColor.b,0.3f);
        Anim1_Obj.SetActive(false);
        Anim1.gameObject.SetActive(false);
    }

    public void OnClickCollectNot()
    {
        Color tempColor = Background.GetComponentInChildren<UISprite>().color;
        Background.GetComponentInChildren<UISprite>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.4f);
    }

    public void OnClickCollectOK()
    {
        Color tempColor = Background.GetComponentInChildren<UISprite>().color;

        Background.GetComponentInChildren<UISprite>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.4f);

        // Puts the box back to -1 and the background to -60, then swaps the first animation for
        // the second.
        CollectBox.transform.localPosition = new Vector3(CollectBox.transform.localPosition.x, CollectBox.transform.localPosition.y, -1);
        Background.transform.localPosition = new Vector3(Background.transform.localPosition.x, Background.transform.localPosition.y, -60);
        Anim1_Obj.SetActive(false);
        Anim1.gameObject.SetActive(false);
        Anim2_Obj.SetActive(true);
        Anim2.gameObject.SetActive(true);
        Anim2.F_StartPlay();
    }
    

}
