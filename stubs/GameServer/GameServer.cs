// Stands in for the game's server: answers the game's HTTP actions on loopback from in-memory state.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// HttpListener on http://127.0.0.1:port/. POST /slot/action with form fields is an action; GET
/// /img/... is a blank picture (empty body); any other path is the version check. Replies are the
/// XML shapes the game's parsers read (see each action below).
/// </summary>
public partial class GameServer : IDisposable
{
    /// <summary>Credentials the game's pack download (ResHelper) logs in with.</summary>
    public const string FtpUser = "<ftp-user>";
    public const string FtpPassword = "<ftp-password>";

    HttpListener m_Listener;
    Thread m_Thread;
    Process m_Ftp;
    Random m_Rng;
    readonly object m_Lock = new object();
    readonly Dictionary<string, Player> m_Players = new Dictionary<string, Player>();
    readonly Queue<Dictionary<string, string>> m_Queue = new Queue<Dictionary<string, string>>();
    DateTime m_RaceEnd = DateTime.UtcNow.AddDays(1);
    string m_Winners = "";
    int m_NextId = 1001;
    int m_NextBag = 1;
    string FtpDir;

    public int Port { get; private set; }
    public string BaseAddress { get { return "http://127.0.0.1:" + Port + "/"; } }
    /// <summary>Port of the FTP pack server once StartFtp ran (0 before): the catalogue's res points at it.</summary>
    public int FtpPort { get; private set; }
    /// <summary>Purchases are refused unless a test sets this.</summary>
    public bool AllowPurchase { get; set; }
    // Actions answered with an empty root (what a failed request gives), set by a test.
    public HashSet<string> FailActions { get; } = new HashSet<string>();
    /// <summary>Coins a new player starts with.</summary>
    public long StartGold { get; set; } = 5000;
    public string NoticeText { get; set; } = "Welcome to the slots!";

    /// <summary>Starts on a free port when port is 0; seed -1 = time-based; rulePath null = find Config/rule.txt.</summary>
    public static GameServer Start(int port = 0, int seed = -1, string rulePath = null)
    {
        GameServer s = new GameServer();
        s.m_Rng = seed < 0 ? new Random() : new Random(seed);
        s.LoadRules(rulePath ?? FindRuleFile());
        s.Port = port != 0 ? port : FreePort();
        s.m_Listener = new HttpListener();
        s.m_Listener.Prefixes.Add(s.BaseAddress);
        s.m_Listener.Start();
        s.m_Thread = new Thread(s.Loop) { IsBackground = true, Name = "GameServer" };
        s.m_Thread.Start();
        return s;
    }

    /// <summary>The next spin's icons and features (Features in Machines.cs); what pays is worked out from them.</summary>
    public void QueueSpin(Dictionary<string, string> attrs)
    {
        lock (m_Lock) m_Queue.Enqueue(new Dictionary<string, string>(attrs));
    }

    /// <summary>
    /// Starts Debian's pyftpdlib (python3-pyftpdlib) on a free loopback port serving dir (default:
    /// packs/ beside this assembly, holding Ocean.assetbundle) read-only to the game's FTP user;
    /// killed on Dispose. Run through FtpScript, as plain "python3 -m pyftpdlib" answers the
    /// game's first command (SIZE, sent before any TYPE) with 550 "not allowed in ASCII mode".
    /// </summary>
    public int StartFtp(string dir = null)
    {
        if (m_Ftp != null && !m_Ftp.HasExited) return FtpPort;
        dir = dir ?? Path.Combine(AppContext.BaseDirectory, "packs");
        int port = FreePort();
        ProcessStartInfo psi = new ProcessStartInfo(File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3")
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string a in new[] { "-c", FtpScript, port.ToString(), dir, FtpUser, FtpPassword })
            psi.ArgumentList.Add(a);
        m_Ftp = Process.Start(psi);
        m_Ftp.OutputDataReceived += delegate { };
        m_Ftp.ErrorDataReceived += delegate { };
        m_Ftp.BeginOutputReadLine();
        m_Ftp.BeginErrorReadLine();
        for (int i = 0; i < 100 && !m_Ftp.HasExited; i++)
        {
            try { using (TcpClient c = new TcpClient("127.0.0.1", port)) { FtpPort = port; FtpDir = dir; return port; } }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("pyftpdlib did not start (apt-get install python3-pyftpdlib)");
    }

    /// <summary>pyftpdlib's own server with binary transfers from login on (args: port dir user password); ends with its parent.</summary>
    const string FtpScript = @"import os, sys, threading, time
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer
class Handler(FTPHandler):
    def on_login(self, username):
        self._current_type = 'i'
auth = DummyAuthorizer()
auth.add_user(sys.argv[3], sys.argv[4], sys.argv[2])
Handler.authorizer = auth
parent = os.getppid()
def watch():
    while os.getppid() == parent:
        time.sleep(1)
    os._exit(0)
threading.Thread(target=watch, daemon=True).start()
FTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
";

    public void Dispose()
    {
        if (m_Ftp != null && !m_Ftp.HasExited) { m_Ftp.Kill(true); m_Ftp.WaitForExit(); }
        m_Ftp = null;
        if (m_Listener != null) { m_Listener.Close(); m_Listener = null; }
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }

    void Loop()
    {
        while (m_Listener != null && m_Listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = m_Listener.GetContext(); } catch (Exception) { return; }
            string reply;
            try { lock (m_Lock) reply = Handle(ctx.Request); }
            catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); reply = "<root></root>"; }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            try
            {
                ctx.Response.ContentType = ctx.Request.Url.AbsolutePath.StartsWith("/img/") ? "image/png" : "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = body.Length;
                // The listener drops idle connections while the game's client still pools them: one request a connection.
                ctx.Response.KeepAlive = false;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }
    }

    string Handle(HttpListenerRequest req)
    {
        Dictionary<string, string> f = new Dictionary<string, string>();
        ParseForm(req.Url.Query.TrimStart('?'), f);
        if (req.HasEntityBody)
            using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) ParseForm(r.ReadToEnd(), f);
        string path = req.Url.AbsolutePath;
        if (path.StartsWith("/img/")) return string.Empty;
        // Version check: <result version server rate fbfans fbapp release newurl/>; server is the base of every action.
        if (!path.StartsWith("/slot/"))
            return N("result", "version", Get(f, "version", "1.0"), "server", "127.0.0.1:" + Port, "rate", BaseAddress + "rate",
                "fbfans", BaseAddress + "fans", "fbapp", BaseAddress + "app", "release", "", "newurl", BaseAddress + "new");
        string action = path.Substring(6);
        if (FailActions.Contains(action)) return "<root></root>";
        Player p = FindPlayer(f);
        return Act(action, p, f);
    }

    static void ParseForm(string s, Dictionary<string, string> f)
    {
        foreach (string kv in s.Split('&'))
        {
            if (kv.Length == 0) continue;
            int i = kv.IndexOf('=');
            string k = WebUtility.UrlDecode(i < 0 ? kv : kv.Substring(0, i));
            f[k] = i < 0 ? "" : WebUtility.UrlDecode(kv.Substring(i + 1));
        }
    }

    static string Get(Dictionary<string, string> f, string k, string def = "")
    {
        string v;
        return f.TryGetValue(k, out v) ? v : def;
    }

    static long GetLong(Dictionary<string, string> f, string k)
    {
        double d;
        return double.TryParse(Get(f, k), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0;
    }

    /// <summary>A guest sending id "0" gets a new player; an unknown id is taken as given.</summary>
    Player FindPlayer(Dictionary<string, string> f)
    {
        string id = Get(f, "id", "0");
        string aid = Get(f, "aid");
        Player p;
        if (id != "0" && m_Players.TryGetValue(id, out p)) return p;
        if (aid != "" && aid != "0")
        {
            p = m_Players.Values.FirstOrDefault(x => x.Aid == aid);
            if (p != null) return p;
        }
        p = new Player { Id = id != "0" && id != "" ? id : (m_NextId++).ToString(), Gold = StartGold, LastClaim = DateTime.UtcNow.AddHours(-1) };
        p.Bag.Add(new Bag { Id = m_NextBag++, Type = 3, From = "Slots Team", Value = 1000, Msg = "Welcome gift" });
        m_Players[p.Id] = p;
        return p;
    }

    // ---- XML helpers ----
    static string S(object v)
    {
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    /// <summary>An element with attributes given as name, value pairs.</summary>
    static string N(string name, params object[] kv)
    {
        StringBuilder b = new StringBuilder("<" + name);
        for (int i = 0; i + 1 < kv.Length; i += 2)
            b.Append(' ').Append(kv[i]).Append("=\"").Append(SecurityElement.Escape(S(kv[i + 1]))).Append('"');
        return b.Append("/>").ToString();
    }

    static string Root(params string[] nodes)
    {
        return "<root>" + string.Concat(nodes) + "</root>";
    }

    // ---- Levels, bets and timers ----
    static readonly int[] AllBets = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000 };
    const int ClaimTime = 3600, ClaimStep = 600, ClaimStepGold = 200;
    static readonly int[] DailyGold = { 500, 1000, 1500, 2000, 3000 };

    static long LevelStart(int lv) { return 100L * (lv - 1) * lv; }
    static long ExpUp(int lv) { return LevelStart(lv + 1); }
    static string Bets(int lv) { return string.Join(",", AllBets.Take(Math.Min(3 + lv, AllBets.Length))); }
    static string IconBet() { return string.Join(",", AllBets.Select(b => b + "_" + b * 10)); }

    /// <summary>Player node fields read by LevelDB.UserInfo_CallBack and DayBonus_CallBack.</summary>
    object[] PlayerAttrs(Player p, bool newFb)
    {
        return new object[] { "id", p.Id, "gold", p.Gold, "lv", p.Lv, "cutexp", p.Exp - LevelStart(p.Lv), "exp", p.Exp,
            "expup", ExpUp(p.Lv), "cutexpup", ExpUp(p.Lv) - LevelStart(p.Lv), "isfb", newFb ? 1 : 0, "isfblike", p.FbLike ? 1 : 0,
            "bet", Bets(p.Lv) };
    }

    object[] DailyAttrs(Player p, long bonus, int stu)
    {
        DateTime today = DateTime.UtcNow.Date;
        if (p.LastDaily < today.AddDays(-1)) p.Days = 0;
        string table = string.Join(",", DailyGold.Select((g, i) => (i + 1) + ":" + g));
        return new object[] { "dailyBonus", table, "days", p.Days, "bonus", bonus, "isdaily", p.LastDaily == today ? 1 : 0, "stu", stu };
    }

    /// <summary>Claim timer fields (LevelDB.UserCollect_CallBack): the full claim after ClaimTime s, a part every ClaimStep s.</summary>
    string ClaimNode(Player p, long bonus, int stu)
    {
        int passed = (int)Math.Min(ClaimTime, (DateTime.UtcNow - p.LastClaim).TotalSeconds);
        return N("player", "claimtime", ClaimTime, "lasttime", passed, "onetime", ClaimStep, "claimgold", ClaimTime / ClaimStep * ClaimStepGold,
            "onegold", ClaimStepGold, "bonus", bonus, "stu", stu, "gold", p.Gold, "bagnum", p.Bag.Count);
    }

    string VipNode(Player p)
    {
        int lv = p.VipExp >= 1000 ? 1 : 0;
        return N("vip", "vipid", lv, "vipvalue", p.VipExp + ",0,0,0", "nextvip", (lv == 0 ? 1000 : 5000) + ",0.05,0.1,0.05", "vipadd", 0, "isvip", 0);
    }

    // ---- Shop, offers and news ----
    static readonly int[,] Packs = { { 100000, 0 }, { 300000, 30000 }, { 1000000, 150000 }, { 3600000, 720000 } };
    static readonly string[] Prices = { "0.99", "2.99", "9.99", "29.99" };

    string ShopNodes()
    {
        StringBuilder b = new StringBuilder(N("payinfo", "bg", BaseAddress + "img/shop_bg.png", "btn", BaseAddress + "img/shop_btn.png",
            "close", BaseAddress + "img/shop_close.png", "payid", 1, "enou", BaseAddress + "img/shop_enough.png"));
        for (int i = 0; i < Prices.Length; i++)
            b.Append(N("pay", "index", i + 1, "type", 1, "pid", "gold." + Packs[i, 0], "ptype", "USD", "price", Prices[i], "value", Packs[i, 0],
                "free", 0, "pvalue", Packs[i, 1], "vippo", (i + 1) * 100));
        return b.ToString();
    }

    /// <summary>The offer (activity type 3: timed purchase of a pack) and the not-enough-coins event share one picture set.</summary>
    object[] OfferAttrs()
    {
        return new object[] { "img", BaseAddress + "img/offer_back.png", "btnbg", BaseAddress + "img/offer_goto.png",
            "closebg", BaseAddress + "img/offer_close.png", "btn", "200,60,0,-150", "close", "40,40,300,200", "proid", "gold." + Packs[0, 0] };
    }

    string ActivityNodes()
    {
        return N("activity", new object[] { "eid", 1, "index", 1, "type", 3 }.Concat(OfferAttrs()).Concat(new object[] { "time", 3600, "timepos", "0,100" }).ToArray());
    }

    static readonly string[,] News = { { "New machine", "Ocean is here: download it from the lobby." }, { "Daily bonus", "Come back every day for a bigger bonus." } };

    string NewsNodes()
    {
        StringBuilder b = new StringBuilder();
        for (int i = 0; i < News.GetLength(0); i++) b.Append(i == 0 ? N("news", "index", 1, "title", News[0, 0], "msg", News[0, 1], "stu", 0, "href", BaseAddress + "news/1", "hreft", "Read more") : N("news", "index", i + 1, "title", News[i, 0], "msg", News[i, 1], "stu", 1));
        return b.ToString();
    }

    // ---- Actions ----
    string Act(string action, Player p, Dictionary<string, string> f)
    {
        switch (action)
        {
            case "getLoadingInfo":
            {
                // Everything the loading screen parses from one reply (UserLoadingMgr.BaseInfo_CallBack).
                // isfb 1 = a social account seen for the first time.
                string acc = Get(f, "acc"), aid = Get(f, "aid");
                bool newFb = aid != "" && aid != "0" && p.Aid == "0";
                if (acc != "") p.Acc = acc;
                if (newFb) p.Aid = aid;
                return Root(N("player", PlayerAttrs(p, newFb).Concat(DailyAttrs(p, 0, 0)).ToArray()), SlotNodes(p), ShopNodes(), ActivityNodes(),
                    NewsNodes(), VipNode(p));
            }
            case "getNews": return Root(NewsNodes());
            case "getSlotDynamicInfo": return Root(ClaimNode(p, 0, 0), SlotNodes(p));
            case "getSlotClaim":
            {
                long bonus = 0;
                if (Get(f, "stu") == "1")
                {
                    int passed = (int)Math.Min(ClaimTime, (DateTime.UtcNow - p.LastClaim).TotalSeconds);
                    bonus = passed >= ClaimTime ? ClaimTime / ClaimStep * ClaimStepGold : passed / ClaimStep * ClaimStepGold;
                    if (bonus > 0) { p.Gold += bonus; p.LastClaim = DateTime.UtcNow; }
                }
                return Root(ClaimNode(p, bonus, Get(f, "stu") == "1" ? 1 : 0));
            }
            case "getPlayerDaily":
            {
                long bonus = 0;
                DateTime today = DateTime.UtcNow.Date;
                if (p.LastDaily < today.AddDays(-1)) p.Days = 0;
                if (Get(f, "stu") == "1" && p.LastDaily != today)
                {
                    bonus = DailyGold[Math.Min(p.Days, 4)];
                    p.Gold += bonus;
                    p.Days++;
                    p.LastDaily = today;
                }
                return Root(N("player", DailyAttrs(p, bonus, Get(f, "stu") == "1" ? 1 : 0).Concat(new object[] { "gold", p.Gold }).ToArray()));
            }
            case "getSlotLvlUp":
            {
                // Level-up after a spin with isLvlUp: new level, bonus, bets, the machine it opens, iconbet of the diamond machine.
                long bonus = 0;
                string open = "";
                while (p.Exp >= ExpUp(p.Lv))
                {
                    p.Lv++;
                    bonus += 1000L * p.Lv;
                    foreach (Machine m in Machines) if (m.Require == 0 && m.Ask == p.Lv) open = m.Name;
                }
                p.Gold += bonus;
                return Root(N("player", "gold", p.Gold, "lv", p.Lv, "cutexp", p.Exp - LevelStart(p.Lv), "exp", p.Exp, "expup", ExpUp(p.Lv),
                    "cutexpup", ExpUp(p.Lv) - LevelStart(p.Lv), "pay", ClaimTime / ClaimStep * ClaimStepGold, "lvbonus", bonus, "openLevel", open,
                    "bet", Bets(p.Lv)), N("slot", "id", Machines[0].Sid, "iconbet", IconBet()));
            }
            case "getPlayerFBLike":
            {
                long bonus = p.FbLike ? 0 : 1000;
                p.FbLike = true;
                p.Gold += bonus;
                return N("player", "bonus", bonus, "gold", p.Gold);
            }
            case "getPlayerWins": return N("player", "highwin", p.HighWin, "ration", p.HighRatio, "freespin", p.FreeSpinsWon, "game", p.GamesWon);
            case "getNotice": return N("notice", "text", NoticeText);
            case "getPlayerRank": return Root(RankNodes(), VipNode(p));
            case "getFriendsList":
                return Root(string.Concat(m_Players.Values.Where(x => x.Aid != "0").OrderByDescending(x => x.Exp)
                    .Select((x, i) => N("player", "sort", i + 1, "vipid", x.VipExp >= 1000 ? 1 : 0, "aid", x.Aid, "lvl", x.Lv, "exp", x.Exp, "acc", x.Acc))));
            case "getGiftList":
                // BagDB reads root/bag, FriendGiftDB root/gift: the same received gifts in both shapes.
                return Root(string.Concat(p.Bag.Select(g => N("bag", "i", g.Id, "bid", g.Id, "type", g.Type, "from", g.From, "aid", g.Aid, "btype", 0,
                    "msg", g.Msg, "dt", g.Dt.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), "btn", "Collect"))),
                    string.Concat(p.Bag.Select((g, i) => N("gift", "index", i + 1, "glid", g.Id, "fid", g.Aid, "ptype", 0, "value", g.Value, "gtype", 1))));
            case "isSendGift":
                // BagDB: result all/has, gift kinds, friends who may receive; FriendGiftDB: gif num (sends left).
                return Root(N("result", "all", 5, "has", p.SentToday), N("gift", "i", 1, "gid", 1, "gtype", 1, "gvalue", 500),
                    N("gift", "i", 2, "gid", 2, "gtype", 1, "gvalue", 1000),
                    string.Concat(Friends(p).Select((x, i) => N("player", "id", x.Id, "aid", x.Aid, "acc", x.Acc, "lvl", x.Lv, "vipid", 0, "sort", i + 1))),
                    N("gif", "num", Math.Max(0, 5 - p.SentToday)));
            case "getSendGift":
            {
                bool bag = f.ContainsKey("friend");
                long value = Get(f, "gid") == "2" ? 1000 : 500;
                int sent = 0;
                foreach (string to in Get(f, bag ? "friend" : "fid").Split(','))
                {
                    Player q = m_Players.Values.FirstOrDefault(x => x != p && (x.Id == to || (to != "0" && x.Aid == to)));
                    if (q == null || p.SentToday >= 5) continue;
                    q.Bag.Add(new Bag { Id = m_NextBag++, Type = 3, From = p.Acc, Aid = p.Aid, Value = value, Msg = "A gift from a friend" });
                    p.SentToday++;
                    sent++;
                }
                // BagDB (friend, gid) reads root/result suc 1 = ok; FriendGiftDB (fid, aid, gid) a top-level result, suc 0 = ok.
                return bag ? Root(N("result", "suc", sent > 0 ? 1 : 0)) : N("result", "suc", sent > 0 ? 0 : 1);
            }
            case "getCollectGift":
            {
                Bag g = p.Bag.FirstOrDefault(x => x.Id.ToString() == Get(f, "bid"));
                if (g != null) { p.Gold += g.Value; p.Bag.Remove(g); }
                return Root(N("result", "suc", g != null ? 0 : 1, "plg", p.Gold));
            }
            case "getInviteFriend": return Root(N("result", "suc", 0));
            case "spin": return Spin(p, f);
            case "getMiniGameInfo":
            {
                // Whole reply from MiniGameReply.Build (shape in MiniGameReply.cs): the pending game of the machine,
                // priced by the total bet of the spin that won it.
                Machine m = FindMachine(Get(f, "sid"));
                MState s = p.State(m == null ? 0 : m.Sid);
                long total = s.GameBet > 0 ? s.GameBet : s.LastTotalBet;
                long after;
                string reply = MiniGameReply.Build(m_Rng, m == null ? 0 : m.GameType, total, p.Gold, out after);
                p.Gold = after;
                s.Game = 0;
                s.GameBet = 0;
                return reply;
            }
            case "getPayVerify":
            {
                // <root><vip/><result plg isSuc gold [vipbonus isFirst]/></root>: unpaid (isSuc 1, gold 0) unless AllowPurchase.
                if (!AllowPurchase) return Root(VipNode(p), N("result", "plg", p.Gold, "isSuc", 1, "gold", 0));
                Match mt = Regex.Match(Get(f, "pay"), "gold\\.(\\d+)");
                int i = 0;
                while (i < Prices.Length - 1 && (!mt.Success || Packs[i, 0].ToString() != mt.Groups[1].Value)) i++;
                long gold = Packs[i, 0] + Packs[i, 1];
                p.Gold += gold;
                p.VipExp += (i + 1) * 100;
                return Root(VipNode(p), N("result", "plg", p.Gold, "isSuc", 0, "gold", gold, "vipbonus", Packs[i, 1], "isFirst", 0));
            }
            case "istournament":
            {
                if (DateTime.UtcNow >= m_RaceEnd) FinishRace();
                object[] a = { "isopen", FindMachine(Get(f, "sid")) is Machine rm && rm.Race ? 1 : 0 };
                if (p.RaceResult != null) { a = a.Concat(p.RaceResult).ToArray(); p.RaceResult = null; }
                return N("result", a);
            }
            case "tournament":
            {
                // Race of the machine: tid 0 = none; rank = "fbid,rank,pts,nick,userid,vip|..." of its players.
                if (DateTime.UtcNow >= m_RaceEnd) FinishRace();
                Machine m = FindMachine(Get(f, "sid"));
                if (m == null || !m.Race) return N("result", "tid", 0);
                List<Player> racers = Racers(m);
                return N("result", "tid", 1, "times", 86400, "time", RaceLeft(), "players", racers.Count, "pool", 100000,
                    "rank", string.Join("|", racers.Select((x, i) => x.Aid + "," + (i + 1) + "," + x.State(m.Sid).RacePts + "," + x.Acc + "," + x.Id + ",0")));
            }
            case "tournament_more":
                if (DateTime.UtcNow >= m_RaceEnd) FinishRace();
                return N("result", "winplayers", m_Winners, "history", string.Join("|", p.RaceHistory));
        }
        Console.Error.WriteLine("GameServer: unknown action " + action);
        return Root();
    }

    IEnumerable<Player> Friends(Player p)
    {
        return m_Players.Values.Where(x => x != p && x.Aid != "0");
    }

    List<Player> Racers(Machine m)
    {
        return m_Players.Values.Where(x => x.M.ContainsKey(m.Sid) && x.M[m.Sid].Raced).OrderByDescending(x => x.State(m.Sid).RacePts).ToList();
    }

    // The current race ends in that many seconds (tests and the host's "race" command).
    public void EndRaceIn(int seconds)
    {
        lock (m_Lock) m_RaceEnd = DateTime.UtcNow.AddSeconds(seconds);
    }

    // Ranks each race machine's players (who spun on it during the race) by points: the first three share the
    // pool (50/30/20 %), each racer gets a history line and a result that istournament reports once; then the next race starts.
    void FinishRace()
    {
        int[] share = { 50, 30, 20 };
        foreach (Machine m in Machines.Where(x => x.Race))
        {
            List<Player> racers = Racers(m);
            m_Winners = string.Join("|", racers.Take(3).Select((x, i) => x.Aid + "," + (i + 1) + "," + x.State(m.Sid).RacePts + "," + 1000 * share[i] + "," + x.Acc + "," + x.Id + ",0"));
            for (int i = 0; i < racers.Count; i++)
            {
                Player x = racers[i];
                long reward = i < 3 ? 1000 * share[i] : 0;
                x.Gold += reward;
                x.RaceHistory.Add((x.RaceHistory.Count + 1) + "," + m.Name + "," + (i + 1) + "," + reward + "," + DateTime.UtcNow.ToString("yyyy-MM-dd"));
                x.RaceResult = new object[] { "rank", i + 1, "score", x.State(m.Sid).RacePts, "bonus", reward, "level", m.Name, "vipbonus", 0, "plg", x.Gold };
                x.State(m.Sid).RacePts = 0;
                x.State(m.Sid).Raced = false;
            }
        }
        m_RaceEnd = DateTime.UtcNow.AddDays(1);
    }

    int RaceLeft()
    {
        return Math.Max(0, (int)Math.Ceiling((m_RaceEnd - DateTime.UtcNow).TotalSeconds));
    }

    string RankNodes()
    {
        List<Player> all = m_Players.Values.ToList();
        Func<string, Func<Player, long>, string> table = (name, key) => "<" + name + ">" + string.Concat(all.OrderByDescending(key).Select((x, i) =>
            N("player", "sort", i + 1, "id", x.Id, "aid", x.Aid, "acc", x.Acc, "vipid", x.VipExp >= 1000 ? 1 : 0, name.Substring(5), key(x)))) + "</" + name + ">";
        return table("rank_lvl", x => x.Lv) + table("rank_win", x => x.HighWin) + table("rank_ratio", x => x.HighRatio) + table("rank_cont", x => x.Days);
    }

    class Bag
    {
        public int Id, Type;
        public string From = "", Aid = "0", Msg = "";
        public long Value;
        public DateTime Dt = DateTime.UtcNow;
    }

    /// <summary>A player's state on one machine.</summary>
    class MState
    {
        public int FreeLeft, FreeTotal, Game, Diamonds;
        public long FreeWin, GameBet, LastTotalBet, RacePts;
        public bool Raced;
        public List<int> Locks = new List<int>();
    }

    class Player
    {
        public string Id, Aid = "0", Acc = "Guest";
        public long Gold, Exp, HighWin, HighRatio, VipExp;
        public int Lv = 1, Days, SentToday, FreeSpinsWon, GamesWon;
        public bool FbLike;
        public DateTime LastDaily = DateTime.MinValue, LastClaim;
        public List<Bag> Bag = new List<Bag>();
        public Dictionary<int, MState> M = new Dictionary<int, MState>();
        public List<string> RaceHistory = new List<string>();
        public object[] RaceResult;

        public MState State(int sid)
        {
            MState s;
            if (!M.TryGetValue(sid, out s)) M[sid] = s = new MState();
            return s;
        }
    }
}
