/*
 * Plays each machine's bonus games. ToMini enters a machine, queues a spin with three bonus icons
 * on the test server, spins, and waits for the bonus view, noting the balance on entry. PickUntil
 * taps numbered boxes until the end window shows. BackToGame closes that window and checks that
 * the Game scene's coins grow by exactly the window's total, so the bonus pay is measured apart
 * from the spin.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MiniGameTests
{
    // Three bonus icons: the spin wins the machine's mini game.
    const string ThreeBonus = "12,2,3,12,5,6,12,8,9,1,2,3,4,5,6";

    // Into the machine of that tile, then a spin that wins its mini game; coins = the balance on entering it.
    static Play ToMini(int tile, string view, out long coins)
    {
        // Every tile but 0 is played with ftp on.
        Play play = new Play(ftp: tile > 0).ToGame(tile);
        // The spin is sent only once the button shows its spin sprite, and half a second later.
        play.Until(() => Host.Find("GameConsole_pre/SpinBG").GetComponent<UISprite>().spriteName == "spin", "no spin");
        Host.Wait(0.5f);
        // The queued reply gives the next spin these icons, which is what wins the bonus game.
        play.Server.QueueSpin(new Dictionary<string, string> { { "icons", ThreeBonus } });
        play.Send("GameConsole_pre", "OnClickSpin");
        play.Until("Camera/" + view);
        coins = play.Control.m_DBMgr.m_LvDB.V_GetNowPoint;
        return play;
    }

    // Picks boxes in turn until the end window shows; returns the picks made.
    static int PickUntil(string box, string endWin)
    {
        int picks = 0;
        // The loop stops at the first missing box index or as soon as the end window appears; each
        // pick gets 1.2 s to play out.
        for (int i = 0; Host.Find(endWin) == null && Host.Find(box + i) != null; i++)
        {
            Host.Send(box + i, "OnClick");
            Host.Wait(1.2f);
            picks++;
        }
        // The end window is still awaited when the loop stopped for lack of boxes; on failure the
        // message carries Host.Show's view of the scene.
        Assert.True(Host.Until(endWin, 8), "no end window:\n" + Host.Show());
        return picks;
    }

    // The end window's total is in the coins the Game scene counts up to.
    static void BackToGame(Play play, long coins, string endWin, string endMethod, string total)
    {
        // Commas are stripped before parsing, so "12,500" gives 12500; with coins at 5,000 the
        // game label must then read 17,500 in n0 format.
        long win = long.Parse(Play.Label(total).Replace(",", ""));
        Assert.True(win > 0);
        play.Send(endWin, endMethod);
        play.Until(() => Host.Find("Camera/GameConsole_pre/GoldNum") != null
            && Play.Label("GameConsole_pre/GoldNum") == (coins + win).ToString("n0"), "the win was not counted in");
        Assert.Equal(coins + win, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MiniGameBoxesRevealCoinsMultipliersAndPicksThenPayIntoTheGame()
    {
        long coins;
        using (Play play = ToMini(0, "MiniGameView", out coins))
        {
            play.Until("StartWin");
            play.Send("StartWin", "OnClickStart");
            play.Until("ClickBox_0");
            // Picks start at 3 and end at 0, yet at least three boxes are opened, since boxes can
            // also reveal more picks.
            Assert.Equal("3", Play.Label("LastStep/LastStep"));
            Assert.True(PickUntil("ClickBox_", "EndObj/EndWin") >= 3);
            Assert.Equal("0", Play.Label("LastStep/LastStep"));
            // The end window repeats the running total.
            Assert.Equal(Play.Label("AllScore/AllScoreLab"), Play.Label("EndWin/Lab_Score"));
            BackToGame(play, coins, "EndWin", "OnClickEnd", "EndWin/Lab_Score");
        }
    }

    [Theory]
    [InlineData(1, "Redouble", "selBox_")]
    [InlineData(2, "SameDouble", "selSame_")]
    [InlineData(3, "PicksDouble", "selBox_")]
    [InlineData(4, "PicksMutli", "selBox_")]
    public void DoubleUpGamesPickToTheEndThenPayIntoTheGame(int tile, string scene, string box)
    {
        // Only PicksDouble has its own view; the other three double-up scenes use RedoubleView.
        string view = scene == "PicksDouble" ? "PicksDoubleView" : "RedoubleView";
        long coins;
        using (Play play = ToMini(tile, view, out coins))
        {
            Assert.Equal(scene, Application.loadedLevelName);
            if (scene == "PicksDouble")
            {
                play.Send("new_1", "OnClick");
                play.Until(() => Play.Label("new_1/ScoreLab") != "", "the picks were not shown");
            }
            else
            {
                play.Send(view, "OnClickStart");
            }
            play.Until(box + "0");
            int picks = PickUntil(box, "endBox");
            Assert.True(picks >= 2, scene + " ended after " + picks + " picks");
            // Redouble ends with the over sprite on its error panel.
            if (scene == "Redouble") Assert.Equal("over", Host.Find("ErrPanel/err2").GetComponent<UISprite>().spriteName);
            BackToGame(play, coins, view, "OnClickEnd", "endBox/LabAllScore");
        }
    }

    [Theory]
    [InlineData(0, "MiniGameView", "StartWin")]
    [InlineData(1, "RedoubleView", "RedoubleView")]
    public void AFailedRequestShowsTheErrorAndGoesBackToTheGame(int tile, string view, string start)
    {
        long coins;
        using (Play play = ToMini(tile, view, out coins))
        {
            // The failure is added after the bonus view opens, so the spin has paid already and
            // only the bonus request fails; closing the error goes back to the game with the
            // balance unchanged.
            play.Server.FailActions.Add("getMiniGameInfo");
            play.Until(start);
            play.Send(start, "OnClickStart");
            play.Until("GameSysErr_pre(Clone)");
            play.Send("GameSysErr_pre(Clone)", "OnClickClose");
            play.Until("Camera/GameConsole_pre");
            Assert.Equal(coins, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}
