/*
 * Lays out one inbox message. F_InitInfo loads the message at an index from the settings database,
 * sets the title and text, then grows the background and touch collider to fit the text and an
 * optional link button. V_BoxH returns the final background height.
 */
using UnityEngine;

public class InBoxListBox_pre : ViewBase
{
    public UILabel Title;           //标题
    public UILabel Info;           //说明
    public Transform Img_BackGround;		//背景
    public BoxCollider BoxSize;    //触碰范围
    public GameObject UrlBtn;   //前往链接的按钮

    public UILabel BtnLab;      //按钮说明

    private SettingDB.NewInfo m_info;
    private float m_boxH = 150f;
    private int m_InfoFontSize = 32;

    void Start()
    {

    }

    public void F_InitInfo(int index)
    {
        safeUseDB();
        m_info = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(index);
        if (m_info != null)
        {
            Title.text = m_info.title;
            Info.text = m_info.info;
            // Adds one font-size step for each unit of relative height beyond 1: with
            // Info.relativeSize.y of 3, the height grows from 150 to 150 + 2 * 32 = 214.
            m_boxH += (Info.relativeSize.y - 1) * m_InfoFontSize;
            if (m_info.HasBtn)
            {
                // The button is placed at the current bottom edge, and the box then grows by 150
                // to hold it.
                UrlBtn.transform.localPosition = new Vector3(0, -m_boxH, -1);
                BtnLab.text = m_info.BtnName;
                UrlBtn.SetActive(true);
                m_boxH += 150;
            }
            Img_BackGround.localScale = new Vector3(Img_BackGround.localScale.x, m_boxH, Img_BackGround.localScale.z);
            // The collider height is twice the background's y scale.
            BoxSize.size = new Vector3(Img_BackGround.localScale.x, 2 * m_boxH, Img_BackGround.localScale.z);
        }
    }

    public float V_BoxH 
    {
        get 
        {
            return Img_BackGround.localScale.y;
        }
    }

    void ClickUrlBtn()
    {
        Application.OpenURL(m_info.Url);
    }
}
