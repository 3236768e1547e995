/*
 * Opens each lobby popup, through its button or AlertMgr.F_ShowAlert, and checks what it shows,
 * what it sends to the test server and what it saves. Popups come up under the alert camera, so
 * Alert is the path prefix used to find them. Post plays a second phone asking the server about
 * another player, and FacebookToLobby registers friends on the host before signing in with
 * Facebook. Several tests check that a closed popup no longer takes Escape, through F_IsHasAlert
 * or the next queued popup. EngineLoop.OpenedUrls collects every address the game opened, so link
 * buttons are checked without leaving the app.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The lobby popups: shop, offers, VIP, ranking, inbox, settings, friends, gifts and bag, about.
public class PopupTests
{
    const string Alert = "Camera/alertCamera/";

    // A request to the server from another phone: another player (by social id) looks at the bag.
    static string Post(Play play, string action, string aid)
    {
        // Posts id 0 and the given aid to slot/ plus the action and blocks on the reply text; aid
        // 20001 asks about the first registered friend.
        using (HttpClient http = new HttpClient())
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { { "id", "0" }, { "aid", aid } });
            return http.PostAsync(play.Server.BaseAddress + "slot/" + action, form).Result.Content.ReadAsStringAsync().Result;
        }
    }

    // Signs in with the Facebook stand-in from the login screen; its friends (the host's friend
    // command) get ids 20001..., and the first "playing" of them already play on the server.
    static Play FacebookToLobby(int playing, params string[] friends)
    {
        Play play = new Play();
        // Friends are registered before the login panel is reached, so they exist when the sign-in
        // runs. Friend i gets id 20001 + i, and from index playing on the new flag, so (1, three
        // names) leaves one playing friend and two to invite; the command output goes to
        // TextWriter.Null.
        for (int i = 0; i < friends.Length; i++) Host.Command("friend " + (20001 + i) + " " + friends[i] + (i < playing ? "" : " new"), TextWriter.Null);
        play.Until("Camera/UserLoginView/LoginPanel");
        play.Send("LoginPanel", "OnClickFBLogin");
        play.Until(() => Application.loadedLevelName == "Scence" && Host.Find("Camera/ScenceView") != null, "the lobby never opened");
        return play;
    }

    [Fact]
    public void ShopBuyIsRefusedByTheServerAndTheCoinsStay()
    {
        using (Play play = new Play().GuestToLobby())
        {
            long gold = play.Control.m_DBMgr.m_LvDB.V_GetNowPoint;
            play.Send("GoldGiftsFriendBox_pre", "OnClickBuy");
            play.Until(Alert + "Shop_pre(Clone)/ShopView");
            // Choosing item 3 checks its box and clears item 1's.
            play.Send(Alert + "Shop_pre(Clone)/Item3", "OnClickBuy");
            Assert.NotNull(Host.Find(Alert + "Shop_pre(Clone)/Item3/CheckImg"));
            Assert.False(Host.Find(Alert + "Shop_pre(Clone)/Item1/CheckImg").GetComponent<UISprite>().enabled);
            // OnClickBuy on the shop buys the chosen item; the server refuses it by default, so
            // the shop closes, the failure part of the result shows and the balance stays.
            play.Send("Shop_pre(Clone)", "OnClickBuy");
            play.Until(Alert + "ShopPayEnd_pre(Clone)/FailsObj");
            Assert.Null(Host.Find("Shop_pre(Clone)"));
            Assert.Null(Host.Find(Alert + "ShopPayEnd_pre(Clone)/SucessObj"));
            Assert.Equal(gold, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            // The closed shop no longer answers Esc: one Esc closes the result and nothing else.
            Host.Key("escape");
            // Three frames give the Escape time to be handled before the result and the alert list
            // are checked.
            Host.Frames(3);
            Assert.Null(Host.Find("ShopPayEnd_pre(Clone)"));
            Assert.False(play.Control.m_AlertMgr.F_IsHasAlert());
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void AnAllowedPurchaseShowsItsCoinsAndVipPoints()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // With AllowPurchase set, the server accepts the receipt.
            play.Server.AllowPurchase = true;
            play.Send("GoldGiftsFriendBox_pre", "OnClickBuy");
            play.Until(Alert + "Shop_pre(Clone)/ShopView");
            play.Send("Shop_pre(Clone)", "OnClickBuy");
            play.Until(Alert + "ShopPayEnd_pre(Clone)/SucessObj");
            // The sample receipt off the phone names the 3,600,000 pack (+720,000 bonus).
            Assert.Equal(4320000.ToString("n0"), Play.Label("ShopPayEnd_pre(Clone)/TotalNum"));
            // The balance grows by 3,600,000 + 720,000 = 4,320,000.
            Assert.Equal(play.Server.StartGold + 4320000, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void VipInfoShowsTheLevelAndTheExperienceToTheNext()
    {
        using (Play play = new Play().GuestToLobby())
        {
            play.Send("ScenceView", "OnClickOpenVip");
            // A new guest shows the VIP object at level 0 with 0 of the 1000 points for the next
            // level, and the shop can be opened from here.
            play.Until(Alert + "VipShowInfo_pre(Clone)/IsVip");
            Assert.Null(Host.Find("VipShowInfo_pre(Clone)/NotVip"));
            Assert.Equal("0/1000", Play.Label("VipShowInfo_pre(Clone)/VipExpProg"));
            Assert.Contains("0", Play.Label("VipShowInfo_pre(Clone)/NowVipLv"));
            play.Send("VipShowInfo_pre(Clone)", "OnClickOpenShop");
            play.Until(Alert + "Shop_pre(Clone)");
        }
    }

    [Fact]
    public void OfferBannerCountsDownAndItsOfferBuysThroughTheRefusedCheck()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // The banner's countdown label must change within two seconds.
            string before = Play.Label("CoolDownShopping_pre/CoolDown");
            Host.Wait(2f);
            Assert.NotEqual(before, Play.Label("CoolDownShopping_pre/CoolDown"));
            // The offer waits on its loading animation for its three pictures.
            play.Send("CoolDownShopping_pre", "OnClick");
            play.Until(() => Host.Find(Alert + "ActiveInfoBox_pre(Clone)/backImg") != null && Host.Find("ActiveInfoBox_pre(Clone)/loadingAnim") == null, "the offer");
            // The close time starts with 00:5, and the close picture is cached as 1_close.png
            // under active in the save folder.
            Assert.StartsWith("00:5", Play.Label("ActiveInfoBox_pre(Clone)/CloseTime"));
            Assert.True(File.Exists(Path.Combine(play.SaveDir, "active", "1_close.png")));
            // Goto buys through the same refused check, so the offer closes and the balance stays
            // at the starting gold.
            play.Send("ActiveInfoBox_pre(Clone)", "OnClickGoto");
            play.Until(Alert + "ShopPayEnd_pre(Clone)/FailsObj");
            Assert.Null(Host.Find("ActiveInfoBox_pre(Clone)"));
            Assert.Equal(play.Server.StartGold, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
        }
    }

    [Fact]
    public void OfferOpensAtTheLobbyStartAfterTheDailyBonus()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // The next start (no novice tips any more): the daily bonus, then the activities from the first.
            play.Restart();
            // Restart is the next start: the daily bonus shows first, and closing it lets the
            // first activity open with its cached back picture.
            play.Until(Alert + "DayBonus_pre(Clone)");
            play.Send("DayBonus_pre(Clone)", "OnClickClose");
            play.Until(() => Host.Find(Alert + "ActiveInfoBox_pre(Clone)/backImg") != null && Host.Find("ActiveInfoBox_pre(Clone)/loadingAnim") == null, "the offer");
            Assert.Equal("active/1_back.png", Host.Find("ActiveInfoBox_pre(Clone)/backImg").GetComponent<UISprite>().spriteName);
            // With a second activity on offer, closing the first shows it.
            string link = "\" type=\"5\" img=\"" + play.Server.BaseAddress + "img/a.png\" btnbg=\"" + play.Server.BaseAddress + "img/b.png\" closebg=\"" + play.Server.BaseAddress + "img/c.png\" btn=\"1,1,0,0\" close=\"1,1,0,0\"/>";
            // Calling the callback directly swaps in the two-activity list with no server round
            // trip.
            play.Control.m_DBMgr.m_SettingDB.PreferentialInfo_CallBack("<root><activity eid=\"7\" index=\"1" + link + "<activity eid=\"8\" index=\"2" + link + "</root>");
            play.Send("ActiveInfoBox_pre(Clone)", "F_ClosedAlert");
            // Closing the first activity shows the one with eid 8, whose back picture is
            // active/8_back.png; closing that one leaves no alert.
            play.Until(() => Host.Find(Alert + "ActiveInfoBox_pre(Clone)/backImg")?.GetComponent<UISprite>().spriteName == "active/8_back.png", "the next activity");
            play.Send("ActiveInfoBox_pre(Clone)", "F_ClosedAlert");
            Host.Frames(3);
            Assert.False(play.Control.m_AlertMgr.F_IsHasAlert());
        }
    }

    [Fact]
    public void ActivityGotoOfTypeLinkOpensItsAddressAndClosesTheBox()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // A single type 5 activity with an href; ActiveInfo is then opened with argument "0".
            play.Control.m_DBMgr.m_SettingDB.PreferentialInfo_CallBack("<root><activity eid=\"7\" index=\"1\" type=\"5\" img=\"" + play.Server.BaseAddress +
                "img/a.png\" btnbg=\"" + play.Server.BaseAddress + "img/b.png\" closebg=\"" + play.Server.BaseAddress + "img/c.png\" btn=\"1,1,0,0\" close=\"1,1,0,0\" href=\"http://127.0.0.1/news\"/></root>");
            play.Control.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo, "0");
            play.Until(() => Host.Find(Alert + "ActiveInfoBox_pre(Clone)/backImg") != null && Host.Find("ActiveInfoBox_pre(Clone)/loadingAnim") == null, "the activity");
            // Goto on this activity opens its href, then closes the box two frames later.
            play.Send("ActiveInfoBox_pre(Clone)", "OnClickGoto");
            Host.Frames(2);
            Assert.Contains("http://127.0.0.1/news", EngineLoop.OpenedUrls);
            Assert.Null(Host.Find("ActiveInfoBox_pre(Clone)"));
        }
    }

    [Fact]
    public void Top100ListsEachRankingByTab()
    {
        using (Play play = new Play())
        {
            // A player is registered on the host before the guest login, so the ranking has a
            // second row, top_1.
            Host.Command("friend 30001 Ann", TextWriter.Null);
            play.GuestToLobby();
            play.Send("ScenceView", "OnClickRank");
            play.Until(Alert + "Top100_pre(Clone)/TopListRoot/top_1");
            // The first tab shows the level icon in its rows and no LvTop.
            Assert.Equal("LvImg", Host.Find("Top100_pre(Clone)/TopListRoot/top_0/InfoTypeImg").GetComponent<UISprite>().spriteName);
            Assert.Null(Host.Find("Top100_pre(Clone)/LvTop"));
            foreach (string tab in new[] { "OnClickWin", "OnClickRatio", "OnClickContests" })
            {
                // Every other tab keeps at least two rows and shows LvTop; after the contests tab
                // the Contests object is gone and rows show ConisImg.
                play.Send("Top100_pre(Clone)", tab);
                Host.Frames(2);
                Assert.NotNull(Host.Find("Top100_pre(Clone)/TopListRoot/top_1"));
                Assert.NotNull(Host.Find("Top100_pre(Clone)/LvTop"));
            }
            Assert.Null(Host.Find("Top100_pre(Clone)/Contests"));
            Assert.Equal("ConisImg", Host.Find("Top100_pre(Clone)/TopListRoot/top_0/InfoTypeImg").GetComponent<UISprite>().spriteName);
            // Two players tied first, then the third (sorts 1, 1, 3): the second row has no data; a drag over it loads the icons it can.
            System.Func<int, int, string> row = (sort, id) => "<player sort=\"" + sort + "\" id=\"" + id + "\" aid=\"3000" + id + "\" acc=\"P" + id + "\" vipid=\"0\" lvl=\"3\"/>";
            // row(sort, id) builds one player whose aid is "3000" plus the id, so id 7 gives
            // 30007. Play.Reply feeds the list to the ranking callback; with sorts 1, 1, 3 the
            // second row has no data, and a drag over it must not throw.
            Play.Reply(play.Control.m_DBMgr.m_SettingDB, "AllPlayerRank_CallBack", "<root><rank_lvl>" + row(1, 7) + row(1, 8) + row(3, 9) + "</rank_lvl></root>");
            Host.Frames(2);
            play.Send("Top100_pre(Clone)", "OnDragStop");
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void InboxListsTheNewsWithTheUnreadBadgeAndALinkOpensItsAddress()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // The unread badge shows on the settings button and again on the inbox entry.
            Assert.True(Host.Find("ScenceView/SetNewImg").GetComponent<UISprite>().enabled);
            play.Send("ScenceView", "OnClickSetting");
            play.Until("ScenceView/SettingPanel");
            Assert.True(Host.Find("SettingPanel/IsNewInBox").GetComponent<UISprite>().enabled);
            play.Send("SettingPanel", "OnClickInBox");
            play.Until(Alert + "InBoxInfo_pre(Clone)/ListRoot/new_1");
            // Only the first news item has a link button, labelled Read more; tapping it opens
            // BaseAddress plus news/1.
            Assert.Equal("New machine", Play.Label("InBoxInfo_pre(Clone)/ListRoot/new_0/Title"));
            Assert.Equal("Read more", Play.Label("ListRoot/new_0/BtnLab"));
            Assert.NotNull(Host.Find("ListRoot/new_0/UrlBtn"));
            Assert.Null(Host.Find("ListRoot/new_1/UrlBtn"));
            play.Send("ListRoot/new_0", "ClickUrlBtn");
            Assert.Contains(play.Server.BaseAddress + "news/1", EngineLoop.OpenedUrls);
        }
    }

    [Fact]
    public void SoundSwitchIsSavedAndSeenAfterARestart()
    {
        using (Play play = new Play().GuestToLobby())
        {
            play.Send("ScenceView", "OnClickSetting");
            play.Until("ScenceView/SettingPanel");
            play.Send("SettingPanel", "OnClickSetting");
            play.Until(Alert + "SettingGame_pre(Clone)/SoundBG");
            // Sound shows SetNo at first, and a guest's account line is GUEST_ plus the user id.
            Assert.Equal("SetNo", Host.Find("SettingGame_pre(Clone)/SoundBG").GetComponent<UISprite>().spriteName);
            Assert.Equal("GUEST_" + play.Control.m_DBMgr.m_LvDB.V_UserId, Play.Label("SettingGame_pre(Clone)/AccountStr"));
            // OnClickSound turns the sound sprite to SetOf, while the notification sprite reads
            // SetNo after OnClickNotif.
            play.Send("SettingGame_pre(Clone)", "OnClickSound");
            play.Send("SettingGame_pre(Clone)", "OnClickNotif");
            Assert.Equal("SetOf", Host.Find("SettingGame_pre(Clone)/SoundBG").GetComponent<UISprite>().spriteName);
            Assert.Equal("SetNo", Host.Find("SettingGame_pre(Clone)/NotifBG").GetComponent<UISprite>().spriteName);
            play.Restart();
            play.Until("Camera/UserLoginView");
            // After Restart the setting reads 0 and both volumes are 0, so the sound switch was
            // saved.
            Assert.Equal(0, play.Control.m_DBMgr.m_SettingDB.V_Sound);
            Assert.Equal(0f, play.Control.m_SoundMgr.V_BGSoundVolume);
            Assert.Equal(0f, play.Control.m_SoundMgr.V_EffSoundVolume);
        }
    }

    [Fact]
    public void AccountButtonSignsOutOfFacebookAndBackIn()
    {
        using (Play play = FacebookToLobby(0))
        {
            // The bet saved for machine 1 must be gone after the sign-out, reading -1 as for a
            // machine with no bet.
            play.Control.m_DBMgr.m_SettingDB.F_SaveMissionUseBet(1, 5f);
            play.Control.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Setting, "");
            play.Until(Alert + "SettingGame_pre(Clone)/AccountStr");
            Assert.Equal("SetSwitch", Host.Find("SettingGame_pre(Clone)/FBAccountBG").GetComponent<UISprite>().spriteName);
            // OnClickFB logs out of FB before the message returns; the game then signs in again by
            // itself and returns to the lobby with the same FB account.
            play.Send("SettingGame_pre(Clone)", "OnClickFB");
            Assert.False(FB.IsLoggedIn);
            Assert.Equal(-1f, play.Control.m_DBMgr.m_SettingDB.F_GetMissionUseBet(1));
            play.Until(() => Application.loadedLevelName == "Scence" && Host.Find("Camera/ScenceView") != null, "back into the lobby");
            Assert.True(FB.IsLoggedIn);
            Assert.True(play.Control.m_DBMgr.m_LvDB.V_IsFbLogin);
            Assert.Equal(FB.LocalUserId, play.Control.m_DBMgr.m_LvDB.V_FBAccount);
        }
    }

    [Fact]
    public void AboutShowsTheVersionAndRateAboutContactOpenTheirAddresses()
    {
        using (Play play = new Play().GuestToLobby())
        {
            play.Send("ScenceView", "OnClickSetting");
            play.Until("ScenceView/SettingPanel");
            play.Send("SettingPanel", "OnClickAbout");
            play.Until(Alert + "AboutUs_pre(Clone)/CopyInfo");
            // The about text contains the game version as V_GameVer prints it.
            Assert.Contains(play.Control.m_PhoneHelper.V_GameVer.ToString(), Play.Label("AboutUs_pre(Clone)/CopyInfo"));
            play.Send("AboutUs_pre(Clone)", "OnClickFBLike");
            play.Send("AboutUs_pre(Clone)", "OnClickClose");
            play.Send("SettingPanel", "OnClickRate");
            play.Until(Alert + "GoToRate_pre(Clone)");
            play.Send("GoToRate_pre(Clone)", "OnClickOk");
            // FB like opened BaseAddress plus app, then the rate confirm opened BaseAddress plus
            // rate, in that order, and V_IsVistPlay is set.
            Assert.Equal(new[] { play.Server.BaseAddress + "app", play.Server.BaseAddress + "rate" }, EngineLoop.OpenedUrls.ToArray());
            Assert.True(play.Control.m_DBMgr.m_SettingDB.V_IsVistPlay);
            play.Send("ScenceView", "OnClickAbout");
            play.Until(Alert + "ContactUs_pre(Clone)");
            play.Send("ContactUs_pre(Clone)", "OnClickFB");
            // Contact Us's FB button adds a third opened address.
            Assert.Equal(3, EngineLoop.OpenedUrls.Count);
        }
    }

    [Fact]
    public void SaveFilesAreWrittenOnTheFirstStartAndReadBackOnTheNext()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            // le.ach exists before any login and begins with the None account style as a number,
            // then 1,1,0.
            Assert.StartsWith((int)EM_AccoutStyle.None + ",1,1,0,", File.ReadAllText(Path.Combine(play.SaveDir, "le.ach")));
            play.GuestToLobby();
            string id = play.Control.m_DBMgr.m_LvDB.V_UserId;
            SettingDB setting = play.Control.m_DBMgr.m_SettingDB;
            // Effect off and bets for machines 3 and 7 are set, then must all read back after
            // Restart along with the guest style, sound 1 and the user id.
            setting.V_Effect = 0;
            setting.F_SaveMissionUseBet(3, 0.5f);
            setting.F_SaveMissionUseBet(7, 2f);
            play.Restart();
            play.Until("Camera/UserLoginView");
            setting = play.Control.m_DBMgr.m_SettingDB;
            Assert.Equal(EM_AccoutStyle.Guest, setting.V_FBState);
            Assert.Equal(1, setting.V_Sound);
            Assert.Equal(0, setting.V_Effect);
            Assert.Equal(id, setting.V_UsedUserId);
            Assert.Equal(0.5f, setting.F_GetMissionUseBet(3));
            Assert.Equal(2f, setting.F_GetMissionUseBet(7));
            // Machine 1 was never given a bet, so it reads -1.
            Assert.Equal(-1f, setting.F_GetMissionUseBet(1));
        }
    }

    const string Friends = "Camera/alertCamera/FriendSystem_pre(Clone)/";

    [Fact]
    public void FriendsPopupListsTheFriendsAndInvitesTheChosenOnes()
    {
        using (Play play = FacebookToLobby(1, "Ann", "Bob", "Cid"))
        {
            play.Send("GoldGiftsFriendBox_pre", "OnClickFriend");
            // A signed-in player's friends popup shows the FB panel, the send-gifts button and the
            // friend list.
            play.Until(Friends + "FBPanel");
            play.Until(Friends + "SendGiftsBtn");
            Assert.NotNull(Host.Find(Friends + "FriendListPanel"));
            // Friends not playing yet (Bob, Cid) are offered for an invite, all chosen at first.
            play.Send("FriendSystem_pre(Clone)", "OnClickInviteFriend");
            play.Until(Friends + "InviteListRoot/Invite_1");
            Assert.Equal(new[] { "Bob", "Cid" }, new[] { Play.Label("Invite_0/InviteName"), Play.Label("Invite_1/InviteName") });
            // Yes on the first invite unchooses it, leaving its add button.
            play.Send("Invite_0", "OnClickYes");
            Assert.NotNull(Host.Find("Invite_0/BtnAdd"));
            List<string> log = new List<string>();
            System.Action<string> sink = EngineLoop.LogSink;
            // The log sink is wrapped to copy each line while still passing it on, and the old
            // sink is put back after the invite so later tests log as before.
            EngineLoop.LogSink = s => { log.Add(s); sink(s); };
            play.Send("FriendSystem_pre(Clone)", "OnClickInvite");
            play.Until(Friends + "InviteEndPanel");
            EngineLoop.LogSink = sink;
            Assert.DoesNotContain(log, s => s.Contains(FB.AccessToken)); // the sign-in token stays out of the log
            // The invite panel is gone once the end panel shows.
            Assert.Null(Host.Find(Friends + "InvitePanel"));
            Assert.Empty(EngineLoop.Exceptions);
        }
    }

    [Fact]
    public void GiftsGoToChosenFriendsWithinTheDailyLimit()
    {
        using (Play play = FacebookToLobby(6, "Ann", "Bob", "Cid", "Dan", "Eve", "Fay"))
        {
            play.Send("GoldGiftsFriendBox_pre", "OnClickFriend");
            play.Until(Friends + "SendGiftsBtn");
            play.Send("FriendSystem_pre(Clone)", "OnClickSendGifts");
            play.Until(Friends + "GiftsStartPanel");
            // The start message formats string 10100 with 5 and 0; after the gifts go it reads 5
            // and 5.
            Assert.Equal(string.Format(play.Control.m_DBMgr.F_GetStrById(10100), 5, 0), Play.Label("GiftStartMsg"));
            play.Send("FriendSystem_pre(Clone)", "OnClickGiftsStart");
            play.Until(Friends + "GiftsListRoot/Invite_5");
            // Five a day: the first five are chosen and a sixth is refused.
            play.Send("GiftsListRoot/Invite_5", "OnClickAdd");
            // With five chosen, adding the sixth is refused and the message formats string 10101
            // with 0.
            Assert.Equal(string.Format(play.Control.m_DBMgr.F_GetStrById(10101), 0), Play.Label("GiftMsg"));
            play.Send("FriendSystem_pre(Clone)", "OnClickGifts");
            play.Until(Friends + "GiftsEndPanel");
            // The server side confirms it: the first friend, 20001, got a gift and the sixth,
            // 20006, did not.
            Assert.Contains("A gift from a friend", Post(play, "getGiftList", "20001"));
            Assert.DoesNotContain("A gift from a friend", Post(play, "getGiftList", "20006"));
            play.Send("FriendSystem_pre(Clone)", "OnClickGiftsClose");
            play.Until(Friends + "SendGiftsBtn");
            play.Send("FriendSystem_pre(Clone)", "OnClickSendGifts");
            play.Until(Friends + "GiftsStartPanel");
            Assert.Equal(string.Format(play.Control.m_DBMgr.F_GetStrById(10100), 5, 5), Play.Label("GiftStartMsg"));
        }
    }

    [Fact]
    public void BagListsTheReceivedGiftsAndCollectingAddsItsCoins()
    {
        using (Play play = FacebookToLobby(0))
        {
            play.Send("GoldGiftsFriendBox_pre", "OnClickFriend");
            play.Until(Friends + "BagListRoot/bag_0");
            // A new Facebook player's bag holds one gift, and collecting it removes the row, shows
            // NoBagNotice and adds 1000 coins.
            Assert.Equal("Slots Team", Play.Label("bag_0/BagSendName"));
            // The animation sprite is fetched before the collect, so the waits below watch the
            // same component.
            UISprite coinsAnim = Host.Find("GoldGiftsFriendBox_pre/addCoinsAnim/AnimSprite").GetComponent<UISprite>();
            play.Send("bag_0", "OnClickCollect");
            play.Until(Friends + "NoBagNotice");
            Assert.Null(Host.Find("bag_0"));
            Assert.Equal(play.Server.StartGold + 1000, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            // The coins bar plays its add-coins frames, then hides them.
            play.Until(() => coinsAnim.spriteName != null, "the add-coins animation never played");
            play.Until(() => !coinsAnim.enabled, "the add-coins animation never ended");
        }
    }

    [Fact]
    public void AGuestGetsTheSignInOfferForGiftsAndFriends()
    {
        using (Play play = new Play().GuestToLobby())
        {
            play.Send("GoldGiftsFriendBox_pre", "OnClickFriend");
            // A guest gets NoFBPanel instead of the friends panel.
            play.Until(Friends + "NoFBPanel");
            Assert.Null(Host.Find(Friends + "FBPanel"));
            play.Send("FriendSystem_pre(Clone)", "OnClickClose");
            play.Send("GoldGiftsFriendBox_pre", "OnClickGift");
            // For a guest the gift button asks to sign in, and Login there signs in with Facebook
            // and reloads the lobby.
            play.Until(Alert + "NeedFBLogin_pre(Clone)");
            play.Send("NeedFBLogin_pre(Clone)", "OnClickLogin");
            play.Until(() => play.Control.m_DBMgr.m_LvDB.V_IsFbLogin && Host.Find("Camera/ScenceView") != null, "signed in to the lobby");
        }
    }

    [Fact]
    public void SignedInPlayerGiftsPopupWaitsForBothReplies()
    {
        using (Play play = FacebookToLobby(0))
        {
            play.Send("GoldGiftsFriendBox_pre", "OnClickGift");
            play.Until(Alert + "SendGift_pre(Clone)/SendGift");
            // The send tab is up and WaitAnim is gone, and the collect tab shows RecvGift.
            Assert.Null(Host.Find("SendGift_pre(Clone)/WaitAnim"));
            play.Send("SendGift_pre(Clone)", "OnClickCollectGift");
            Assert.NotNull(Host.Find("SendGift_pre(Clone)/RecvGift"));
            // Back on the send tab, Esc still closes it.
            play.Send("SendGift_pre(Clone)", "OnClickSendGift");
            // Escape on the send tab closes the whole popup.
            Host.Key("escape");
            Host.Frames(3);
            Assert.False(play.Control.m_AlertMgr.F_IsHasAlert());
            // The closed gifts popup no longer answers Esc: one Esc closes one popup.
            play.Control.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Setting, "");
            // Setting and About are both queued; one Escape closes Setting and About then shows.
            play.Control.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AboutUs, "");
            play.Until(Alert + "SettingGame_pre(Clone)");
            Host.Key("escape");
            play.Until(Alert + "AboutUs_pre(Clone)");
        }
    }

    [Fact]
    public void TheGiftPopupSendsToTheFriendsWhoPlay()
    {
        using (Play play = FacebookToLobby(2, "Ann", "Bob", "Cid"))
        {
            play.Send("GoldGiftsFriendBox_pre", "OnClickGift");
            play.Until(Alert + "SendGift_pre(Clone)/SendGift");
            // Send goes to the friends who play, the first two; the success message is string
            // 30006, the popup closes and friend 20002 has a gift on the server.
            play.Send("SendGift_pre(Clone)", "OnClickSend");
            play.Until(Alert + "MessageBox_pre(Clone)");
            Assert.Equal(play.Control.m_DBMgr.F_GetStrById(30006), Play.Label("MessageBox_pre(Clone)/InfoLab"));
            Assert.Null(Host.Find("SendGift_pre(Clone)"));
            Assert.Contains("A gift from a friend", Post(play, "getGiftList", "20002"));
        }
    }

    [Fact]
    public void CheckBagListsTheGiftsAndEmptiesAfterTheLastIsCollected()
    {
        using (Play play = new Play().GuestToLobby())
        {
            // CheckBag is opened directly; after collecting its one gift and both wait animations
            // ending, the bag is empty and the balance has grown by 1000.
            play.Control.m_AlertMgr.F_ShowAlert(EM_AlertStyle.CheckBag, "");
            play.Until(Alert + "CheckBag_pre(Clone)/BagRoot/bag_0");
            Assert.Equal("Slots Team", Play.Label("bag_0/BagSendName"));
            play.Send("bag_0", "OnClickYes");
            play.Until(() => Host.Find("bag_0") == null && Host.Find("CheckBag_pre(Clone)/WaitAnimObj2") == null
                && Host.Find("CheckBag_pre(Clone)/WaitAnimObj") == null, "the emptied bag");
            Assert.Equal(play.Server.StartGold + 1000, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
        }
    }
}
