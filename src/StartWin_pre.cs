/*
 * Lays out the start window from the position config in the redouble data. The window, start
 * button collider and info sprite move to their configured x and y, each keeping its z. The button
 * and info sprites get their sprite names and MakePixelPerfect, and the collider is then sized to
 * the button sprite's resulting scale.
 */
using UnityEngine;

/// <summary>
/// 使用说明：负责设置swf初始预制节点。在此预制节点上，添加ViewBase控制
/// </summary>


public class StartWin_pre : ViewBase
{
    public BoxCollider StartBtn;
    public UISprite ImgStartBtn;
    public UISprite ImgStartWin;

    private Vector2 m_winPos;
    private Vector2 m_startBtn;
    private Vector2 m_ImgStartWin;
    private Vector3 m_BtnImgSize;

    void Start()
    {
        safeUseDB();
        SetImgSizeAndPos();
        // Must follow SetImgSizeAndPos, because m_BtnImgSize is only filled there. Called earlier,
        // it would still be zero and give the collider no size.
        SetBtnSize();
    }
    #region 设置大小和位置初始化
    private void SetBtnSize()
    {
        StartBtn.size = m_BtnImgSize;
    }
    private void SetImgSizeAndPos()
    {
        //从数据库获取位置配置
        m_winPos = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.startWinPos;
        m_startBtn = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.startBtnPos;
        m_ImgStartWin = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.startInfoPos;

        //设置图片位置 
        StartBtn.transform.localPosition = new Vector3(m_startBtn.x, m_startBtn.y, StartBtn.transform.localPosition.z);
        //启动按钮
        ImgStartBtn.spriteName = "starBtn";
        ImgStartBtn.MakePixelPerfect();
        m_BtnImgSize = ImgStartBtn.transform.localScale;

        //文本说明
        ImgStartWin.spriteName = "starWin";
        ImgStartWin.transform.localPosition = new Vector3(m_ImgStartWin.x, m_ImgStartWin.y, ImgStartWin.transform.localPosition.z);
        ImgStartWin.MakePixelPerfect();
        //启动界面
        transform.localPosition = new Vector3(m_winPos.x, m_winPos.y, transform.localPosition.z);
    }

    #endregion


}
