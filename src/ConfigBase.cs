/*
 * Base for config tables: the constructor fetches the tagged ControlManager component, and
 * subclasses fill their data in F_LoadConfig.
 */
using UnityEngine;

public abstract class ConfigBase
{
    protected ControlManager m_ControlMgr;

    public ConfigBase()
    {
        if (m_ControlMgr == null)
        {
            m_ControlMgr = GameObject.FindGameObjectWithTag("ControlManager").GetComponent<ControlManager>();
        }
    }

    public abstract void F_LoadConfig();
}
