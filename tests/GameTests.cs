/*
 * Plays the real game through the Play harness: each test enters a machine, queues the test
 * server's icon grid for the next spin, presses buttons by sending their click messages to objects
 * found by path, waits with Until for the scene to settle and then checks the shown labels against
 * the coin balance kept in DBMgr. The helpers below wrap the common waits and spins, and every
 * test ends by asserting the engine recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    // Into Classic; tutorial = a new player's first visit, else the spin button is ready too.
    static Play ToGame(Play play, bool tutorial = false)
    {
        play.ToGame(0, tutorial);
        // The tutorial test waits on its own tip objects instead, so the spin-ready wait is
        // skipped for it.
        if (!tutorial) WaitSpinReady(play);
        return play;
    }

    // The spin button unlocked and the coins counted to the player's balance.
    static void WaitSpinReady(Play play)
    {
        // All three must hold together: the button sprite back to "spin", no alert open, and the
        // gold label equal to the stored balance with thousand separators (5000 reads "5,000").
        // The string is the failure text Until reports.
        play.Until(() => Host.Find("GameConsole_pre/SpinBG").GetComponent<UISprite>().spriteName == "spin" && Alert() == null
            && Play.Label("GameConsole_pre/GoldNum") == play.Control.m_DBMgr.m_LvDB.V_GetNowPoint.ToString("n0"), "the spin never ended");
    }

    /// <summary>
    /// WaitSpinReady reads a null result as no alert showing.
    /// </summary>
    static GameObject Alert() { return Host.Find("Camera/alertCamera"); }

    static void Spin(Play play, string icons = null)
    {
        // With no icons nothing is queued; the win test shows such a spin paying nothing, since
        // its balance counts only the first win.
        if (icons != null) play.Server.QueueSpin(new Dictionary<string, string> { { "icons", icons } });
        play.Send("GameConsole_pre", "OnClickSpin");
        WaitSpinReady(play);
    }

    // The stopped strip's three cells in the window, bottom to top (a fourth, random one waits above).
    static string Reel(string row)
    {
        UISprite[] cells = Host.Find(row).GetComponentsInChildren<Slots_RowPre>()[0].GetComponentsInChildren<UISprite>();
        // Skip and Take keep the three cells before the last: with six sprites a to f, Skip(2)
        // leaves c,d,e,f and Take(3) gives c,d,e.
        return string.Join(",", cells.Skip(cells.Length - 4).Take(3).Select(c => c.spriteName));
    }

    /// <summary>
    /// Read three icons per reel, bottom to top, as Reel reads them back; the tests use this grid
    /// as a spin that pays nothing (one at a bet of 50 leaves StartGold - 50).
    /// </summary>
    const string Lose = "1,2,3,4,5,6,7,8,9,1,2,3,4,5,6";
    /// <summary>
    /// Puts icon 1 in the middle cell of all five reels; reel 2 is 4,1,5, which Reel("Row_2") reads
    /// back in the win test.
    /// </summary>
    const string MiddleRowOfOnes = "2,1,3,4,1,5,6,1,7,8,1,9,2,1,3";

    [Fact]
    public void BetStepsThroughThePlayersBetsAndIsKeptPerMachine()
    {
        using (Play play = ToGame(new Play()))
        {
            Assert.Equal("25", Play.Label("GameConsole_pre/TotalBet"));
            // Bets step through set amounts, not by a fixed increment: from 25 two presses reach
            // 125 and one back gives 50; the steps seen in these tests are 25, 50, 125 and 250.
            play.Send("GameConsole_pre", "OnClickAdd");
            play.Send("GameConsole_pre", "OnClickAdd");
            Assert.Equal("125", Play.Label("GameConsole_pre/TotalBet"));
            play.Send("GameConsole_pre", "OnClickMinus");
            Assert.Equal("50", Play.Label("GameConsole_pre/TotalBet"));
            Spin(play, Lose);
            // A losing spin costs exactly the bet.
            Assert.Equal(play.Server.StartGold - 50, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            play.Send("SlotsPanelMgr", "OnClickBackChapter");
            // The lobby's level is named "Scence" and the machine's "Game"; Until waits for both
            // the level and an object in it.
            play.Until(() => Application.loadedLevelName == "Scence" && Host.Find("MissionGroup_0/Mission_0") != null, "no way back to the lobby");
            play.Send("MissionGroup_0/Mission_0", "OnClick");
            play.Until(() => Application.loadedLevelName == "Game" && Host.Find("Camera/GameView") != null, "the game never opened again");
            // Still 50 after leaving and coming back: the bet is kept for the machine.
            Assert.Equal("50", Play.Label("GameConsole_pre/TotalBet"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void SpinsStopOnTheServersGridShowTheWinAndCountTheCoins()
    {
        using (Play play = ToGame(new Play()))
        {
            Spin(play, MiddleRowOfOnes);
            long win = (long)play.Control.m_DBMgr.m_slotsDB.V_LastWin;
            // On failure the message dumps the scene and the recorded exceptions.
            Assert.True(win > 0, Host.Show() + string.Join("\n", EngineLoop.Exceptions));
            Assert.Equal(win.ToString("n0"), Play.Label("GameConsole_pre/WinNum"));
            Assert.NotNull(Host.Find("SlotsWinLineMgr/reward_0"));
            Assert.Equal("4,1,5", Reel("Row_2"));
            Spin(play, Lose);
            Spin(play);
            // Three spins at 25 cost 75 and only the first paid, so the balance is StartGold - 75
            // + win.
            Assert.Equal(play.Server.StartGold - 75 + win, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    // A winning symbol's own animation (icon 8 here) ends after its frames.
    [Fact]
    public void AWinningSymbolsAnimationEndsByItself()
    {
        using (Play play = ToGame(new Play()))
        {
            // Icon 8 sits in the middle cell of the first four reels.
            Spin(play, "2,8,3,4,8,5,6,8,7,1,8,9,2,3,4");
            UISprite anim = Host.Find("reward_0/Box_0/SpecAnimImg").GetComponent<UISprite>();
            Assert.Equal("Anim_icon_8_Anim", anim.atlas.name);
            play.Until(() => !anim.enabled, "the icon 8 animation never ended");
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void FreeSpinsRunByThemselvesWithoutCostThenShowTheirTotal()
    {
        using (Play play = ToGame(new Play()))
        {
            // Three 13s in the middle of the first three reels, with newfree 2, start two free
            // spins; the next two queued grids are those spins, paying 50 and then nothing.
            play.Server.QueueSpin(new Dictionary<string, string> { { "icons", "2,13,3,4,13,5,6,13,7,8,2,9,2,4,3" }, { "newfree", "2" } });
            play.Server.QueueSpin(new Dictionary<string, string> { { "icons", MiddleRowOfOnes } });
            play.Server.QueueSpin(new Dictionary<string, string> { { "icons", Lose } });
            play.Send("GameConsole_pre", "OnClickSpin");
            play.Until("FreeSpinStart_pre(Clone)/StartFreeSpinObj/FreeSpinNum");
            Assert.Equal("2", Play.Label("StartFreeSpinObj/FreeSpinNum"));
            Assert.Null(Host.Find("FreeSpinStart_pre(Clone)/MoreFreeSpinObj"));
            // Taken after the trigger spin has paid its bet, so later changes come from the free
            // spins alone.
            long coins = play.Control.m_DBMgr.m_LvDB.V_GetNowPoint;
            play.Send("FreeSpinStart_pre(Clone)", "OnClickStart");
            play.Until("FreeSpinEnd_pre(Clone)");
            // Free spins play on the pack's free-spin background; its own comes back after them.
            UIAtlas back = Host.Find("SlotsRewardMgr/BackGroundImg").GetComponent<UISprite>().atlas;
            Assert.Equal("FreeSpinBG", back.spriteMaterial.mainTexture.name);
            Assert.Equal("2", Play.Label("FreeSpinEnd_pre(Clone)/FreeTime"));
            // 50 is the MiddleRowOfOnes free spin; the Lose one adds nothing.
            Assert.Equal("50", Play.Label("FreeSpinEnd_pre(Clone)/WinGold"));
            Assert.Equal("2", Play.Label("ShowFreeSpin_pre/FreeNumAllLab"));
            Assert.Equal("50", Play.Label("ShowFreeSpin_pre/FreeBonusAllLab"));
            // The balance rises by the whole 50, so free spins charge no bet.
            Assert.Equal(coins + 50, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            play.Send("FreeSpinEnd_pre(Clone)", "OnClickClose");
            WaitSpinReady(play);
            // The same atlas is read again after the close, now with the machine's own background.
            Assert.Equal("slots", back.spriteMaterial.mainTexture.name);
            Spin(play, Lose);
            // coins + 50 from the free spins - 25 for this losing spin.
            Assert.Equal(coins + 25, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void LevelUpShowsTheNewLevelAndBonusThenTheMachineItOpens()
    {
        using (Play play = ToGame(new Play()))
        {
            // From 25, three presses reach the 250 bet checked next.
            for (int i = 0; i < 3; i++) play.Send("GameConsole_pre", "OnClickAdd");
            Assert.Equal("250", Play.Label("GameConsole_pre/TotalBet"));
            play.Server.QueueSpin(new Dictionary<string, string> { { "icons", Lose } });
            play.Send("GameConsole_pre", "OnClickSpin");
            play.Until("PlayerLevelUp_pre(Clone)/LvNum");
            Assert.Equal("2", Play.Label("PlayerLevelUp_pre(Clone)/LvNum"));
            Assert.Equal("2,000", Play.Label("PlayerLevelUp_pre(Clone)/BonusNum"));
            play.Send("PlayerLevelUp_pre(Clone)", "OnClickShowBonus");
            play.Until("UnLockNewMission_pre(Clone)");
            Assert.Equal("Safari", play.Control.m_DBMgr.m_LvDB.V_LvUpOpenMission);
            play.Send("UnLockNewMission_pre(Clone)", "OnClickClose");
            WaitSpinReady(play);
            Assert.Equal("2", Play.Label("LvExpShow_pre/LvNum"));
            // StartGold - 250 for the losing spin + the 2,000 level bonus.
            Assert.Equal(play.Server.StartGold - 250 + 2000, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Spin(play, Lose);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void TappingTheLevelBarShowsTheServersWinStats()
    {
        using (Play play = ToGame(new Play()))
        {
            Spin(play, MiddleRowOfOnes);
            Spin(play, Lose);
            play.Send("LvExpShow_pre", "OnClick");
            // The stats arrive after the click, so the label is polled; 50 is the MiddleRowOfOnes
            // win at a bet of 25.
            play.Until(() => Play.Label("LvExpShow_pre/BigWin") == "50", "the stats never came");
            Assert.Equal("2:1", Play.Label("LvExpShow_pre/RatioWin"));
            Assert.Equal("0", Play.Label("LvExpShow_pre/FreeSpin"));
            Assert.Equal("0", Play.Label("LvExpShow_pre/BonusWon"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ASpinTheCoinsCannotPayShowsTheOfferAndDoesNotSpin()
    {
        Play p = new Play();
        // Set before ToGame so the player enters with exactly one minimum bet of coins.
        p.Server.StartGold = 25;
        using (Play play = ToGame(p))
        {
            // Raises the bet to 50, past the 25-coin balance.
            play.Send("GameConsole_pre", "OnClickAdd");
            Assert.Equal("50", Play.Label("GameConsole_pre/TotalBet"));
            // Too few coins opens the shop first; closing it brings the not-enough-coins box, and
            // after both the balance is untouched and the bet is back at 25.
            play.Send("GameConsole_pre", "OnClickSpin");
            play.Until("Shop_pre(Clone)");
            play.Send("Shop_pre(Clone)", "OnClickClose");
            play.Until("NotEnoughCoinBox_pre(Clone)");
            play.Send("NotEnoughCoinBox_pre(Clone)", "OnClickClose");
            WaitSpinReady(play);
            Assert.Equal("25", Play.Label("GameConsole_pre/GoldNum"));
            Assert.Equal("25", Play.Label("GameConsole_pre/TotalBet"));
            // A bet of the whole balance is taken at once, leaving no coins.
            play.Server.QueueSpin(new Dictionary<string, string> { { "icons", Lose } });
            play.Send("GameConsole_pre", "OnClickSpin");
            // Checked right after the send, before any wait.
            Assert.Equal(0, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            WaitSpinReady(play);
            Assert.Equal("0", Play.Label("GameConsole_pre/GoldNum"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ANewPlayersFirstVisitIsTheTutorialWithItsBuiltInResult()
    {
        using (Play play = ToGame(new Play(), tutorial: true))
        {
            play.Until("NoviceTipsGame_pre/Anim1_Obj");
            // This back press does not leave the machine during the tutorial: the level is still
            // Game at the check below.
            play.Send("SlotsPanelMgr", "OnClickBackChapter");
            play.Send("GameConsole_pre", "OnClickSpin");
            // No grid is queued; the tutorial shows its own 999 win and grid.
            play.Until(() => Play.Label("GameConsole_pre/WinNum") == "999", "the tutorial's win never showed");
            Assert.Equal("1,3,1", Reel("Row_1"));
            // Only the 25 bet leaves the balance; the 999 shown is not added.
            Assert.Equal(play.Server.StartGold - 25, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            play.Until("NoviceTipsGame_pre/CoinPic");
            play.Send("NoviceTipsGame_pre", "OnClickOK");
            play.Until("NoviceTipsGame_pre/Anim2_Obj");
            Assert.Equal("Game", Application.loadedLevelName);
            play.Send("RaceingPanel_pre", "OnClickBackHome");
            play.Until(() => Application.loadedLevelName == "Scence" && Host.Find("Camera/ScenceView") != null, "the tutorial never led back to the lobby");
            Assert.Equal(1, play.Control.m_DBMgr.m_SettingDB.V_NoviceTips);
            // The lobby shows 5,000 rather than the StartGold - 25 the tutorial spin left.
            play.Until(() => Play.Label("GoldGiftsFriendBox_pre/GoldNum") == "5,000", "the lobby never showed the server's coins");
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void ThreeBonusIconsLeaveTheReelsForTheBonusRound()
    {
        using (Play play = ToGame(new Play()))
        {
            Spin(play, Lose);
            // Three 12s in the middle of the first three reels take the game to the MiniGame
            // level.
            play.Server.QueueSpin(new Dictionary<string, string> { { "icons", "2,12,3,4,12,5,6,12,7,8,2,9,2,4,3" } });
            play.Send("GameConsole_pre", "OnClickSpin");
            play.Until(() => Application.loadedLevelName == "MiniGame", "no mini game");
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AFailedSpinRequestGivesTheBetBackAndFreesTheButton()
    {
        using (Play play = ToGame(new Play()))
        {
            // Every spin request fails on the server until the Clear below.
            play.Server.FailActions.Add("spin");
            Spin(play);
            // Still the full 5,000: the failed spin's bet was given back.
            Assert.Equal("5,000", Play.Label("GameConsole_pre/GoldNum"));
            play.Server.FailActions.Clear();
            Spin(play, Lose);
            // One 25 bet after the failure: 5,000 - 25.
            Assert.Equal("4,975", Play.Label("GameConsole_pre/GoldNum"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}
