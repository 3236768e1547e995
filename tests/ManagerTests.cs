/*
 * Exercises the managers reached through play.Control once the login panel is up. DBManager is
 * checked for its string and rule lookups, numbers that round-trip under a decimal-comma culture,
 * the alert queue and the run-time atlas. Each test starts its own Play; the culture test sets the
 * culture again after Restart, so both the save and the read-back run under it.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The managers of the first scene: the config tables and data DBManager keeps, the alerts and the run-time atlases.
public class ManagerTests
{
    [Fact]
    public void DBManagerReadsTheStringAndRuleTables()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            DBManager db = play.Control.m_DBMgr;
            // The string table returns text by id, and 50009 must parse to 1.2 under the current
            // culture.
            Assert.Equal("Slots", db.F_GetStrById(50001));
            Assert.Equal(1.2f, float.Parse(db.F_GetStrById(50009)));
            // Rule 1 returns its raw comma-separated list, while pivot and line colour come back
            // already typed.
            Assert.Equal("1,4,7,10,13", db.m_RuleConfig.F_GetRuleInfoById(1));
            Assert.Equal((EM_LineStyle)2, db.m_RuleConfig.F_GetPivotById(2));
            Assert.Equal(new Color(1f, 0f, 0f), db.m_RuleConfig.F_GetLineColorById(1));
        }
    }

    [Fact]
    public void UnderADecimalCommaCultureTheVersionMachinesAndSavedBetsReadAsSent()
    {
        using (Play play = new Play())
        {
            // Under de-DE the comma is the decimal mark, so "1.2" and 0.5 pass through text in a
            // culture that would read them differently from the invariant one.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            play.ToGame(); // the machine's version "1.0" is not above the game's
            Assert.Equal(1.2f, play.Control.m_PhoneHelper.V_GameVer);
            // The bet 0.5 for machine 3 is saved under de-DE and must read back as 0.5 after the
            // restart.
            play.Control.m_DBMgr.m_SettingDB.F_SaveMissionUseBet(3, 0.5f);
            play.Restart();
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            play.Until("Camera/UserLoginView");
            Assert.Equal(0.5f, play.Control.m_DBMgr.m_SettingDB.F_GetMissionUseBet(3));
        }
    }

    [Fact]
    public void AnAlertWithoutAHandlerIsDroppedAndTheNextShows()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            // A bare prefab has no alert handler; showing it first must not block the queue, so
            // Contact Us still opens and no Bare clone is left behind.
            play.Control.m_AlertMgr.F_ShowAlert(EngineLoop.MakePrefab(new GameObject("Bare")), "");
            play.Control.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs, "");
            play.Until("alertCamera/ContactUs_pre(Clone)");
            Assert.Null(Host.Find("Bare(Clone)"));
        }
    }

    [Fact]
    public void AtlasKeepsPackImagesByTagUntilReleasedOrSceneLoad()
    {
        using (Play play = new Play())
        {
            play.Until("Camera/UserLoginView/LoginPanel");
            AtlasManager atlas = play.Control.m_AtlasMgr;
            UISprite icon = new GameObject("Icon").AddComponent<UISprite>();
            UISprite line = new GameObject("Line").AddComponent<UISprite>();
            // Two images go into one atlas name under different tags, icon and line; the icon
            // sprite is usable at once.
            atlas.F_ChangeImageAtlasFromResPack(icon, "Classic_icon", new Texture2D(64, 64), "AllPngWH", "icon");
            atlas.F_ChangeImageAtlasFromResPack(line, "line_1", new Texture2D(8, 8), "AllPngWH", "line");
            Assert.Equal("Classic_icon", icon.spriteName);
            Assert.NotNull(icon.atlas.GetSprite("Classic_icon"));
            Assert.True(atlas.F_IsImgInResDic("line_1", "AllPngWH"));

            // Deleting by tag removes only the icon image and keeps the line image.
            atlas.F_DelResByTagetStr("icon");
            Assert.False(atlas.F_IsImgInResDic("Classic_icon", "AllPngWH"));
            Assert.True(atlas.F_IsImgInResDic("line_1", "AllPngWH"));

            play.Send("LoginPanel", "OnClickGuestLogin");
            play.Until(() => Application.loadedLevelName == "Scence", "no scene load");
            // Loading the lobby scene clears what is left in the atlas.
            Assert.False(atlas.F_IsImgInResDic("line_1", "AllPngWH"));
        }
    }
}
