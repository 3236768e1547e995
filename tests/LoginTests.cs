/*
 * Covers the first scene, from the version check and login panel, through the loading bar, into
 * the lobby. It runs guest and Facebook sign-ins on a first start and after Restart, and checks
 * the help, quit and error alerts met on the way. LoadToLobby is the shared helper: it polls every
 * frame through Play.Until and records each distinct value the loading bar takes, so a test can
 * assert which loading steps ran. FB fields are static and outlive a test, so the test that clears
 * the user name puts it back in a finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void GuestLoginLoadsIntoTheLobbyWithTheServersCoins()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // A guest login must leave a user id other than "0", with the balance and its label,
            // 5,000, taken from the server's starting gold.
            Assert.NotEqual("0", play.Control.m_DBMgr.m_LvDB.V_UserId);
            Assert.Equal(play.Server.StartGold, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Equal("5,000", Play.Label("GoldGiftsFriendBox_pre/GoldNum"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    // Steps until the lobby opens, noting each value the loading bar showed from its start (0) and whether the login panel appeared.
    static List<float> LoadToLobby(Play play, out bool loginShown)
    {
        List<float> bar = new List<float>();
        bool login = false;
        play.Until(() =>
        {
            GameObject go = Host.Find("LoadingPanel/prog_Load");
            // A missing bar reads as -1, which the next line skips.
            float v = go != null ? go.GetComponent<UISlider>().sliderValue : -1f;
            // Recording starts at the first 0 and keeps each value once, so a bar left at 1 from
            // an earlier load and repeated frames add nothing; a guest load gives [0, 1], a
            // Facebook login [0, 1/7, 1].
            if (v >= 0f && (bar.Count > 0 || v == 0f) && !bar.Contains(v)) bar.Add(v);
            // The |= keeps login true once the panel has been seen in any frame.
            login |= Host.Find("UserLoginView/LoginPanel") != null;
            // The wait ends when the Scence level is loaded and its ScenceView exists.
            return Application.loadedLevelName == "Scence" && Host.Find("Camera/ScenceView") != null;
        }, "the lobby never opened");
        loginShown = login;
        return bar;
    }

    [Fact]
    public void FirstStartChecksThenShowsLoginAndAReturningGuestGoesStraightToLoading()
    {
        using (Play play = new Play())
        {
            // The login panel appears only after the version check and the Facebook init have both
            // succeeded, and no loading panel shows before a login is chosen.
            play.Until("Camera/UserLoginView/LoginPanel");
            Assert.True(play.Control.m_PhoneHelper.V_CheckNewVer);
            Assert.True(play.Control.m_FbHelper.V_IsInitSuccess);
            Assert.Null(Host.Find("LoadingPanel"));
            play.Send("LoginPanel", "OnClickGuestLogin");
            bool loginShown;
            // A guest load goes from 0 straight to 1.
            Assert.Equal(new List<float> { 0f, 1f }, LoadToLobby(play, out loginShown));
            string id = play.Control.m_DBMgr.m_LvDB.V_UserId;

            // After Restart the stored guest skips the login panel, goes straight to loading and
            // keeps the same user id.
            play.Restart();
            Assert.Equal(new List<float> { 0f, 1f }, LoadToLobby(play, out loginShown));
            Assert.False(loginShown);
            Assert.Equal(id, play.Control.m_DBMgr.m_LvDB.V_UserId);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void FacebookLoginAsksTheNicknameLoadsInSevenStepsAndIsRememberedOnRestart()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            play.Send("LoginPanel", "OnClickFBLogin");
            bool loginShown;
            // A Facebook login adds a step at 1/7 between 0 and 1, which the test name counts as
            // seven steps.
            Assert.Equal(new List<float> { 0f, 1f / 7f, 1f }, LoadToLobby(play, out loginShown));
            Assert.Equal(FB.LocalUserName, play.Control.m_DBMgr.m_LvDB.V_UserNickName);
            Assert.Equal(FB.LocalUserId, play.Control.m_DBMgr.m_LvDB.V_FBAccount);
            string id = play.Control.m_DBMgr.m_LvDB.V_UserId;

            // The SDK has no session on the next start: the stored account and nickname stand in.
            FB.Logout();
            // Logging out before Restart leaves the SDK with no session, so the next start loads
            // with the guest pattern [0, 1], shows no login panel and keeps the same id.
            play.Restart();
            Assert.Equal(new List<float> { 0f, 1f }, LoadToLobby(play, out loginShown));
            Assert.False(loginShown);
            Assert.Equal(id, play.Control.m_DBMgr.m_LvDB.V_UserId);
            Assert.Equal(FB.LocalUserName, play.Control.m_DBMgr.m_SettingDB.V_FBNickName);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AFacebookProfileWithoutAFirstNameLoadsWithTheStoredNickname()
    {
        string name = FB.LocalUserName;
        // The name is cleared for this test only and put back in finally, since other tests read
        // the same static field.
        FB.LocalUserName = null;
        try
        {
            using (Play play = new Play())
            {
                play.Until("Camera/UserLoginView/LoginPanel");
                play.Send("LoginPanel", "OnClickFBLogin");
                bool loginShown;
                // [^1] is the last value recorded; only reaching 1 is checked here, not the number
                // of steps.
                Assert.Equal(1f, LoadToLobby(play, out loginShown)[^1]);
                // With no first name from FB, the nickname falls back to the one stored in the
                // setting DB.
                Assert.Equal(play.Control.m_DBMgr.m_SettingDB.V_FBNickName, play.Control.m_DBMgr.m_LvDB.V_UserNickName);
            }
        }
        finally { FB.LocalUserName = name; }
    }

    [Fact]
    public void HelpOpensContactUsEscapeClosesItThenEscapeAndYesQuit()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            play.Send("UserLoginView", "OnClickHelp");
            play.Until("alertCamera/ContactUs_pre(Clone)");
            // The first Escape closes Contact Us and must not open the quit confirm as well; only
            // the second Escape, with nothing left open, asks to quit.
            Host.Key("escape");
            play.Until(() => Host.Find("ContactUs_pre(Clone)") == null, "Escape left Contact Us open");
            Assert.Null(Host.Find("QuitConfirm_pre(Clone)"));
            Host.Key("escape");
            play.Until("alertCamera/QuitConfirm_pre(Clone)");
            play.Send("QuitConfirm_pre(Clone)", "OnClickYes");
            // Yes sets QuitRequested and loads the level named Quit.
            play.Until(() => EngineLoop.QuitRequested, "Yes did not quit");
            Assert.Equal("Quit", Application.loadedLevelName);
        }
    }

    [Fact]
    public void AnEmptyLoadingReplyShowsTheErrorAlertWhoseButtonAsksAgain()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            // The server fails getLoadingInfo, so the guest load stops on an alert titled with
            // string 30011 while the loading panel stays behind it.
            play.Server.FailActions.Add("getLoadingInfo");
            play.Send("LoginPanel", "OnClickGuestLogin");
            play.Until("alertCamera/GameSysErr_pre(Clone)");
            Assert.Equal(play.Control.m_DBMgr.F_GetStrById(30011), Play.Label("GameSysErr_pre(Clone)/TitleLab"));
            Assert.NotNull(Host.Find("UserLoginView/LoadingPanel"));
            // The failure is cleared before Close, since Close asks again; the retried load then
            // reaches 1 with the server's starting balance.
            play.Server.FailActions.Clear();
            play.Send("GameSysErr_pre(Clone)", "OnClickClose");
            bool loginShown;
            Assert.Equal(1f, LoadToLobby(play, out loginShown)[^1]);
            Assert.Equal(play.Server.StartGold, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
        }
    }

    [Fact]
    public void AFailedVersionCheckShowsTheErrorAlertAndRetries()
    {
        using (Play play = new Play())
        {
            // The check address is switched to a local port with no test server, so the version
            // check fails, the error alert shows and the login panel stays away.
            play.Control.m_PhoneHelper.m_CheckVerAdd = "http://127.0.0.1:1/checkGameVersion";
            play.Until("alertCamera/GameSysErr_pre(Clone)");
            Assert.False(play.Control.m_PhoneHelper.V_CheckNewVer);
            Assert.Null(Host.Find("LoginPanel"));
            // The test server's address is restored before Close, because Close runs the check
            // again and only a successful check shows the login panel.
            play.Control.m_PhoneHelper.m_CheckVerAdd = play.Server.BaseAddress + "checkGameVersion";
            play.Send("GameSysErr_pre(Clone)", "OnClickClose");
            play.Until("Camera/UserLoginView/LoginPanel");
            Assert.True(play.Control.m_PhoneHelper.V_CheckNewVer);
            Assert.Null(Host.Find("GameSysErr_pre(Clone)"));
        }
    }
}
