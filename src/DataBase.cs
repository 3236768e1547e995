/*
 * Base for data classes: the constructor fetches the tagged ControlManager component, and
 * subclasses supply init, reset and a data check. F_RefreshInfo resets the data and then calls the
 * server read, which does nothing unless a subclass overrides it.
 */
using UnityEngine;

// Funtion : 所有数据类的基类
public abstract class DataBase
{
    private bool m_IsDataReal;

    protected ControlManager m_ControlMgr;

    public bool V_IsRealData
    {
        get { return m_IsDataReal; }
        set { m_IsDataReal = value; }
    }

	// Constructor
	public DataBase()
	{  
        if (m_ControlMgr == null)
        {
            m_ControlMgr = GameObject.FindGameObjectWithTag("ControlManager").GetComponent<ControlManager>();
        }
	}

    public abstract void F_InitData();

    public abstract void F_ReSetData();

    // Funtion : 数据刷新函数，会刷新本类中所有数据信息
    public void F_RefreshInfo()
    {
        // Reset comes first, so an overriding server read starts from the values F_ReSetData
        // leaves.
        F_ReSetData();
        F_GetGameDataFromServer();
    }

    // Funtion : 专门用来从服务器读取数据的函数
    public virtual void F_GetGameDataFromServer()
    {

    }
    protected abstract void CheckAllDataReal();
}
