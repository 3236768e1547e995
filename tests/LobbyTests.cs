/*
 * Drives the lobby scene against the test server through the Play harness. Each test starts from
 * Lobby, which logs in as a guest with a chosen starting balance and waits for the tiles and the
 * first sync. It then sends UI messages to named objects and checks labels, sprites, the balance
 * in the level DB and files in the save folder. Play.Until polls until a condition holds or a
 * named object appears, and fails with the given message otherwise, so steps wait on the screen
 * rather than on fixed times. Tests that call Restart rely on what was set before it still being
 * there on the next start.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The lobby ("Scence"): machine tiles, packs, free coins, daily bonus, tutorial, notice, more gold.
public class LobbyTests
{
    // Into the lobby, once the tiles are laid out and the first sync with the server is in.
    static Play Lobby(bool ftp = false, long gold = 5000)
    {
        // ftp goes to Play as it stands; only the download test sets it, and that test then
        // expects tile 1 to need a download.
        Play play = new Play(ftp);
        // The starting balance is set before the guest login, because the login takes the balance
        // from the server; Gold and the coin labels are later checked against this value.
        play.Server.StartGold = gold;
        play.GuestToLobby();
        // Mission_23 is the last of the 24 tiles on four pages of six, and "Collect 1,200" shows
        // that the first sync has filled the free-coins box, so later asserts don't race the
        // layout. If the wait throws, the Play is disposed before the exception goes on, since no
        // caller's using block holds it yet.
        try { play.Until(() => Host.Find("MissionGroup_3/Mission_23") != null && Play.Label("CollectBox_pre/CollectNum") == "Collect 1,200", "the lobby never settled"); }
        catch { play.Dispose(); throw; }
        return play;
    }

    /// <summary>
    /// Reads the balance from the level DB rather than from the label, so it can run ahead of the
    /// coins label while that counts up, as GetMoreGoldAddsItsCoins shows.
    /// </summary>
    static long Gold(Play play)
    {
        return play.Control.m_DBMgr.m_LvDB.V_GetNowPoint;
    }

    [Fact]
    public void MachineGridPagesShowLocksRaceComingSoonAndTheLastPage()
    {
        using (Play play = Lobby())
        {
            // 18 machines and the coming-soon tiles fill four pages of six.
            Assert.Null(Host.Find("Mission_0/LockObj"));
            // A new player is below level 2, so tile 5 shows its lock with the level it needs,
            // while tile 0 has no lock at all.
            Assert.Equal("Reach level 2 to unlock", Play.Label("Mission_5/LockObj/UnLockInfo"));
            // Tile 3 carries a race panel whose pool is shown with thousands separators; tile 4
            // has none.
            Assert.Equal("100,000", Play.Label("Mission_3/RacePanel/PoolNum"));
            Assert.Null(Host.Find("Mission_4/RacePanel"));
            // Tile 18 is a coming-soon tile: it shows its machine's icon, but its touch box is off
            // so taps never reach it.
            Assert.Equal("VampireCash", Host.Find("Mission_18/MissionIcon").GetComponent<UISprite>().spriteName);
            Assert.False(Host.Find("Mission_18/TouchBox").GetComponent<BoxCollider>().enabled);
            UICenterOnChild pager = Host.Find("SelScenceMgr/ChildRoot").GetComponent<UICenterOnChild>();
            // Pressing page 0, then page 1, then releasing on page 2 is expected to leave page 1
            // centred, so the release point does not pick the page.
            play.Send("MissionGroup_0", "OnClickDown");
            play.Send("MissionGroup_1", "OnClickDown");
            play.Send("MissionGroup_2", "OnClickUp");
            Assert.Equal("MissionGroup_1", pager.centeredObject.name);
            // The page of the machine last played opens at the next start.
            play.Control.m_DBMgr.m_MissionDB.V_NowGroupIndex = 2;
            // The group index is set just before Restart, so the next start reads page index 2 as
            // the last one played.
            play.Restart();
            play.Until(() => Application.loadedLevelName == "Scence" && Host.Find("MissionGroup_3") != null, "no lobby after the restart");
            // Index 2 puts the pages' root at x = -2560, two page widths of 1280 to the left.
            Assert.Equal(-2560f, Host.Find("SelScenceMgr/ChildRoot").transform.localPosition.x);
        }
    }

    [Fact]
    public void TappingAShippedMachineLoadsItsPackAndOpensTheGame()
    {
        using (Play play = Lobby())
        {
            // Tile 0 is shipped with the game: one tap goes straight to the Game scene with no
            // download prompt, and the Classic pack then counts as loaded.
            play.Send("Mission_0", "OnClick");
            play.Until(() => Application.loadedLevelName == "Game" && Host.Find("GameConsole_pre") != null, "the game never opened");
            Assert.Equal("Classic", play.Control.m_DBMgr.m_slotsDB.V_NowMission.name);
            Assert.True(play.Control.m_ResHelper.F_IsLoadResPack("Classic"));
            // No exception may have been recorded from game code across the scene change.
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AMachinePackDownloadsAfterConfirmingThenTheMachineOpens()
    {
        using (Play play = Lobby(true))
        {
            // With ftp on, tile 1 starts out showing the marker for a pack that still needs a
            // download.
            Assert.NotNull(Host.Find("Mission_1/DownObj/NeedDownImg"));
            play.Send("Mission_1", "OnClick");
            play.Until("ConfireDownLoad_pre(Clone)");
            Assert.Equal("Download Ocean now?", Play.Label("ConfireDownLoad_pre(Clone)/InfoLab"));
            play.Send("ConfireDownLoad_pre(Clone)", "OnClickYes");
            // A second tap while it downloads tells how far it is.
            play.Send("Mission_1", "OnClick");
            play.Until("DownLoadInfo_pre(Clone)");
            // The percentage is whatever the transfer has reached, so only its shape is matched,
            // for example "Downloading... 37%".
            Assert.Matches(@"^Downloading\.\.\. \d+%$", Play.Label("DownLoadInfo_pre(Clone)/InfoLab"));
            play.Send("DownLoadInfo_pre(Clone)", "OnClickYes");
            // The download is done once the tile drops its DownObj, and by then the pack file is
            // in ms under the save folder.
            play.Until(() => Host.Find("Mission_1/DownObj") == null, "the tile still offers the download");
            Assert.True(File.Exists(Path.Combine(play.SaveDir, "ms/Ocean.assetbundle")));
            // Only a tap after the download opens the machine.
            play.Send("Mission_1", "OnClick");
            play.Until(() => Application.loadedLevelName == "Game" && Host.Find("GameConsole_pre") != null, "the game never opened");
            Assert.Equal("Ocean", play.Control.m_DBMgr.m_slotsDB.V_NowMission.name);
        }
    }

    [Fact]
    public void FreeCoinsClaimedWhenReadyRaiseTheCoins()
    {
        // A rich player's coins count up to the last coin.
        using (Play play = Lobby(gold: 300000001))
        {
            // 300,000,001 plus the 1,200 free coins makes 300,001,201, so the wait checks that the
            // count-up lands on the exact last coin of a nine-digit balance.
            play.Send("CollectBox_pre", "OnClick");
            play.Until(() => Play.Label("GoldGiftsFriendBox_pre/GoldNum") == "300,001,201", "the coins did not rise");
            Assert.Equal(play.Server.StartGold + 1200, Gold(play));
            // After a claim the box shows the next payout, 200 coins, with a countdown starting at
            // 0.
            Assert.StartsWith("Collect 200 coins in 0", Play.Label("CollectBox_pre/ContionNum"));
        }
    }

    [Fact]
    public void ClaimingTooEarlyOrTappingALockedMachineIsRefused()
    {
        using (Play play = Lobby())
        {
            play.Send("CollectBox_pre", "OnClick");
            play.Until(() => Gold(play) == play.Server.StartGold + 1200, "no claim");
            // A second claim straight after the first is refused with the system error alert and
            // adds nothing.
            play.Send("CollectBox_pre", "OnClick");
            play.Until("GameSysErr_pre(Clone)");
            Assert.Equal(play.Server.StartGold + 1200, Gold(play));
            // After a little over a second the box switches to its not-ready button.
            Host.Wait(1.1f);
            Assert.True(Host.Find("CollectBox_pre/CollectBtnNot").GetComponent<UISprite>().enabled);
            // A tap on the locked tile 5 stays in the lobby and starts the lock's ShowLockAnim
            // tween instead of loading a machine.
            play.Send("Mission_5", "OnClick");
            Host.Frames(2);
            Assert.Equal("Scence", Application.loadedLevelName);
            Assert.True(Host.Find("Mission_5/LockObj/ShowLockAnim").GetComponent<TweenPosition>().enabled);
        }
    }

    [Fact]
    public void DailyBonusShowsAtTheNextStartAndCollectAddsTheDaysCoins()
    {
        using (Play play = Lobby())
        {
            // Restart counts as the next start, which brings up the daily bonus; this bonus offers
            // 500 coins.
            play.Restart();
            play.Until("DayBonus_pre(Clone)");
            Assert.Equal("500", Play.Label("DayBonus_pre(Clone)/CollectNumLab"));
            play.Send("DayBonus_pre(Clone)", "OnClickCollect");
            play.Until(() => Gold(play) == play.Server.StartGold + 500, "the daily bonus was not added");
            // Collecting also closes the bonus popup.
            Assert.Null(Host.Find("DayBonus_pre(Clone)"));
        }
    }

    [Fact]
    public void ANewPlayersTutorialEndsSaved()
    {
        using (Play play = Lobby())
        {
            // A new guest's lobby opens the tutorial with its welcome alert.
            play.Until("NoviceTipsScence_pre/WelcomeAlert");
            play.Send("NoviceTipsScence_pre", "OnClickStart");
            Assert.NotNull(Host.Find("NoviceTipsScence_pre/Anim1_Obj"));
            // Tapping the free-coins box during step one moves the tutorial on to step two.
            play.Send("CollectBox_pre", "OnClick");
            play.Until("NoviceTipsScence_pre/Anim2_Obj");
            play.Send("NoviceTipsScence_pre", "OnClickClosed");
            Assert.Null(Host.Find("NoviceTipsScence_pre"));
            // Closing the tutorial saves the done flag in the setting DB and as the last
            // comma-separated field of le.ach, read with its line end trimmed.
            Assert.Equal(1, play.Control.m_DBMgr.m_SettingDB.V_NoviceTips);
            Assert.EndsWith(",1", File.ReadAllText(Path.Combine(play.SaveDir, "le.ach")).Trim());
        }
    }

    [Fact]
    public void TheServersNoticeShowsWhenTheTimerAsks()
    {
        using (Play play = Lobby())
        {
            play.Server.NoticeText = "Double coins tonight";
            // theout is called directly with null arguments, so the notice check runs at once
            // instead of waiting for the timer; the popup must show the text just given to the
            // server.
            play.Control.m_DBMgr.theout(null, null);
            play.Until("PostInfo(Clone)");
            Assert.Equal("Double coins tonight", Play.Label("PostInfo(Clone)/PostInfo"));
        }
    }

    [Fact]
    public void GetMoreGoldAddsItsCoins()
    {
        using (Play play = Lobby())
        {
            // Get more gold adds 2,000 to the DB balance before the message returns, while the
            // label only reaches 7,000 (5,000 + 2,000) after counting up.
            play.Send("ScenceView", "OnClickGetMoreGold");
            Assert.Equal(play.Server.StartGold + 2000, Gold(play));
            play.Until(() => Play.Label("GoldGiftsFriendBox_pre/GoldNum") == "7,000", "the coins label did not rise");
        }
    }
}
