using UnityEngine;

/// <summary>
/// 剩余次数显示的脚本
/// </summary>
public class LastPicksNum_pre : ViewBase
{

    public UILabel LastPicksLab=null;          //剩余次数显示脚本
    Vector2 m_labPos=Vector2.zero;             //显示位置
    int m_CanPicksNum=1;                       //可选次数




	/// <summary>
    /// 初始化脚本
    /// </summary>
	void Start () {
        //安全的调用db函数
        safeUseDB();

        //显示各个组件
        m_labPos=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrInfo;
        LastPicksLab.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrInfoColor;
        LastPicksLab.transform.localScale=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrLabSize.x,
                                                      m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ErrLabSize.y,1);
        LastPicksLab.transform.localPosition=new Vector3(m_labPos.x,m_labPos.y,-1);

        //获取剩余次数
        m_CanPicksNum=m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GEtGameEndInfoByScence(1);
        // The count is raised by one because the first pick only reveals the picks, so each later
        // decrement in F_checkDateChange lands on the true remaining number.
        m_CanPicksNum++;//因为一开始没有翻倍不知道次数

        ShowInfo();
	}//end function


    /// <summary>
    /// 有新次数就更改
    /// </summary>
    public void F_checkDateChange()
    {
        // Counts down once per call; once it drops below zero the label is left at its last shown
        // value, so extra calls never display a negative number.
        m_CanPicksNum--;
        if (m_CanPicksNum>-1)
        {
            ShowInfo();
        }
    }//end function

    /// <summary>
    /// 显示信息
    /// </summary>
    void ShowInfo()
    { LastPicksLab.text=m_CanPicksNum.ToString(); }//end function

    /// <summary>
    /// 显示特定的信息
    /// </summary>
    /// <param name="num"></param>
    public void F_ShowLastPickNum(string num)
    {
        // Overwrites the label without touching m_CanPicksNum, so a later F_checkDateChange still
        // counts from the stored value.
        LastPicksLab.text=num;
    }//end function
}//end class
