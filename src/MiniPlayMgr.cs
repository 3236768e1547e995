/*
 * Runs the box-picking round of the mini game. Awake puts the current mission's "MiniGame" texture
 * on the background, and Start caches the game type and config table. F_StartPlayMiniGame parses
 * the result list and step limits, builds the score, multiplier and remaining-pick labels whose
 * positions the config names, and spawns the click boxes. Each box opening draws the next scripted
 * entry through F_GetGameSelNum, which updates the total, multiplier and remaining picks. Once
 * enough openings complete, Update waits one second, reveals the unopened boxes, waits two more
 * seconds and plays the multiplier animation, whose callback raises miniGameEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniPlayMgr : ViewBase
{
    public UISprite Img_PlayBG;
    public GameObject SelectBox;
    public GameObject AllScorePre;
    public GameObject AddMutilPre;
    public GameObject LastStepPre;
    public AddMutilNum_pre MutilNum;
    private List<PlayGameClickBox_pre> m_clickBoxList = new List<PlayGameClickBox_pre>();
    private EM_MiniGameType m_gameType;
    private Hashtable m_gameInfo;
    private InfoGetScore_pre m_AllScoreScr;
    private InfoAddMulit_pre m_AddMutilScr;
    private InfoLastStep_pre m_LastStepScr;
    private bool m_IsBoxOpening = false;
    private int m_OpenTime = 0;
    private bool m_isCanEndGame = false;
    private float m_waitCount = 0;
    /// <summary>
    /// Seconds between the last counted opening and the reveal of the remaining boxes.
    /// </summary>
    private float m_waitMax = 1.0f;
    private float m_MutilCount;
    /// <summary>
    /// Seconds after the reveal before the multiplier animation plays.
    /// </summary>
    private float m_MutilMax = 2.0f;

    //两个记录结果的串
    private string[] m_SelectNumList;
    /// <summary>
    /// Number of completed openings that ends play, taken from "endFlag" plus one.
    /// </summary>
    private int m_CanStep;
    /// <summary>
    /// Picks allowed at the start, from "numFlag"; it is also the first value of m_SelectMax.
    /// </summary>
    private int m_StartStep;
    private int m_allScore;
    /// <summary>
    /// Index of the next entry of m_SelectNumList to draw. m_SelectTime counts draws, and
    /// m_SelectMax is the pick limit that "P_" entries raise.
    /// </summary>
    private int m_SelectIndex;
    private int m_SelectTime;
    private int m_SelectMax;
    /// <summary>
    /// Set once draws reach m_SelectMax; later draws still return values but add nothing to
    /// m_allScore.
    /// </summary>
    private bool m_isPlayEnd = false;

    /// <summary>
    /// Label texts: m_lastStep is the remaining picks, m_addMulit the multiplier last drawn, and
    /// m_endAddMulit its value frozen when play ends, which the final animation uses.
    /// </summary>
    private string m_lastStep = "0";
    private string m_addMulit = "x1";
    private string m_endAddMulit = "x1";
    //界面资源记录
    private bool m_isShowMulti = false;
    /// <summary>
    /// Label positions recorded when the labels are built. The boxes receive m_mulPos and
    /// m_stepPos, and the final animation is set up with m_mulPos and m_scorePos.
    /// </summary>
    private Vector2 m_mulPos;
    private Vector2 m_mulLabSize;
    private Color m_mulLabColor;
    private Vector2 m_stepPos;
    private Vector2 m_scorePos;
    /// <summary>
    /// When true, InitPlayInfo appends extra entries to the result list.
    /// </summary>
    public bool ifTest = true;
    private void Awake()
    {
        safeUseDB();
        //做背景图
        string tempMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D tempImg = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(tempMission, "MiniGame");
        m_ControlMgr.m_AtlasMgr.F_ChangeImageTexture(Img_PlayBG, tempImg);
    }
    // Use this for initialization
    void Start()
    {
        m_gameType = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.GameType;
        m_gameInfo = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_NewMiniGameInfo.GameData;
    }

    // Update is called once per frame
    void Update()
    {
        //每次游戏结束前的倒计时，反正了倒计时结束方法
        if (m_isCanEndGame)
        {
            // Stage one: after m_waitMax seconds, reveal the unopened boxes and arm stage two.
            m_waitCount += Time.deltaTime;
            if (m_waitCount >= m_waitMax)
            {
                m_isCanEndGame = false;
                OpenAllCloseBox();
                m_isShowMulti = true;

            }
        }

        if (m_isShowMulti)
        {
            // Stage two: m_MutilMax seconds after the reveal, play the multiplier animation once.
            m_MutilCount += Time.deltaTime;
            if (m_MutilCount >= m_MutilMax)
            {
                m_isShowMulti = false;
                PlayAddMutilAnim();
            }
        }
    }
    //更新游戏内部数值信息
    private void ShowGameInfo()
    {
        m_AllScoreScr.F_ChangeToValue(m_allScore);
        m_AddMutilScr.F_ChangeToValue(m_addMulit);
        m_LastStepScr.F_ShowLastPickNum(m_lastStep);
    }
    //游戏结束时用来关闭所有box的方法
    private void OpenAllCloseBox()
    {
        // Each unopened box still draws an entry, so the reveal shows the rest of the script in
        // order. Draws made after m_isPlayEnd is set add nothing to the total, and m_OpenTime
        // counts these reveals too.
        for (int i = 0; i < m_clickBoxList.Count; i++)
        {
            if (!m_clickBoxList[i].V_IsOpen)
            {
                int selectNum = F_GetGameSelNum();
                m_clickBoxList[i].F_GameEnd(selectNum);
                m_OpenTime++;
            }
        }
    }
    // 开始一轮游戏的方法
    public void F_StartPlayMiniGame()
    {
        // Parsing must come first, because the last-step label reads m_StartStep and the boxes
        // take the label positions that InitGameInterFace records.
        InitPlayInfo();
        InitGameInterFace();
        // Only these four types get boxes; any other type leaves the board empty.
        switch (m_gameType)
        {
            case EM_MiniGameType.Selectlimit:
            case EM_MiniGameType.SelectSame:
            case EM_MiniGameType.SelectPickNum:
            case EM_MiniGameType.SelectMutli:
                CreateClickBox();
                break;
        }

    }
    //用来创建可点击的物体
    private void CreateClickBox()
    {

        string[] posXList = m_gameInfo["PosXList"].ToString().Split(',');
        string[] posYList = m_gameInfo["PosYList"].ToString().Split(',');
        string[] imgZoomList = m_gameInfo["CovertImgZoom"].ToString().Split(',');

        // All three lists need one entry per box; on a mismatch no box is spawned.
        if (posXList.Length != posYList.Length || posYList.Length != imgZoomList.Length)
        {
            Debug.LogError("小游戏配置信息有误，PosXList/PosYList/CovertImgZoom数量不一致");
            return;
        }
        else
        {
            for (int i = 0; i < posXList.Length; i++)
            {
                float posX = float.Parse(posXList[i]);
                float posY = float.Parse(posYList[i]);
                float imgZoom = float.Parse(imgZoomList[i]);
                GameObject tempObj = (GameObject)Instantiate(SelectBox);
                tempObj.name = "ClickBox_" + i;
                tempObj.transform.parent = transform;
                // A z of -i gives every box its own depth, and imgZoom scales only x and y.
                tempObj.transform.localPosition = new Vector3(posX, posY, 0 - i);
                tempObj.transform.localScale = new Vector3(imgZoom, imgZoom, 1);
                PlayGameClickBox_pre tempScr = tempObj.GetComponent<PlayGameClickBox_pre>();
                if (tempScr != null)
                {
                    // The label positions stay zero unless InitGameInterFace built those labels
                    // first.
                    tempScr.F_InitBoxInfo(i, m_mulPos,m_stepPos);
                    m_clickBoxList.Add(tempScr);
                }

            }
        }

    }
    //用来在获取到点击了什么之后，通知Manager进行逻辑处理
    private void ClickBoxReturnValue(int i)
    {
        Debug.Log("点击一个boxId:" + i);
        // m_IsBoxOpening allows one opening at a time. BoxOpenRealy clears it, except after the
        // final counted opening, which leaves further clicks blocked.
        if (!m_IsBoxOpening)
        {
            m_IsBoxOpening = true;
            // The entry is drawn on click, so the total and pick counter change before the box
            // finishes opening; ShowGameInfo refreshes the labels afterwards.
            int selectNum = F_GetGameSelNum();
            m_clickBoxList[i].F_StartOpenBox(selectNum);
        }
    }
    //用来点击时翻开btn的，
    private void BoxOpenRealy()
    {
        Debug.Log("一个box打开完毕");
        ShowGameInfo();
        m_OpenTime++;
        // For example, endFlag "3" gives m_CanStep 4, so the fourth completed opening starts the
        // end sequence and freezes the multiplier.
        if (m_OpenTime >= m_CanStep)
        {
            m_isCanEndGame = true;
            m_endAddMulit = m_addMulit;
        }
        else
        {
            m_IsBoxOpening = false;
        }
    }

    //用来创建小游戏的逻辑界面（加倍数，金币数等）
    private void InitGameInterFace()
    {
        // Each label is built only if its position key exists, but ShowGameInfo uses all three
        // label scripts, so it needs all three keys present.
        if (m_gameInfo.ContainsKey("ScoreLabPos"))
        {
            CreateGetScoreObj();
        }
        if (m_gameInfo.ContainsKey("MutilLabPos"))
        {
            CreateMutilObj();
        }
        if (m_gameInfo.ContainsKey("LastStepPos"))
        {
            CreateLastStep();
        }
    }
    private void SplitMsgForGameInfo()
    {
    }
    //用来更新小游戏的逻辑界面（加倍数，金币数等）
    private void UpdateGameInterFace()
    {

        switch (m_gameType)
        {
            case EM_MiniGameType.SelectMutli:
                break;
        }

    }
    //用来结束小游戏的逻辑界面（加倍数，金币数等）
    private void EndGameInterFace()
    {

        switch (m_gameType)
        {
            case EM_MiniGameType.SelectMutli:
                break;
        }

    }
    //创建实例化所有的脚本，方便使用。

    private void CreateGetScoreObj()
    {
        GameObject tempObj = (GameObject)Instantiate(AllScorePre);
        // "ScoreLabPos" is "x,y"; the position is kept for the final multiplier animation.
        string[] tempPos = m_gameInfo["ScoreLabPos"].ToString().Split(',');
        float tempX = float.Parse(tempPos[0]);
        float tempY = float.Parse(tempPos[1]);
        m_scorePos = new Vector2(tempX, tempY);
        tempObj.name = "AllScore";
        tempObj.transform.parent = transform;
        tempObj.transform.localPosition = new Vector3(tempX, tempY, -1);
        tempObj.transform.localScale = new Vector3(1, 1, 1);
        if (tempObj != null)
        {
            m_AllScoreScr = tempObj.GetComponent<InfoGetScore_pre>();
            m_AllScoreScr.F_Init(this);
        }
    }
    private void CreateMutilObj()
    {
        GameObject tempObj = (GameObject)Instantiate(AddMutilPre);
        string[] tempPos = m_gameInfo["MutilLabPos"].ToString().Split(',');
        // "MutilLabSize" and "MutilLabColor" must also be present whenever "MutilLabPos" is.
        string[] tempSize = m_gameInfo["MutilLabSize"].ToString().Split(',');
        string[] tempColor = m_gameInfo["MutilLabColor"].ToString().Split(',');
        float tempX = float.Parse(tempPos[0]);
        float tempY = float.Parse(tempPos[1]);
        m_mulPos = new Vector2(tempX, tempY);
        m_mulLabSize = new Vector2(float.Parse(tempSize[0]), float.Parse(tempSize[1]));
        // Channels are given as 0 to 255; for example "255,128,0" becomes (1, about 0.502, 0) with
        // alpha 1.
        m_mulLabColor = new Color(float.Parse(tempColor[0]) / 255, float.Parse(tempColor[1]) / 255, float.Parse(tempColor[2]) / 255);
        tempObj.name = "AddMutil";
        tempObj.transform.parent = transform;
        tempObj.transform.localPosition = new Vector3(tempX, tempY, -1);
        tempObj.transform.localScale = new Vector3(1, 1, 1);
        if (tempObj != null)
        {
            m_AddMutilScr = tempObj.GetComponent<InfoAddMulit_pre>();
            m_AddMutilScr.F_Init(m_addMulit);
        }
    }
    private void CreateLastStep()
    {
        GameObject tempObj = (GameObject)Instantiate(LastStepPre);
        string[] tempPos = m_gameInfo["LastStepPos"].ToString().Split(',');
        float tempX = float.Parse(tempPos[0]);
        float tempY = float.Parse(tempPos[1]);
        m_stepPos = new Vector2(tempX, tempY);
        tempObj.name = "LastStep";
        tempObj.transform.parent = transform;
        tempObj.transform.localPosition = new Vector3(tempX, tempY, -1);
        tempObj.transform.localScale = new Vector3(1, 1, 1);
        if (tempObj != null)
        {
            m_LastStepScr = tempObj.GetComponent<InfoLastStep_pre>();
            // Starts the counter at m_StartStep, so InitPlayInfo must have run first.
            m_LastStepScr.F_Init(m_StartStep);
        }
    }

    //播放累加动画开始
    private void AddMutilAnimStart()
    {

    }

    //播放累加动画结束
    private void AddMutilAnimEnd()
    {

    }

    //初始化游戏过程用的数据信息
    private void InitPlayInfo()
    {
        // "num" holds comma-separated entries, optionally split into '|' segments, of which the
        // second is used.
        if (m_gameInfo.ContainsKey("num"))
        {
            string numInfo = m_gameInfo["num"].ToString();
            if (ifTest)
            {
                // The four extra entries of 10 are appended to the whole string, so they join the
                // list only when the segment used is the last one.
                numInfo += ",10,10,10,10";
            }
            string[] tempNum = numInfo.Split('|');
            if (tempNum.Length == 1)
            {
                m_SelectNumList = tempNum[0].Split(',');
            }
            else
            {
                m_SelectNumList = tempNum[1].Split(',');
            }


        }
        if (m_gameInfo.ContainsKey("endFlag"))
        {
            string[] tempSelectCanNum = m_gameInfo["endFlag"].ToString().Split('|');
            //固定12345，x|xx；跨游戏计算，xx+x，xx【x】；跨场景固定12345，x】x【x；跨场景跨游戏xx+x】xx【x
            if (tempSelectCanNum.Length == 1)//段位12345
            {
                // For example, "3" and "2|3" both give m_CanStep 4.
                m_CanStep = int.Parse(tempSelectCanNum[0]);
                m_CanStep++;
            }
            else//多种可能
            {
                m_CanStep = int.Parse(tempSelectCanNum[1]);
                m_CanStep++;
            }

        }
        if (m_gameInfo.ContainsKey("numFlag"))
        {
            string[] tempSelectStartNum = m_gameInfo["numFlag"].ToString().Split('|');
            if (tempSelectStartNum.Length == 1)
            {
                m_StartStep = int.Parse(tempSelectStartNum[0]);
            }
            else
            {
                m_StartStep = int.Parse(tempSelectStartNum[1]);
            }
            // "P_" entries later raise m_SelectMax above this start value.
            m_SelectMax = m_StartStep;
        }
    }

    //方法中拣起一个球，拿到那个球对应的信息（是在哪个位置，个数，是倍数还是可翻次数）
    public int F_GetGameSelNum()
    {
        // Entry forms: "M_n" sets the multiplier to "xn" and returns -1, "P_n" adds n picks and
        // returns -2, and a plain number is returned as score. Any other two-part entry returns 0.
        int tempScore = 0;
        if (m_SelectIndex < m_SelectNumList.Length)
        {
            string tempNum = m_SelectNumList[m_SelectIndex];
            string[] numParts = tempNum.Split('_');
            if (numParts.Length == 2)
            {
                if (numParts[0] == "M")
                {
                    m_addMulit = "x" + numParts[1]; //加倍数
                    tempScore = -1;
                }
                else if (numParts[0] == "P")
                {

                    m_SelectMax += int.Parse(numParts[1]); //加选取次数
                    tempScore = -2;
                }
            }
            else
            {
                tempScore = int.Parse(tempNum);
            }
            m_SelectIndex++;
        }
        else
        {
            // Past the end of the list the result is 0, but the draw still counts against
            // m_SelectMax.
            Debug.LogError("当前选择次数大于可选次数");
        }
        //最终最终数值
        if (!m_isPlayEnd)
        {
            // Only positive plain numbers add to the total, and only before play has ended.
            if (tempScore > 0)
            {
                m_allScore += tempScore;
            }

        }

        m_SelectTime++;
        if (m_SelectTime >= m_SelectMax)
        {
            m_isPlayEnd = true;
        }
        // Worked example: a start of 3 with entries "100", "P_2", "50" gives totals 100, 100, 150
        // and remaining picks 2, 3, 2.
        m_lastStep = (m_SelectMax - m_SelectTime).ToString("n0");
        return tempScore;
    }

    private void UpdatePlayPanelInfo()
    {
    }

    /// <summary>
    /// Total of positive plain-number draws made before play ended, which is not the database
    /// reward shown at the end.
    /// </summary>
    public int V_GetScoreNum
    {
        get { return m_allScore; }
    }
    private void PlayAddMutilAnim()
    {
        // Sets up the shared multiplier label with the recorded position, size and colour, then
        // animates the frozen multiplier toward the score label.
        MutilNum.F_InitSpc(m_mulPos, m_mulLabSize, m_mulLabColor, m_scorePos);
        MutilNum.F_ChangeToValue(m_endAddMulit);
        MutilNum.F_EndGameStartAddMutil(m_scorePos, MutilAnimPlayEnd);
    }
    private void MutilAnimPlayEnd(string xml)
    {
        // The score label finally shows the reward total held in the database rather than
        // m_allScore. MiniGameView handles the event raised next by scheduling the result window.
        m_AllScoreScr.F_ChangeToValue(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameEnd, null, null);
    }
}
