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
        Server = GameServer.Start(0, seed);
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
