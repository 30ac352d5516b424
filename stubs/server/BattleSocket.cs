// Part of the stand-in for the game's servers: the battle WebSocket at /battle, which IngameClient joins
// with the token that matchmaking or a scenario start handed out (Store.Tickets). A request comes as
// {mtd, rid, tme, prm} and is answered {rid, cod, msg, rst}: cod 200 with a result, or one of the
// client's battle error codes (BattleActionErrorType) with rst null. Notifications go out as {mtd, prm}.
// The rooms and the rules of their matches are BattleRoom's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class BattleSocket
{
    /// <summary>One connection. Sends go out one after another; what is pushed to it while its own request is handled follows the answer.</summary>
    public class Peer
    {
        readonly WebSocket ws;
        Task sending = Task.CompletedTask;
        List<JObject> held;
        public Fighter Fighter;

        public Peer(WebSocket ws) { this.ws = ws; }

        public void Push(string method, JObject prm) { Send(new JObject { ["mtd"] = method, ["prm"] = prm }); }

        void Send(JObject message)
        {
            if (held != null) { held.Add(message); return; }
            byte[] bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            lock (this) sending = sending.ContinueWith(_ => ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None)).Unwrap();
        }

        public void Hold() { held = new List<JObject>(); }

        public void Answer(JObject reply)
        {
            List<JObject> later = held;
            held = null;
            Send(reply);
            foreach (JObject message in later) Send(message);
        }
    }

    public static async Task Accept(GameServer server, HttpListenerContext context)
    {
        WebSocket ws = (await context.AcceptWebSocketAsync(null)).WebSocket;
        Store store = server.Store;
        Peer peer = new Peer(ws);
        byte[] buffer = new byte[8192];
        MemoryStream text = new MemoryStream();
        try
        {
            while (ws.State == WebSocketState.Open)
            {
                WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    break;
                }
                text.Write(buffer, 0, r.Count);
                if (!r.EndOfMessage) continue;
                JObject request = JObject.Parse(Encoding.UTF8.GetString(text.ToArray()));
                text.SetLength(0);
                string method = (string)request["mtd"];
                JObject reply = new JObject { ["rid"] = request["rid"], ["cod"] = 200, ["msg"] = "OK" };
                lock (store.Lock)
                {
                    peer.Hold();
                    try { reply["rst"] = Answer(store, peer, method, request["prm"] as JObject ?? new JObject()) ?? new JObject(); }
                    catch (Exception e)
                    {
                        // A request the stand-in could not read (a bad number, an unknown name) is an unknown error.
                        ApiError error = e as ApiError ?? new ApiError(Codes.Unknown, e.GetType().Name + ": " + e.Message);
                        if (!(e is ApiError)) Console.Error.WriteLine("[server] socket " + method + ": " + e);
                        reply["cod"] = error.Code;
                        reply["msg"] = error.Message;
                        reply["rst"] = null;
                    }
                    peer.Answer(reply);
                }
                if (GameServer.Verbose) Console.WriteLine("socket " + method + " -> " + reply["cod"]);
            }
        }
        catch (Exception)
        {
            // The client went away, the server stopped, or a frame was not JSON: the connection ends.
        }
        lock (store.Lock)
        {
            Fighter f = peer.Fighter;
            if (f == null || f.Peer != peer) return;
            f.Peer = null;
            if (!f.Room.Started) f.Room.Leave(f);
        }
    }

    static int Int(JObject p, string key)
    {
        JToken v = p[key];
        if (v == null || v.Type == JTokenType.Null) throw new ApiError(4045, "The parameter " + key + " is missing");
        return (int)v;
    }

    static string Text(JObject p, string key) { return p[key] == null ? null : (string)p[key]; }

    static Ticket TicketOf(Store store, JObject p)
    {
        Ticket t;
        if (!store.Tickets.TryGetValue(Text(p, "token") ?? "", out t)) throw new ApiError(4029, "This battle token is not known");
        if (p["userNum"] != null && (long)p["userNum"] != t.Account.Num) throw new ApiError(Codes.NoUser, "The token is not user " + p["userNum"] + "'s");
        return t;
    }

    /// <summary>
    /// Joins the room the ticket names: a private room by its key, a queue room of the mode that has not
    /// started, or a new one; a scenario starts at once against one AI.
    /// </summary>
    static JObject Join(Store store, Peer peer, JObject p)
    {
        Ticket t = TicketOf(store, p);
        Fighter old = BattleRoom.Of(store, t.Account);
        if (old != null && old.Room.Started) throw new ApiError(4003, "A match of yours is being played; rejoin it");
        if (old != null) old.Room.Leave(old);
        int mode = t.Task != 0 ? 1 : t.Mode;
        BattleRoom m = mode == 1 ? null : store.Rooms.FirstOrDefault(x => !x.Started && x.RoomKey == t.RoomKey && (t.RoomKey != null || x.Mode == mode));
        if (m != null && m.Fighters.Count >= BattleRoom.MaxPlayers) throw new ApiError(4047, "The room is full");
        m = m ?? new BattleRoom(store, mode, t.RoomKey);
        Fighter f = m.Add(t.Account, t.Products);
        f.Peer = peer;
        peer.Fighter = f;
        if (m.Queue) foreach (Fighter u in m.Users) m.Push(u, "characters", new JObject { ["joinCharacters"] = m.Characters });
        if (m.Scenario) { m.AddAi(); m.Start(); }
        // The client shows its waiting room with this list for a private room or a practice, and without one for a queue.
        return new JObject { ["isObserver"] = false, ["observer"] = null, ["characters"] = m.Queue ? null : m.Characters, ["roomKey"] = m.RoomKey };
    }

    static JObject Answer(Store store, Peer peer, string method, JObject p)
    {
        if (method == "ping") return null;
        if (method == "joinRoom") return Join(store, peer, p);
        Fighter f = peer.Fighter;
        if (method == "reJoinRoom")
        {
            f = BattleRoom.Of(store, TicketOf(store, p).Account);
            if (f == null) throw new ApiError(4029, "No match of yours is being played");
            f.Peer = peer;
            peer.Fighter = f;
            return f.Room.Info(f);
        }
        if (f == null)
        {
            if (method == "leftRoom" || method == "gameExit" || method == "cancelHackingProgress") return null;
            throw new ApiError(4041, "Join a room first");
        }
        BattleRoom m = f.Room;
        bool waiting = !m.Started && !m.Over, playing = m.Started && !m.Over;
        switch (method)
        {
            case "ready":
                return new JObject { ["wasStarted"] = m.Ready(f) };
            case "startHiddenRoom":
                if (!waiting) throw new ApiError(4048, "The room has started already");
                if (m.Fighters.Count < 2) throw new ApiError(4049, "At least two are needed to start");
                m.Start();
                return null;
            case "joinAI":
                if (!waiting || m.Fighters.Count >= BattleRoom.MaxPlayers) throw new ApiError(4012, "No AI can join this room");
                m.AddAi();
                return null;
            case "userBan":
                Fighter banned = m.Find(Text(p, "nick"));
                if (!waiting || banned == null || banned == f) throw new ApiError(4033, "No one else called " + Text(p, "nick") + " waits here");
                m.Push(banned, "userBaned", null);
                m.Leave(banned);
                return null;
            case "leftRoom":
                if (waiting) m.Leave(f);
                else if (playing && !f.Dead) { m.Die(f, 8, null); m.CheckEnd(); }
                f.Peer = null;
                peer.Fighter = null;
                return null;
            case "gameExit":
                if (playing && !f.Dead) { m.Die(f, 8, null); m.CheckEnd(); }
                return null;
            case "sendChatMessage":
                foreach (Fighter u in m.Users.Where(x => x != f && !x.Muted.Contains(f.Nick)))
                    m.Push(u, "userChat", new JObject { ["message"] = p["msg"], ["userNick"] = f.Nick, ["chatType"] = p["chatType"], ["chatSubType"] = p["chatSubType"] });
                return null;
            case "cancelHackingProgress":
                return null;
            case "muteChat":
                // type 1 mutes that player's chat to this one, 2 lets it through again (PushUtil.MuteValue).
                if (Int(p, "type") == 1) f.Muted.Add(Text(p, "name"));
                else if (Int(p, "type") == 2) f.Muted.Remove(Text(p, "name"));
                else throw new ApiError(4045, "The parameter type is 1 or 2");
                return m.Act(f);
            case "showBattleStatus":
                return new JObject { ["fieldCharacterStatus"] = new JArray(m.Fighters.Select(x => new JObject { ["unn"] = x.Nick, ["ast"] = x.Character["ast"],
                    ["rnk"] = x.Rank, ["srk"] = x.Rank, ["tdc"] = x.Damage, ["tdm"] = x.MonsterDamage, ["ckc"] = x.Kills, ["mkc"] = x.MonsterKills, ["knk"] = x.Killer, ["kmc"] = 0, ["drr"] = x.DeadReason,
                    ["lvl"] = BattleRoom.Level(x), ["bfw"] = x.Mastery.MaxBy(v => v.Value).Key, ["bft"] = x.Mastery.MaxBy(v => v.Value).Value })) };
            case "observerDetection":
                return new JObject { ["enemyInformations"] = new JObject(m.Fighters.Where(x => x != f).Select(x => new JProperty(x.Nick, m.Enemy(x, f)))),
                    ["monsterMap"] = new JObject(), ["deadMonsterMap"] = new JObject() };
            case "everythingLocation":
                return new JObject { ["fieldCharacter"] = m.Me(f), ["restrictRemainSec"] = m.RemainSeconds, ["meLocation"] = f.Field,
                    ["fieldTypeAndCharacterCount"] = new JObject(m.Alive.Where(x => x != f).GroupBy(x => x.Field).Select(g => new JProperty(g.Key.ToString(), g.Count()))) };
            case "reviveForPractice":
                if (!playing || !m.Scenario) throw new ApiError(4018, "Only a practice character comes back");
                return m.Revive(f);
        }
        // The rest are actions of a living character in a match being played.
        if (!playing) throw new ApiError(4048, "The match is not being played");
        if (f.Dead) throw new ApiError(4008, "Your character is dead");
        int? enhance = null;
        switch (method)
        {
            case "moveMap": m.Move(f, Int(p, "fieldType")); break;
            case "startSearch": return m.Search(f, null);
            case "startItemSearch": return m.Search(f, p["fieldItem"] as JObject ?? throw new ApiError(4045, "The parameter fieldItem is missing"));
            case "takeFindItem": case "takeSupplyItem": return m.Take(f, Text(p, "fieldItemCode"));
            case "dumpFindItem": return m.Drop(f, Text(p, "fieldItemCode"), true);
            case "takeEnemyItem":
                if (f.Corpse == null) throw new ApiError(4031, "No body was found");
                return m.Take(f, Text(p, "fieldItemCode"), f.Corpse);
            case "abandonDeadEnemy": f.Corpse = null; break;
            case "attackMonster":
                JObject monsterFight = m.AttackMonster(f, Int(p, "monsterClass"));
                m.CheckEnd();
                return monsterFight;
            case "takeMonsterItem":
                if (f.DeadMonster == null) throw new ApiError(4032, "No dead monster is here");
                return m.Take(f, Text(p, "fieldItemCode"), f.DeadMonster);
            case "abandonDeadMonster": f.DeadMonster = null; break;
            case "dropMyItem": return m.Drop(f, Text(p, "fieldItemCode"), false);
            case "unEquip": return m.Unequip(f, Text(p, "fieldItemCode"));
            case "useMyItem": return m.Use(f, Int(p, "itemCode"));
            case "makeNewItem": return m.Make(f, Int(p, "materialCode1"), Int(p, "materialCode2"), Int(p, "targetItemCode"));
            case "freeFieldItem": f.Memory.RemoveAll(i => (int)i["itm"] == Int(p, "itemCode")); break;
            case "takeStartEquip": return m.StartEquip(f, Int(p, "familiarity"));
            case "changeStance": f.Stance = Int(p, "stance"); break;
            case "getRestInfomation": return m.Rest(f, false);
            case "startRest": return m.Rest(f, true);
            case "endRest": m.EndRest(f); break;
            case "attack":
                Fighter enemy = m.Find(Text(p, "enemyUserNick"));
                if (enemy == null || enemy == f || enemy.Field != f.Field) throw new ApiError(4033, "No one called " + Text(p, "enemyUserNick") + " is here");
                if (enemy.Dead) throw new ApiError(4009, Text(p, "enemyUserNick") + " is dead");
                JObject fight = m.Attack(f, enemy);
                m.CheckEnd();
                return fight;
            case "useFieldSkill": return m.UseFieldSkill(f, Int(p, "specialty"));
            case "finishSkillDuration": return new JObject { ["me"] = m.Me(f), ["skillStatus"] = m.SkillStatus(f, Int(p, "specialty")) };
            case "unlockMap": m.Restricted.Clear(); m.Warned.Clear(); f.Hacked = true; break;
            case "enterPassCode": return m.EnterPassCode(f);
            case "targetingEnemy": case "potentialDeactivate": case "makeWound": case "checkHackStatus": break;
            // The development build's buttons set a value of the character or its weapon.
            case "adminLevel": f.Exp = Math.Max(0, Int(p, "point") - 1) * 50; break;
            case "adminExp": f.Exp = Int(p, "point"); break;
            case "adminHp": f.Hp = Math.Min(f.MaxHp, Int(p, "point")); break;
            case "adminStamina": f.Sta = Math.Min(f.MaxSta, Int(p, "point")); break;
            case "adminFamiliarity": f.Mastery[Int(p, "weaponType")] = Int(p, "point"); break;
            case "adminHalfBrokenWeapon": case "adminRemoveHalfBrokenWeapon":
                if (f.Equips.ContainsKey(8)) f.Equips[8]["wab"] = method == "adminHalfBrokenWeapon";
                break;
            case "adminBrokenWeapon": f.Equips.Remove(8); break;
            case "adminWeakenWeapon": enhance = 2; break;
            case "adminEnchantWeapon": enhance = 1; break;
            default: throw new ApiError(Codes.Unknown, "No method " + method);
        }
        return m.Act(f, new JObject { ["weaponEnhanceResult"] = enhance });
    }
}
