// Part of the stand-in for the game's servers: the data read at start-up (reference tables, shop,
// scenario tasks, notices, what a new user gets) and the in-memory state of every user, created at
// guest sign-in, with the rules that move it: payments, grants, mails, characters, tasks, leagues.
// Objects are kept in the wire shapes the client reads (short JSON keys), so replies are the objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

/// <summary>An answer with an error code instead of a result; Action 1 sends the client to sign in again.</summary>
public class ApiError : Exception
{
    public readonly int Code;
    public readonly int Action;
    public ApiError(int code, string message, int action = 0) : base(message) { Code = code; Action = action; }
}

/// <summary>Error codes of the replies (the client's ErrorType and the numbers its code tests).</summary>
public static class Codes
{
    public const int Unknown = 9000, NoUser = 9010, DecryptFailed = 9011, NotEnoughGold = 9040, NotEnoughGem = 9041,
        NotEnoughBearPoint = 9042, AlreadyReceived = 9053, NoAttachment = 9054, NicknameTaken = 9068, SessionExpired = 9071,
        LeagueTooLow = 9084, NotUsablePotential = 9085, NoMatchCode = 9090, InvalidReceipt = 9100;
}

public class Account
{
    public long Num;
    public string SessionKey, PlayerId;
    public int Provider;
    public JObject User, Record, LastResult, Running;
    public List<JObject> Characters = new List<JObject>(), Mails = new List<JObject>(), Histories = new List<JObject>(), Potentials = new List<JObject>();
    public HashSet<int> Skins = new HashSet<int>();
    /// <summary>Task number to how often it was cleared.</summary>
    public Dictionary<int, int> Cleared = new Dictionary<int, int>();
    public bool FreeUpgradeUsed;
    /// <summary>The matches played in a carnivore league (above 25).</summary>
    public int CarnivorePlays;
}

/// <summary>What a battle token stands for, for the battle socket to look up.</summary>
public class Ticket
{
    public Account Account;
    public int Mode, Task;
    public string RoomKey;
    public List<string> Products;
}

public class Store
{
    public readonly object Lock = new object();
    public readonly Dictionary<string, JToken> Tables = new Dictionary<string, JToken>();
    public readonly JObject Shop, NewUser;
    public readonly JArray Tasks, Notices;
    public readonly Dictionary<string, Ticket> Tickets = new Dictionary<string, Ticket>();
    /// <summary>The battle socket's rooms, waiting or being played.</summary>
    public readonly List<BattleRoom> Rooms = new List<BattleRoom>();
    /// <summary>Seconds a queue room waits for users before AIs fill it (the server program's --queue-wait).</summary>
    public int QueueWait = BattleRoom.QueueWaitSeconds;
    readonly Dictionary<long, Account> byNum = new Dictionary<long, Account>();
    readonly Dictionary<string, Account> bySession = new Dictionary<string, Account>(), byPlayer = new Dictionary<string, Account>(), byCode = new Dictionary<string, Account>();
    readonly byte[] key = RandomNumberGenerator.GetBytes(32);
    readonly Random random = new Random();
    long nextUser = 100001, nextCharacter = 1, nextMail = 1;

    public Store(string folder)
    {
        foreach (string file in Directory.GetFiles(Path.Combine(folder, "metaData"), "*.json"))
            Tables[Path.GetFileNameWithoutExtension(file)] = Read(file);
        Shop = (JObject)Read(Path.Combine(folder, "shop.json"));
        NewUser = (JObject)Read(Path.Combine(folder, "newUser.json"));
        Tasks = (JArray)Read(Path.Combine(folder, "tasks.json"));
        Notices = (JArray)Read(Path.Combine(folder, "notices.json"));
    }

    static JToken Read(string path) { return JToken.Parse(File.ReadAllText(path)); }

    public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

    // ---- accounts, sessions and the encrypted user number

    public IEnumerable<Account> Accounts { get { return byNum.Values.Distinct(); } }
    public Account BySession(string key) { Account a; return key != null && bySession.TryGetValue(key, out a) ? a : null; }
    public Account ByNum(long num) { Account a; return byNum.TryGetValue(num, out a) ? a : null; }
    public Account ByNickname(string nickname) { return Accounts.FirstOrDefault(a => (string)a.User["nnm"] == nickname); }

    /// <summary>The user signed in with this provider's player id; a guest (or a new id) gets a new user.</summary>
    public Account SignIn(int provider, string playerId, long linkTo)
    {
        string id = provider + ":" + playerId;
        Account a = linkTo != 0 ? ByNum(linkTo) : null;
        if (a == null && !byPlayer.TryGetValue(id, out a))
        {
            a = new Account { Num = nextUser++ };
            byNum[a.Num] = a;
            Fill(a);
        }
        if (a.PlayerId != null) byPlayer.Remove(a.Provider + ":" + a.PlayerId);
        a.Provider = provider;
        a.PlayerId = playerId;
        byPlayer[id] = a;
        if (a.SessionKey != null) bySession.Remove(a.SessionKey);
        a.SessionKey = Guid.NewGuid().ToString("N");
        bySession[a.SessionKey] = a;
        return a;
    }

    /// <summary>Gives the user what a new user starts with (also when leaving resets the data).</summary>
    public void Fill(Account a)
    {
        a.User = (JObject)NewUser["user"].DeepClone();
        a.User["unm"] = a.Num;
        a.Characters.Clear(); a.Mails.Clear(); a.Histories.Clear(); a.Potentials.Clear(); a.Skins.Clear(); a.Cleared.Clear();
        a.FreeUpgradeUsed = false;
        a.CarnivorePlays = 0;
        a.LastResult = a.Running = null;
        foreach (JToken cls in NewUser["characters"]) AddCharacter(a, (int)cls, 2);
        a.User["acn"] = a.Characters[0]["cnm"];
        long at = Now(); // the file's first mail the newest, as the Lobby lists the newest first
        foreach (JToken mail in NewUser["mails"]) AddMail(a, (JObject)mail.DeepClone(), at--);
        // The activated potential a new user starts with is theirs to use (the lobby shows its icon).
        if ((int)a.User["aps"] != 0) a.Potentials.Add(new JObject { ["skillId"] = a.User["aps"], ["remainTime"] = 7L * 86400, ["freeItem"] = true });
        a.Record = new JObject { ["unm"] = a.Num, ["btl"] = 0, ["hrr"] = 0, ["avg"] = 0, ["win"] = 0, ["hss"] = 0, ["ckl"] = 0, ["dea"] = 0, ["fst"] = 0, ["cps"] = 0, ["blp"] = 0 };
    }

    public string Encrypt(long num)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] sealedNum = aes.EncryptCbc(Encoding.UTF8.GetBytes(num.ToString()), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(sealedNum).ToArray());
        }
    }

    /// <summary>The user of an encrypted number, or null when it does not decrypt (another server run) or names no user.</summary>
    public Account Decrypt(string text)
    {
        try
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] plain = aes.DecryptCbc(data.Skip(16).ToArray(), data.Take(16).ToArray());
                return ByNum(long.Parse(Encoding.UTF8.GetString(plain)));
            }
        }
        catch (Exception) { return null; }
    }

    /// <summary>A code that moves this account to the device that enters it: that device's user number and player id sign in to it.</summary>
    public string NewCode(Account a)
    {
        string code = random.Next(100000, 999999).ToString();
        byCode[code] = a;
        return code;
    }

    public bool UseCode(Account to, string code)
    {
        Account from;
        if (!byCode.Remove(code, out from) || from == to) return false;
        byNum[to.Num] = from;
        byPlayer[to.Provider + ":" + to.PlayerId] = from;
        return true;
    }

    /// <summary>Derived fields: the league by the points, the mail flag, the user's names on the characters and their recovery.</summary>
    public void Sync(Account a)
    {
        int points = (int)a.User["lpt"], league = 50;
        foreach (JToken row in Tables["league"]["leagues"])
            if ((int)row["leg"] > 0 && points >= (int)row["rpl"] && points <= (int)row["rpu"]) league = (int)row["leg"];
        a.User["leg"] = league;
        a.User["npa"] = a.Mails.Any(m => (int)m["mst"] == 1 && m["rcv"] == null);
        foreach (JObject c in a.Characters)
        {
            c["unn"] = a.User["nnm"]; c["lwd"] = a.User["lwd"]; c["wwd"] = a.User["wwd"]; c["leg"] = league;
            Recover(c);
        }
    }

    public void CheckNickname(Account a, string nickname)
    {
        if (string.IsNullOrWhiteSpace(nickname) || nickname.Length > 16) throw new ApiError(Codes.NicknameTaken, "This nickname cannot be used");
        Account owner = ByNickname(nickname);
        if (owner != null && owner != a) throw new ApiError(Codes.NicknameTaken, "This nickname is taken");
    }

    // ---- characters and mails

    public JObject AddCharacter(Account a, int cls, int purchaseType)
    {
        JObject c = NewCharacter(a, cls, purchaseType, nextCharacter++);
        a.Characters.Add(c);
        a.Skins.Add(cls * 100 + 1);
        return c;
    }

    JObject NewCharacter(Account a, int cls, int purchaseType, long num)
    {
        return new JObject
        {
            ["cnm"] = num, ["unm"] = a.Num, ["cls"] = cls, ["crd"] = 1, ["ast"] = cls * 100 + 1, ["ehx"] = 0, ["cpt"] = purchaseType,
            ["ddm"] = 0, ["ctt"] = 1, ["nrs"] = 0, ["bct"] = 0, ["bwt"] = 0, ["gbd"] = 0, ["ptn"] = false, ["wks"] = false, ["lik"] = false,
            ["itr"] = false, ["ptt"] = 0, ["wkn"] = 0, ["crl"] = 0, ["itv"] = 0, ["rck"] = false, ["prg"] = 0, ["potentialSkillId"] = 0,
        };
    }

    /// <summary>Every class of the character table by class: the user's own, and the others as number 0, purchase type NONE.</summary>
    public List<JObject> AllCharacters(Account a)
    {
        return Tables["character"]["characters"].Select(x => (int)x["cod"]).OrderBy(cls => cls)
            .Select(cls => a.Characters.FirstOrDefault(x => (int)x["cls"] == cls) ?? NewCharacter(a, cls, 0, 0)).ToList();
    }

    /// <summary>Minutes a dead character needs to recover, by grade 1-5 (the client's Lobby_Data_Checker times).</summary>
    static readonly int[] RecoveryMinutes = { 30, 30, 60, 120, 240 };

    /// <summary>The character dies now: DEAD, with its recovery time by grade left in nrs (Sync counts it down).</summary>
    public JObject Kill(Account a, long characterNum)
    {
        JObject c = a.Characters.First(x => (long)x["cnm"] == characterNum);
        c["ctt"] = 3; c["ddm"] = Now();
        Recover(c);
        return c;
    }

    static void Recover(JObject c)
    {
        if ((int)c["ctt"] == 1) return;
        long left = (long)c["ddm"] + RecoveryMinutes[Math.Max(1, Math.Min(5, (int)c["crd"])) - 1] * 60000L - Now();
        if (left > 0) { c["nrs"] = (left + 999) / 1000; return; }
        c["ctt"] = 1; c["nrs"] = 0; c["ddm"] = 0;
    }

    public JObject Character(Account a, int cls)
    {
        JObject c = a.Characters.FirstOrDefault(x => (int)x["cls"] == cls);
        if (c == null) throw new ApiError(Codes.Unknown, "No character of class " + cls);
        return c;
    }

    public void AddMail(Account a, JObject mail, long? at = null)
    {
        long num = nextMail++;
        mail["mnm"] = num;
        mail["mst"] = 1;
        mail["cdt"] = at ?? Now();
        mail["edt"] = Now() + 30L * 86400000;
        JObject att = mail["att"] as JObject;
        if (att != null)
        {
            att["man"] = num; att["mnm"] = num;
            foreach (string k in new[] { "ccs", "amt" }) if (att[k] == null) att[k] = 0;
            if (att["free"] == null) att["free"] = true;
        }
        a.Mails.Add(mail);
    }

    /// <summary>What an attachment gives, by its goods type.</summary>
    public void Give(Account a, JObject att)
    {
        int amount = (int)att["amt"];
        string[] keys = { null, "gld", "gem", "bpt", null, null, "dbx", "obx", "ibx", "lbx", "iex", "rts" };
        int type = (int)att["gtp"];
        if (type == 4) AddCharacter(a, (int)att["ccs"], 3);
        else if (type == 5) foreach (string k in new[] { "lbx", "obx", "dbx", "ibx" }) AddTo(a.User, k, amount);
        else if (type == 12) { JObject product = Product((string)att["pdi"]); Check(a, product); Grant(a, product); }
        else if (type < keys.Length && keys[type] != null) AddTo(a.User, keys[type], amount);
    }

    public static void AddTo(JObject target, string key, long amount)
    {
        target[key] = (long)(target[key] ?? 0) + amount;
        string total = new Dictionary<string, string> { { "lbx", "tlb" }, { "obx", "tob" }, { "dbx", "tdb" }, { "ibx", "tib" }, { "iex", "tie" } }.GetValueOrDefault(key);
        if (total != null) target[total] = (long)(target[total] ?? 0) + amount;
    }

    // ---- shop

    /// <summary>A product by id: the catalogue's, or one made for a character class (prefix + class) or a skin (SK + skin).</summary>
    public JObject Product(string pid)
    {
        JObject found = Shop["products"].Cast<JObject>().FirstOrDefault(p => (string)p["pid"] == pid);
        if (found != null) return found;
        if (pid != null && pid.StartsWith("SK") && int.TryParse(pid.Substring(2), out int skin) && SkinsOf(skin / 100).Contains(skin))
            return Made((JObject)Shop["skinProduct"], pid, skin / 100);
        foreach (JObject template in Shop["characterProducts"])
            if (pid != null && pid.StartsWith((string)template["pid"]) && int.TryParse(pid.Substring(((string)template["pid"]).Length), out int cls) && SkinsOf(cls).Count > 0)
                return Made(template, pid, cls);
        throw new ApiError(Codes.Unknown, "No product " + pid);
    }

    JObject Made(JObject template, string pid, int cls)
    {
        JObject p = (JObject)template.DeepClone();
        p["pid"] = pid; p["cls"] = cls; p["opr"] = p["prc"]; p["amt"] = p["oam"] = 1; p["psi"] = 0; p["mpl"] = 0;
        return p;
    }

    public List<int> SkinsOf(int cls)
    {
        JToken list = Shop["skins"][cls.ToString()];
        return list == null ? new List<int>() : list.Select(x => (int)x).ToList();
    }

    public List<JObject> CharacterProducts(int cls)
    {
        List<JObject> list = Shop["characterProducts"].Select(t => Made((JObject)t, (string)t["pid"] + cls.ToString("000"), cls)).ToList();
        list.AddRange(SkinsOf(cls).Skip(1).Select(s => Product("SK" + s)));
        return list;
    }

    public JObject Skin(Account a, int skin)
    {
        JObject c = a.Characters.FirstOrDefault(x => (int)x["cls"] == skin / 100);
        return new JObject { ["cnm"] = c == null ? 0 : (long)c["cnm"], ["ckt"] = skin, ["own"] = a.Skins.Contains(skin), ["prd"] = skin % 100 == 1 ? null : Product("SK" + skin) };
    }

    /// <summary>Refuses a product the user cannot have: a character owned already, a skin or upgrade of one not owned.</summary>
    public void Check(Account a, JObject product)
    {
        int type = (int)product["ptp"], cls = (int)product["cls"];
        JObject owned = a.Characters.FirstOrDefault(x => (int)x["cls"] == cls);
        if (type == 7 && owned != null) throw new ApiError(Codes.Unknown, "This character is owned already");
        if ((type == 5 || type == 8 || type == 9) && owned == null) throw new ApiError(Codes.Unknown, "No character of class " + cls);
        if (type == 8 && (int)owned["crd"] >= 5) throw new ApiError(Codes.Unknown, "This character has the top grade already");
    }

    /// <summary>Takes a price in the product's currency, after Check of who gets it; refuses a too low league or too little money.</summary>
    public void Pay(Account a, JObject product, Account receiver = null)
    {
        Check(receiver ?? a, product);
        int method = (int)product["pmt"];
        int price = (int)Math.Ceiling((double)product["prc"]);
        if ((int)product["mpl"] > (int)a.User["leg"]) throw new ApiError(Codes.LeagueTooLow, "Your league is too low for this product");
        if (method == 1) throw new ApiError(Codes.InvalidReceipt, "In-app products are paid through the store");
        // A gold revival costs what the client shows for the time left; nothing in a herbivore league or while the free-revival timer runs.
        if ((int)product["ptp"] == 9 && method == 2)
            price = (int)a.User["leg"] <= 25 || (long)a.User["rts"] > 0 ? 0 : (int)(((long)Character(a, (int)product["cls"])["nrs"] / 3600.0 * 1.10 + 1) * 50 + 45);
        string[] keys = { null, null, "gld", "gem", "bpt" };
        if (method >= keys.Length || keys[method] == null || price <= 0) return;
        int have = (int)a.User[keys[method]];
        if (have < price) throw new ApiError(Codes.NotEnoughGold + method - 2, "Not enough " + new[] { "gold", "gems", "bear points" }[method - 2] + ": " + have + " of " + price);
        a.User[keys[method]] = have - price;
    }

    /// <summary>Gives what a product holds; answers the Purchase the client reads.</summary>
    public JObject Grant(Account a, JObject product)
    {
        JObject result = new JObject { ["ehc"] = false, ["spa"] = product["prc"] };
        int cls = (int)product["cls"];
        switch ((int)product["ptp"])
        {
            case 5:
                int skin = int.Parse(((string)product["pid"]).Substring(2));
                a.Skins.Add(skin);
                Character(a, cls)["ast"] = skin;
                result["csk"] = new JArray(SkinsOf(cls).Select(s => Skin(a, s)));
                break;
            case 6:
                // A prize of the product's wheel; one of several kinds (the supply boxes) gives the amount of each, one reward a kind;
                // the character (7) is a class the user lacks, and is left out when they lack none.
                List<int> lacking = Tables["character"]["characters"].Select(x => (int)x["cod"]).Where(c => !a.Characters.Any(x => (int)x["cls"] == c)).ToList();
                List<JToken> prizes = Shop["roulette"][(string)product["pid"]].Where(p => lacking.Count > 0 || (int?)(p["rrt"] as JValue) != 7).ToList();
                JObject prize = (JObject)prizes[random.Next(prizes.Count)];
                string[] keys = { null, "obx", "dbx", "ibx", "lbx", "gld", "gem" };
                JArray rewards = new JArray();
                foreach (JToken kind in prize["rrt"] is JArray kinds ? kinds : new JArray(prize["rrt"]))
                {
                    int won = (int)kind == 7 ? lacking[random.Next(lacking.Count)] : 0;
                    if (won > 0) AddCharacter(a, won, 3);
                    else AddTo(a.User, keys[(int)kind], (int)prize["amt"]);
                    rewards.Add(new JObject { ["amt"] = prize["amt"], ["rrt"] = kind, ["ctc"] = won });
                }
                result["rlr"] = rewards;
                break;
            case 7:
                result["cha"] = AddCharacter(a, cls, 3);
                a.User["acn"] = result["cha"]["cnm"]; // the bought class is entered, as the client shows it
                break;
            case 8:
                JObject up = Character(a, cls);
                up["crd"] = Math.Min(5, (int)up["crd"] + 1);
                result["ehc"] = true;
                result["cha"] = up;
                break;
            case 9:
                JObject healed = Character(a, cls);
                healed["ctt"] = 1; healed["nrs"] = 0; healed["ddm"] = 0;
                result["cha"] = healed;
                break;
            case 15:
                int id = (int)product["psi"];
                a.Potentials.RemoveAll(p => (int)p["skillId"] == id);
                a.Potentials.Add(new JObject { ["skillId"] = id, ["remainTime"] = 7L * 86400, ["freeItem"] = false });
                break;
            default:
                if (product["add"] is JObject add) foreach (JProperty p in add.Properties()) AddTo(a.User, p.Name, (long)p.Value);
                break;
        }
        return result;
    }

    // ---- scenario tasks

    public JObject TaskRow(int taskNum)
    {
        JObject row = Tasks.Cast<JObject>().FirstOrDefault(t => (int)t["tsn"] == taskNum);
        if (row == null) throw new ApiError(Codes.Unknown, "No task " + taskNum);
        return row;
    }

    /// <summary>Each task with its cleared flag; a task can be played once the one before it of its kind is cleared.</summary>
    public List<JObject> Summaries(Account a)
    {
        List<JObject> list = new List<JObject>();
        int previous = 0;
        foreach (JObject t in Tasks)
        {
            int num = (int)t["tsn"];
            bool playable = previous / 10000 != num / 10000 || a.Cleared.ContainsKey(previous);
            list.Add(new JObject { ["tsn"] = num, ["anm"] = t["anm"], ["clr"] = a.Cleared.ContainsKey(num), ["ply"] = playable });
            previous = num;
        }
        return list;
    }

    // ---- battle tokens

    public JObject Token(Account a, string host, int mode, string roomKey, int task, List<string> products)
    {
        string token = Guid.NewGuid().ToString("N");
        // A private room (mode 2) or a practice against AIs (mode 5) asked for without a key gets a new one.
        if (roomKey == null && (mode == 2 || mode == 5)) roomKey = random.Next(100000, 999999).ToString();
        Tickets[token] = new Ticket { Account = a, Mode = mode, RoomKey = roomKey, Task = task, Products = products };
        return new JObject
        {
            ["uri"] = "ws://" + host + "/battle", ["tkn"] = token, ["dsn"] = a.User["sdn"], ["rmk"] = roomKey ?? "",
            ["ram"] = 0, ["rax"] = 0, ["ior"] = products != null && products.Contains("OBSE001"),
        };
    }
}
