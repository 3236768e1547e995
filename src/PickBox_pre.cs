/*
 * Controls one box in a pick mini game: it draws a cover image, waits to be opened, then reveals
 * its score. F_InitSelBox has to supply the image name, touch size and index before Start, because
 * SetImg reads them there. Clicking a closed box only asks the parent object to open it.
 * F_OpenItem or F_GameEnd sets the flags, and Update reveals the score half a second later. A
 * miniGameEnd event makes boxes that are already open run a short show/hide flash cycle in Update.
 */
using UnityEngine;

public class PickBox_pre : ViewBase,EventHandler {

    public BoxCollider SelectClickBox=null;    //盒子碰撞区域
    public UISprite covertImg=null;            //盒子覆盖图
    public UILabel ScoreNum=null;              //分数大小
    public TweenAlpha ScoreTween=null;         //得分动画
    public UIPanel SelPanel=null;              //调整顺序
    public UIAtlas OpenAnim=null;              //打开的动画单帧
    public UISpriteAnimation OpenAnimControl=null;//打开的动画开关

    /// <summary>
    /// Set by F_InitSelBox and used by SetImg to load the cover texture.
    /// </summary>
    string m_coverImgName=string.Empty;         //覆盖图图片
    bool m_IsOpen=false;                       //是否被选中
    /// <summary>
    /// True only for boxes opened through F_GameEnd. Those show their score in NotSelColor, with no
    /// sound or open animation.
    /// </summary>
    bool m_IsEndOpen=false;                    //是否是游戏结束后选中的
    int m_boxScore=0;                          //盒子中奖金
    float m_TouchX=0.0f;                       //宽度
    float m_TouchY=0.0f;                       //高度
    /// <summary>
    /// Counts seconds since F_OpenItem, and the reveal fires once it exceeds m_openWait.
    /// </summary>
    float m_waitCount=0.0f;                    //计时器
    float m_openWait=0.5f;                     //显示延时
    bool m_IsClickOpen=false;                  //是否是点击碰撞区域打开的
    AudioClip m_SelScore=null;                 //选中盒子的音效
    bool m_IsNeedFlash=false;                  //是否需要闪烁
    /// <summary>
    /// True during the 0.7 s show phase and false during the 0.3 s hide phase.
    /// </summary>
    bool m_IsFlashShow=true;                   //是否显示confim状态 否则显示clear状态
    int m_FlashCount=0;                        //闪烁测试
    /// <summary>
    /// Number of full show/hide cycles before flashing stops.
    /// </summary>
    int m_FlashMaxCount=2;                     //闪烁上限
    float m_FlashTimeCount=0.0f;               //闪烁计时器
    float m_FlashShowTime=0.7f;                //闪烁显示时间
    float m_FlashHideTime=0.3f;                //闪烁显示时间
    /// <summary>
    /// Index into CovertImgZoom and ResultImgList, also sent to the parent on click.
    /// </summary>
    int m_Index=0;                             //此碰撞区域的下标



	
    void Start () {
        // Only miniGameEnd is registered, and HandleEventMsg ignores the event id.
        RegisterEventHandle(EM_GAMEEVENT.miniGameEnd,this);
        SetImg();
        InitAudioRes();
	}//end function

    /// <summary>
    /// 算时间间隔
    /// </summary>
    void Update()
    {
        if (m_IsClickOpen)
        {
            m_waitCount+=Time.deltaTime;
            // The comparison is strict and time is summed per frame, so at 60 fps (about 0.0167 s
            // per frame) the reveal happens on about frame 31.
            if (m_waitCount>m_openWait)
            {
                m_IsClickOpen=false;
                m_waitCount=0.0f;
                // The flag is cleared before revealing, so each F_OpenItem causes exactly one
                // reveal.
                PlayOpenSelectItem();
            }//end if
        }//end if



        //是否需要播放闪烁
        if (m_IsNeedFlash)
        {
            // Example with the defaults: show for 0.7 s, hide for 0.3 s, and count one cycle.
            // After two cycles, about 2 s, flashing stops in the show phase with the count reset
            // to 0.
            m_FlashTimeCount+=Time.deltaTime;
            if (m_IsFlashShow)
            {
                if (m_FlashTimeCount>=m_FlashShowTime)
                {
                    // The counter resets to zero rather than subtracting the threshold, so any
                    // overshoot from the last frame is dropped.
                    m_FlashTimeCount=0.0f;
                    m_IsFlashShow=false;
                }
            }
            else
            {
                if (m_FlashTimeCount>=m_FlashHideTime)
                {
                    m_FlashTimeCount=0.0f;
                    m_IsFlashShow=true;
                    m_FlashCount++;

                    //判断是否闪烁结束
                    if (m_FlashCount>=m_FlashMaxCount)
                    {
                        m_IsNeedFlash=false;
                        m_FlashCount=0;
                    }//end if
                }
            }//end if
        }//end if
    }//end function 

    /// <summary>
    /// 判断是否需要闪烁
    /// </summary>
    /// <param name="EventId"></param>
    /// <param name="Parameter1"></param>
    /// <param name="Parameter2"></param>
    public    void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // Only already-opened boxes start flashing, and both parameters are ignored.
        if (m_IsOpen)
        {
            m_IsNeedFlash=true;
        }
    }

    /// <summary>
    /// 设置盒子内容
    /// </summary>
    void SetImg()
    {
        //设置碰撞区域
        string resPackString=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        //查找覆盖图资源
        Texture2D coverText=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(resPackString,m_coverImgName);
        //设置覆盖图片 &分数 &scale信息
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(covertImg, m_coverImgName,coverText, "AllPngWH", string.Empty);

        //设置碰撞器大小
        SelectClickBox.size=new Vector3(m_TouchX,m_TouchY,1);

        //显示得分位置
        ScoreNum.transform.localPosition=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.x,
                                                     m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabPos.y, -1);
        // Label position and scale come from the shared layout data, so every box places its score
        // the same way.
        ScoreNum.transform.localScale=new Vector3(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.x,
                                                     m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.UpLabSize.y, 1);


        //读取其他变化信息
        float new_scaleX=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index]*covertImg.transform.localScale.x;
        // The per-index zoom multiplies whatever scale the atlas change left. For example, zoom
        // 1.2 on a 100x80 scale gives 120x96.
        float new_scaleY=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index]*covertImg.transform.localScale.y;
        covertImg.transform.localScale=new Vector3(new_scaleX,new_scaleY,1);
    }

    /// <summary>
    /// 初始化盒子信息
    /// </summary>
    /// <param name="CovImgName">图片名字</param>
    /// <param name="touchX">碰撞区域长度</param>
    /// <param name="touchY">碰撞区域宽度</param>
    /// <param name="Index">下标</param>
    public void F_InitSelBox(string CovImgName,float touchX,float touchY,int Index)
    {
        // Must run before Start, since SetImg reads all four values.
        m_coverImgName=CovImgName;
        m_TouchX=touchX;
        m_TouchY=touchY;
        m_Index=Index;
    }

    /// <summary>
    /// 初始化音频资源
    /// </summary>
    void InitAudioRes()
    {
        string resPackString=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // Loads the clip named MiniGameHitScore from the current mission's pack for PlayAudio.
        m_SelScore=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(resPackString,"MiniGameHitScore");
    }

    /// <summary>
    /// 被点击
    /// </summary>
    void OnClick()
    {
        // A closed box does not open itself; it sends its index to the parent's askOpenOther, and
        // the parent decides.
        if (!m_IsOpen)//未被打开
        {
            transform.parent.gameObject.SendMessage("askOpenOther",m_Index);
        }//end if
    }//end function

    /// <summary>
    /// 游戏结束返回
    /// </summary>
    /// <param name="score">内容</param>
    public void F_GameEnd(int score)
    {
        // Set before F_OpenItem so the delayed reveal takes the game-end branch.
        m_IsEndOpen=true;
        F_OpenItem(score);
    }//end function



    public bool V_IsOpen
    { get { return m_IsOpen; } }

    /// <summary>
    /// 选中盒子
    /// </summary>
    /// <param name="score">盒子内置分数</param>
    public void F_OpenItem(int score)
    {
        // Calling this again on an open box restarts the delay and reveals the new score.
        m_IsOpen=true;
        m_IsClickOpen=true;
        m_boxScore=score;
    }//end function

    /// <summary>
    /// 设置分数颜色
    /// </summary>
    void SetScoreLab()
    {
        ScoreNum.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ScoreColor;
    }//end function

    /// <summary>
    /// 播放声音
    /// </summary>
    void PlayAudio()
    {
        // Any nonzero effect setting counts as sound on.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=0)//游戏设置中声音开着
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SelScore,false);
        }//end if
    }//end function

    /// <summary>
    /// 点击打开选择盒子
    /// </summary>
    void PlayOpenSelectItem()
    {
        // The colour is set first so the game-end branch below can override it with NotSelColor.
        SetScoreLab();
        //防止被其他盒子打开
        ScoreNum.text=m_boxScore.ToString("n0");

        //判断是否未游戏结束打开
        if (m_IsEndOpen)
        {
            //无需播放游戏动画和声音
            ScoreNum.color=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.NotSelColor;
        }
        else
        {
            //播放音效
            PlayAudio();

            //游戏开始后
            if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.OpenAnim!=string.Empty)
            {
                //设置动画
                covertImg.atlas=OpenAnim;
                // The cover switches to the OpenAnim atlas and animates only when the configured
                // OpenAnim name is non-empty.
                OpenAnimControl.enabled=true;
            }//end if
        }//end if


        //切换到得分状态
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ResultImgList!=null&&
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ResultImgList.Count>0)
        {
            //开始切换图片
            string changeImgName=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.ResultImgList[m_Index];
            // ResultImgList is indexed by m_Index, so when the list is non-empty it needs an entry
            // for every box index.
            string resPackString=m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D coverText=m_ControlMgr.m_ResHelper.F_GetTextureInResPack(resPackString,changeImgName);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(covertImg,changeImgName,coverText, "AllPngWH", string.Empty);

            //读取其他变化信息
            float new_scaleX=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index]*covertImg.transform.localScale.x;
            float new_scaleY=m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetGamePos.CovertImgZoom[m_Index]*covertImg.transform.localScale.y;
            covertImg.transform.localScale=new Vector3(new_scaleX,new_scaleY,1);
        }//end if
    }//end function

}//end class
