// Part of the stand-in for the game's servers: the HTTP API. Every route the client's request classes
// build (method and path as they send them) answers in the envelope {cod, msg, eac, rst} (cod 200 is
// OK) from the caller's state in the Store; the caller is known by the session key of the
// X-Bs-Session header that sign-in handed out. Currency totals also go out as X-Bs-Gold/Gem/Bearpoint,
// but for a task's clear, whose reply hands over the reward for the client to add, and for a match's
// request, whose ready items the waiting room takes off the purse itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Api
{
    public const string AppVersion = "1.0.0";

    /// <summary>One request as a handler sees it: the caller (null before sign-in), the path's {} parts and the JSON body.</summary>
    public class Call
    {
        public Account A;
        public string[] Args;
        public JToken Body;
        public string Host;
        public HttpListenerRequest Request;
        public int Int(int i) { return int.Parse(Args[i]); }
        public string Text(string key) { return Body == null || Body[key] == null ? null : (string)Body[key]; }
    }

    class Route
    {
        public string Method;
        public string[] Parts;
        public bool Open, Totals;
        public Func<Call, object> Run;
    }

    readonly List<Route> routes = new List<Route>();
    readonly Store store;

    void Add(string method, string path, Func<Call, object> run, bool open = false, bool totals = true)
    {
        routes.Add(new Route { Method = method, Parts = path.Trim('/').Split('/'), Open = open, Totals = totals, Run = run });
    }

    public void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string[] parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
        Route route = routes.FirstOrDefault(r => r.Method == request.HttpMethod && r.Parts.Length == parts.Length
            && r.Parts.Zip(parts, (p, s) => p.StartsWith("{") || p == s).All(x => x));
        if (route == null)
        {
            if (GameServer.Verbose) Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " -> 404");
            GameServer.Reply(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("no route " + request.HttpMethod + " " + request.Url.AbsolutePath));
            return;
        }
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        Call call = new Call
        {
            Args = route.Parts.Zip(parts, (p, s) => p.StartsWith("{") ? s : null).Where(s => s != null).ToArray(),
            Host = request.UserHostName,
            Request = request,
        };
        JObject envelope;
        lock (store.Lock)
        {
            try
            {
                call.Body = body.Trim().Length > 0 ? JToken.Parse(body) : null;
                call.A = store.BySession(SessionKey(request));
                if (call.A == null && !route.Open) throw new ApiError(Codes.SessionExpired, "The session has expired", 1);
                if (call.A != null) store.Sync(call.A);
                // While the user's match is played without them, every call but the match's own asks the client to resume it (eac 3).
                if (call.A != null && parts[0] != "battle" && BattleRoom.Away(store, call.A)) throw new ApiError(9030, "A match of yours is being played", 3);
                object result = route.Run(call);
                envelope = new JObject { ["cod"] = 200, ["msg"] = "OK", ["eac"] = 0, ["rst"] = result == null ? null : JToken.FromObject(result) };
            }
            catch (Exception e)
            {
                // A request the handler could not read (a missing field, a bad number) is an unknown error.
                ApiError error = e as ApiError ?? new ApiError(Codes.Unknown, e.GetType().Name + ": " + e.Message);
                if (!(e is ApiError)) Console.Error.WriteLine("[server] " + request.HttpMethod + " " + request.Url.AbsolutePath + ": " + e);
                envelope = new JObject { ["cod"] = error.Code, ["msg"] = error.Message, ["eac"] = error.Action, ["rst"] = null };
            }
            if (call.A != null && route.Totals)
            {
                context.Response.Headers["X-Bs-Gold"] = (string)call.A.User["gld"];
                context.Response.Headers["X-Bs-Gem"] = (string)call.A.User["gem"];
                context.Response.Headers["X-Bs-Bearpoint"] = (string)call.A.User["bpt"];
            }
        }
        if (GameServer.Verbose) Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " -> " + envelope["cod"]);
        GameServer.Reply(context.Response, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)));
    }

    static string SessionKey(HttpListenerRequest request)
    {
        string header = request.Headers["X-Bs-Session"];
        if (string.IsNullOrEmpty(header)) return null;
        try { return (string)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(header)))["sessionKey"]; }
        catch (Exception) { return null; }
    }

    static JObject Obj(params object[] keyValues)
    {
        JObject o = new JObject();
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
            o[(string)keyValues[i]] = keyValues[i + 1] == null ? JValue.CreateNull() : JToken.FromObject(keyValues[i + 1]);
        return o;
    }

    static JArray List(IEnumerable<JToken> items) { return new JArray(items.Select(x => x.DeepClone())); }

    JObject Login(Account a)
    {
        store.Sync(a);
        return Obj("serverCheck", false, "beforeServerCheck", false, "serverCheckBegin", 0, "serverCheckEnd", 0,
            "session", Obj("shardNum", a.User["sdn"], "sessionKey", a.SessionKey), "userIdentity", Identity(a),
            "userStatus", "NORMAL", "user", a.User, "encryptedUserNum", store.Encrypt(a.Num));
    }

    // A Google (1) sign-in stands on its ID token: the e-mail in the token's payload must be the player id.
    static string GooglePlayerId(Call c)
    {
        string id = c.Text("playerId"), token = (string)c.Body["attributes"]?["authorizationCode"];
        if ((int)c.Body["authProvider"] != 1) return id;
        string[] parts = (token ?? "").Split('.');
        string payload = parts.Length == 3 ? parts[1].Replace('-', '+').Replace('_', '/') : "";
        try { if ((string)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload.PadRight((payload.Length + 3) / 4 * 4, '='))))["email"] == id) return id; }
        catch (FormatException) { }
        catch (JsonException) { }
        throw new ApiError(9012, "The Google token does not identify " + id);
    }

    static JObject Identity(Account a) { return Obj("unm", a.Num, "apd", a.Provider, "pid", a.PlayerId); }

    static Account Self(Call c)
    {
        if (c.Args.Length > 0 && long.TryParse(c.Args[0], out long num) && num != c.A.Num)
            throw new ApiError(Codes.NoUser, "User " + num + " is not the signed-in user");
        return c.A;
    }

    JObject Mail(Account a, long num)
    {
        JObject mail = a.Mails.FirstOrDefault(m => (long)m["mnm"] == num);
        if (mail == null) throw new ApiError(Codes.NoAttachment, "No mail " + num);
        return mail;
    }

    JArray Ranks(IEnumerable<Account> accounts, Func<Account, int, JObject> row)
    {
        List<Account> sorted = accounts.Where(x => x.User["nnm"].Type == JTokenType.String).OrderByDescending(x => (int)x.User["lpt"]).Take(100).ToList();
        return new JArray(sorted.Select((x, i) => row(x, i + 1)));
    }

    static int ParseEnum(string text, string[] names)
    {
        int index = Array.IndexOf(names, text);
        return index >= 0 ? index : int.Parse(text);
    }

    static readonly string[] ProductTypes = { "NONE", "GOLD", "GEM", "GOLD_BOOSTER", "LEAGUE_RANK_BOOSTER", "CHARACTER_SKIN", "ROULETTE", "CHARACTER",
        "CHARACTER_ENHANCE", "CHARACTER_RECOVER", "SUPPLY_BOX", "INVENTORY_EXTENDER", "NICKNAME", "REVIVE", "OBSERVER", "POTENTIAL_SKILL" };

    public Api(GameServer server)
    {
        store = server.Store;
        Store s = store;

        // ---- start-up, reference data, server state
        Add("GET", "/init", c => Obj("assetDownloadUrlBase", "http://" + c.Host + "/cdn", "assetDownloadUrlAws", "http://" + c.Host + "/cdn",
            "latestAssetBundles", server.Cdn.Latest(), "updateRecommended", Older(c.Request.UserAgent), "serverCheck", false, "serverCheckMessage", ""), true);
        Add("GET", "/serverCheck", c => Obj("serverCheck", false), true);
        Add("GET", "/serverCheckTime", c => Obj("serverCheck", false, "beforeServerCheck", false, "serverCheckBegin", 0, "serverCheckEnd", 0, "serverCheckMessage", ""), true);
        Add("GET", "/metaData/{key}", c =>
        {
            JToken table;
            if (!s.Tables.TryGetValue(c.Args[0], out table)) throw new ApiError(Codes.Unknown, "No table " + c.Args[0]);
            return table;
        }, true);

        // ---- sign-in and account
        Add("POST", "/users/login", c =>
        {
            Account a = s.Decrypt(c.Text("encryptedUserNum"));
            if (a == null) throw new ApiError(Codes.DecryptFailed, "The saved user number is not known here");
            return Login(c.A = s.SignIn(a.Provider, a.PlayerId, a.Num));
        }, true);
        Add("POST", "/users/authenticate", c => Login(c.A = s.SignIn((int)c.Body["authProvider"], GooglePlayerId(c), (long)(c.Body["userNum"] ?? 0))), true);
        Add("GET", "/users/nickname/{nickname}", c => { s.CheckNickname(c.A, c.Args[0]); return Obj(); }, true);
        // The hall of fame is shown two a row: an even count of the top ranks.
        Add("GET", "/users/honor/{season}", c =>
        {
            JArray honor = Ranks(s.Accounts, (x, rank) => Obj("num", rank, "sou", x.Num, "nic", x.User["nnm"], "sop", x.User["lpt"], "rank", rank));
            if (honor.Count % 2 != 0) honor.RemoveAt(honor.Count - 1);
            return Obj("honor", honor);
        });
        Add("GET", "/users/{n}/check", c =>
        {
            Account a = s.ByNum(long.Parse(c.Args[0]));
            if (a == null) throw new ApiError(Codes.NoUser, "No user " + c.Args[0]);
            return Obj("session", Obj("shardNum", 0, "sessionKey", null), "userIdentity", Identity(a));
        }, true);
        Add("POST", "/users/{n}/checkEmail", c =>
        {
            Account a = s.Accounts.FirstOrDefault(x => x.Provider == (int)c.Body["authProvider"] && x.PlayerId == c.Text("playerId"));
            return Obj("userIdentity", a == null ? null : Identity(a));
        });
        Add("POST", "/users/{n}", c =>
        {
            Account a = Self(c);
            JObject u = a.User;
            string nickname = c.Text("nickname");
            if (nickname != null) { s.CheckNickname(a, nickname); u["nnm"] = nickname; }
            long active = (long)(c.Body["activeCharacterNum"] ?? 0);
            if (a.Characters.Any(x => (long)x["cnm"] == active)) u["acn"] = active;
            string[][] keys = { new[] { "receivePushMsg", "rvp" }, new[] { "termsAgree", "tag" }, new[] { "bgm", "bgm" }, new[] { "soundEffect", "sef" },
                new[] { "lastword", "lwd" }, new[] { "watchword", "wwd" }, new[] { "appLanguageCode", "alc" }, new[] { "tutorialProgress", "tpg" } };
            foreach (string[] k in keys) if (c.Body[k[0]] != null) u[k[1]] = c.Body[k[0]];
            return Obj("user", u);
        });
        Add("DELETE", "/users/{n}", c => { s.Fill(Self(c)); return Obj("user", c.A.User); });
        Add("POST", "/users/{n}/usehack", c => { Console.Error.WriteLine("[server] user " + c.A.Num + " reported " + c.Text("processName")); return Obj(); });
        Add("GET", "/users/{n}/newPostArrived", c => Obj("user", Self(c).User));
        Add("PUT", "/users/{n}/nickname", c =>
        {
            string nickname = c.Text("nickname");
            s.CheckNickname(c.A, nickname);
            s.Pay(c.A, s.Product("NCGM001"));
            c.A.User["nnm"] = nickname;
            return Obj("user", c.A.User);
        });
        Add("PUT", "/users/{n}/adView/{class}", c =>
        {
            JObject u = c.A.User;
            if ((int)u["avc"] <= 0) throw new ApiError(Codes.Unknown, "No ad views left");
            u["avc"] = (int)u["avc"] - 1;
            u["lrd"] = Store.Now();
            JObject character = s.Character(c.A, c.Int(1));
            character["ctt"] = 1; character["nrs"] = 0;
            return Obj("user", u, "character", character);
        });
        Add("GET", "/users/{n}/adCount", c => Obj("user", c.A.User));
        Add("GET", "/users/{n}/potentialSkillList", c => Obj("list", List(Self(c).Potentials)));
        Add("GET", "/users/{n}/changePotentialSkill/{id}", c =>
        {
            if (!Self(c).Potentials.Any(p => (int)p["skillId"] == c.Int(1))) throw new ApiError(Codes.NotUsablePotential, "This potential is not owned");
            c.A.User["aps"] = c.Int(1);
            return Obj("user", c.A.User);
        });
        Add("GET", "/users/{n}/histories", c => Obj("battleHistories", List(Self(c).Histories)));
        Add("GET", "/users/{n}/record", c => Obj("battleRecord", Self(c).Record, "characters", List(c.A.Characters)));
        Add("PUT", "/users/{n}/rankWaitingRoom/{count}", c =>
        {
            int gold = 10 * (c.Int(1) + 1); // the client sends the bonuses already taken: 0 for the first
            Store.AddTo(Self(c).User, "gld", gold);
            return Obj("goodsType", 1, "mount", gold, "user", c.A.User);
        });
        Add("GET", "/users/{n}/sendValidationCode", c => Obj("validationCode", s.NewCode(Self(c))));
        Add("GET", "/users/{n}/receiveValidationCode/{code}", c => Obj("success", s.UseCode(Self(c), c.Args[1])));
        Add("GET", "/users/{n}/edit/{points}", c =>
        {
            // The development build's admin buttons: 0 fills the purse, anything else sets the league points.
            if (c.Int(1) == 0) { Store.AddTo(Self(c).User, "gld", 10000); Store.AddTo(c.A.User, "gem", 1000); Store.AddTo(c.A.User, "bpt", 1000); }
            else Self(c).User["lpt"] = c.Int(1);
            s.Sync(c.A);
            return Obj("user", c.A.User);
        });
        Add("GET", "/users/{n}/lobbyTutorialProgress", c => Obj("lobbyTutorialProgress", Self(c).User));
        Add("GET", "/users/{n}/lobbyTutorialProgress/{step}", c => { Self(c).User["lt" + c.Int(1)] = true; return Obj(); });
        Add("GET", "/users/{n}/freeUpgradeCharacter", c =>
        {
            if (Self(c).FreeUpgradeUsed) throw new ApiError(Codes.Unknown, "The free upgrade was used already");
            c.A.FreeUpgradeUsed = true;
            JObject character = c.A.Characters.First(x => (long)x["cnm"] == (long)c.A.User["acn"]);
            character["crd"] = Math.Min(5, (int)character["crd"] + 1);
            return Obj("character", character);
        });
        Add("GET", "/users/{n}/deadCharacter", c =>
        {
            s.Kill(Self(c), (long)c.A.User["acn"]);
            return Obj();
        });
        Add("GET", "/users/{n}/selectDairyCharacter/{class}", c =>
        {
            int cls = c.Int(1);
            JArray diary = new JArray(Enumerable.Range(0, 5).Select(d => Obj("characterClass", cls, "diary", d, "researcherDairyType", d == 0 ? 0 : d,
                "objectType", d % 2 == 0 ? 3 : 2, "objectData", d % 2 == 0 ? 6001 : 1, "factor", 5 * d)));
            return Obj("character", s.Character(Self(c), cls), "characterDairy", diary);
        });
        // The journal reads one entry a class (its list by class - 1): every class, the unowned ones as not purchased.
        Add("GET", "/user/dairyCharacter", c => Obj("characters", List(s.AllCharacters(c.A))));

        // ---- lobby, characters, skins (herivCount: the matches a user of a herbivore league has played; carnivorousTenPlay: those in a carnivore league)
        Add("GET", "/lobby", c => Obj("activatedPotentialSkillId", c.A.User["aps"], "expiredPotentialSkillId", 0,
            "activeCharacter", c.A.Characters.FirstOrDefault(x => (long)x["cnm"] == (long)c.A.User["acn"]),
            "carnivorousTenPlay", c.A.CarnivorePlays, "herivCount", (int)c.A.User["leg"] <= 25 ? c.A.Histories.Count : 0, "newDiaryCheck", false, "goldReward", new[] { 0, 0 }));
        Add("GET", "/characters", c => Obj("characters", List(s.AllCharacters(c.A))));
        Add("GET", "/characters/skins", c => Obj("skins", new JArray(c.A.Characters.SelectMany(x => s.SkinsOf((int)x["cls"])).Select(k => s.Skin(c.A, k)))));
        Add("GET", "/characters/skins/product/{pid}", c =>
        {
            JObject p = s.Product(c.Args[0]);
            if ((int)p["ptp"] != 5) throw new ApiError(Codes.Unknown, c.Args[0] + " is not a skin");
            return Obj("skin", s.Skin(c.A, int.Parse(c.Args[0].Substring(2))));
        });
        Add("GET", "/characters/{class}/products", c => Obj("products", new JArray(s.CharacterProducts(c.Int(0)))));
        Add("GET", "/characters/{class}/skins", c => Obj("skins", new JArray(s.SkinsOf(c.Int(0)).Select(k => s.Skin(c.A, k)))));
        Add("GET", "/characters/{class}/characterEdit/{grade}", c => { s.Character(c.A, c.Int(0))["crd"] = Math.Max(1, Math.Min(5, c.Int(1))); return Obj(); });
        Add("PUT", "/characters/{cnm}/{skin}", c =>
        {
            JObject character = c.A.Characters.FirstOrDefault(x => (long)x["cnm"] == long.Parse(c.Args[0]));
            int skin = c.Int(1);
            if (character == null || !c.A.Skins.Contains(skin) || skin / 100 != (int)character["cls"]) throw new ApiError(Codes.Unknown, "Not an owned skin of this character");
            character["ast"] = skin;
            c.A.User["acn"] = character["cnm"];
            return Obj();
        });

        // ---- mails and notices
        Add("GET", "/mails", c => Obj("mails", List(c.A.Mails.Where(m => m["rcv"] == null))));
        Add("DELETE", "/mails/{num}", c => { c.A.Mails.Remove(Mail(c.A, long.Parse(c.Args[0]))); return Obj(); });
        Add("PUT", "/mails/{num}/read", c => { Mail(c.A, long.Parse(c.Args[0]))["mst"] = 2; return Obj(); });
        Add("PUT", "/mails/{num}/received", c =>
        {
            JObject mail = Mail(c.A, long.Parse(c.Args[0]));
            JObject att = mail["att"] as JObject;
            if (att == null) throw new ApiError(Codes.NoAttachment, "This mail has no attachment");
            if (mail["rcv"] != null) throw new ApiError(Codes.AlreadyReceived, "This attachment was received already");
            s.Give(c.A, att);
            mail["rcv"] = true;
            mail["mst"] = 2;
            return Obj("attachment", att);
        });
        Add("GET", "/notices/{type}/locale/{language}", c =>
        {
            int type = ParseEnum(c.Args[0], new[] { "NONE", "NORMAL", "URGENT", "PROMOTION" });
            string locale = new Dictionary<string, string> { { "Korean", "ko" }, { "Japanese", "ja" }, { "English", "en" } }.GetValueOrDefault(c.Args[1], "ko");
            return Obj("notices", new JArray(s.Notices.Where(n => (int)n["ntp"] == type).Select(n => { JObject o = (JObject)n.DeepClone(); o["lcl"] = locale; return o; })));
        });

        // ---- shop
        Add("GET", "/products/info/{pid}", c => Obj("product", s.Product(c.Args[0])));
        Add("GET", "/products/{type}", c =>
        {
            int type = ParseEnum(c.Args[0], ProductTypes);
            return Obj("products", List(s.Shop["products"].Where(p => (int)p["ptp"] == type)));
        });
        Add("POST", "/products/{pid}", c =>
        {
            JObject product = s.Product(c.Args[0]);
            s.Pay(c.A, product);
            return Obj("purchaseResult", s.Grant(c.A, product), "user", c.A.User);
        });
        Add("PUT", "/products/{pid}/{nickname}", c =>
        {
            JObject product = s.Product(c.Args[0]);
            Account friend = s.ByNickname(c.Args[1]);
            if (friend == null || friend == c.A) throw new ApiError(Codes.NoUser, "No other user is called " + c.Args[1]);
            s.Pay(c.A, product, friend);
            s.AddMail(friend, Obj("mtp", 1, "ttl", "A gift", "stl", "From " + c.A.User["nnm"], "cnt", c.A.User["nnm"] + " sent you a gift.",
                "att", Obj("gtp", 12, "pdi", c.Args[0], "ccs", product["cls"], "amt", 1, "free", false)));
            return Obj("purchaseResult", Obj("ehc", false, "spa", product["prc"]), "user", c.A.User);
        });
        Add("POST", "/iap/token", c => Obj("iapToken", Guid.NewGuid().ToString("N")));
        Add("POST", "/iap/receipt", c => { throw new ApiError(Codes.InvalidReceipt, "There is no store behind this server to check the receipt"); });

        // ---- rankings
        Add("GET", "/rankings/league", c => Obj("rankings", Ranks(s.Accounts.Where(x => (int)x.User["leg"] == (int)c.A.User["leg"]), Ranking)));
        Add("GET", "/rankings/top", c => Obj("rankings", Ranks(s.Accounts, Ranking)));

        // ---- scenario tasks
        Add("GET", "/scenario/clearedScenario", c => Obj("tasks", new JArray(s.Summaries(c.A))));
        Add("GET", "/scenario/clearedTask", c => Obj("clearedTask", new JArray(c.A.Cleared.Keys.OrderBy(k => k))));
        Add("GET", "/scenario/{act}/actSummaries", c =>
        {
            // Task numbers 1xxxx are the tutorial act type, 7xxxx the practice.
            int act = ParseEnum(c.Args[0], new[] { "NONE", "TUTORIAL", "PRACTICE" });
            return Obj("tasks", new JArray(s.Summaries(c.A).Where(t => ((int)t["tsn"] / 10000 == 1 ? 1 : (int)t["tsn"] / 10000 == 7 ? 2 : 0) == act)));
        });
        Add("GET", "/scenario/{stage}/tasks", c => Obj("tasks", new JArray(s.Summaries(c.A).Where(t => (int)t["anm"] == c.Int(0)))));
        Add("GET", "/scenario/{task}/rewardAndClearedCount", c =>
        {
            JObject info = (JObject)s.TaskRow(c.Int(0)).DeepClone();
            info["cct"] = c.A.Cleared.GetValueOrDefault(c.Int(0));
            return Obj("clearedTask", info);
        });
        Add("GET", "/scenario/{task}/start", c => { s.TaskRow(c.Int(0)); return Obj("battleToken", s.Token(c.A, c.Host, 0, null, c.Int(0), null)); });
        Add("GET", "/scenario/{task}/clear", c =>
        {
            int task = c.Int(0);
            JObject reward = (JObject)s.TaskRow(task).DeepClone();
            // The reward comes with the first clear; later clears only count.
            string[] keys = { "gld", "gem", "obx", "dbx", "ibx", "lbx", "rpt" };
            if (c.A.Cleared.ContainsKey(task)) foreach (string k in keys) reward[k] = 0;
            foreach (string k in keys.Take(6)) Store.AddTo(c.A.User, k, (int)reward[k]);
            Store.AddTo(c.A.User, "lpt", (int)reward["rpt"]);
            c.A.Cleared[task] = c.A.Cleared.GetValueOrDefault(task) + 1;
            return Obj("taskReward", reward, "serverCheck", false);
        }, totals: false);

        // ---- matches (the battle socket plays them)
        Add("POST", "/battle/request/{mode}/{roomKey}", c =>
        {
            List<string> ids = c.Body == null ? new List<string>() : c.Body.Select(x => (string)x).ToList();
            foreach (string id in ids) UseReadyItem(c.A, s.Product(id));
            return Obj("isChatRestricted", false, "isBattleRestricted", false,
                "battleToken", c.A.Running = s.Token(c.A, c.Host, c.Int(0), c.Args[1] == "0" ? null : c.Args[1], 0, ids));
        }, totals: false);
        Add("GET", "/battle/request", c => Obj("battleToken", c.A.Running = s.Token(c.A, c.Host, 1, null, 0, null)));
        Add("GET", "/battle/running/request", c => Obj("battleToken", c.A.Running, "isChatRestricted", false));
        Add("GET", "/battle/result", c => Obj("battleResult", c.A.LastResult ?? Obj("rnk", 0, "srk", 0, "pct", 0, "pkc", 0, "mkc", 0, "grp", 0, "ggd", 0,
            "blg", c.A.User["leg"], "alg", c.A.User["leg"], "cnt", c.A.CarnivorePlays, "com", false)));
        Add("GET", "/battle/decisionStartGame", c => Obj("timeRange", Obj("stm", Store.Now() - 3600000, "etm", Store.Now() + 86400000, "csm", true)));
        Add("GET", "/battle", c => Obj("battleToken", c.A.Running));
        Add("PUT", "/battle/doubtHacking/{rooted}/{ticks}", c =>
        {
            Console.Error.WriteLine("[server] user " + c.A.Num + " doubt: rooted=" + c.Args[0] + " ticks=" + c.Args[1]);
            return Obj();
        });
    }

    /// <summary>
    /// A ready item chosen for a match: one the user holds (a box or extender count, the keys ending in x) is
    /// used up, any other is bought now.
    /// </summary>
    void UseReadyItem(Account a, JObject product)
    {
        JObject add = product["add"] as JObject;
        JProperty held = add == null ? null : add.Properties().FirstOrDefault(p => a.User[p.Name] != null && (int)a.User[p.Name] > 0 && p.Name.EndsWith("x"));
        if (held != null) Store.AddTo(a.User, held.Name, -1);
        else store.Pay(a, product);
    }

    static JObject Ranking(Account a, int rank)
    {
        return Obj("rank", rank, "rankPoint", a.User["lpt"], "nickname", a.User["nnm"], "league", a.User["leg"], "battleRecord", a.Record);
    }

    static bool Older(string userAgent)
    {
        Version client, latest = Version.Parse(AppVersion);
        string text = userAgent == null ? null : userAgent.Substring(userAgent.IndexOf('/') + 1);
        return text != null && Version.TryParse(text, out client) && client < latest;
    }
}
