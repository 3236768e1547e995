using System;
using System.IO;
using UnityEngine;
using Xunit;

// Starts the stand-in server and the host's first scene with a fresh save folder, as a player would.
public sealed class Play : IDisposable
{
    public readonly GameServer Server;
    public readonly string SaveDir;
    public ControlManager Control { get { return GameObject.FindGameObjectWithTag("ControlManager").GetComponent<ControlManager>(); } }

    public Play(bool ftp = false, string saveDir = null, int seed = 1)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
        FB.Logout();
        FB.LocalFriends.Clear();
        FB.LocalAppUsers.Clear();
        Server = GameServer.Start(0, seed);
        Host.Server = Server;
        UnityEngine.Random.seed = seed;
        if (ftp) Server.StartFtp();
        Host.Start(Server.BaseAddress + "checkGameVersion", SaveDir);
    }

    // Restarts the game on the same save folder and server.
    public void Restart()
    {
        Host.Start(Server.BaseAddress + "checkGameVersion", SaveDir);
    }

    public void Until(string nameOrPath)
    {
        Assert.True(Host.Until(nameOrPath), nameOrPath + " never showed:\n" + Host.Show());
    }

    public void Until(Func<bool> done, string what)
    {
        Assert.True(Host.Until(done), what + ":\n" + Host.Show());
    }

    public void Send(string obj, string method, string arg = null)
    {
        Assert.True(Host.Send(obj, method, arg), "no " + obj + " on the screen:\n" + Host.Show());
    }

    // Guest login from the first start, through loading, into the lobby.
    public Play GuestToLobby()
    {
        Until("Camera/UserLoginView/LoginPanel");
        Send("LoginPanel", "OnClickGuestLogin");
        Until(() => Application.loadedLevelName == "Scence" && Host.Find("Camera/ScenceView") != null, "the lobby never opened");
        return this;
    }

    // From the lobby into the machine of that tile (its pack downloaded first unless shipped), as a player past
    // the first-game tips unless tutorial.
    public Play ToGame(int tile = 0, bool tutorial = false)
    {
        GuestToLobby();
        if (!tutorial) Control.m_DBMgr.m_SettingDB.V_NoviceTips = 1;
        Until("MissionGroup_0/Mission_" + tile);
        if (tile > 0)
        {
            Send("Mission_" + tile, "OnClick");
            Until("ConfireDownLoad_pre(Clone)");
            Send("ConfireDownLoad_pre(Clone)", "OnClickYes");
            Until(() => Host.Find("Mission_" + tile + "/DownObj") == null, "the pack never downloaded");
        }
        Send("MissionGroup_0/Mission_" + tile, "OnClick");
        Until(() => Application.loadedLevelName == "Game" && Host.Find("Camera/GameView") != null, "the game never opened");
        // The reels send one SpinEnd 50 ms (real time) after they are built, which shows the last visit's result
        // 0.2 s later: a spin before that (no player is that fast) would be ended by it.
        Slots_5_3Pre reels = Host.Find("Slots_5_3Pre").GetComponent<Slots_5_3Pre>();
        Until(() => !Field<System.Timers.Timer>(reels, "m_FirstTime").Enabled && !Field<bool>(reels, "m_IsFirstOk")
            && !Field<bool>(Host.Find("SlotsWinLineMgr").GetComponent<SlotsWinLineMgr>(), "m_waitIconStop"), "the reels never settled");
        return this;
    }

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
    }

    // A server reply the stand-in server does not give, handed to the game's own (private) reply handler.
    public static void Reply(object db, string handler, string xml)
    {
        db.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(db, new object[] { xml });
    }

    // A label's text on the screen.
    public static string Label(string path)
    {
        return Host.Find(path).GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Server.Dispose();
    }
}
