// Part of the stand-in for the game's servers: one room of the battle socket and the match played in
// it by plain rules. The waiting room takes users and AIs; once started, a clock restricts areas every
// minute and lets the AIs move and fight; searches find the items the field table places in an area,
// making follows the recipe table, fights trade damage from the stats. It ends when one is left, and
// each user's result, history and record go to their account as /battle/result and /histories read them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

/// <summary>One player of a match: a user (with an account and, while connected, a socket) or an AI.</summary>
public class Fighter
{
    public string Nick, Killer, LastFight;
    public Account Account;
    public BattleSocket.Peer Peer;
    public BattleRoom Room;
    /// <summary>The Character the waiting room shows; Row is the class's ability row for its grade.</summary>
    public JObject Character, Row, DeadReason;
    public int Field = 23, Stance = 1, Kills, MonsterKills, Rank, Moves, ClueField;
    /// <summary>The searches since the fighter came to its area, and the monster class that killed it.</summary>
    public int Searches, KillerMonster;
    /// <summary>A monster's class (0 for a player); a monster carries what it leaves in its Bag.</summary>
    public int Monster;
    public float Hp, MaxHp, Sta, MaxSta, Exp, Damage, MonsterDamage;
    /// <summary>Hacked: the fighter's laptop unlocked the map in this match.</summary>
    public bool Dead, Ready, Recorded, StartEquip, Hacked;
    public long RestSince;
    /// <summary>Equipped items by slot (the item type), the bag, the remembered finds, the finds shown and not taken.</summary>
    public readonly Dictionary<int, JObject> Equips = new Dictionary<int, JObject>();
    public readonly List<JObject> Bag = new List<JObject>(), Memory = new List<JObject>(), Found = new List<JObject>();
    /// <summary>The room in the bag, and the items of the supply boxes chosen for the match, found by the first searches.</summary>
    public int BagSize = BattleRoom.BagSize;
    public readonly List<JObject> Supplies = new List<JObject>();
    public readonly Dictionary<int, float> Mastery = new Dictionary<int, float>();
    public readonly HashSet<string> Muted = new HashSet<string>();
    /// <summary>The bodies this fighter has found (a body is found once) and the field skills used: specialty to when its cooldown ends.</summary>
    public readonly HashSet<Fighter> SeenBodies = new HashSet<Fighter>();
    public readonly Dictionary<int, long> Skills = new Dictionary<int, long>();
    public Fighter Corpse, DeadMonster, Struck;
    public bool Ai { get { return Account == null; } }
    public IEnumerable<JObject> Belongings { get { return Equips.Values.Concat(Bag); } }
}

public class BattleRoom
{
    public const int MaxPlayers = 10, QueuePlayers = 6, QueueWaitSeconds = 5, ReadyWaitSeconds = 20, RestrictSeconds = 60, AiSeconds = 6,
        BagSize = 5, MemorySize = 5, RejoinWaitSeconds = 180, SkillCooldownSeconds = 60;
    // Mastery keys of the character table's ability rows, by weapon type.
    static readonly string[] masteryKeys = { null, "bld", "bow", null, "blt", "gun", "stb", "pch", "thr" };
    // The supply boxes of the ready screen, by the item table's sbt whose items they hold.
    static readonly Dictionary<string, int> supplyBoxes = new Dictionary<string, int> { { "SBGD001", 1 }, { "SBGM001", 2 }, { "SBGM002", 3 }, { "SBGM003", 4 } };
    // The specialties that SpecialtyDB makes Passive with SkillEffectType.Activated.
    static readonly int[] activatedPassives = { 1, 2, 3, 4, 6, 7, 8, 10, 12, 13, 17, 26, 35, 37, 48 };
    static readonly Random random = new Random();

    readonly Store store;
    public readonly int Mode;
    public readonly string RoomKey;
    public readonly List<Fighter> Fighters = new List<Fighter>(), Monsters = new List<Fighter>();
    readonly Dictionary<int, List<JObject>> ground = new Dictionary<int, List<JObject>>();
    public List<int> Restricted = new List<int>(), Warned = new List<int>();
    public bool Started, Over;
    /// <summary>The restriction step (1 before the first) and the seconds the match has been played.</summary>
    public int Step = 1, Clock;
    readonly long createdAt = Store.Now();
    long lastConnected = Store.Now();
    long startedAt;
    int nextItem, nextAi;

    public BattleRoom(Store store, int mode, string roomKey)
    {
        this.store = store;
        Mode = mode;
        RoomKey = roomKey;
        store.Rooms.Add(this);
        Task.Run(async () => { while (!Over) { await Task.Delay(1000); lock (store.Lock) Tick(); } });
    }

    public bool Scenario { get { return Mode == 1; } }
    public bool Queue { get { return Mode == 0 || Mode == 3; } }
    public IEnumerable<Fighter> Users { get { return Fighters.Where(x => !x.Ai); } }
    public List<Fighter> Alive { get { return Fighters.Where(x => !x.Dead).ToList(); } }
    public int RemainSeconds { get { return RestrictSeconds - Clock % RestrictSeconds; } }
    public JArray Characters { get { return new JArray(Fighters.Select(x => x.Character)); } }
    bool AllReady { get { return Users.All(x => x.Ready || x.Peer == null); } }

    /// <summary>The user's character in a match still being played.</summary>
    public static Fighter Of(Store store, Account a) { return store.Rooms.SelectMany(m => m.Fighters).FirstOrDefault(x => x.Account == a && !x.Dead && !x.Recorded); }
    /// <summary>Whether the user's match is being played without them connected: they are to resume it.</summary>
    public static bool Away(Store store, Account a) { Fighter f = Of(store, a); return f != null && f.Room.Started && !f.Room.Over && f.Peer == null; }
    public Fighter Find(string nick) { return Fighters.FirstOrDefault(x => x.Nick == nick); }
    public void Push(Fighter f, string method, JObject prm) { if (f.Peer != null) f.Peer.Push(method, prm); }

    // Once a second: a queue room starts a while after it opened, filled with AIs; a started match runs its
    // clock once every user is ready (or after a wait). A waiting room nobody is connected to any more ends; a
    // match waits that long for one of its users to come back (reJoinRoom), and goes on meanwhile.
    void Tick()
    {
        if (Over) return;
        if (Users.Any(x => x.Peer != null)) lastConnected = Store.Now();
        else if (!Started || Store.Now() - lastConnected > RejoinWaitSeconds * 1000) { End(null); return; }
        if (!Started)
        {
            if (!Queue || Store.Now() - createdAt < store.QueueWait * 1000) return;
            while (Fighters.Count < QueuePlayers) AddAi();
            Start();
        }
        if (!AllReady && Store.Now() - startedAt < ReadyWaitSeconds * 1000) return;
        Clock++;
        if (Clock % AiSeconds == 0) foreach (Fighter ai in Alive.Where(x => x.Ai)) if (!ai.Dead && !Over) AiTurn(ai);
        if (Clock % RestrictSeconds == 0 && !Over) Restrict();
    }

    // ---- the waiting room

    /// <summary>A user with the ready items of their ticket: each supply box holds an item of its sbt drawn by sbp; the extender widens the bag by one.</summary>
    public Fighter Add(Account a, List<string> products)
    {
        JObject c = (JObject)a.Characters.First(x => (long)x["cnm"] == (long)a.User["acn"]).DeepClone();
        Fighter f = Add(new Fighter { Account = a, Nick = (string)a.User["nnm"] ?? "User " + a.Num, Character = c });
        foreach (string pid in products ?? new List<string>())
        {
            List<JObject> rows = store.Tables["item"]["items"].Cast<JObject>().Where(x => (int)x["sbt"] == supplyBoxes.GetValueOrDefault(pid, -1)).ToList();
            double draw = random.NextDouble() * rows.Sum(x => (double)x["sbp"]);
            JObject row = rows.FirstOrDefault(x => (draw -= (double)x["sbp"]) < 0) ?? rows.LastOrDefault();
            if (row != null) f.Supplies.Add(NewItem((int)row["cod"], Math.Max(1, (int)row["ibq"])));
            if (pid == "IEGD001") f.BagSize++;
        }
        return f;
    }

    public Fighter AddAi()
    {
        JArray classes = (JArray)store.Tables["character"]["characters"];
        JToken cls = classes[random.Next(classes.Count)];
        string nick = "AI " + ++nextAi;
        return Add(new Fighter { Nick = nick, Character = new JObject { ["cnm"] = 0, ["unm"] = -nextAi, ["cls"] = cls["cod"], ["crd"] = 1, ["ast"] = cls["dsc"],
            ["unn"] = nick, ["leg"] = 1, ["gbd"] = 0, ["ctt"] = 1, ["potentialSkillId"] = 0 } });
    }

    Fighter Add(Fighter f)
    {
        JToken cls = Class(f);
        f.Row = (JObject)(cls["abl"].FirstOrDefault(x => (int)x["grd"] == (int)f.Character["crd"]) ?? cls["abl"][0]);
        f.Hp = (float)f.Row["hea"]; f.MaxHp = (float)f.Row["mhe"]; f.Sta = (float)f.Row["sta"]; f.MaxSta = (float)f.Row["mst"];
        for (int t = 1; t < masteryKeys.Length; t++) if (masteryKeys[t] != null) f.Mastery[t] = (float)(f.Row[masteryKeys[t]] ?? 0);
        f.Room = this;
        foreach (Fighter u in Users) Push(u, "userJoin", new JObject { ["character"] = f.Character });
        Fighters.Add(f);
        return f;
    }

    /// <summary>A user or AI leaves the waiting room (or is banned from it).</summary>
    public void Leave(Fighter f)
    {
        Fighters.Remove(f);
        if (f.Account != null) f.Account.Running = null;
        if (f.Peer != null) f.Peer.Fighter = null;
        foreach (Fighter u in Users) Push(u, "userLeft", new JObject { ["character"] = f.Character });
    }

    /// <summary>Places the field table's items, warns of the gate and two areas, spreads the AIs (each with an item of its area) and tells each user.</summary>
    public void Start()
    {
        Started = true;
        startedAt = Store.Now();
        foreach (JToken row in store.Tables["field"]["fields"])
            foreach (JProperty p in ((JObject)row["fit"]).Properties())
            {
                int code = int.Parse(p.Name), bundle = Math.Max(1, (int)ItemRow(code)["ibq"]);
                for (int left = (int)p.Value; left > 0; left -= bundle) Ground((int)row["cod"]).Add(NewItem(code, Math.Min(bundle, left)));
            }
        Warned = new List<int> { 23 };
        Warned.AddRange(Pick(2));
        foreach (Fighter ai in Fighters.Where(x => x.Ai))
        {
            ai.Field = OpenField();
            AreaItem(ai);
        }
        foreach (Fighter u in Users) Push(u, "startGame", Info(u));
    }

    /// <summary>Marks a user ready: the match's clock waits for all (readyGame tells the others); says whether it runs.</summary>
    public bool Ready(Fighter f)
    {
        bool before = AllReady;
        f.Ready = true;
        if (!before && AllReady) foreach (Fighter u in Users.Where(x => x != f)) Push(u, "readyGame", null);
        return Started && AllReady;
    }

    // ---- what the client reads

    /// <summary>The MyInfoData of a user: the start of the match, or where it stands on a rejoin.</summary>
    public JObject Info(Fighter f)
    {
        return new JObject
        {
            ["userNum"] = f.Account.Num, ["allInformations"] = new JArray(Fighters.Where(x => x != f).Select(x => Enemy(x, f))), ["userNick"] = f.Nick,
            ["fieldCharacter"] = Me(f), ["fieldType"] = f.Field, ["fieldRestrictRemainSec"] = RemainSeconds, ["restrictedFieldTypes"] = new JArray(Restricted),
            ["willRestrictFieldTypes"] = new JArray(Warned), ["remainRestrictionCounts"] = new JObject(), ["skillEffects"] = new JArray(), ["monsterLocation"] = new JObject(),
            ["restrictionFieldStep"] = Step, ["isNight"] = Step % 2 == 0, ["mode"] = Mode, ["memoryItemSize"] = MemorySize, ["observer"] = false, ["observerRoom"] = false,
        };
    }

    /// <summary>The FieldCharacter of a fighter as it sees itself.</summary>
    public JObject Me(Fighter f)
    {
        return new JObject
        {
            ["unn"] = f.Nick, ["lwd"] = f.Character["lwd"], ["wwd"] = f.Character["wwd"], ["cls"] = f.Character["cls"], ["crd"] = f.Character["crd"], ["ast"] = f.Character["ast"],
            ["psi"] = f.Ai ? 0 : f.Account.User["aps"], ["ctt"] = f.Dead ? 3 : 1, ["cab"] = Ability(f), ["hst"] = Health(f), ["stc"] = f.Stance,
            ["cto"] = Offence(f), ["ctd"] = Defence(f), ["ckc"] = f.Kills, ["lfn"] = f.LastFight, ["wtp"] = new JArray(), ["eqp"] = Equipments(f),
            ["inv"] = new JObject { ["cpc"] = f.BagSize, ["fos"] = new JArray(f.Bag) }, ["mfi"] = new JArray(f.Memory), ["ssl"] = new JArray(f.Skills.Keys.Select(k => SkillStatus(f, k))),
            ["wvg"] = Masteries(f),
            ["eis"] = new JObject(Fighters.Where(x => x != f).Select(x => new JProperty(x.Nick, Enemy(x, f)))),
        };
    }

    /// <summary>The EnemyInfomation of x as the viewer knows it.</summary>
    public JObject Enemy(Fighter x, Fighter viewer)
    {
        return new JObject
        {
            ["lea"] = Store.Now(), ["lef"] = x.Field, ["ast"] = x.Character["ast"], ["unn"] = x.Nick, ["wtp"] = new JArray(), ["lwd"] = x.Character["lwd"],
            ["wwd"] = x.Character["wwd"], ["eqp"] = Equipments(x), ["ckc"] = x.Kills, ["ded"] = x.Dead, ["lvl"] = Level(x), ["ees"] = 0,
            ["sil"] = viewer.Muted.Contains(x.Nick), ["ptc"] = 0, ["hea"] = x.Hp, ["mha"] = x.MaxHp, ["wpt"] = WeaponType(x), ["wfm"] = x.Mastery.GetValueOrDefault(WeaponType(x)),
        };
    }

    JObject Ability(Fighter f)
    {
        return new JObject { ["hea"] = f.Hp, ["mht"] = f.MaxHp, ["imh"] = f.MaxHp, ["sta"] = f.Sta, ["msm"] = f.MaxSta, ["off"] = f.Row["off"], ["def"] = f.Row["def"],
            ["lvl"] = Level(f), ["exp"] = f.Exp, ["ded"] = f.Dead, ["fam"] = Masteries(f) };
    }

    static JArray Masteries(Fighter f) { return new JArray(f.Mastery.Select(m => new JObject { ["wtp"] = m.Key, ["bfy"] = m.Value, ["afy"] = 0, ["vgd"] = 0 })); }

    /// <summary>The fighter's class row of the character table.</summary>
    JToken Class(Fighter f) { return store.Tables["character"]["characters"].First(x => (int)x["cod"] == (int)f.Character["cls"]); }

    JObject Equipments(Fighter f) { return new JObject { ["itc"] = f.Equips.Count, ["eqp"] = new JObject(f.Equips.Select(e => new JProperty(e.Key.ToString(), e.Value))) }; }

    /// <summary>The ActionResult most actions answer with: the fighter after the action, and what is added.</summary>
    public JObject Act(Fighter f, JObject add = null)
    {
        JObject r = new JObject
        {
            ["me"] = Me(f), ["exp"] = (int)f.Exp, ["restrictRemainSec"] = RemainSeconds, ["shiftFieldCoolTime"] = 0, ["memoryFieldItem"] = new JArray(f.Memory),
            ["memoryFieldItemCount"] = f.Memory.Count, ["deadReasonResult"] = f.DeadReason, ["healthStatus"] = Health(f), ["equipments"] = Equipments(f),
        };
        if (add != null) r.Merge(add);
        return r;
    }

    public static int Level(Fighter f) { return 1 + (int)(f.Exp / 50); }
    static int Health(Fighter f) { float r = f.Hp / f.MaxHp; return r > 0.8f ? 1 : r > 0.6f ? 2 : r > 0.4f ? 3 : r > 0.2f ? 4 : 5; }
    static JObject Weapon(Fighter f) { return f.Equips.GetValueOrDefault(8); }
    int WeaponType(Fighter f) { JObject w = Weapon(f); return w == null ? 7 : (int)ItemRow((int)w["itm"])["wtp"]; }

    // Attack and defence: the class's, with what is worn, by the stance's rate.
    float Stat(Fighter f, string key, string rate)
    {
        JToken s = store.Tables["battle"]["battleData"]["sts"].FirstOrDefault(x => (int)x["sst"] == f.Stance);
        return ((float)f.Row[key] + f.Equips.Values.Sum(i => (float)ItemRow((int)i["itm"])[key])) * (s == null ? 1 : (float)s[rate]);
    }
    public float Offence(Fighter f) { return Stat(f, "off", "ofr"); }
    public float Defence(Fighter f) { return Stat(f, "def", "dfr"); }

    // ---- items

    JObject ItemRow(int code)
    {
        JObject row = store.Tables["item"]["items"].Cast<JObject>().FirstOrDefault(x => (int)x["cod"] == code);
        if (row == null) throw new ApiError(4034, "No item " + code);
        return row;
    }

    JObject NewItem(int code, int quantity) { return new JObject { ["itm"] = code, ["fic"] = "F" + ++nextItem, ["qty"] = quantity, ["lqt"] = 0, ["ati"] = new JArray(), ["wab"] = false }; }
    List<JObject> Ground(int field) { List<JObject> list; if (!ground.TryGetValue(field, out list)) ground[field] = list = new List<JObject>(); return list; }
    static int Code(JToken item) { return (int)item["itm"]; }

    static JObject ByCode(IEnumerable<JObject> items, string fic)
    {
        JObject item = items.FirstOrDefault(i => (string)i["fic"] == fic);
        if (item == null) throw new ApiError(4034, "No item " + fic + " here");
        return item;
    }

    /// <summary>Into the bag, on a stack of the same item with room or in a free slot.</summary>
    void Put(Fighter f, JObject item)
    {
        JObject stack = f.Bag.FirstOrDefault(i => Code(i) == Code(item) && (int)i["qty"] + (int)item["qty"] <= (int)ItemRow(Code(item))["ovq"]);
        if (stack != null) stack["qty"] = (int)stack["qty"] + (int)item["qty"];
        else if (f.Bag.Count < f.BagSize) f.Bag.Add(item);
        else throw new ApiError(4015, "The inventory is full");
    }

    /// <summary>Takes an item out of the bag or off the body.</summary>
    static void Remove(Fighter f, JObject item)
    {
        f.Bag.Remove(item);
        foreach (int slot in f.Equips.Where(e => e.Value == item).Select(e => e.Key).ToList()) f.Equips.Remove(slot);
    }

    static void Spend(Fighter f, JObject item, int n)
    {
        item["qty"] = (int)item["qty"] - n;
        if ((int)item["qty"] <= 0) Remove(f, item);
    }

    void ReturnFound(Fighter f) { Ground(f.Field).AddRange(f.Found); f.Found.Clear(); }

    /// <summary>
    /// A search: a chosen supply box's item, while one is left (left untaken, it stays in the area); the lab's clue on
    /// the first there; a body lying in the area that the fighter has not found yet; on the second search of a visit,
    /// the living monster of the area (the monster table's afd); an enemy in the area half the time; or else an item
    /// the area holds (the one asked for, if any).
    /// </summary>
    public JObject Search(Fighter f, JObject wanted)
    {
        ReturnFound(f);
        f.Searches++;
        Fighter enemy = wanted != null ? null : Alive.Where(x => x != f && x.Field == f.Field).OrderBy(x => random.Next()).FirstOrDefault();
        Fighter body = wanted != null ? null : Fighters.Concat(Monsters).FirstOrDefault(x => x.Dead && x != f && x.Field == f.Field && !f.SeenBodies.Contains(x));
        Fighter monster = wanted != null || f.Searches != 2 ? null : MonstersOf(f.Field).Select(c => MonsterAt(f.Field, c)).FirstOrDefault(x => !x.Dead);
        List<JObject> here = Ground(f.Field);
        JObject item = wanted != null ? here.FirstOrDefault(i => Code(i) == Code(wanted)) : here.Count > 0 ? here[random.Next(here.Count)] : null;
        JObject r = new JObject { ["searchResultType"] = 0 }, supply = wanted == null ? f.Supplies.FirstOrDefault() : null;
        if (supply != null)
        {
            f.Supplies.Remove(supply);
            f.Found.Add(supply);
            r = new JObject { ["searchResultType"] = 10, ["supplyItem"] = supply };
        }
        else if (f.Field == 11 && f.ClueField == 0 && wanted == null)
        {
            f.ClueField = f.Field;
            r = new JObject { ["searchResultType"] = 9, ["clue"] = true };
        }
        else if (body != null)
        {
            f.SeenBodies.Add(body);
            if (body.Monster > 0) f.DeadMonster = body; else f.Corpse = body;
            r = body.Monster > 0
                ? new JObject { ["searchResultType"] = 6, ["monsterClass"] = body.Monster, ["killerNickname"] = body.Killer, ["items"] = new JArray(body.Belongings) }
                : new JObject { ["searchResultType"] = 5, ["deadNickname"] = body.Nick, ["enemyNickname"] = body.Nick, ["killerNickname"] = body.Killer, ["enemySkinType"] = body.Character["ast"],
                    ["killerMonsterClass"] = body.KillerMonster > 0 ? body.KillerMonster : (int?)null, ["items"] = new JArray(body.Belongings) };
        }
        else if (monster != null)
            r = new JObject { ["searchResultType"] = 4, ["monsterClass"] = monster.Monster, ["monsterHealthStatus"] = Health(monster) };
        else if (enemy != null && random.Next(2) == 0)
            r = new JObject { ["searchResultType"] = 3, ["enemyNickname"] = enemy.Nick, ["enemySkinType"] = enemy.Character["ast"], ["healthStatus"] = Health(enemy) };
        else if (item != null)
        {
            here.Remove(item);
            f.Found.Add(item);
            if (wanted != null) f.Memory.RemoveAll(i => Code(i) == Code(wanted));
            r = new JObject { ["searchResultType"] = 7, ["itemList"] = new JArray(item) };
        }
        JObject result = Act(f);
        result.Merge(r);
        return result;
    }

    /// <summary>A find (or, with an owner, an item of a body) into the bag.</summary>
    public JObject Take(Fighter f, string fic, Fighter owner = null)
    {
        JObject item = ByCode(owner == null ? f.Found : owner.Belongings, fic);
        Put(f, item);
        if (owner != null) Remove(owner, item); else f.Found.Remove(item);
        return Act(f);
    }

    /// <summary>A find left where it was stays in the area and in the memory; an item dropped from the bag stays in the area.</summary>
    public JObject Drop(Fighter f, string fic, bool found)
    {
        JObject item = ByCode(found ? f.Found : f.Bag, fic);
        if (found) f.Found.Remove(item); else f.Bag.Remove(item);
        Ground(f.Field).Add(item);
        if (found) f.Memory.Add((JObject)item.DeepClone());
        if (f.Memory.Count > MemorySize) f.Memory.RemoveAt(0);
        return Act(f);
    }

    public JObject Unequip(Fighter f, string fic)
    {
        JObject item = ByCode(f.Equips.Values, fic);
        Put(f, item);
        f.Equips.Remove(f.Equips.First(e => e.Value == item).Key);
        return Act(f);
    }

    /// <summary>Equipment goes on (what was in its slot back to the bag), food restores, bullets load the gun, a PC hacks in the laboratory.</summary>
    public JObject Use(Fighter f, int code)
    {
        JObject item = f.Bag.FirstOrDefault(i => Code(i) == code), gun = Weapon(f);
        if (item == null) throw new ApiError(4034, "No item " + code + " in the inventory");
        JObject row = ItemRow(code);
        int type = (int)row["ity"];
        float health = 0, stamina = 0;
        int? hack = null;
        if (type <= 5 || type == 8)
        {
            f.Bag.Remove(item);
            if (f.Equips.ContainsKey(type)) f.Bag.Add(f.Equips[type]);
            f.Equips[type] = item;
        }
        else if (type == 6 || type == 7)
        {
            health = Math.Min(f.MaxHp - f.Hp, (float)row["hec"]);
            stamina = Math.Min(f.MaxSta - f.Sta, (float)row["stc"]);
            f.Hp += health; f.Sta += stamina;
            Spend(f, item, 1);
        }
        else if (type == 10 && WeaponType(f) == 5)
        {
            int n = Math.Min((int)item["qty"], (int)ItemRow(Code(gun))["lcp"] - (int)gun["lqt"]);
            gun["lqt"] = (int)gun["lqt"] + n;
            Spend(f, item, n);
        }
        else if (type == 14) hack = f.Field == 11 ? 1 : 4;
        else throw new ApiError(4013, "This item cannot be used now");
        return Act(f, new JObject { ["increaseHealth"] = health, ["increaseStamina"] = stamina, ["hackCoolTime"] = 0, ["hackResult"] = hack });
    }

    /// <summary>Makes target of the two materials when the recipe table says so; each material gives one unit.</summary>
    public JObject Make(Fighter f, int first, int second, int target)
    {
        if (!store.Tables["item"]["combinations"].Any(c => (int)c["rst"] == target && new[] { (int)c["agd"], (int)c["add"] }.OrderBy(x => x).SequenceEqual(new[] { first, second }.OrderBy(x => x))))
            throw new ApiError(4034, "No recipe makes " + target + " of " + first + " and " + second);
        JObject a = f.Belongings.FirstOrDefault(i => Code(i) == first), b = f.Belongings.FirstOrDefault(i => Code(i) == second && (i != a || (int)i["qty"] > 1));
        if (a == null || b == null) throw new ApiError(4016, "The materials are not all there");
        Spend(f, a, 1);
        Spend(f, b, 1);
        JObject row = ItemRow(target);
        Put(f, NewItem(target, Math.Max(1, (int)row["ibq"])));
        if ((int)row["ity"] == 8) f.Mastery[(int)row["wtp"]] = f.Mastery.GetValueOrDefault((int)row["wtp"]) + (int)row["mmp"];
        return Act(f);
    }

    /// <summary>The plainest weapon of the chosen kind, once a match.</summary>
    public JObject StartEquip(Fighter f, int weaponType)
    {
        if (f.StartEquip) throw new ApiError(4001, "The starting weapon was taken already");
        JObject row = store.Tables["item"]["items"].Cast<JObject>().Where(x => (int)x["ity"] == 8 && (int)x["wtp"] == weaponType).OrderBy(x => (int)x["grd"]).FirstOrDefault();
        if (row == null) throw new ApiError(4034, "No weapon of type " + weaponType);
        JObject item = NewItem((int)row["cod"], Math.Max(1, (int)row["ibq"]));
        if (f.Equips.ContainsKey(8)) Put(f, item); else f.Equips[8] = item;
        f.StartEquip = true;
        return Act(f);
    }

    public void Move(Fighter f, int field)
    {
        if (field < 1 || field > 22) throw new ApiError(4019, "No area " + field);
        if (Restricted.Contains(field)) throw new ApiError(4046, "Area " + field + " is restricted");
        ReturnFound(f);
        f.Field = field;
        f.Corpse = f.DeadMonster = null;
        f.Searches = 0;
        f.Moves++;
    }

    /// <summary>Resting gives 2 health and 3 stamina a second, counted when it ends.</summary>
    public JObject Rest(Fighter f, bool start)
    {
        if (start) f.RestSince = Store.Now();
        return new JObject { ["healthTic"] = 2, ["staminaTic"] = 3, ["cureTime"] = (f.MaxHp - f.Hp) / 2, ["staminaRequire"] = 0 };
    }

    public void EndRest(Fighter f)
    {
        float seconds = f.RestSince == 0 ? 0 : (Store.Now() - f.RestSince) / 1000;
        f.Hp = Math.Min(f.MaxHp, f.Hp + 2 * seconds);
        f.Sta = Math.Min(f.MaxSta, f.Sta + 3 * seconds);
        f.RestSince = 0;
    }

    // ---- fights, deaths and the end

    int Hit(Fighter a, Fighter d)
    {
        JObject gun = WeaponType(a) == 5 ? Weapon(a) : null;
        if (gun != null && (int)gun["lqt"] > 0) gun["lqt"] = (int)gun["lqt"] - 1;
        int damage = Math.Max(1, (int)(Offence(a) * 3 - Defence(d)) + random.Next(4));
        d.Hp = Math.Max(0, d.Hp - damage);
        if (d.Monster > 0) a.MonsterDamage += damage; else a.Damage += damage;
        if (a.Struck != d && a.Monster == 0) FirstBlow(a, d);
        if (d.Hp <= 0 && d.Monster > 0) { d.Dead = true; d.Killer = a.Nick; a.Exp += 10; a.MonsterKills++; }
        else if (d.Hp <= 0) Die(d, a.Monster > 0 ? 11 : 3, a);
        return damage;
    }

    /// <summary>A fighter's first blow on an opponent activates the first of its class's specialties in activatedPassives.</summary>
    void FirstBlow(Fighter a, Fighter d)
    {
        a.Struck = d;
        JToken cls = Class(a);
        int specialty = cls["spc"].Select(x => (int)x).FirstOrDefault(activatedPassives.Contains);
        if (specialty == 0) return;
        JObject status = SkillStatus(a, specialty);
        status["isa"] = true;
        Push(a, "specialtyActivated", new JObject { ["skillStatus"] = status });
    }

    JObject Result(Fighter f, int damage, bool attacked, bool first)
    {
        return new JObject
        {
            ["unn"] = f.Nick, ["moc"] = f.Monster, ["esp"] = new JArray(), ["drr"] = f.DeadReason, ["dma"] = damage, ["oga"] = damage, ["ogd"] = 0,
            ["frt"] = f.Dead ? 1 : !attacked ? 4 : damage > 0 ? 2 : 3, ["fak"] = first, ["wde"] = false, ["wus"] = false, ["cad"] = false, ["wdt"] = 0,
            ["hst"] = Health(f), ["fri"] = new JArray(), ["wab"] = false, ["exw"] = false, ["frp"] = 0,
        };
    }

    /// <summary>
    /// One exchange: the attacker hits, the defender (if still standing) hits back. A user defending gets the
    /// fight notification; the attacker's side is the answer.
    /// </summary>
    public JObject Attack(Fighter a, Fighter d)
    {
        int toDefender = Hit(a, d), toAttacker = d.Dead ? 0 : Hit(d, a);
        a.LastFight = d.Nick; d.LastFight = a.Nick;
        if (d.Dead) { a.Corpse = d; a.SeenBodies.Add(d); }
        JObject mine = Result(a, toAttacker, !d.Dead, true), theirs = Result(d, toDefender, true, false), weapon = Weapon(a);
        Push(d, "fight", new JObject
        {
            ["enemyNickname"] = a.Nick, ["equipments"] = Equipments(d), ["characterAbility"] = Ability(d), ["enemyInformation"] = Enemy(a, d),
            ["myFightResult"] = theirs, ["enemyFightResult"] = mine, ["items"] = null, ["beginEnemyWeapon"] = weapon == null ? null : weapon["itm"],
            ["characterOffence"] = Offence(d), ["characterDefence"] = Defence(d),
        });
        return Act(a, new JObject { ["myFightResult"] = mine, ["enemyFightResult"] = theirs, ["enemyNickname"] = d.Nick, ["enemySkinType"] = d.Character["ast"],
            ["items"] = d.Dead ? new JArray(d.Belongings) : null });
    }

    /// <summary>
    /// One exchange, by the same rule, with the monster of that class living in the fighter's area (the
    /// monster table's afd); it has its class's atk, def and hea and carries one item of the area's fit,
    /// which it leaves when it dies, for takeMonsterItem. A dead monster stays dead.
    /// </summary>
    public JObject AttackMonster(Fighter f, int cls)
    {
        if (!MonstersOf(f.Field).Contains(cls)) throw new ApiError(4036, "No monster of class " + cls + " lives in area " + f.Field);
        Fighter mon = MonsterAt(f.Field, cls);
        if (mon.Dead) throw new ApiError(4010, "The monster of class " + cls + " here is dead");
        int toMonster = Hit(f, mon), toAttacker = mon.Dead ? 0 : Hit(mon, f);
        if (mon.Dead) { f.DeadMonster = mon; f.SeenBodies.Add(mon); }
        return Act(f, new JObject { ["myFightResult"] = Result(f, toAttacker, !mon.Dead, true), ["enemyFightResult"] = Result(mon, toMonster, true, false),
            ["monsterClass"] = cls, ["monsterHealthStatus"] = Health(mon), ["items"] = mon.Dead ? new JArray(mon.Belongings) : null });
    }

    /// <summary>
    /// A field skill of the character's class (the character table's spc) works at once and then cools down for a
    /// minute; its SkillStatus (csp, isa, rdu, rco) is in the answer and in the fighter's ssl.
    /// </summary>
    public JObject UseFieldSkill(Fighter f, int specialty)
    {
        JToken cls = Class(f);
        if (!cls["spc"].Any(x => (int)x == specialty)) throw new ApiError(4042, "The class has no specialty " + specialty);
        if (f.Skills.GetValueOrDefault(specialty) > Store.Now()) throw new ApiError(4054, "The skill is cooling down");
        f.Skills[specialty] = Store.Now() + SkillCooldownSeconds * 1000;
        return Act(f, new JObject { ["fieldSkillResult"] = true, ["skillStatus"] = SkillStatus(f, specialty) });
    }

    public JObject SkillStatus(Fighter f, int specialty)
    {
        return new JObject { ["csp"] = specialty, ["isp"] = 0, ["isa"] = false, ["stc"] = 0, ["stm"] = 0, ["lta"] = null, ["rdu"] = 0,
            ["rco"] = Math.Max(0, f.Skills.GetValueOrDefault(specialty) - Store.Now()) / 1000f };
    }

    /// <summary>The classes of the monsters living in an area, by the monster table.</summary>
    IEnumerable<int> MonstersOf(int field) { return store.Tables["monster"]["monsters"].Where(x => x["afd"].Any(a => (int)a == field)).Select(x => (int)x["mcs"]); }

    /// <summary>The monster of that class in the area, made when first met, with one item of the area's fit to leave.</summary>
    Fighter MonsterAt(int field, int cls)
    {
        Fighter mon = Monsters.FirstOrDefault(x => x.Field == field && x.Monster == cls);
        if (mon != null) return mon;
        JToken c = store.Tables["monster"]["monsterClasses"].First(x => (int)x["mcs"] == cls);
        mon = new Fighter { Nick = "", Monster = cls, Room = this, Field = field, Character = new JObject(), Row = new JObject { ["off"] = c["atk"], ["def"] = c["def"] } };
        mon.Hp = mon.MaxHp = (float)c["hea"];
        AreaItem(mon);
        Monsters.Add(mon);
        return mon;
    }

    /// <summary>One new item of the area's fit in the bag, what a monster leaves and an AI carries from its start.</summary>
    void AreaItem(Fighter f)
    {
        string[] fit = ((JObject)store.Tables["field"]["fields"].First(x => (int)x["cod"] == f.Field)["fit"]).Properties().Select(x => x.Name).ToArray();
        if (fit.Length > 0) f.Bag.Add(NewItem(int.Parse(fit[random.Next(fit.Length)]), 1));
    }

    /// <summary>The pass code works where its clue was found (a first search in the laboratory finds it): every other one drops and the fighter wins.</summary>
    public JObject EnterPassCode(Fighter f)
    {
        if (f.ClueField == 0 || f.ClueField != f.Field) throw new ApiError(4038, "No pass code is known here");
        foreach (Fighter x in Alive.Where(x => x != f)) Die(x, 6, null);
        CheckEnd();
        return Act(f);
    }

    void AiTurn(Fighter ai)
    {
        Fighter target = Alive.Where(x => x != ai && x.Field == ai.Field).OrderBy(x => random.Next()).FirstOrDefault();
        if (target != null && random.Next(10) < 6 && !Warned.Contains(ai.Field)) { Attack(ai, target); CheckEnd(); }
        else ai.Field = OpenField();
    }

    /// <summary>Drops the fighter: the others hear of it, the victim of a restricted area too; a user's result is recorded.</summary>
    public void Die(Fighter f, int reason, Fighter killer)
    {
        JObject weapon = killer == null ? null : Weapon(killer);
        f.Dead = true;
        f.Hp = 0;
        f.Killer = killer == null ? null : killer.Nick;
        f.KillerMonster = killer == null ? 0 : killer.Monster;
        f.DeadReason = new JObject { ["drt"] = reason, ["dds"] = 0, ["kwi"] = weapon == null ? 0 : Code(weapon), ["knn"] = f.Killer ?? "", ["klm"] = killer == null ? 0 : killer.Monster };
        if (killer != null) { killer.Kills++; killer.Exp += 20; }
        f.Rank = Alive.Count + 1;
        JObject death = new JObject { ["drr"] = f.DeadReason, ["nnm"] = f.Nick, ["knn"] = f.Killer, ["mcs"] = killer == null ? 0 : killer.Monster, ["cst"] = f.Character["ast"] };
        foreach (Fighter u in Users.Where(x => x != f))
            Push(u, "dead", new JObject { ["leftUserCount"] = Alive.Count, ["deadReasonResult"] = null, ["deathInformations"] = new JArray(death) });
        if (reason == 4 || reason == 6) Push(f, "dead", new JObject { ["leftUserCount"] = Alive.Count, ["deadReasonResult"] = f.DeadReason, ["deathInformations"] = null });
        if (!Scenario) Record(f);
    }

    /// <summary>A practice character comes back whole in an open area.</summary>
    public JObject Revive(Fighter f)
    {
        f.Dead = false;
        f.DeadReason = null;
        f.Hp = f.MaxHp;
        f.Field = OpenField();
        return new JObject { ["me"] = Me(f), ["fieldType"] = f.Field };
    }

    // The warned areas close, two more are warned (while more than four are open); who is in a closed one dies.
    void Restrict()
    {
        Step++;
        Restricted.AddRange(Warned.Where(x => !Restricted.Contains(x)));
        Warned = Pick(Open().Count > 4 ? 2 : 0);
        foreach (Fighter f in Alive.Where(x => Restricted.Contains(x.Field))) Die(f, 4, null);
        foreach (Fighter u in Users.Where(x => !x.Dead))
        {
            u.Exp += 5;
            Push(u, "restrictField", new JObject
            {
                ["restrictedFieldTypes"] = new JArray(Restricted), ["willRestrictFieldTypes"] = new JArray(Warned), ["remainRestrictionCounts"] = new JObject(),
                ["randomBoxField"] = 0, ["fieldRestrictRemainSec"] = RestrictSeconds, ["restrictionFieldStep"] = Step, ["characterAbility"] = Ability(u),
                ["isNight"] = Step % 2 == 0, ["weaponType"] = 0, ["weaponIncreaseValue"] = 0, ["weaponValue"] = 0, ["characterOffence"] = Offence(u), ["characterDefence"] = Defence(u),
            });
        }
        CheckEnd();
    }

    List<int> Open() { return Enumerable.Range(1, 22).Where(x => !Restricted.Contains(x) && !Warned.Contains(x)).ToList(); }
    List<int> Pick(int n) { return Open().OrderBy(x => random.Next()).Take(n).ToList(); }
    public int OpenField() { return Pick(1).DefaultIfEmpty(Enumerable.Range(1, 22).First(x => !Restricted.Contains(x))).First(); }

    /// <summary>One left standing (a practice user counts while reviving): the match is won.</summary>
    public void CheckEnd()
    {
        List<Fighter> standing = Fighters.Where(x => !x.Dead || Scenario && !x.Ai).ToList();
        if (Started && !Over && standing.Count <= 1) End(standing.FirstOrDefault());
    }

    void End(Fighter winner)
    {
        Over = true;
        store.Rooms.Remove(this);
        if (winner != null) winner.Rank = 1;
        foreach (Fighter u in Users.ToList())
        {
            if (u.Rank == 0) u.Rank = Alive.Count;
            if (Started) Record(u);
            if (winner != null) Push(u, "win", new JObject { ["userNick"] = winner.Nick });
        }
    }

    /// <summary>The user's result, a history row and the record (with the hack, and the match and win on the user's own character); gold for the rank and kills, league points in ranked play;
    /// a character that died, outside practice, is dead in the lobby until it recovers; a match played in a carnivore league
    /// (above 25) counts toward the ten that place the user (the result's cnt).</summary>
    void Record(Fighter f)
    {
        Account a = f.Account;
        if (a == null || f.Recorded) return;
        f.Recorded = true;
        int players = Fighters.Count, rank = f.Rank, gold = 10 * f.Kills + 10 * (players - rank + 1), points = Mode == 3 ? 5 * (players + 1 - 2 * rank) : 0;
        JToken before = a.User["leg"];
        if ((int)before > 25) a.CarnivorePlays++;
        Store.AddTo(a.User, "gld", gold);
        if (f.Dead && Mode != 5) store.Kill(a, (long)f.Character["cnm"]);
        a.User["lpt"] = Math.Max(0, (int)a.User["lpt"] + points);
        store.Sync(a);
        a.LastResult = new JObject { ["rnk"] = rank, ["srk"] = rank, ["pct"] = players, ["pkc"] = f.Kills, ["mkc"] = f.MonsterKills, ["grp"] = points, ["ggd"] = gold,
            ["blg"] = before, ["alg"] = a.User["leg"], ["cnt"] = a.CarnivorePlays, ["com"] = false };
        JObject r = a.Record;
        long battles = (long)r["btl"] + 1;
        r["avg"] = ((long)r["avg"] * (battles - 1) + rank) / battles;
        r["btl"] = battles;
        Store.AddTo(r, "win", rank == 1 ? 1 : 0); Store.AddTo(r, "hrr", rank <= 3 ? 1 : 0); Store.AddTo(r, "ckl", f.Kills); Store.AddTo(r, "dea", f.Dead ? 1 : 0);
        Store.AddTo(r, "fst", f.Moves); Store.AddTo(r, "hss", f.Hacked ? 1 : 0);
        JObject own = a.Characters.FirstOrDefault(x => (long)x["cnm"] == (long)f.Character["cnm"]);
        if (own != null) { Store.AddTo(own, "bct", 1); Store.AddTo(own, "bwt", rank == 1 ? 1 : 0); }
        r["blp"] = Math.Max((int)r["blp"], (int)a.User["lpt"]);
        Func<int, int> slot = s => f.Equips.ContainsKey(s) ? Code(f.Equips[s]) : 0;
        a.Histories.Insert(0, new JObject
        {
            ["bdt"] = startedAt, ["pts"] = (Store.Now() - startedAt) / 1000, ["rnk"] = rank, ["pls"] = players, ["knn"] = f.Killer, ["rcn"] = f.Character["cnm"],
            ["cab"] = Ability(f), ["lvl"] = Level(f), ["pkc"] = f.Kills, ["mkc"] = f.MonsterKills, ["gmd"] = Mode, ["wpn"] = slot(8), ["hed"] = slot(3), ["cst"] = slot(2),
            ["arm"] = slot(1), ["lgi"] = slot(4), ["trk"] = slot(5), ["inv"] = new JArray(f.Bag.Select(i => i["itm"])),
        });
        if (a.Histories.Count > 20) a.Histories.RemoveAt(20);
        a.Running = null;
    }
}
