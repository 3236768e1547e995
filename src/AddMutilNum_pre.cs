/*
 * Shows one value on two labels at a position set from the redouble layout data, then at game end
 * moves them to a target point and starts a box-opening sprite animation. Start reads the label
 * position, colour and scale from the DB and loads the change texture from the current mission's
 * resource pack. F_InitSpc can overwrite the same layout values, and F_ChangeToValue writes a
 * string to both labels. F_EndGameStartAddMutil fills the tween endpoints, switches the motion on
 * and stores a callback. MoveEnd stops the motion, starts the change animation and invokes that
 * callback if one was stored.
 */
using UnityEngine;

public class AddMutilNum_pre : ViewBase {
    public UILabel LastPicksLab=null;          //剩余次数显示脚本
    Vector2 m_labPos=Vector2.zero;             //显示位置
    public UILabel StayScoreLab=null;          //赢取多少分的脚本
    public TweenPosition MoveTween=null;       //移动动画
    public TweenRotation RotationTween=null;   //旋转动画
    public UISprite ChangeImg=null;            //变化动画
    public UISpriteAnimation ChangeAnim=null;  //变化动画

    /// <summary>
    /// Name of the texture that initPlayAnim looks up in the current mission's pack and applies to
    /// ChangeImg.
    /// </summary>
    string m_ChangeRes="OpenBox";              //变化动画资源名称
    /// <summary>
    /// Holds the last string given to F_ChangeToValue, which ShowInfo copies to both labels.
    /// </summary>
    string m_LastInfo=string.Empty;            //最后的次数
    /// <summary>
    /// F_EndGameStartAddMutil sets this and MoveEnd invokes it; it stays null until then, and a
    /// second call replaces the earlier callback.
    /// </summary>
    NetManager.RequestCallbackStringTable m_moveEndCallBack=null;//移动结束的回调

	void Start () {
        //安全的调用db函数
        safeUseDB();

        //显示各个组件
        m_labPos=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipPos;
        LastPicksLab.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipColor;
        LastPicksLab.transform.localScale=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipSize.x,
                                                      m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipSize.y,1);
        // Both labels use m_labPos, so they start at the same spot, and that stored point is also
        // where the end-game move tween begins.
        LastPicksLab.transform.localPosition=new Vector3(m_labPos.x,m_labPos.y,-1);

        //初始化动画信息
        initPlayAnim();

        //显示得分动画
        StayScoreLab.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipColor;
        StayScoreLab.transform.localScale=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipSize.x,
                                                      m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.MultipSize.y, 1);
        StayScoreLab.transform.localPosition=new Vector3(m_labPos.x,m_labPos.y,-1);
	}//end function

    /// <summary>
    /// 设置特定的数值
    /// </summary>
    /// <param name="num">数值</param>
    public void F_ChangeToValue(string num)
    {
        // Stored first so ShowInfo can write the same text to both labels.
        m_LastInfo=num;
        ShowInfo();
    }//end function

    /// <summary>
    /// 显示信息
    /// </summary>
    void ShowInfo()
    { 
        LastPicksLab.text=m_LastInfo;
        StayScoreLab.text=m_LastInfo;
    }//end function

    /// <summary>
    /// 游戏结束开始增加倍数  移动
    /// </summary>
    /// <param name="moveTo"></param>
    public void F_EndGameStartAddMutil(Vector2 moveTo,NetManager.RequestCallbackStringTable callback)
    {
        //设置from
        MoveTween.from.x=m_labPos.x;
        MoveTween.from.y=m_labPos.y;
        // Both tween ends take their z from this object's own local z, so the move changes only x
        // and y.
        MoveTween.from.z=transform.localPosition.z;
        //设置to
        MoveTween.to.x=moveTo.x;
        MoveTween.to.y=moveTo.y;
        MoveTween.to.z=transform.localPosition.z;

        //设置开启
        MoveTween.enabled=true;
        RotationTween.enabled=true;
        // The score label is switched on in the same step that starts both tweens.
        StayScoreLab.enabled=true;

        m_moveEndCallBack=callback;
    }//end function


    /// <summary>
    /// 移动动画结束
    /// </summary>
    void MoveEnd()
    {
        // The count label is hidden and both tweens are stopped before the change animation
        // starts.
        LastPicksLab.enabled=false;
        MoveTween.enabled=false;
        RotationTween.enabled=false;

        //开始闪烁动画
        playChangeAnim();
        //返回给执行函数
        if (m_moveEndCallBack != null)
        {
            // No data is produced here, so the callback receives an empty string.
            m_moveEndCallBack(string.Empty);
        }//end if
    }//end function

    /// <summary>
    /// 覆盖控件的素有信息
    /// 传入进度条的属性
    /// </summary>
    /// <param name="m_mulPos"></param>
    /// <param name="m_mulLabSize"></param>
    /// <param name="m_mulLabColor"></param>
    /// <param name="m_scorePos"></param>
    public void F_InitSpc(Vector2 m_mulPos, Vector2 m_mulLabSize, Color m_mulLabColor,Vector2 m_scorePos)
    {
        // Replacing m_labPos also moves the start point of the next end-game tween. Start writes
        // these same fields from the DB, so whichever of the two runs later decides the layout.
        m_labPos=m_mulPos;
        LastPicksLab.color=m_mulLabColor;
        LastPicksLab.transform.localScale=new Vector3(m_mulLabSize.x, m_mulLabSize.y, 1);
        LastPicksLab.transform.localPosition=new Vector3(m_mulPos.x, m_mulPos.y, -1);
        // ChangeImg goes to z -3 here, whereas initPlayAnim uses -1.
        ChangeImg.transform.localPosition=new Vector3(m_scorePos.x,m_scorePos.y,-3);

        //显示得分动画
        StayScoreLab.color=m_mulLabColor;
        StayScoreLab.transform.localScale=new Vector3(m_mulLabSize.x, m_mulLabSize.y, 1);
        StayScoreLab.transform.localPosition=new Vector3(m_mulPos.x, m_mulPos.y, -1);
    }//end function

    /// <summary>
    /// 初始化动画资源
    /// </summary>
    void initPlayAnim()
    {
        Vector2 pos=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.scor;
        string resPack=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D tex=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(resPack,m_ChangeRes);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(ChangeImg,tex);
        ChangeImg.transform.localPosition=new Vector3(pos.x,pos.y,-1);
    }//end function

    /// <summary>
    /// 播放闪烁动画
    /// </summary>
    void playChangeAnim()
    {
        ChangeImg.enabled=true;
        // Both the sprite and its frame animation must be enabled for the flashing change to play.
        ChangeAnim.enabled=true;
    }//end function
}//end class
