/*
 * Shows one tile of a five-day daily bonus strip. On Start it compares the player's collected day
 * count from the level database with this tile's DayNum and picks a collected, can-collect or
 * locked look. It then fills the bonus amount from dayBonus and sets the localized labels.
 * ShowBGImg chooses between two sprite pairs, one for day 1 and one for every other day.
 */
using UnityEngine;

public class DayBonusItem_pre : ViewBase
{
    public UISprite BackGround;
    public UISprite Collected;
    public UISprite GoldDay;      //用于第5天，判断是否可领取
    public UILabel DayNumStr;
    public UILabel BonusStr;
    public UILabel CoinsStr;

    private int m_CollectDay;

    /// <summary>
    /// Set per tile; it is compared with the collected day and also used as the string key into
    /// dayBonus, so tile 3 reads dayBonus["3"].
    /// </summary>
    public int DayNum=1;  //代表第几天

    private string m_notCollect = "DefaultBg";
    private string m_CanCollect = "CanCollectBg";
    private string m_notCollectFirst = "DefaultBgFirst";
    private string m_CanCollectFirst = "CanCollectBgFirst";

	void Start () {
        safeUseDB();
        ShowDayBonusInfo();
        ShowCanGetGold();
        DayNumStr.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10043),DayNum);
        CoinsStr.text = m_ControlMgr.m_DBMgr.F_GetStrById(10044);
	}

    /*
     * 玩家游戏信息
     *  "DayPayBonus":
        {
            "day": 2,   //第几天
            "dayBonus"://每天的奖励
            {
                "1": "500"
            }
        }
     */

    void ShowDayBonusInfo()
    {
        // Example with day 2: tiles 1 and 2 show as collected, tile 3 can be collected, and tiles
        // 4 and 5 are locked. Once day reaches 5 or more, tile 5 stays collectable and tiles 1 to
        // 4 show as collected.
        m_CollectDay = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.day;
        if (m_CollectDay < 5)
        {
            if (m_CollectDay >= DayNum)         //收集完成
            {
                ShowCollected(); 
            }
            else if (m_CollectDay+1 == DayNum) //可收集
            {
                ShowCanCollect();
            }
            else                               //不可收集 
            {
                ShowNotCollect();
            }
        }
        else if(DayNum == 5)
        {
            ShowCanCollect();
        }
        else
        {
            ShowCollected();
        }
    }
    
    /*
     * 已经收集的状态
     */ 
    void ShowCollected()  
    {
        ShowBGImg(false);
        // The grey tint is added on top of the sprite swap; ShowCanCollect and ShowNotCollect do
        // not set the color back.
        BackGround.color = new Color(128/255f,128/255f,128/255f);
        Collected.enabled = true;
        BonusStr.enabled = false;
        CoinsStr.enabled = false;
    }
    /*
     * 可收集的状态
     */ 
    void ShowCanCollect()
    {
        ShowBGImg(true);
        Collected.enabled = false;
        BonusStr.enabled = true;
        CoinsStr.enabled = true;
    }
    /*
     * 不可收集的状态
     */ 
    void ShowNotCollect()
    {
        ShowBGImg(false);
        Collected.enabled = false;
        BonusStr.enabled = true;
        CoinsStr.enabled = true;
    }

    /*
     * 显示背景颜色状态
     */ 
    void ShowBGImg(bool canCollect)
    {
        if (DayNum == 1)
        {
            if (canCollect)
            {
                BackGround.spriteName = m_CanCollectFirst;
            }
            else
            {
                BackGround.spriteName = m_notCollectFirst;
            }
        }
        else
        {
            if (canCollect)
            {
                BackGround.spriteName = m_CanCollect;
            }
            else
            {
                BackGround.spriteName = m_notCollect;
            }
        }
    }

    /*
     * 显示可领取的金额
     */ 
    void ShowCanGetGold()
    {
        // Reads the amount for this tile's day, with DayNum turned into its string key.
        BonusStr.text = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.dayBonus[DayNum.ToString()];
    }
}
