/*
 * Keeps a UILabel's text in step with either a literal string or a string id looked up through
 * DBMgr; an id of -1 means the literal is used. It also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Lable_pre : ViewBase {

    public string LabTest = string.Empty;
    public int LabStrId = -1;


    public void F_SetLabId(int StrId)
    {
        safeUseDB();
        this.LabStrId = StrId;
        ShowLabStr();
    }

    public void F_SetLabStr(string str)
    {
        this.LabStrId = -1;
        this.LabTest = str;
        SetPatchText();
    }

    private UILabel m_lab;

	void Start () {
        safeUseDB();
        m_lab = this.GetComponent<UILabel>();
        ShowLabStr();
	}
	
	void Update () {
	
	}

    private void ShowLabStr()
    {
        // While no string config is loaded, an id leaves the label unchanged until a later call.
        if (LabStrId != -1)
        {
            if (m_ControlMgr.m_DBMgr.m_StringConfig != null)
            {

                LabTest = m_ControlMgr.m_DBMgr.F_GetStrById(LabStrId);
                SetPatchText();
            }
        }
        else
        {
            SetPatchText();
        }
    }

    void SetPatchText()
    {
        if (m_lab)
        {
            m_lab.text = LabTest;
        }
    }
}
