/*
 * Positions, scales and colours the remaining-picks label from the redouble DB layout in Start,
 * and lets other code set its text with F_ShowLastPickNum.
 */
using UnityEngine;

/// <summary>
///  倍数选择剩余的pick数量
/// </summary>
public class PicksNum_pre : ViewBase
{
    /// <summary>
    /// 要显示的剩余pick的数量
    /// </summary>
    public UILabel LastPicksLab;

    /// <summary>
    /// 显示倍数选择剩余的pick的数量的
    /// </summary>
    private Vector2 m_labPos;
	private void Start () 
    {
        safeUseDB();

        // ErrInfo is also the target that MutilBox_pre sends its red fly objects toward, so they
        // land on this label.
        m_labPos = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrInfo;

        LastPicksLab.color = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrInfoColor;
        LastPicksLab.transform.localScale = new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrLabSize.x, m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrLabSize.y, 1);
        LastPicksLab.transform.localPosition = new Vector3(m_labPos.x,m_labPos.y,-1);
	}

    /// <summary>
    /// 显示剩余pick的数量
    /// </summary>
    /// <param name="num"></param>
    public void F_ShowLastPickNum(string num)
    {
        LastPicksLab.text = num;
    }
}
