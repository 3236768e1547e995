// Stands in for the game's server: its machine catalogue and the spin (grid, lines, features, free spins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public partial class GameServer
{
    /// <summary>
    /// A machine of the catalogue. GameType picks the mini-game scene (0 MiniGame, 1 Redouble,
    /// 2 SameDouble, 3 PicksDouble, 4 PicksMutli); Show = "quick,back,font,triggers,mini" (mini 1 =
    /// the MiniGame scene whatever the type); Require 0 = opens at level Ask, 1 = locked (coming
    /// soon); SType = the game styles its pack's SlotsSet switches on; Feat = the specials the spin
    /// sends for it. Every machine has a collection bar of icon 16 (Classic's diamonds, the downloaded
    /// pack's tellers).
    /// </summary>
    class Machine
    {
        public int Sid, GameType, Require, Ask, Lines;
        public string Name, Show, SType, Feat;
        public bool Race, Shipped;
        public bool Has(string feature) { return Feat.Split(',').Contains(feature); }
    }

    static Machine Mc(int sid, string name, int type, string show, int ask, int lines, string stype = "5", string feat = "", bool race = false, int require = 0, bool shipped = false)
    {
        return new Machine { Sid = sid, Name = name, GameType = type, Show = show, Ask = ask, Lines = lines, SType = stype, Feat = feat, Race = race, Require = require, Shipped = shipped };
    }

    /// <summary>
    /// Classic ships with the game (StreamingAssets/Classic, string 50010); every other machine
    /// downloads by FTP the one pack file the server offers (Ocean.assetbundle), saved under its own name.
    /// </summary>
    static readonly Machine[] Machines =
    {
        Mc(1, "Classic", 0, "1,0,1,1,1", 1, 25, "1,2,3,4,6", "lock,freebet,wildch,expwild,long,vampire,block", shipped: true),
        Mc(2, "Ocean", 1, "1,1,0,0,0", 1, 20),
        Mc(3, "Jungle", 2, "1,0,0,0,0", 1, 20),
        Mc(4, "Pharaoh", 3, "1,0,0,0,0", 1, 20, race: true),
        Mc(5, "Rodeo", 4, "1,0,0,0,0", 1, 15),
        Mc(6, "Safari", 0, "1,0,0,0,1", 2, 9),
        Mc(7, "Galaxy", 1, "1,0,0,0,0", 3, 15),
        Mc(8, "Dragon", 2, "1,0,0,0,0", 4, 20),
        Mc(9, "Castle", 3, "1,0,0,0,0", 5, 25),
        Mc(10, "Treasure", 4, "1,0,0,0,0", 6, 25),
        Mc(11, "Candy", 0, "1,0,0,0,1", 7, 9),
        Mc(12, "Viking", 1, "1,0,0,0,0", 8, 15),
        Mc(13, "Samurai", 2, "1,0,0,0,0", 9, 20),
        Mc(14, "Circus", 3, "1,0,0,0,0", 10, 25),
        Mc(15, "Garden", 4, "1,0,0,0,0", 11, 25),
        Mc(16, "Pirate", 0, "1,0,0,0,1", 12, 20),
        Mc(17, "Desert", 1, "1,0,0,0,0", 13, 25),
        Mc(18, "Arctic", 2, "1,0,0,0,0", 0, 25, require: 1),
    };

    static Machine FindMachine(string sid)
    {
        return Machines.FirstOrDefault(m => m.Sid.ToString() == sid);
    }

    /// <summary>One root/slots node per machine (MissionDB.SlotsInfo_CallBack / UpdateSlotsInfo_CallBack).</summary>
    string SlotNodes(Player p)
    {
        string res = FtpPort > 0 ? "ftp://127.0.0.1:" + FtpPort + "/Ocean.assetbundle" : "";
        long size = FtpDir != null && File.Exists(Path.Combine(FtpDir, "Ocean.assetbundle")) ? new FileInfo(Path.Combine(FtpDir, "Ocean.assetbundle")).Length : 100000;
        string all = "";
        for (int i = 0; i < Machines.Length; i++)
        {
            Machine m = Machines[i];
            MState s = p.State(m.Sid);
            List<object> a = new List<object> { "sid", m.Sid, "index", i, "name", m.Name, "icons", m.Shipped ? "1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16" : "1,2,3,4,5,6,7,8,9,10,11,12,13",
                "sicon", BaseAddress + "img/" + m.Name + ".png", "levelani", BaseAddress + "img/" + m.Name + "Ani.png",
                "free", s.FreeLeft, "freenum", s.FreeTotal, "freebonus", s.FreeWin, "game", s.Game, "gametype", m.GameType,
                "pool", 50000 * m.Sid, "rule", Math.Min(m.Lines, m_Rules.Count), "require", m.Require, "ask", m.Ask,
                "isOpen", m.Require == 0 && p.Lv >= m.Ask ? 1 : 0, "istm", m.Race ? 1 : 0, "defBet", 1, "levelbet", 1, "sv", "1.0",
                "show", m.Show, "isnew", m.Sid == 2 ? 1 : 0, "stype", m.SType,
                "iconbet", IconBet(), "icon_num", s.Diamonds, "icon_nums", DiamondsFull, "ic_bonus", 100 };
            if (!m.Shipped) a.AddRange(new object[] { "res", res, "resize", size });
            if (m.Race) a.AddRange(new object[] { "tmdutime", 86400, "tmtime", RaceLeft(), "tmpool", "100,000", "tmplayers", Racers(m).Count });
            all += N("slots", a.ToArray());
        }
        return all;
    }

    // ---- Lines (Config/rule: id<TAB>cells<TAB>pivot<TAB>R<TAB>G<TAB>B, cell = reel*3 + row from bottom) ----
    List<int[]> m_Rules = new List<int[]>();
    List<int> m_RuleIds = new List<int>();

    static string FindRuleFile()
    {
        string here = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "rule.txt");
        if (File.Exists(here)) return here;
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string f = Path.Combine(d.FullName, "src", "Resources", "Config", "rule.txt");
                if (File.Exists(f)) return f;
            }
        throw new FileNotFoundException("Config/rule.txt not found from " + AppContext.BaseDirectory);
    }

    void LoadRules(string path)
    {
        foreach (string line in File.ReadAllLines(path))
        {
            string[] c = line.Split('\t');
            if (c.Length < 2 || c[0].Trim() == "") continue;
            m_RuleIds.Add(int.Parse(c[0]));
            m_Rules.Add(c[1].Split(',').Select(int.Parse).ToArray());
        }
    }

    const int Wild = 11, Bonus = 12, Scatter = 13, LongWild = 14, ChangeWild = 15, Diamond = 16, DiamondsFull = 10;

    static bool IsWild(int icon) { return icon == Wild || icon == LongWild || icon == ChangeWild; }

    /// <summary>Pays a line from reel 0: 3, 4, 5 alike (wilds stand in) pay 5, 15, 50 x bet; icons 6-10 double, all wild 4x.</summary>
    long PayLines(int[] g, int lines, long bet, List<string> paid)
    {
        long win = 0;
        for (int i = 0; i < Math.Min(lines, m_Rules.Count); i++)
        {
            int[] cells = m_Rules[i];
            int sym = cells.Select(c => g[c]).FirstOrDefault(x => !IsWild(x));
            if (sym == 0) sym = Wild;
            if (sym == Bonus || sym == Scatter || sym == Diamond) continue;
            int n = 0;
            while (n < cells.Length && (g[cells[n]] == sym || IsWild(g[cells[n]]))) n++;
            if (n < 3) continue;
            long pay = bet * (n == 3 ? 5 : n == 4 ? 15 : 50) * (sym == Wild ? 4 : sym > 5 ? 2 : 1);
            win += pay;
            paid.Add(m_RuleIds[i] + "," + sym + "," + n);
        }
        return win;
    }

    int[] RandomGrid()
    {
        int[] g = new int[15];
        for (int i = 0; i < 15; i++)
        {
            int r = m_Rng.Next(100);
            g[i] = r < 3 ? Wild : r < 5 ? Bonus : r < 7 ? Scatter : 1 + m_Rng.Next(10);
        }
        // Now and then three scatters (free spins) or three bonus icons (mini game) on different reels.
        foreach (int icon in new[] { Scatter, Bonus })
            if (m_Rng.Next(12) == 0)
                foreach (int reel in Enumerable.Range(0, 5).OrderBy(x => m_Rng.Next()).Take(3)) g[reel * 3 + m_Rng.Next(3)] = icon;
        return g;
    }

    void FillReel(int[] g, int reel, int icon)
    {
        for (int k = 0; k < 3; k++) g[reel * 3 + k] = icon;
    }

    /// <summary>Now and then one of the machine's specials, written into the grid and the reply.</summary>
    void Specials(Machine m, MState s, bool free, int[] g, Dictionary<string, string> r)
    {
        int lockAt = m_Rng.Next(3, 15);
        if (free && m.Has("lock") && m_Rng.Next(2) == 0 && !s.Locks.Contains(lockAt)) s.Locks.Add(lockAt);
        if (free && m.Has("freebet") && m_Rng.Next(3) == 0) r["freebet"] = S(new[] { 2, 3, 5 }[m_Rng.Next(3)]);
        string[] feats = m.Feat.Split(',').Where(x => x == "wildch" || x == "expwild" || x == "long" || x == "vampire" || x == "block").ToArray();
        if (feats.Length > 0 && m_Rng.Next(10) < 3)
        {
            int reel = 1 + m_Rng.Next(3);
            switch (feats[m_Rng.Next(feats.Length)])
            {
                case "wildch":
                    // Cells that turn into wilds (ChangeWild of the SlotsSet plays over them).
                    int[] pos = Enumerable.Range(3, 12).OrderBy(x => m_Rng.Next()).Take(1 + m_Rng.Next(3)).ToArray();
                    foreach (int c in pos) g[c] = Wild;
                    r["isWildCh"] = string.Join(",", pos);
                    break;
                case "expwild":
                    // A wild that stands up over its whole reel (StandWild).
                    FillReel(g, reel, Wild);
                    r["isExpWild"] = S(reel * 3 + m_Rng.Next(3));
                    break;
                case "long":
                    // A three-cell long icon (LongIcon id 14) filling a reel; in free spins its animation cell too.
                    FillReel(g, reel, LongWild);
                    if (free) r["isToCh"] = S(reel * 3);
                    break;
                case "vampire":
                    // "reel_icon": a clone turns the reel into icon 8 or 9.
                    int icon = 8 + m_Rng.Next(2);
                    FillReel(g, reel, icon);
                    r["isVampire"] = reel + "_" + icon;
                    break;
                case "block":
                    // "size_start": a 2x2 or 3x3 block of one icon from start (its lowest, leftmost cell).
                    int size = 2 + m_Rng.Next(2), first = m_Rng.Next(6 - size) * 3 + m_Rng.Next(4 - size), same = 1 + m_Rng.Next(10);
                    for (int x = 0; x < size; x++) for (int y = 0; y < size; y++) g[first + x * 3 + y] = same;
                    r["isSymbol"] = size + "_" + first;
                    break;
            }
        }
        if (m_Rng.Next(4) == 0) g[m_Rng.Next(15)] = Diamond;
    }

    /// <summary>
    /// spin (line, bet, sid, aid) -> &lt;root&gt;&lt;result icons win line special plg exp cutexp [isLvlUp]
    /// [free newfree freerst freebet] [game] [isWildCh isExpWild isToCh isVampire isSymbol isLock]
    /// [ic_num ic_nums ic_bonus ic_coll]/&gt;&lt;/root&gt;. icons: 15 ids, reel by reel, bottom to top;
    /// line: "lineId,iconId,count|..."; special: "0,iconId,cell_cell_cell|..." for 3+ scatters (10 free
    /// spins) or bonus icons (mini game). A free spin costs nothing and carries freerst "total,win".
    /// Not enough coins: root/error 20001 (msg = coins) and root/event (the offer). A queued outcome
    /// chooses the icons and Features in place of random ones; what pays is worked out as for a random spin.
    /// </summary>
    static readonly string[] Features = { "newfree", "game", "freebet", "isWildCh", "isExpWild", "isToCh", "isVampire", "isSymbol", "isLock" };

    string Spin(Player p, Dictionary<string, string> f)
    {
        Machine m = FindMachine(Get(f, "sid"));
        if (m == null) return Root();
        MState s = p.State(m.Sid);
        int lines = Math.Max(1, Math.Min((int)GetLong(f, "line"), Math.Min(m.Lines, m_Rules.Count)));
        long bet = Math.Max(1, GetLong(f, "bet"));
        bool free = s.FreeLeft > 0;
        long cost = free ? 0 : lines * bet;
        if (cost > p.Gold)
            return Root(N("error", "id", 20001, "msg", p.Gold), N("event", new object[] { "eid", 1 }.Concat(OfferAttrs()).Concat(new object[] { "flag", 1 }).ToArray()));
        p.Gold -= cost;
        s.LastTotalBet = lines * bet;

        Dictionary<string, string> q = m_Queue.Count > 0 ? m_Queue.Dequeue() : null;
        Dictionary<string, string> r = new Dictionary<string, string>();
        int[] g = q != null && q.ContainsKey("icons") ? q["icons"].Split(',').Select(int.Parse).ToArray() : RandomGrid();
        if (q == null) Specials(m, s, free, g, r);
        else foreach (string k in Features.Where(q.ContainsKey)) r[k] = q[k];
        if (free && m.Has("lock") && r.ContainsKey("isLock")) s.Locks = s.Locks.Union(r["isLock"].Split(',').Select(int.Parse)).ToList();
        if (free) foreach (int c in s.Locks) g[c] = Wild;
        r["icons"] = string.Join(",", g);
        // The game's clone then writes its icon over the next reel (the last one's over the fourth): pay that grid.
        if (m.Has("vampire") && r.ContainsKey("isVampire"))
            foreach (int[] v in r["isVampire"].Split(',').Select(x => x.Split('_').Select(int.Parse).ToArray())) FillReel(g, v[0] < 4 ? v[0] + 1 : 3, v[1]);

        List<string> paid = new List<string>();
        long win = PayLines(g, lines, bet, paid) * (r.ContainsKey("freebet") ? int.Parse(r["freebet"]) : 1);
        List<string> special = new List<string>();
        List<int> sc = Enumerable.Range(0, 15).Where(c => g[c] == Scatter).ToList();
        if (sc.Count >= 3) { special.Add("0," + Scatter + "," + string.Join("_", sc)); r.TryAdd("newfree", "10"); }
        List<int> bo = Enumerable.Range(0, 15).Where(c => g[c] == Bonus).ToList();
        if (bo.Count >= 3) { special.Add("0," + Bonus + "," + string.Join("_", bo)); r.TryAdd("game", "1"); }
        s.Diamonds += g.Count(x => x == Diamond);
        if (s.Diamonds >= DiamondsFull) { r["ic_coll"] = S(bet * 10 * DiamondsFull); s.Diamonds = 0; }
        r["ic_num"] = S(s.Diamonds);
        r["ic_nums"] = S(DiamondsFull);
        r["ic_bonus"] = S(bet * 10 * DiamondsFull);
        r["win"] = S(win);
        r["line"] = string.Join("|", paid);
        r["special"] = string.Join("|", special);

        // State follows the reply: coins, free spins, pending mini game, experience, race points, records.
        p.Gold += win + (r.ContainsKey("ic_coll") ? long.Parse(r["ic_coll"]) : 0);
        int newFree = r.ContainsKey("newfree") ? int.Parse(r["newfree"]) : 0;
        if (free) { s.FreeLeft--; s.FreeWin += win; }
        if (newFree > 0)
        {
            if (!free) { s.FreeTotal = 0; s.FreeWin = 0; s.Locks.Clear(); }
            s.FreeLeft += newFree;
            s.FreeTotal += newFree;
            p.FreeSpinsWon++;
        }
        if (free)
        {
            r["freerst"] = s.FreeTotal + "," + s.FreeWin;
            if (s.FreeLeft > 0 && s.Locks.Count > 0 && m.Has("lock")) r["isLock"] = string.Join(",", s.Locks);
            if (s.FreeLeft == 0) { s.FreeTotal = 0; s.FreeWin = 0; s.Locks.Clear(); }
        }
        if (s.FreeLeft > 0) r["free"] = S(s.FreeLeft);
        if (r.ContainsKey("game")) { s.Game = int.Parse(r["game"]); s.GameBet = lines * bet; p.GamesWon++; }
        p.Exp += cost;
        if (p.Exp >= ExpUp(p.Lv)) r["isLvlUp"] = "1";
        r["exp"] = S(p.Exp);
        r["cutexp"] = S(p.Exp - LevelStart(p.Lv));
        if (m.Race) { s.RacePts += win; s.Raced = true; }
        p.HighWin = Math.Max(p.HighWin, win);
        p.HighRatio = Math.Max(p.HighRatio, win / Math.Max(1, lines * bet));
        r["plg"] = S(p.Gold);
        return Root(N("result", r.SelectMany(kv => new object[] { kv.Key, kv.Value }).ToArray()));
    }
}
