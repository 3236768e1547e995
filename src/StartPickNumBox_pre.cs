/*
 * Builds the start-screen pick buttons from a configured string and lets the player choose one. It
 * then asks the DB for the game result. When miniGameOk arrives, the chosen button shows its
 * value, then after m_TimeDaly the others get the remaining values, then after m_WaitDaly more
 * ViewObj receives CloseStartBox. m_SelectIndex, m_startInfo and m_ShowIndex carry the choice and
 * the result between the click, the event and Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartPickNumBox_pre : ViewBase,EventHandler {

    public GameObject SelectPicks_pre=null;//选中预设对象
    public Transform BtnRoot=null;         //创建父节点
    public GameObject ViewObj=null;        //控制父节点对象


    /// <summary>
    /// With both delays at 2 s, about 4 s pass from miniGameOk to the close message.
    /// </summary>
    float m_TimeDaly=2.0f;                 //游戏弹出之前显示选择的停留时间
    float m_WaitDaly=2.0f;                 //游戏弹出之前的等待时间
    bool m_isShowSelectPicks=false;
    bool m_isAllShowPicks=false;
    float m_TimeCount=0.0f;
    float m_WaitCount=0.0f;
    /// <summary>
    /// -1 means nothing chosen yet, and it also blocks any later clicks.
    /// </summary>
    int m_SelectIndex=-1;
    List<string> PicksBtnPos;
    /// <summary>
    /// 可选择次数的按钮
    /// </summary>
    List<SelectPicksBtn_pre> m_CanSelectPicks=new List<SelectPicksBtn_pre>();
    /// <summary>
    /// 计算次数的列表
    /// </summary>
    List<int> m_startInfo;
    /// <summary>
    /// 显示次数的下标
    /// </summary>
    int m_ShowIndex=-1;

    void Start()
    {
        // Buttons are created here, so their own Start runs after F_InitBox has set them up.
        RegisterEventHandle(EM_GAMEEVENT.miniGameOk,this);
        GetGameStartBtnInfo();
    }//end function

    /// <summary>
    /// 计算时间
    /// </summary>
    void Update()
    {
        // When the first phase ends it sets m_isAllShowPicks, so the second block starts counting
        // in the same frame.
        if (m_isShowSelectPicks)
        {
            m_TimeCount+=Time.deltaTime;
            if (m_TimeCount>=m_TimeDaly)
            {
                m_isShowSelectPicks=false;
                m_isAllShowPicks=true;
                //关闭
                m_TimeCount=0.0f;
                ShowAnotherSelect();
            }//end if
        }//end if


        if (m_isAllShowPicks)
        {
            m_WaitCount+=Time.deltaTime;
            if (m_WaitCount>=m_WaitDaly)
            {//到时间发送消息关闭单身和他自己
                m_isAllShowPicks=false;
                m_WaitCount=0.0f;
                // Sends CloseStartBox to ViewObj.
                ViewObj.SendMessage("CloseStartBox");
            }
        }
    }//end function

    /// <summary>
    /// 选择框被选中
    /// </summary>
    /// <param name="index">播放次数下标</param>
    void ClickPicksBtn(int index)
    {
        // Only the first click is handled, since m_SelectIndex then stays set.
        if (m_SelectIndex==-1)
        {
            //记录坐标
            m_SelectIndex=index;
            //请求获取次数
            m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetMiniGameInfo();

            for (int i = 0; i < m_CanSelectPicks.Count; i++)
            {
                //禁用碰撞器
                BoxCollider tempColl=m_CanSelectPicks[i].gameObject.GetComponent<BoxCollider>();
                // Every button's collider is turned off so no other pick can be made while
                // waiting.
                tempColl.enabled=false;
            }//end if
        }//end if
    }//end function

    public    void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId==EM_GAMEEVENT.miniGameOk)
        {
            //获取下标和计算结果
            m_startInfo=m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GetGameNumInfoByScence(0);
            // m_ShowIndex selects the chosen value inside m_startInfo.
            m_ShowIndex=m_ControlMgr.m_DBMgr.m_RedoubleDB.F_GEtGameEndInfoByScence(0);

            //显示选中的内容
            ShowSelectBtn();
        }
    }//end function

    /// <summary>
    /// 获取预设创建内容
    /// </summary>
    void GetGameStartBtnInfo()
    {
        // Entries are separated by '|' with nine comma fields each. For example,
        // "0,0,a,1,2,1,1,0,0|50,0,b,1,2,1,1,0,0" makes two buttons.
        string[] strArray=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.StartBtnInfo.Split('|');

        PicksBtnPos=new List<string>(strArray);

        for (int i = 0; i < PicksBtnPos.Count; i++)
        { CreatePicksBtn(i,PicksBtnPos[i]); }//end for
    }//end function

    /// <summary>
    /// 根据字符创将创建按钮
    /// </summary>
    void CreatePicksBtn(int index,string info)
    {
        //拆  x,y,img,fontx,font,fonsizex,fontsizey,conx,cony
        //0 1   2    3     4      5        6        7    8

        //拆分字符出
        string[] tempStr=info.Split(',');
        // float.Parse uses the current culture and throws on a malformed field. An entry with
        // fewer than nine fields throws IndexOutOfRangeException.
        float posX=float.Parse(tempStr[0]);
        float posY=float.Parse(tempStr[1]);
        string img=tempStr[2];
        float fontX=float.Parse(tempStr[3]);
        float fontY=float.Parse(tempStr[4]);
        float fontSizeX=float.Parse(tempStr[5]);
        float fontSizeY=float.Parse(tempStr[6]);
        float conX=float.Parse(tempStr[7]);
        float conY=float.Parse(tempStr[8]);

        //读取被选中的图片信息
        string SelectImgName=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.SelectPicks;
        string NotPickImgName=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotPicks;

        //创建按钮
        GameObject newBtn=(GameObject)Instantiate(SelectPicks_pre);
        // The name carries the creation index, and the same index is passed to F_InitBox.
        newBtn.name="new_"+index;
        newBtn.transform.parent=transform;
        newBtn.transform.localPosition=new Vector3(posX,posY,-1);
        newBtn.transform.localScale=new Vector3(1,1,1);
        SelectPicksBtn_pre tempScript=newBtn.GetComponent<SelectPicksBtn_pre>();
        //初始化图片
        if (tempScript!=null)
        {
            tempScript.F_InitBox(index, img, SelectImgName,NotPickImgName, fontX, fontY, fontSizeX, fontSizeY, conX, conY);
            // m_SelectIndex comes from the button's own index and indexes this list, so the two
            // match when every instance has the component.
            m_CanSelectPicks.Add(tempScript);
        }//end if
    }//end function

    /// <summary>
    /// 显示被选中的内容
    /// </summary>
    void ShowSelectBtn()
    {
        // The chosen value is m_startInfo at m_ShowIndex.
        string showNum=m_startInfo[m_ShowIndex].ToString();
        //设置显示
        m_CanSelectPicks[m_SelectIndex].F_SetPicksNum(showNum);

        //显示其他次数
        m_isShowSelectPicks=true;
    }//end function

    /// <summary>
    /// 显示其他选中的次数
    /// 选中次数的选项可控
    /// </summary>
    void ShowAnotherSelect()
    {
        List<int> leftInfo=new List<int>(m_startInfo);
        // Remove deletes only the first equal value. For example, {3,5,3,7} with m_ShowIndex 2
        // removes a 3 and leaves {5,3,7}.
        leftInfo.Remove(m_startInfo[m_ShowIndex]);
        int leftIndex=0;
        for (int i = 0; i < m_CanSelectPicks.Count; i++)
        {
            // Every other button takes the remaining values in list order, so leftInfo needs at
            // least one entry per other button.
            if (m_CanSelectPicks[i].m_BtnStyle!=SelectPicksBtn_pre.PicksGameStartType.PicksNum)
            {
                m_CanSelectPicks[i].F_SetPicksNum(leftInfo[leftIndex].ToString());
                leftIndex++;
            }//end if
        }//end if
    }//end function
}//end class
