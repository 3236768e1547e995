using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The machine's specials (wilds, clone, combined block, collection bar, big wins) and the race.
public class SpecialsTests
{
    // The server's next spin forced to these icons and features (a plain losing grid unless given); the server works out what pays.
    static void Queue(Play play, params string[] kv)
    {
        Dictionary<string, string> q = new Dictionary<string, string> { { "icons", "1,2,3,4,5,6,7,8,9,1,2,3,4,5,6" } };
        for (int i = 0; i < kv.Length; i += 2) q[kv[i]] = kv[i + 1];
        play.Server.QueueSpin(q);
    }

    static void Spin(Play play, params string[] kv)
    {
        Queue(play, kv);
        play.Send("GameConsole_pre", "OnClickSpin");
    }

    // The spin button is back and no popup is open.
    static bool SpinReady()
    {
        return Host.Find("GameConsole_pre/SpinBG").GetComponent<UISprite>().spriteName == "spin" && !Host.Find("ControlManager").GetComponent<ControlManager>().m_AlertMgr.F_IsHasAlert();
    }

    static int Icon(Play play, int cell)
    {
        return play.Control.m_DBMgr.m_slotsDB.F_GetIconIntByIndex(cell);
    }

    [Fact]
    public void ChangeWildStandingWildAndLongIconPlayOnTheirCells()
    {
        using (Play play = new Play().ToGame())
        {
            Spin(play, "isWildCh", "4,7");
            play.Until("SlotsRewardMgr/ChangingAnim");
            play.Until(() => Host.Find("SlotsRewardMgr/wildAnim_4") != null && Host.Find("SlotsRewardMgr/wildAnim_7") != null, "no wilds on cells 4 and 7");
            play.Until(SpinReady, "the change-wild spin never ended");

            Spin(play, "icons", "1,2,3,11,11,11,7,8,9,1,2,3,4,5,6", "isExpWild", "4");
            play.Until("SlotsRewardMgr/StandWild_4");
            play.Until(SpinReady, "the standing-wild spin never ended");

            Spin(play, "icons", "1,2,3,14,14,14,7,8,9,1,2,3,4,5,6");
            play.Until(SpinReady, "the long-icon spin never ended");
            // The reel's three cells hold the long icon's three pieces.
            Assert.Equal(new[] { 17, 18, 19 }, new[] { Icon(play, 3), Icon(play, 4), Icon(play, 5) }.OrderBy(x => x));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void CloneCopiesItsReelOntoTheNext()
    {
        using (Play play = new Play().ToGame())
        {
            // The clone turns the third reel into 8s.
            Spin(play, "icons", "8,2,3,8,8,8,4,5,6,7,1,2,3,4,5", "isVampire", "1_8");
            play.Until("Slots_5_3Pre/Clone_1");
            play.Until(() => SpinReady() && Host.Find("Slots_5_3Pre/Clone_1") == null, "the clone never left");
            Assert.Equal(new[] { 8, 8, 8 }, new[] { Icon(play, 6), Icon(play, 7), Icon(play, 8) });
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void CombinedBlockPlaysItsMovieThenTheBlock()
    {
        using (Play play = new Play().ToGame())
        {
            Spin(play, "icons", "1,2,3,4,5,6,1,2,3,1,2,3,4,5,6", "isSymbol", "2_3");
            play.Until("alertCamera/PlayGameMovie_pre(Clone)");
            Assert.Equal("CombMovie.mp4", Host.Find("PlayGameMovie_pre(Clone)/PlayMovie").GetComponent<MMT.MobileMovieTexture>().Path);
            play.Until("SlotsRewardMgr/block");
            Assert.Null(Host.Find("PlayGameMovie_pre(Clone)"));
            play.Until(SpinReady, "the block spin never ended");
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    // Classic collects diamonds, the downloaded pack's machines tellers: ten fill the bar.
    [Theory]
    [InlineData(0, "DiamondBar")]
    [InlineData(1, "TellersBar")]
    public void DiamondsFillTheBarThenTheBonusPaysItsCoins(int tile, string bar)
    {
        using (Play play = new Play(ftp: tile > 0).ToGame(tile))
        {
            long cost = long.Parse(Play.Label("GameConsole_pre/TotalBet"));
            play.Until(SpinReady, "the machine never got ready");
            Spin(play, "icons", "16,2,3,4,16,6,7,8,9,1,2,3,4,5,6");
            play.Until(bar + "/new_1/DiamondPoint");
            play.Until(() => SpinReady() && Play.Label(bar + "/NowDiamond") == "2", "the diamonds never reached the bar");

            Spin(play, "icons", "16,16,16,16,16,16,16,16,9,1,2,3,4,5,6");
            play.Until("alertCamera/DiamondBonus_Pre(Clone)");
            Assert.Equal("100", Play.Label("DiamondBonus_Pre(Clone)/BonusLab"));
            string shown = Play.Label("GameConsole_pre/GoldNum");
            play.Send("DiamondBonus_Pre(Clone)", "OnClickClose");
            play.Until(SpinReady, "the bonus never ended");
            play.Until(() => Play.Label("GameConsole_pre/GoldNum") == (long.Parse(shown.Replace(",", "")) + 100).ToString("n0"), "the bonus coins never showed");
            Assert.Equal(play.Server.StartGold - 2 * cost + 100, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    // Until the spin ends or the rate prompt shows; a level-up and the machine it unlocks on the way are taken.
    static void Settle(Play play)
    {
        string[] taps = { "PlayerLevelUp_pre(Clone) OnClickShowBonus", "UnLockNewMission_pre(Clone) OnClickClose" };
        while (true)
        {
            play.Until(() => SpinReady() || Host.Find("GoToRate_pre(Clone)") != null || taps.Any(t => Host.Find(t.Split(' ')[0]) != null), "the win never ended");
            if (SpinReady()) Host.Wait(3);
            string tap = taps.FirstOrDefault(t => Host.Find(t.Split(' ')[0]) != null);
            if (tap == null && (SpinReady() || Host.Find("GoToRate_pre(Clone)") != null)) return;
            if (tap == null) continue;
            play.Send(tap.Split(' ')[0], tap.Split(' ')[1]);
        }
    }

    [Fact]
    public void FiveInARowBigAndMegaWinsAnticipationAndTheRatePrompt()
    {
        using (Play play = new Play().ToGame())
        {
            Spin(play, "icons", "2,1,3,4,1,5,6,1,7,8,1,9,2,1,3");
            play.Until("alertCamera/FiveInARow_pre(Clone)");
            play.Until(SpinReady, "the five-in-a-row spin never ended");
            Assert.Null(Host.Find("FiveInARow_pre(Clone)"));

            // Scatters on the first two reels: the reels after them spin on with the speed-up animation.
            Spin(play, "icons", "13,2,3,13,5,6,7,8,9,1,2,3,4,5,6");
            play.Until("Slots_5_3Pre/speedUp0");
            play.Until(SpinReady, "the anticipation spin never ended");

            // 4x the total bet (25) is a big win (five lines of four 7s: 150), 10x a mega win (three reels of 6s:
            // 25 lines of 10); after either the rate prompt comes now and then.
            Spin(play, "icons", "7,7,7,7,6,4,2,7,7,7,3,2,4,2,3");
            play.Until(() => Host.Find("BigWinPopEff_pre(Clone)/WinNum") != null && Play.Label("BigWinPopEff_pre(Clone)/WinNum") == "150", "the big win never counted up");
            Settle(play);
            for (int i = 0; i < 40 && Host.Find("GoToRate_pre(Clone)") == null; i++)
            {
                Spin(play, "icons", "6,6,6,6,6,6,6,6,6,1,2,3,4,5,7");
                play.Until("alertCamera/MageWinPopEff_pre(Clone)");
                Settle(play);
            }
            play.Send("GoToRate_pre(Clone)", "OnClickOk");
            play.Until(SpinReady, "the spin never ended after rating");
            Assert.Single(EngineLoop.OpenedUrls);
        }
    }

    [Fact]
    public void FreeSpinsLockTheirWildsAndShowTheFreeBetMultiplier()
    {
        using (Play play = new Play().ToGame())
        {
            Spin(play, "icons", "13,2,3,13,5,6,13,8,9,1,2,3,4,5,6");
            play.Until("alertCamera/FreeSpinStart_pre(Clone)");
            // With the wild locked on cell 4 the grid pays 25, times 3.
            Queue(play, "icons", "2,7,4,8,1,3,2,3,7,3,2,5,7,1,8", "freebet", "3", "isLock", "4");
            Queue(play, "isLock", "4,7");
            play.Send("FreeSpinStart_pre(Clone)", "OnClickStart");

            play.Until("alertCamera/FreeBet_pre(Clone)");
            Assert.NotNull(Host.Find("SlotsRewardMgr/wildAnim_4"));
            Assert.Equal("Mulitiply_3", Host.Find("FreeBet_pre(Clone)/ImgFreeBetMain").GetComponent<UISprite>().spriteName);
            Assert.Equal(new[] { "25", "75" }, new[] { Play.Label("FreeBet_pre(Clone)/StartLab"), Play.Label("FreeBet_pre(Clone)/EndLab") });
            // Its tweens and animation play, then it closes and the free spins go on.
            play.Until(() => Host.Find("FreeBet_pre(Clone)") == null, "the free bet never closed");

            // The next free spin keeps the locked wild and locks one more.
            play.Until("SlotsRewardMgr/wildAnim_7");
            Assert.NotNull(Host.Find("SlotsRewardMgr/wildAnim_4"));
            Assert.Equal(new List<int> { 4, 7 }, play.Control.m_DBMgr.m_slotsDB.V_LockWildIndex);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AMachineWithoutARaceHidesTheRacePanel()
    {
        using (Play play = new Play().ToGame())
        {
            play.Until(() => Host.Find("RaceingPanel_pre/raceObj") == null && Host.Find("RaceingPanel_pre/NoRaceHomeBtn") != null, "the race panel stayed");
            Assert.Null(Host.Find("RaceingPanel_pre/NoFBLogin"));
            Assert.False(play.Control.m_DBMgr.m_RaceDB.V_IsOpenRace);
        }
    }

    // Into the race machine from the lobby, until its race panel fills.
    static void ToRace(Play play)
    {
        play.Send("MissionGroup_0/Mission_3", "OnClick");
        play.Until(() => Application.loadedLevelName == "Game" && Host.Find("RaceingPanel_pre/NoFBLogin") != null && Play.Label("NoFBLogin/GameRewardPool") != "", "the race panel never filled");
    }

    // From the lobby: the race machine Pharaoh downloaded and entered, where only players who spin during the race take
    // part: none yet, then this one after a spin; back in the lobby its race set to end in two seconds, then entered again.
    static Play ToRaceEndingSoon(Play play)
    {
        play.GuestToLobby();
        play.Control.m_DBMgr.m_SettingDB.V_NoviceTips = 1;
        play.Until("MissionGroup_0/Mission_3");
        play.Send("MissionGroup_0/Mission_3", "OnClick");
        play.Until("ConfireDownLoad_pre(Clone)");
        play.Send("ConfireDownLoad_pre(Clone)", "OnClickYes");
        play.Until(() => !play.Control.m_ResHelper.V_IsDownFile && System.IO.File.Exists(System.IO.Path.Combine(play.SaveDir, "ms", "Pharaoh.assetbundle")), "Pharaoh never downloaded");
        Host.Frames(10);
        ToRace(play);
        Assert.Equal("0", Play.Label("StartRacePanel/Lab_RaceNum"));
        play.Until(SpinReady, "the race machine never got ready");
        Spin(play);
        play.Until(SpinReady, "the race spin never ended");
        play.Send("SlotsPanelMgr", "OnClickBackChapter");
        play.Until(() => Application.loadedLevelName == "Scence" && Host.Find("MissionGroup_0/Mission_3") != null, "no way back to the lobby");
        play.Server.EndRaceIn(2);
        ToRace(play);
        // The panel's countdown may start part of a second in and end early: the server's race ends now, before it.
        play.Server.EndRaceIn(0);
        return play;
    }

    [Fact]
    public void RaceFillsItsPanelEndsAndPaysTheWinner()
    {
        using (Play play = ToRaceEndingSoon(new Play(ftp: true)))
        {
            Assert.Equal(new[] { "100000", "1" }, new[] { Play.Label("NoFBLogin/GameRewardPool"), Play.Label("StartRacePanel/Lab_RaceNum") });

            // The race's last seconds count down in real time, as the server's clock does.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (; Host.Find("OnlyEndRace_pre(Clone)") == null && clock.Elapsed.TotalSeconds < 10; System.Threading.Thread.Sleep((int)(EngineLoop.FrameStep * 1000))) EngineLoop.Step();
            play.Until("alertCamera/OnlyEndRace_pre(Clone)");
            play.Send("OnlyEndRace_pre(Clone)", "OnClickBackGame");
            play.Until(() => play.Control.m_DBMgr.m_RaceDB.V_GetRankBonus, "the race result never came");

            // The winner's popup comes after the next spin, and its coins are counted in on closing.
            Spin(play);
            play.Until("alertCamera/EndHasBonus_pre(Clone)");
            Assert.Equal(new[] { "1", "50,000" }, new[] { Play.Label("EndHasBonus_pre(Clone)/rankNum"), Play.Label("EndHasBonus_pre(Clone)/AllBonus") });
            play.Send("EndHasBonus_pre(Clone)", "OnClickShowBonus");
            play.Until(() => SpinReady() && Play.Label("GameConsole_pre/GoldNum") == (play.Server.StartGold - 40 + 50000).ToString("n0"), "the race coins never showed");
            Assert.Null(Host.Find("OnlyEndRace_pre(Clone)"));

            // More: the history, the ranks and the rewards of the race just ended.
            play.Send("RaceingPanel_pre", "OnClickMore");
            play.Send("MorePanelControl", "OnClickHistory");
            play.Until("HistoryInfo/ListRoot/HistoryBox_0");
            Assert.Equal(new[] { "Pharaoh", "Rank: 1" }, new[] { Play.Label("HistoryBox_0/MissionName"), Play.Label("HistoryBox_0/RankNum") });
            play.Send("MorePanelControl", "OnClickRank");
            play.Until("RankInfo/ListRoot/RankBox_0/TopNumIcon");
            play.Send("MorePanelControl", "OnClickReward");
            play.Until("RewardInfo/ListRoot/RewardBox_0");
            Assert.Equal("50000", Play.Label("RewardBox_0/rewardNum"));

            // Later replies (two races, one, two): the reused boxes show each one's history, also the box hidden meanwhile.
            foreach (string h in new[] { "1,Jungle,3,0,2026-01-01|2,Pharaoh,1,50000,2026-01-02", "1,Jungle,3,0,2026-01-01", "1,Jungle,3,0,2026-01-01|2,Pharaoh,1,50000,2026-01-02" })
            {
                Play.Reply(play.Control.m_DBMgr.m_RaceDB, "RaceMore_CallBack", "<result winplayers=\"\" history=\"" + h + "\"/>");
                play.Send("MorePanelControl", "OnClickRank");
                play.Send("MorePanelControl", "OnClickHistory");
                Host.Frames(2);
            }
            Assert.Equal(new[] { "Jungle", "Pharaoh" }, new[] { Play.Label("HistoryBox_0/MissionName"), Play.Label("HistoryBox_1/MissionName") });
            // A rank row given another player before the first one's picture comes keeps its own head.
            foreach (string w in new[] { "20001,1,900,50000,Ann,7,0", "0,1,900,50000,Bob,8,0" })
            {
                Play.Reply(play.Control.m_DBMgr.m_RaceDB, "RaceMore_CallBack", "<result winplayers=\"" + w + "\" history=\"\"/>");
                play.Send("MorePanelControl", "OnClickReward");
                play.Send("MorePanelControl", "OnClickRank");
            }
            Host.Frames(2);
            Assert.Equal("RankNotPic", Host.Find("RankBox_0/HeadIcon").GetComponent<UISprite>().spriteName);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}
