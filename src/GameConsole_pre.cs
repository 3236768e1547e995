/*
 * Drives the slot machine's bottom bar: the coin, total bet and last-win labels, the spin, plus,
 * minus and buy buttons, and the spin and background sounds. Game events reach HandleEventMsg,
 * which mostly sets targets or flags. Update then advances the coin and win count-ups and several
 * one-shot timers, and each timer sends a server request or a follow-up event when it runs out.
 * m_GoldNum is the coin value on screen and m_newGoldNum the value it is heading to; they are kept
 * apart from the stored points so that pending bonuses can be counted up on screen. m_isSpinRoll
 * locks the buttons from a spin until CanSpin, and a one-second timer chains free spins.
 */
using UnityEngine;

public class GameConsole_pre : ViewBase,EventHandler {

    public UILabel GoldNum;
    public UILabel TotalBet;
    public UILabel WinNum;

    public BoxCollider SpinBox;
    public UISprite SpinBG;

    public BoxCollider AddBox;
    public UISprite AddBG;

    public BoxCollider MinBox;
    public UISprite MinBG;

    public BoxCollider BuyBox;
    public UISprite BuyBG;

    public ScenceAddCoins_pre AddCoinAnim;

    public WaitSpin_pre WaitSpinAnim;

    public NoviceTipsGame_pre NoviceTipScr;

    /// <summary>
    /// Set by the first spin taken while the tutorial setting is 0. From then on, CanSpin adds the
    /// last win to the coins as a bonus and schedules the tutorial's next step.
    /// </summary>
    private bool m_ifNoviceTips;
    /// <summary>
    /// Seconds a tutorial spin waits before asking the server for its result, in place of
    /// m_spiningTime. Update counts it down and nothing refills it.
    /// </summary>
    private float m_noviceTipsTime = 4.0f;
    private bool m_noviceTipsStart;

    /// <summary>
    /// True while Update is moving m_GoldNum toward m_newGoldNum.
    /// </summary>
    private bool m_StartChange;
    /// <summary>
    /// True while the buttons are locked; the click handlers do nothing while it is set.
    /// </summary>
    private bool m_isSpinRoll;
    /// <summary>
    /// Coins per second, signed and negative when counting down. StartGoldChange sets it to a
    /// quarter of the change, so a count normally lasts four seconds.
    /// </summary>
    private float m_GoldChangeSpeed = 500;
    private bool m_IsWinChange = false;

    /// <summary>
    /// FreeSpinCoolDownEnd sets this from the timer's thread, and Update clears it and starts the
    /// next free spin on the frame loop.
    /// </summary>
    private bool m_ISCanNextFreeSpin = false;

    /// <summary>
    /// Asks for the coin-drop animation on the next coin increase; StartGoldChange uses it up only
    /// when the change is positive.
    /// </summary>
    bool m_IsNeedAddCoinAnim;


    /// <summary>
    /// Seconds the previous win stays on screen after a spin starts, before it is cleared and the
    /// coins resync.
    /// </summary>
    private float m_WinStayCount = 0.5f;
    private float m_WinChangeSpeed = 400;

    private float m_GoldNum;
    private float m_newGoldNum;

    /// <summary>
    /// Signed size of the current coin change: the target minus the value on screen.
    /// </summary>
    private float m_ChangeGoldNum;
    /// <summary>
    /// Unrounded running value of a coin count; m_GoldNum shows its whole part.
    /// </summary>
    private float m_ChangeingGold;
    private bool m_IsGoldAdd;

    private float m_winNum;
    /// <summary>
    /// Last win as read from the slots data; the win label counts up toward it.
    /// </summary>
    private float m_NewWinNum;
    private float m_ChangeWinNum;
    private bool m_ShowAllWinNum;
    private float m_WinTimeCount;

     

    //Icons
    private string m_CanSpin = "spin";
    private string m_NotSpin = "spinNot";

    private string m_CanAdd = "add";
    private string m_NotAdd = "addNot";

    private string m_CanMin = "minus";
    private string m_NotMin = "minusNot";

    private string m_CanBuy = "buy_icon";
    private string m_NotBuy = "NotBuyIcon";

    /// <summary>
    /// Milliseconds between a finished free spin and the next one.
    /// </summary>
    private int m_freeSpinCoolTime=1000;

    private System.Timers.Timer m_CoolDown;

    /// <summary>
    /// Seconds after a level-up or race bonus before AddCoinAnimEnd is sent.
    /// </summary>
    private float m_addCoinAnim = 3.0f;
    private float m_addCoinAnimCount;
    private bool m_ifAddCoinAnimStart;

    //Audio
    private AudioClip m_SpinAudio;
    private AudioSource m_SpinSource;

    private AudioClip m_PlusBtnAudio;
    private AudioClip m_MinusBtnAudio;

    private AudioClip m_FreeSpinAudio;
    private AudioSource m_FreeSpinSource;

    private AudioClip m_BGSoundAudio;
    private AudioSource m_BGSoundSource;

    private AudioClip m_BGFreeAudio;
    private AudioSource m_BGFreeSource;

    //Spining
    private bool m_ifSpining;
    private float m_spiningTimeGo;
    /// <summary>
    /// Seconds between the start of a normal or free spin and the server request for its result.
    /// </summary>
    private float m_spiningTime = 0.8f;

    private bool m_onSpinOK;
    private float m_onSpinOKTimeGo;
    /// <summary>
    /// Seconds from a tutorial CanSpin to NoviceTipScr.OnSpinOK.
    /// </summary>
    private float m_onSpinOKTime = 2.0f;

    //巨钻特效
    private bool m_IfStartDiaBonus;
    private float m_StartDiaBonusTimeGo;
    /// <summary>
    /// Seconds after a diamond bonus before DiamondBonusEnd is sent.
    /// </summary>
    private float m_StartDiaBonusTime = 4.0f;

    

    // Use this for initialization
    void Start() {
        //EM_GAMEEVENT 事件注册
        RegisterEventHandle(EM_GAMEEVENT.CanSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin,this);
        RegisterEventHandle(EM_GAMEEVENT.LevelUpAddCoinAinm,this);
        RegisterEventHandle(EM_GAMEEVENT.RaceEndAddCoinAinm,this);
        RegisterEventHandle(EM_GAMEEVENT.DelayCoinsAdd,this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondBonus,this);
        RegisterEventHandle(EM_GAMEEVENT.GoldChangeSpec,this);
        RegisterEventHandle(EM_GAMEEVENT.StopWinSound,this);
       
       
        

        // Shows the coins without any mini-game winnings not yet shown, so a later
        // StartGoldChange() counts them up. E.g. 10,000 points that include 2,000 from the
        // mini-game show 8,000, then count up the 2,000 at 500 per second.
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - 
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet;

        // Clearing the mini-game amount keeps it from being held back again, and the flag makes
        // that count-up play the coin animation.
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet > 0)
        {
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet = 0;
            m_IsNeedAddCoinAnim = true;
        }

        ShowAllInfo();

        initTime();

        // The buttons start locked; the first CanSpin event unlocks them.
        m_isSpinRoll = true;
        ChangeBtnState();

        InitScenceSpinEff();
        
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.slotsInfoChange:
                ShowAllInfo();
                break;

            // When free spins remain and the tutorial is finished, the buttons stay locked and the
            // cooldown timer starts the next free spin a second later. During the tutorial, or
            // with no free spins left, the buttons unlock.
            case EM_GAMEEVENT.CanSpin:
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
                    {
                        m_isSpinRoll = false;
                    }
                    else
                    {
                        m_isSpinRoll = true;
                        m_CoolDown.Enabled = true;
                    }

                }
                else
                {
                    m_isSpinRoll = false;
                }
                // After the tutorial's first spin, the last win is added as a bonus to the coins
                // on screen and OnSpinOK is scheduled two seconds ahead. Otherwise the coins on
                // screen are synced to the stored points.
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0&&m_ifNoviceTips)
                {
                    m_onSpinOK = true;
                    StartGoldChange((int)m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
                }
                else
                {
                    StartGoldChange();
                }
                ChangeBtnState();
                WinNumChange();
                break;

            // 免费豪礼
            case EM_GAMEEVENT.FreeSpin:
                // Starts a free spin at once rather than after the cooldown, then settles the
                // coins and the win from the data.
                StartFreeSpin();
                StartGoldChange();
                WinNumChange();
                break;

            //转动开始
            case EM_GAMEEVENT.StartSpin:
                // Any unfinished win count jumps to its end value, which stays up for
                // m_WinStayCount seconds. Update then blanks it and resyncs the coins, and that is
                // when a spin's cost shows as a drop.
                PlaySpinEff();
                m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsPlayedMiniGame = false;
                m_winNum = m_NewWinNum;
                ShowWinNum();
                m_IsWinChange = false;
                m_ShowAllWinNum = true;
                break;
            //转动结束
            case EM_GAMEEVENT.SpinEnd:

                // The spin sound is left playing when V_NoWin is "0" and V_RewardStyle is noReward, or
                // when a diamond bar is set and V_IfGetDiamond is true. Every other case stops it
                // here.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoWin == "0")
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
                        {
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond)
                            {
                            }
                            else
                            {
                                StopSpinEff();
                            }
                        }
                        else
                        {
                            StopSpinEff();
                        }
                    }
                    else
                    {
                    }

                }
                else
                {
                    StopSpinEff();
                }
                break;

            //slots信息回传
            case EM_GAMEEVENT.slotsResultOk:
                // The spin sound stops when the result says the player could not pay.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
                {
                    StopSpinEff();
                }
                break;

             //检查付费处理情况
            case EM_GAMEEVENT.CheckPay:
                StartGoldChange();
                WinNumChange();
                break;

            case EM_GAMEEVENT.GoldChangeSpec:
                StartGoldChange();
                WinNumChange();
                break;
            //结束免费特殊赏，停止音效
            case EM_GAMEEVENT.EndFreeSpin:
                StopFreeSpinBGEff();
                StopSpinEff();
                break;

            case EM_GAMEEVENT.LevelUpAddCoinAinm:
                // The flag is cleared before the count starts, because while it is set
                // StartGoldChange() holds the level-up bonus back from the stored points. Left
                // set, the bonus would be held back on every later sync.
                m_IsNeedAddCoinAnim = true;
                m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue = false;
                StartGoldChange(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus);
                m_ifAddCoinAnimStart = true;
                break;

            case EM_GAMEEVENT.RaceEndAddCoinAinm:
                m_IsNeedAddCoinAnim = true;
                m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus = false;
                // The race bonus is the VIP extra plus the reward, both stored as text and parsed.
                // The sum is cut to whole coins, e.g. 150.5 plus 20 gives 170.
                float numbonus = float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore)+ 
                    float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);

                StartGoldChange((int)numbonus);
                m_ifAddCoinAnimStart = true;
                break;

            case EM_GAMEEVENT.DelayCoinsAdd:
                float speed = 0;
                // Slows both count-ups to a tenth of the remaining amount per second, about ten
                // seconds to finish. E.g. 5,000 coins to go counts at 500 per second. A coin count
                // going down keeps its negative speed.
                speed = Mathf.Abs(m_ChangeGoldNum) / 10;
                m_GoldChangeSpeed = m_IsGoldAdd ? speed : -speed;
                speed = Mathf.Abs(m_NewWinNum) / 10;
                m_WinChangeSpeed = speed;
                break;

            case EM_GAMEEVENT.DiamondBonus:
                // The coin animation and the count start now, and Update sends DiamondBonusEnd
                // four seconds later.
                m_IsNeedAddCoinAnim = true;
                m_IfStartDiaBonus = true;
                StartGoldChange(m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl);
                break;

            case EM_GAMEEVENT.StopWinSound:
                StopSpinEff();
                break;

                


        }
    }

	// Update is called once per frame
	void Update () {

        // Each timer below counts frame time, clears its own flag and then acts, so each fires
        // once per start.
        if (m_IfStartDiaBonus)
        {
            m_StartDiaBonusTimeGo += Time.deltaTime;
            if (m_StartDiaBonusTimeGo > m_StartDiaBonusTime)
            {
                m_StartDiaBonusTimeGo = 0;
                m_IfStartDiaBonus = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondBonusEnd,null,null);
            }
        }
          


        //Notice等待点击
        if (m_noviceTipsStart)
        {
            // Replaces the 0.8-second wait during a tutorial spin. The budget is not refilled, so
            // after the first tutorial spin any later one asks the server on the next frame.
            m_noviceTipsTime -= Time.deltaTime;
            if (m_noviceTipsTime < 0)
            {
                m_noviceTipsStart = false;
                m_ControlMgr.m_DBMgr.m_slotsDB.F_RandFromServer();
            }

        }

        if(m_onSpinOK)
        {
            m_onSpinOKTimeGo += Time.deltaTime;
            if(m_onSpinOKTimeGo>m_onSpinOKTime)
            {
                m_onSpinOK = false;
                m_onSpinOKTimeGo = 0;
                NoviceTipScr.OnSpinOK();
            }


        }
        //转动开始后等待一段时间，从服务器获取随机数
        if (m_ifSpining)
        {
            m_spiningTimeGo += Time.deltaTime;
            if (m_spiningTimeGo > m_spiningTime)
            {
                m_ifSpining = false;
                m_spiningTimeGo = 0;
                m_ControlMgr.m_DBMgr.m_slotsDB.F_RandFromServer();
            }
        }
        
        //金币改变
        if (m_StartChange)
        {

            // Adds speed times frame time and shows only the whole part. E.g. 2,000 coins to add
            // at 500 per second with 0.02-second frames adds 10 per frame. Reaching or passing the
            // target in either direction snaps to it and ends the count.
            m_ChangeingGold += Time.deltaTime * m_GoldChangeSpeed;
            m_GoldNum = (int)m_ChangeingGold;

            if (m_IsGoldAdd)
            {
                if (m_GoldNum >= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;

                }
            }
            else
            {
                if (m_GoldNum <= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }

            ShowGoldChange();
        }

        // 奖金改变
        if (m_IsWinChange)
        {
            // The win only counts upward; reaching or passing the target snaps to it.
            m_ChangeWinNum += Time.deltaTime * m_WinChangeSpeed;
            if (m_ChangeWinNum >= m_NewWinNum)
            {
                m_ChangeWinNum = m_NewWinNum;
                m_IsWinChange = false;
            }

            // Decimals follow the target, not the running value: a target of 12.5 shows two
            // decimals all the way, and a target of 12 shows whole numbers.
            float tempValue = m_NewWinNum - (int)m_NewWinNum;

            if (tempValue > 0)
            {
                m_winNum =  m_ChangeWinNum;
                WinNum.text = m_winNum.ToString("n2");
            }
            else
            {
                m_winNum = (int)m_ChangeWinNum;
                WinNum.text = m_winNum.ToString("n0");
            }
        }

        //触发连续免费奖
        if (m_ISCanNextFreeSpin)
        {
            // The flag is cleared before StartFreeSpin, so one timer tick starts one spin.
            m_ISCanNextFreeSpin = false;
            StartFreeSpin();
        }



        // After the win has stayed up for m_WinStayCount seconds, it is zeroed on screen and the
        // coins resync with the stored points.
        if (m_ShowAllWinNum)
        {
            m_WinTimeCount += Time.deltaTime;
            if (m_WinTimeCount >= m_WinStayCount)
            {
                m_WinTimeCount = 0;
                m_ShowAllWinNum = false;
                m_winNum = 0;
                ShowWinNum();
                StartGoldChange();
            }
        }

        if (m_ifAddCoinAnimStart)
        {
            m_addCoinAnimCount += Time.deltaTime;
            if (m_addCoinAnimCount>=m_addCoinAnim)
            {
                m_addCoinAnimCount = 0;
                m_ifAddCoinAnimStart = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddCoinAnimEnd, null, null);
            }
            
        }
	}

    
    // Time
    private void initTime()
    {
        // The timer starts disabled and CanSpin enables it. Elapsed is raised on a thread-pool
        // thread, so its handler only disables the timer and sets a flag for Update.
        m_CoolDown = new System.Timers.Timer();
        m_CoolDown.Interval = m_freeSpinCoolTime;
        m_CoolDown.Elapsed+= new System.Timers.ElapsedEventHandler(FreeSpinCoolDownEnd);
        m_CoolDown.AutoReset = true;
        m_CoolDown.Enabled = false;
        
    }

    public void FreeSpinCoolDownEnd(object source,System.Timers.ElapsedEventArgs e)
    {
        // Disabling here means each enable gives one tick, even though AutoReset is on.
        m_CoolDown.Enabled = false;
        m_ISCanNextFreeSpin = true;
    }

    /// <summary>
    /// 刷新金币
    /// </summary>
    private void ShowGoldChange()
    {
        GoldNum.text = m_GoldNum.ToString("n0");
    }

    /// <summary>
    /// Sets a new coin target and starts the count toward it. With Bonus 0, the target is the
    /// stored points minus the level-up and race bonuses whose flags are still set. Any other Bonus
    /// is added to the value on screen.
    /// </summary>
    private void StartGoldChange(int Bonus = 0)
    {
        
        if (Bonus == 0)
        {
            m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
            if(m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue)
            {
                m_newGoldNum -= m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus;
            }
            if(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus)
            {
                float numbonus = float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore) + 
                    float.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);
                m_newGoldNum -= numbonus;
            }

            
            m_ChangeGoldNum = m_newGoldNum - m_GoldNum;
        }
        else
        {
            // A running count first jumps to its target, so the bonus lands on the final value.
            // E.g. counting 8,000 to 10,000, a 500 bonus at 9,000 makes the screen show 10,000 and
            // sets the new target to 10,500.
            if (m_StartChange)
            {
                m_GoldNum = m_newGoldNum;
            }

            m_newGoldNum = Bonus + m_GoldNum;
            m_ChangeGoldNum = Bonus;
        }

        // A change of zero leaves any running count as it is.
        if (m_ChangeGoldNum != 0)
        {

            if (m_ChangeGoldNum > 0)
            {

                m_IsGoldAdd = true;
                m_GoldChangeSpeed = ChangeGoldSpeedByValue(m_ChangeGoldNum);
                m_ChangeingGold = m_GoldNum;
                m_StartChange = true;

                // The first increase uses up the request, so the animation plays once per request.
                if (m_IsNeedAddCoinAnim)
                {
                    m_IsNeedAddCoinAnim = false;
                    AddCoinAnim.F_StartPlay();
                }
                
            }
            else
            {
                // A decrease with no count running shows at once, as when a spin's cost is taken.
                // During a count, the count turns around from the current value on screen, at a
                // quarter of the decrease per second.
                m_IsGoldAdd = false;
                m_GoldChangeSpeed = -1 * ChangeGoldSpeedByValue(m_ChangeGoldNum);

                if (!m_StartChange)
                {
                    m_GoldNum = m_newGoldNum;
                    ShowGoldChange();
                }
                else
                {
                    m_ChangeingGold = m_GoldNum;
                    m_StartChange = true;
                }
                
            }
        }
    }

    /// <summary>
    /// Returns a quarter of the size of a change, so a count at this speed takes four seconds
    /// whatever the amount; a change of 0 gives 0.
    /// </summary>
    private float ChangeGoldSpeedByValue(float ChangeNum)
    {
        float speed = 0;
        ChangeNum = Mathf.Abs(ChangeNum);
        speed = ChangeNum / 4;        
        return speed;
    }

    private void ShowAllInfo()
    {

        // Stops both counts, then redraws the three labels. The bet shows two decimals only when
        // it has a fraction, e.g. 2.5 but 100.
        m_StartChange = false;
        m_IsWinChange = false;

        GoldNum.text = m_GoldNum.ToString("n0");

        float tempValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost - (int)(m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);

        if (tempValue > 0)
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n2"); 
        }
        else
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n0");
        }
        
        ShowWinNum();
    }
    
    private void OnClickBuy()
    {
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
    }

    private void OnClickMinus()
    {
        // PlayChangeBet reads the bet before F_SetSlotsMult changes it, so the sound follows the
        // bet as it was at the click.
        if (!m_isSpinRoll)
        {
            PlayChangeBet(false);
            m_ControlMgr.m_DBMgr.m_slotsDB.F_SetSlotsMult(false);
        }
                            
    }

    private void OnClickAdd()
    {
        if (!m_isSpinRoll)
        {
            PlayChangeBet(true);
            m_ControlMgr.m_DBMgr.m_slotsDB.F_SetSlotsMult(true);
        }
    }

    private void OnClickSpin()
    {
        if (!m_isSpinRoll)
        {
            // In the tutorial, the spin moves the overlay on and starts the 4-second wait that
            // replaces the m_ifSpining wait.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 0)
            {
                NoviceTipScr.OnSpin();
                m_ifNoviceTips = true;
                m_noviceTipsStart = true;
            }
            m_isSpinRoll = true;
            ChangeBtnState();

            // Any coin count is finished at its target first, so the cost comes off the settled
            // value. The cost is cast to long, which drops any fraction. The label drops later,
            // when the StartSpin delay runs out and StartGoldChange() finds the stored points
            // lower.
            m_IsGoldAdd = false;
            m_GoldNum = m_newGoldNum;
            m_StartChange = false;
            ShowGoldChange();
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(-(long)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);

            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
            {
                m_ifSpining = true;
            }

            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin, null, null);
            
        }

    }

    private void StartFreeSpin()
    {
        // Settles the coin display, grants experience equal to the bet without taking points,
        // sends StartSpin and asks for the result after m_spiningTime. Unlike OnClickSpin, it does
        // not check the tutorial setting.
        m_IsGoldAdd = false;
        m_StartChange = false;
        m_GoldNum = m_newGoldNum;
        ShowGoldChange();

        m_ControlMgr.m_DBMgr.m_LvDB.F_AddPlayerExp((int)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);

        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin, null, null);
        m_ifSpining = true;
        
    }

    /// <summary>
    /// 改变按钮可用性
    /// </summary>
    private void ChangeBtnState()
    {
        // The waiting animation plays only while the buttons take clicks.
        if (m_isSpinRoll)
        {
            WaitSpinAnim.F_StopPlay();
        }
        else
        {
            WaitSpinAnim.F_StartPlay();
        }

        bool isEnable = !m_isSpinRoll;

        // Turning off the colliders is what blocks clicks; the sprite names only change the look.
        SpinBox.enabled = isEnable;
        AddBox.enabled = isEnable;
        MinBox.enabled = isEnable;
        BuyBox.enabled = isEnable;

        if (isEnable)
        {
            SpinBG.spriteName = m_CanSpin;
            AddBG.spriteName = m_CanAdd;
            MinBG.spriteName = m_CanMin;
            BuyBG.spriteName = m_CanBuy;
        }
        else
        {
            SpinBG.spriteName = m_NotSpin;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
            BuyBG.spriteName = m_NotBuy;
        }
    }

    private void WinNumChange()
    {
        // A win count starts only when the new win is above the one on screen; otherwise the label
        // keeps its value. The speed is a quarter of the whole new win, not of the difference.
        // E.g. 0 to 400 runs at 100 per second for four seconds, and 300 to 400 takes one second.
        m_NewWinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;

        if (m_NewWinNum > m_winNum)
        {
            m_ChangeWinNum = m_winNum;
            m_WinChangeSpeed = ChangeGoldSpeedByValue(m_NewWinNum);
            m_IsWinChange = true;
        }
    }

    private void ShowWinNum()
    {

        float tempValue = m_winNum - (int)m_winNum;
        if (tempValue > 0)
        {
            WinNum.text = m_winNum.ToString("n2");
        }
        else
        {
            WinNum.text = m_winNum.ToString("n0");
        }
    }

    void OnChangeEnd()
    {
        m_IsWinChange = false;
    }

    
    // 音效
    private void InitScenceSpinEff()
    {
        // Button clips come from shared resources and spin clips from the current mission's pack.
        // Each background clip loads only when its name is not empty; otherwise it stays null.
        m_PlusBtnAudio = m_ControlMgr.m_SoundMgr.F_GetResAudioClip("Sound/UI/ClickPlus");
        m_MinusBtnAudio = m_ControlMgr.m_SoundMgr.F_GetResAudioClip("Sound/UI/ClickMinus");
        string misssionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_SpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(misssionName, "Spin");

        m_FreeSpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(misssionName, "FreeSpin");

        string soundName = m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound;

        if (soundName != string.Empty)
        {
            m_BGSoundAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(misssionName, soundName);
        }

        soundName = m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound;

        if (soundName != string.Empty)
        {
            m_BGFreeAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(misssionName, soundName);
        }
        
    }

    /// <summary>
    /// 播放转动音效
    /// </summary>
    private void PlaySpinEff()
    {
        // Does nothing when sound effects are off. Each clip starts only if it is not already
        // playing, so repeated spins keep one source per clip.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != 0)
        {
                // During free spins after the tutorial, the free-spin background replaces the
                // normal one. Without a free-spin background, the free-spin clip plays, or the
                // plain spin clip if there is none.
                if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == 1)
                {

                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty)
                    {

                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
                        {
                            if(m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                            {
                                m_BGSoundSource.Stop();
                            }
                        }

                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio))
                        {
                            m_BGFreeSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGFreeAudio, true);
                        }
                    }
                    else
                    {
                        if (m_FreeSpinAudio != null)
                        {
                            if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio))
                            {
                                m_FreeSpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinAudio, true);
                            }

                        }
                        else
                        {
                            if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                            {
                                m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                            }

                        }
                    }
                }
                else
                {
                    // Otherwise the mission's normal background clip plays if it has one, or else
                    // the spin clip.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
                    {
                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                        {
                            m_BGSoundSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGSoundAudio, true);
                        }
                    }
                    else
                    {
                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                        {
                            m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                        }

                    }
                }
        }
        
    }

    private void StopSpinEff()
    {
        // Stops only the free-spin and spin sources; the background sources keep playing. The null
        // checks cover sources this class never started.
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio)&&m_FreeSpinSource!=null)
        {
            m_FreeSpinSource.Stop();
        }

        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio) && m_SpinSource != null)
        {
            m_SpinSource.Stop();
        }
    }

    /// <summary>
    /// 更Bet的时候播放声音
    /// </summary>
    /// <param name="isAddBet"></param>
    private void PlayChangeBet(bool isAddBet)
    {
        // Runs before the bet changes. At a limit the opposite clip plays: plus at the maximum
        // gives the minus sound, and minus at the minimum gives the plus sound.
        float nowBet = m_ControlMgr.m_DBMgr.m_LvDB.V_UseBet;
       
        if (isAddBet)
        {
            if (nowBet == m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MinusBtnAudio, false);
            }
            else
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PlusBtnAudio, false);
            }
        }
        else
        {
            if (nowBet == m_ControlMgr.m_DBMgr.m_LvDB.V_MinBet)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PlusBtnAudio, false);
            }
            else
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MinusBtnAudio, false);
            }
        }
    }

    /// <summary>
    /// 停止免费特殊赏背景音效
    /// </summary>
    private void StopFreeSpinBGEff()
    {
        // Stops the free-spin background only after the last free spin; the normal background is
        // not restarted here.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum<=0)
        {
            if(m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound!=string.Empty)
            {
                if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio))
                {
                    m_BGFreeSource.Stop();
                }
            }
        }
    }

}
