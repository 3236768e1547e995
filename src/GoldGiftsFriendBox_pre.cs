/*
 * Shows the gold balance, a bag counter and buy, invite and gift buttons. A PlayerInfoChange event
 * compares the shown gold with the level DB. StartGoldChange then picks a direction and a speed
 * from the size of the change, and Update counts the displayed number toward the target until it
 * reaches it. Decreases jump straight to the new value unless a count is already running. The bag
 * counter is re-read every five seconds.
 */
using UnityEngine;

public class GoldGiftsFriendBox_pre : ViewBase, EventHandler
{

    public UILabel GoldNum;
    public TweenPosition GoldChangeObj;
    public ScenceAddCoins_pre addCoinsAnim;

    public UILabel BagNumLab;
    public GameObject BagFlags;
    

    bool m_StartChange = false;
    bool m_IsGoldAdd = false;

    /// <summary>
    /// Kept as double so the value can step by fractional amounts whatever the balance (a float
    /// loses small steps above 16,777,216). The displayed value is truncated to whole coins.
    /// </summary>
    double m_GoldNum;
    /// <summary>
    /// Target balance the counter is moving toward.
    /// </summary>
    double m_newGoldNum;
    double m_ChangeGoldNum;
    /// <summary>
    /// Coins per second. It is negative when counting down.
    /// </summary>
    float m_GoldChangeSpeed;
    /// <summary>
    /// Running value that holds the fractional progress between frames. m_GoldNum is its
    /// truncation.
    /// </summary>
    double m_ChangeingGold;

    float m_updateBagTimeGo;
    float m_updateBagTime = 5.0f;
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.PlayerInfoChange, this);

        //游戏刚刚进来不应该显示金币飘
        OnChangeEnd();
        // OnChangeEnd is called first, so the first PlayerInfoChange animates only the difference
        // from this starting balance.
        ChangeBagNum();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // The event's id and parameters are ignored. Any event for which the shown balance differs
        // from the DB starts a change.
        if (m_GoldNum != m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint)
        {
            StartGoldChange();
        }
    }

	void Update () 
    {
        if (m_StartChange)
        {
            m_ChangeingGold += Time.deltaTime * m_GoldChangeSpeed;
            // The cast to long truncates toward zero, so the label only ever shows whole coins.
            m_GoldNum = (long)m_ChangeingGold;
            if(m_IsGoldAdd)
            {
                // Overshoot is clamped to the target, which also stops the count.
                if (m_GoldNum >= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }
            else{
                if (m_GoldNum <= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }
            ShowGoldChange();
        }

        // After each refresh the timer goes back to 0, so this test keeps passing and the bag
        // count is re-read every 5 seconds.
        if(m_updateBagTimeGo < m_updateBagTime)
        {
            m_updateBagTimeGo += Time.deltaTime;
            if(m_updateBagTimeGo >= m_updateBagTime)
            {
                m_updateBagTimeGo = 0f;
                ChangeBagNum();
            }
        }
	}

    void ChangeBagNum()
    {
        int num = m_ControlMgr.m_DBMgr.m_LvDB.V_BagNum;
        if(num > 0)
        {
            BagNumLab.enabled = true;
            BagFlags.SetActive(true);

            BagNumLab.text = num.ToString();
        }
        else{
            BagNumLab.enabled = false;
            BagFlags.SetActive(false);
        }
    }

    private void ShowGoldChange()
    {
        GoldNum.text = m_GoldNum.ToString("n0");
    }

    private void StartGoldChange()
    {
        m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
        // Measured from the value currently shown, so a change that arrives mid-count continues
        // from there.
        m_ChangeGoldNum = m_newGoldNum - m_GoldNum;
        if (m_ChangeGoldNum != 0)
        {
            if (m_ChangeGoldNum > 0)
            {
                m_IsGoldAdd = true;
                m_GoldChangeSpeed = ChangeGoldSpeedByValue((float)m_ChangeGoldNum);
                m_ChangeingGold = m_GoldNum;
                m_StartChange = true;

                // The coin-fly animation plays only for increases.
                addCoinsAnim.F_StartPlay();
            }
            else
            {
                m_IsGoldAdd = false;
                m_GoldChangeSpeed = -1f * ChangeGoldSpeedByValue((float)m_ChangeGoldNum);
                // With no count running, a decrease is applied at once and no countdown is shown.
                if(!m_StartChange)
                {
                    m_GoldNum = m_newGoldNum;
                    ShowGoldChange();
                }
                else{
                    // If a count is already running, it turns around and heads down to the lower
                    // target from the current shown value.
                    m_ChangeingGold = m_GoldNum;
                    m_StartChange = true;
                }
                
            }
        }
    }

    #region 响应函数
    private void OnClickBuy()
    {
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
    }

    private void OnClickFriend()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.InviteFriend, string.Empty, null,string.Empty);
    }

    private void OnClickGift()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SendGift, string.Empty, null, string.Empty);
        }
        else
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NeedFBLogin, string.Empty, null,string.Empty);
        }
    }
    #endregion

    private void OnChangeEnd()
    {
        m_StartChange = false;
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
        GoldNum.text = m_GoldNum.ToString("n0");
    }

    /// <summary>
    /// Returns a count speed in coins per second. Within each power of ten, a change above half the
    /// upper bound uses a fixed speed of 3 × 10^k. Otherwise half the change is used, which takes
    /// about 2 seconds. Examples: 40 gives 20/s (2 s), 80 gives 30/s (about 2.7 s) and 700 gives
    /// 300/s (about 2.3 s). Changes of 10,000,000 or more use 60,000,000/s.
    /// </summary>
    private float ChangeGoldSpeedByValue(float ChangeNum)
    {
        float downSpeed = 0;
        // The sign is dropped here, and the caller applies the direction.
        ChangeNum = Mathf.Abs(ChangeNum);
        if (ChangeNum < 10)
        {
            if (ChangeNum > 5)
            {
                downSpeed = 3;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else if (ChangeNum < 100)
        {
            if (ChangeNum > 50)
            {
                downSpeed = 30;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else if (ChangeNum < 1000)
        {
            if (ChangeNum > 500)
            {
                downSpeed = 300;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else if (ChangeNum < 10000)
        {
            if (ChangeNum > 5000)
            {
                downSpeed = 3000;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else if (ChangeNum < 100000)
        {
            if (ChangeNum > 50000)
            {
                downSpeed = 30000;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else if (ChangeNum < 1000000)
        {
            if (ChangeNum > 500000)
            {
                downSpeed = 300000;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else if (ChangeNum < 10000000)
        {
            if (ChangeNum > 5000000)
            {
                downSpeed = 3000000;
            }
            else
            {
                downSpeed = ChangeNum / 2f;
            }
        }
        else
        {
            downSpeed = 60000000;
        }
        return downSpeed;
    }
}
