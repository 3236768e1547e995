/*
 * Implements one button on the start screen where the player picks a number of picks. It has three
 * display states: selectable, the picked one, and not picked. F_InitBox supplies the images and
 * layout, and Start then draws the selectable state. A click marks this button as picked and
 * reports its index to the parent through ClickPicksBtn. F_SetPicksNum later supplies the number
 * text, moves every other button to the not-picked state and redraws.
 */
using UnityEngine;

public class SelectPicksBtn_pre : ViewBase {

    public UISprite CovertImg=null;
    public BoxCollider ClickBox=null;
    public UISprite ScoreImg=null;
    public TweenAlpha ScoreTween=null;
    public UILabel ScoreLab=null;
    public TweenAlpha LabTween=null;


    /// <summary>
    /// Stays -1 until F_InitBox runs, and is the value sent to the parent on click.
    /// </summary>
    int m_Index=-1;
    string m_PicksNum=string.Empty;
    string m_Img=string.Empty;
    string m_Pick=string.Empty;
    string m_NotPick=string.Empty;
    string m_MissionName=string.Empty;
    float m_FontX=0.0f;
    float m_FontY=0.0f;
    float m_FontSizeX=0.0f;
    float m_FontSizeY=0.0f;
    float m_ConX=0.0f;
    float m_ConY=0.0f;

    /// <summary>
    /// Public so the parent can tell which button was picked when it hands out the remaining
    /// values.
    /// </summary>
    public PicksGameStartType m_BtnStyle=PicksGameStartType.CanSelectPicks;



    public enum PicksGameStartType
    {
        CanSelectPicks,
        PicksNum,
        NotPicksNum,
    }


    void Start()
    {
        // Draws the selectable state with empty text, so F_InitBox must already have run.
        ShowState();
    }


    public void F_InitBox(int index,string img,string PicksImg,string NotPick,float fontX,float fontY,float fontSizeX,float FontSizeY,
                          float conX,float conY)
    {
        //安全的调用DB
        safeUseDB();

        m_Index=index;
        // The mission name is cached once so ShowState can look up all three textures in that
        // pack.
        m_MissionName=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_Img=img;
        m_Pick=PicksImg;
        m_NotPick=NotPick;
        m_FontX=fontX;
        m_FontY=fontY;
        m_FontSizeX=fontSizeX;
        m_FontSizeY=FontSizeY;
        m_ConX=conX;
        m_ConY=conY;
    }//end function

    /// <summary>
    /// 被点击
    /// </summary>
    void OnClick()
    {
        // The state is set before the parent is told, so the F_SetPicksNum that follows keeps this
        // button as picked.
        m_BtnStyle=PicksGameStartType.PicksNum;
        transform.parent.SendMessage("ClickPicksBtn",m_Index);
    }//end function

    /// <summary>
    /// 设置选择的次数
    /// </summary>
    /// <param name="num">次数</param>
    public void F_SetPicksNum(string num)
    {
        // A button that was never clicked becomes not-picked on its first F_SetPicksNum.
        if (m_BtnStyle!=PicksGameStartType.PicksNum)
        {//选中的不是自身
            m_BtnStyle=PicksGameStartType.NotPicksNum;
        }//end if

        //设置字串
        m_PicksNum=num;

        //更改状态
        ShowState();
    }//end function

    /// <summary>
    /// 根据当前状态显示分数
    /// </summary>
    void ShowState()
    {
        // The text is written in every state, and stays empty until F_SetPicksNum supplies it.
        ScoreLab.text=m_PicksNum;

        switch (m_BtnStyle)
        {
            case PicksGameStartType.CanSelectPicks://可以被选中
                //显示次数 // //显示图片
                ScoreLab.transform.localPosition=new Vector3(m_FontX,m_FontY,-3);
                // Font position and size come from the values passed to F_InitBox.
                ScoreLab.transform.localScale=new Vector3(m_FontSizeX,m_FontSizeY,-3);

                Texture2D img=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_MissionName, m_Img);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CovertImg,m_Img,img, "AllPngWH", string.Empty);

                //重置碰撞器
                ClickBox.size=CovertImg.transform.localScale;
                // The click area takes the cover sprite's scale after the new image is applied.
                ScoreImg.transform.localPosition=new Vector3(m_ConX,m_ConY,-2);
                break;
            case PicksGameStartType.PicksNum://被选中
                Texture2D picsImg=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_MissionName, m_Pick);
                //显示选中图片
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ScoreImg,m_Pick,picsImg, "AllPngWH", string.Empty);
                //显示选中动画
                ScoreTween.Play(true);
                // Both fades play forward, and the collider is then turned off so the button can't
                // be clicked again.
                LabTween.Play(true);
                //禁用碰撞器
                ClickBox.enabled=false;
                //改变颜色
                CovertImg.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.SelectImgColor;
                ScoreLab.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.SelectFontColor;
                break;
            case PicksGameStartType.NotPicksNum://未被选中
                Texture2D notPicsImg=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(m_MissionName, m_NotPick);
                //显示选中图片
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ScoreImg,m_NotPick,notPicsImg, "AllPngWH", string.Empty);
                //显示选中动画
                ScoreTween.Play(true);
                // Same steps as the picked state, but with the not-picked image and colours.
                LabTween.Play(true);
                //禁用碰撞器
                ClickBox.enabled=false;
                //改变颜色
                CovertImg.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotPicksImgColor;
                ScoreLab.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotPicksFontColor;
                break;
        }//end switch
    }//end function
}//end class
