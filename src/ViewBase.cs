/*
 * A MonoBehaviour base for views that caches the ControlManager found by tag and wraps event
 * registration. Its Start does the lookup, and subclasses call safeUseDB themselves when they need
 * the manager earlier.
 */
using System;
using UnityEngine;

//:表现类的基类
public class ViewBase : MonoBehaviour
{
    protected ControlManager m_ControlMgr;

    //Awake no more in child class, for the inital order problem
    void Start()
    {
        safeUseDB();
    }

    protected void safeUseDB()
    {
        if (m_ControlMgr == null)
        {
            GameObject tempConMg = GameObject.FindGameObjectWithTag("ControlManager");
            // With no tagged object, this logs and returns with m_ControlMgr still null, so later
            // lookups try again.
            if (tempConMg == null)
            {
                Debug.Log("无法找到对象");
                return;
            };
            m_ControlMgr = tempConMg.GetComponent<ControlManager>();
        }
    }

    //++++++ 外部接口 +++++++

    // Funtion : 注册Event的便捷方法
    protected bool RegisterEventHandle(EM_GAMEEVENT EventId, EventHandler EventObj)
    {
        safeUseDB();
        // Returns true once the handler is passed to the event manager, and false when the event
        // manager or the handler is null.
        if (m_ControlMgr.m_EventMgr != null && EventObj != null)
        {
            m_ControlMgr.m_EventMgr.RegisterEvent(EventId, EventObj);
            return true;
        }
        return false;
    }

    // Funtion : 注销该对象的关于Event的便捷方法
    protected bool UnregisterObjEvent(EventHandler EventObj)
    {
        safeUseDB();
        // Removes the handler from every event, and returns false instead of throwing when the
        // handler, manager or event manager is missing.
        if (EventObj != null && m_ControlMgr != null && m_ControlMgr.m_EventMgr != null)
        {
            m_ControlMgr.m_EventMgr.UnregisterObjForAllEvent(EventObj);
            return true;
        }
        return false;
    }
}
