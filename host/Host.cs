// The start: the engine's part around src/ (paths, culture, the stand-in server, the frame loop and
// the player's commands). Tests call the same members and step frames without sleeping.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
    // The stand-in server that the commands spin, race and friend reach.
    public static GameServer Server { get; set; }

    // Paths, culture and scene builders; then the first scene, with the version check sent to versionUrl.
    public static GameObject Start(string versionUrl, string saveDir = null)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineLoop.Reset();
        EngineLoop.PersistentDataPath = saveDir ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
        Directory.CreateDirectory(EngineLoop.PersistentDataPath);
        EngineLoop.StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        EngineLoop.SceneNames = Scenes.Names.ToList();
        EngineLoop.SceneBuilder = Scenes.Build;
        GameObject root = Scenes.BuildFirstScene();
        root.GetComponentInChildren<PhoneHelper>().m_CheckVerAdd = versionUrl;
        return root;
    }

    // The stand-in server (and its pack FTP server) on loopback, then Start pointed at it.
    public static GameServer StartAll(string saveDir = null, int port = 0, bool ftp = true)
    {
        GameServer server = GameServer.Start(port);
        Server = server;
        if (ftp)
        {
            try { server.StartFtp(); }
            catch (Exception e) { Console.Error.WriteLine("no pack downloads: " + e.Message); }
        }
        Start(server.BaseAddress + "checkGameVersion", saveDir);
        return server;
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineLoop.Step();
    }

    public static void Wait(float seconds)
    {
        Frames(FramesFor(seconds));
    }

    // Steps frames until done() holds (replies from the server come in real time), then one frame
    // more so that what just appeared has run its Start; false on time-out.
    public static bool Until(Func<bool> done, double realSeconds = 20)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > realSeconds) return false;
            EngineLoop.Step();
            Thread.Sleep(1);
        }
        EngineLoop.Step();
        return true;
    }

    // Until the object is on the screen.
    public static bool Until(string nameOrPath, double realSeconds = 20)
    {
        return Until(() => Find(nameOrPath) != null, realSeconds);
    }

    static int FramesFor(float seconds)
    {
        return Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameStep - 0.001));
    }

    public static void Key(string key)
    {
        EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
    }

    // The first active object of that name, or whose path ends with that path.
    public static GameObject Find(string nameOrPath)
    {
        foreach (GameObject root in EngineLoop.Roots)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                string path = PathOf(t);
                if (t.name == nameOrPath || path == nameOrPath || path.EndsWith("/" + nameOrPath)) return t.gameObject;
            }
        }
        return null;
    }

    // A tap: SendMessage to the object; a number goes as an int, other text as a string.
    public static bool Send(string obj, string method, string arg = null)
    {
        GameObject go = Find(obj);
        if (go == null) return false;
        int n;
        object value = arg == null ? null : int.TryParse(arg, out n) ? (object)n : arg;
        go.SendMessage(method, value);
        return true;
    }

    // The screen: each active object's path with its label text or sprite name.
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in EngineLoop.Roots)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                sb.Append(PathOf(t));
                UILabel label = t.GetComponent<UILabel>();
                UISprite sprite = t.GetComponent<UISprite>();
                if (label != null && label.enabled) sb.Append(" \"").Append(label.text).Append('"');
                if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
                UISlider slider = t.GetComponent<UISlider>();
                if (slider != null && slider.enabled) sb.Append(" <").Append(slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture)).Append('>');
                UICenterOnChild pager = t.GetComponent<UICenterOnChild>();
                if (pager != null && pager.centeredObject != null) sb.Append(" <").Append(pager.centeredObject.name).Append('>');
                sb.AppendLine();
            }
        }
        return sb.ToString();
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // Runs one command line; false on quit.
    public static bool Command(string line, TextWriter output)
    {
        string[] w = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "send":
                if (w.Length < 3 || !Send(w[1], w[2], w.Length > 3 ? w[3] : null)) output.WriteLine("no such object: " + line);
                break;
            case "key":
                Key(w[1]);
                break;
            case "wait":
                Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                output.Write(Show());
                output.WriteLine();
                break;
            case "spin":   // spin key=value ... : the server's next spin takes these icons and features
                Dictionary<string, string> q = new Dictionary<string, string>();
                foreach (string kv in w.Skip(1).SelectMany(x => x.Split(' ', StringSplitOptions.RemoveEmptyEntries))) q[kv.Split('=')[0]] = kv.Substring(kv.IndexOf('=') + 1);
                Server.QueueSpin(q);
                break;
            case "race":   // race <seconds>: the current race ends then
                Server.EndRaceIn(int.Parse(w[1]));
                break;
            case "friend":   // friend <fbid> <name> [new]: a Facebook friend, unless new also a player signed in to the server
                FB.LocalFriends[w[1]] = w[2];
                if (w.Length > 3) break;
                FB.LocalAppUsers.Add(w[1]);
                using (HttpClient http = new HttpClient())
                {
                    Dictionary<string, string> form = new Dictionary<string, string> { { "id", "0" }, { "aid", w[1] }, { "acc", w[2] } };
                    http.PostAsync(Server.BaseAddress + "slot/getLoadingInfo", new FormUrlEncodedContent(form)).Wait();
                }
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    // The console loop: frames in real time, commands read on a thread and run between frames.
    public static void Run(TextReader input, TextWriter output)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string l;
            while ((l = input.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        double next = 0;
        int waitFrames = 0;
        while (!EngineLoop.QuitRequested)
        {
            string line;
            while (waitFrames == 0 && lines.TryTake(out line))
            {
                string[] w = line.Trim().Split(' ');
                if (w[0] == "wait" && w.Length > 1) waitFrames = FramesFor(float.Parse(w[1], CultureInfo.InvariantCulture));
                else if (!Command(line, output)) return;
            }
            if (waitFrames == 0 && lines.IsCompleted) return;
            double now = clock.Elapsed.TotalSeconds;
            if (now < next) Thread.Sleep((int)((next - now) * 1000));
            next = Math.Max(next, now) + EngineLoop.FrameStep;
            EngineLoop.Step();
            if (waitFrames > 0) waitFrames--;
        }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        using (GameServer server = Host.StartAll())
        {
            // --start-coins N: a new player's coins on the stand-in server; no frame has run, so nobody has logged in yet.
            int i = Array.IndexOf(args, "--start-coins");
            if (i >= 0) server.StartGold = long.Parse(args[i + 1]);
            Console.Error.WriteLine("game server on " + server.BaseAddress);
            Host.Run(Console.In, Console.Out);
        }
        return 0;
    }
}
