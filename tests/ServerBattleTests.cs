/*
 * Plays battle-socket matches against an in-process GameServer using the client's own request
 * classes. Each test signs in a guest, gets a battle token from a lobby request, connects an
 * IngameClient with it, and exchanges requests and notifications with the server. The constructor
 * starts the server, points ApiConstants at its URL and clears secretRoomKey. Dispose stops the
 * server and deletes the data folder, so no saved guest or room key passes from one test to the
 * next. The nested Player wraps one socket connection with helpers that step frames until a
 * callback or notification arrives. StartAiRoom builds the shared starting point of a started
 * private room against AIs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BlackSurvival.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Valvador.Http;
using Xunit;
using static ClientCalls;

// The battle socket's matches as the client meets them: resuming a match after the game was closed, the lobby's
// practice, field skills, muting, bodies, monsters and the lab's laptop. The server runs in-process and is reached
// through the game's own code (the title's sign-in entry, Process for the lobby's requests, IngameClient).
public class ServerBattleTests : IDisposable
{
    /// <summary>
    /// A new folder for each test instance serves as the game's data folder, where a signed-in
    /// guest is saved.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "server-battle-" + Guid.NewGuid().ToString("N"));
    readonly GameServer server;

    public ServerBattleTests()
    {
        // Reset comes first, so the data folder and popup set after it are not cleared.
        EngineHost.Reset();
        EngineHost.DataFolder = folder;
        // Process shows its error popup on this, and the resume test checks TitlePopup.IsOpen.
        TitlePopup.Create();
        server = GameServer.Start(0);
        ApiConstants.SetServerUrl(server.Url);
        // secretRoomKey is static, and the body test sets it so a second user lands in the first
        // user's room, so it is cleared here and again in Dispose.
        GlobalData.secretRoomKey = string.Empty;
    }

    public void Dispose()
    {
        server.Stop();
        EngineHost.Reset();
        GlobalData.secretRoomKey = string.Empty;
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    /// <summary>One connected socket client of one user.</summary>
    class Player
    {
        public IngameClient Client;
        /// <summary>
        /// Read from LobbyResult.user when the Player is built. A Player must be created right
        /// after its own user signs in, as the second player in the body test is.
        /// </summary>
        public long UserNum;
        /// <summary>
        /// Holds the serverUri, token and dbShardNum that connecting, joining and rejoining pass
        /// on.
        /// </summary>
        public BattleToken Token;

        public Player(BattleToken token)
        {
            Token = token;
            UserNum = LobbyResult.user.userNum;
            Client = new GameObject("Ingame_Socket").AddComponent<IngameClient>();
            bool connected = false;
            // The connect callback only raises a flag. If it never comes, StepUntil returns false
            // and the test fails with "not connected".
            Client.Connect(token.serverUri, () => connected = true);
            Assert.True(LoopbackServer.StepUntil(() => connected), "not connected");
        }

        /// <summary>
        /// send receives a callback that records the request it answered and the typed result. A
        /// refused request gives a null result, and the request still carries the server's response
        /// code.
        /// </summary>
        public T Ask<T>(Action<Action<IngameRequest, T>> send, out IngameRequest request) where T : class
        {
            bool done = false;
            T result = null;
            IngameRequest answered = null;
            send((req, res) => { answered = req; result = res; done = true; });
            Assert.True(LoopbackServer.StepUntil(() => done), "no answer");
            request = answered;
            return result;
        }

        public T Ask<T>(Action<Action<IngameRequest, T>> send) where T : class { return Ask(send, out IngameRequest _); }

        /// <summary>
        /// Refused asserts the result is null and returns the error code from the answered
        /// request's response, such as UNDER_COOLDOWN.
        /// </summary>
        public int Refused<T>(Action<Action<IngameRequest, T>> send) where T : class
        {
            Assert.Null(Ask(send, out IngameRequest req));
            return req.Response.code;
        }

        /// <summary>
        /// Joins with an empty list, 0 and false for the other arguments. The result carries the
        /// room key and the characters already in the room.
        /// </summary>
        public JoinRoomResult Join(int mode) { return Ask<JoinRoomResult>(cb => Client.JoinRoom(UserNum, Token.token, Token.dbShardNum, mode, new List<string>(), 0, false, cb)); }

        // Steps until a notification of this name arrives (others are passed over) and reads its parameters.
        public T Heard<T>(string method) where T : class
        {
            WebSocketMessage found = null;
            Assert.True(LoopbackServer.StepUntil(() =>
            {
                while (found == null && Client.TryGetNextNotification(out WebSocketMessage m)) if (m.method == method) found = m;
                // Stops stepping as soon as a matching notification is found. Notifications of
                // other methods are taken from the queue and dropped.
                return found != null;
            }), "no " + method);
            // A notification's json wraps its payload in WebSocketParam<T>, and only param is
            // returned.
            return JsonConvert.DeserializeObject<WebSocketParam<T>>(found.json).param;
        }
    }

    // A new guest's private room against AIs (the lobby's AI mode), started.
    Player StartAiRoom(int ais, out MyInfoData start)
    {
        SignInNewGuest();
        // AI-mode match-making answers with the battle token that the new Player connects with.
        Player me = new Player(Lobby<MatchMakingApi.MatchMakingResult>(MatchMakingApi.matchMaking(new List<string>(), (int)PlayMode.AI)).battleToken);
        string key = me.Join((int)PlayMode.AI).roomKey;
        // Each JoinAI adds one AI to the room, so ais sets the number of AI opponents.
        for (int i = 0; i < ais; i++) Assert.NotNull(me.Ask<object>(cb => me.Client.JoinAI(cb)));
        Assert.NotNull(me.Ask<object>(cb => me.Client.StartHiddenRoom(key, cb)));
        // The startGame notification carries the player's own start state, which callers compare
        // with later answers.
        start = me.Heard<MyInfoData>("startGame");
        return me;
    }

    [Fact]
    public void ClosedMidMatchTheSignedInCallsAskToResumeAndTheRejoinGoesOn()
    {
        Player me = StartAiRoom(1, out MyInfoData start);
        // Moving to area 15 before closing gives the rejoin a known state to check.
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.MoveMap(15, cb)));
        me.Client.Close();
        // Waits, under the store's lock, until the server has dropped this user's connection from
        // the room. The lobby request below must see a match still running with no client
        // attached.
        Assert.True(LoopbackServer.StepUntil(() => { lock (server.Store.Lock) return BattleRoom.Of(server.Store, server.Store.ByNum(me.UserNum)).Peer == null; }));

        // The lobby's request: the match is being played, so the reply asks the client to resume it (BATTLE_RESUME).
        Assert.Null(Lobby<LobbyApi.LobbyInitResult>(LobbyApi.lobby()));
        // The lobby call returns null with code 9030. Process has no error callback here, so the
        // title popup opens.
        Assert.Equal(9030, LobbyResult.resultCode);
        Assert.True(TitlePopup.IsOpen);

        // What SceneTitle.StartRunningGame asks next, then Ingame_Socket's reJoinRoom: the match as it stands.
        BattleToken token = Lobby<BattleApi.RunningResult>(BattleApi.BattleRunning()).battleToken;
        // The running-match reply hands back the same battle token, so the rejoin reaches the same
        // match.
        Assert.Equal(me.Token.token, token.token);
        Player back = new Player(token);
        MyInfoData rejoined = back.Ask<MyInfoData>(cb => back.Client.ReJoinRoom(back.UserNum, token.token, token.dbShardNum, true, cb));
        // The rejoined state is still in area 15, where the player moved before the socket closed.
        Assert.Equal(15, rejoined.fieldType);
        Assert.Equal(start.fieldCharacter.userNickname, rejoined.fieldCharacter.userNickname);
        // Once the player is back in the match, the lobby request succeeds again.
        Assert.NotNull(Lobby<LobbyApi.LobbyInitResult>(LobbyApi.lobby()));

        // Once it is over, nothing is to be resumed.
        Assert.NotNull(back.Ask<object>(cb => back.Client.GameExit(cb)));
        // After GameExit the match is over, and the running-match reply has no token.
        Assert.Null(Lobby<BattleApi.RunningResult>(BattleApi.BattleRunning()).battleToken);
    }

    [Fact]
    public void PracticeTaskListsItsCharactersAndIsWonByThePassCodeAndRewarded()
    {
        SignInNewGuest();
        // Starting task 20001 returns the battle token for its practice match.
        Player me = new Player(Lobby<ScenarioApi.ScenarioStartResult>(ScenarioApi.ScenarioStart(20001)).battleToken);

        // The list opens the client's waiting room; the practice starts at once against one AI.
        JoinRoomResult joined = me.Join((int)PlayMode.SCENARIO);
        // Two characters: the player and the one AI of the practice.
        Assert.Equal(2, joined.characters.Count);
        Assert.Contains(joined.characters, c => c.userNum == me.UserNum);
        // The practice starts by itself after the join. No StartHiddenRoom is sent, unlike in the
        // AI rooms.
        MyInfoData start = me.Heard<MyInfoData>("startGame");
        Assert.Equal((int)PlayMode.SCENARIO, start.mode);

        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.MoveMap(11, cb)));
        // In area 11 the first search finds the clue that the pass code needs.
        Assert.Equal(BattleSearchResultType.FIND_CLUE, me.Ask<SearchResult>(cb => me.Client.StartSearch(cb)).searchResultType);
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.EnterPassCode(cb)));
        // The win notice names the player's own nickname.
        Assert.Equal(start.fieldCharacter.userNickname, me.Heard<GameEndNotice>("win").userNick);

        // Gold is read before the reward is claimed. If it is g, the clear returns 200 and the
        // next read must show g + 200.
        int gold = Lobby<UserApi.newPostResult>(UserApi.newPostArrived(me.UserNum)).user.gold;
        Assert.Equal(200, Lobby<ScenarioApi.ScenarioClearResult>(ScenarioApi.ScenarioClear(20001)).taskReward.gold);
        Assert.Equal(gold + 200, Lobby<UserApi.newPostResult>(UserApi.newPostArrived(me.UserNum)).user.gold);
    }

    [Fact]
    public void FieldSkillOfTheClassAnswersItsStatusAndThenCoolsDown()
    {
        Player me = StartAiRoom(1, out MyInfoData start);
        // Finds the character table's row whose cod equals the starting class and reads its spc
        // array: the specialties that class owns.
        int[] own = server.Store.Tables["character"]["characters"].First(c => (int)c["cod"] == start.fieldCharacter.characterClass)["spc"].Select(x => (int)x).ToArray();

        UseFieldSkillResult used = me.Ask<UseFieldSkillResult>(cb => me.Client.UseFieldSkill(own[0], cb));
        Assert.Equal(own[0], (int)used.skillStatus.specialty);
        // Cool time set by the use, only checked to be above 50.
        Assert.True(used.skillStatus._cooltime > 50);
        // The player's state lists exactly one skill status, the one just used.
        Assert.Equal(own[0], (int)used.me.skillStatusList.Single().specialty);

        Assert.Equal((int)BattleActionErrorType.UNDER_COOLDOWN, me.Refused<UseFieldSkillResult>(cb => me.Client.UseFieldSkill(own[0], cb)));
        // The first number from 1 to 60 that the class does not own. For example, own {1, 2} gives
        // 3.
        int other = Enumerable.Range(1, 60).First(s => !own.Contains(s));
        Assert.Equal((int)BattleActionErrorType.NO_SPECIALTY_EXISTS, me.Refused<UseFieldSkillResult>(cb => me.Client.UseFieldSkill(other, cb)));
    }

    [Fact]
    public void SecondSearchOfAVisitMeetsTheAreasMonsterWhichLeavesItsItem()
    {
        Player me = StartAiRoom(1, out MyInfoData start);
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.MoveMap(1, cb)));
        // The first search of the visit to area 1 is never the monster. The second search below
        // meets it.
        Assert.NotEqual(BattleSearchResultType.ENCOUNTER_MONSTER, me.Ask<SearchResult>(cb => me.Client.StartSearch(cb)).searchResultType);
        SearchResult met = me.Ask<SearchResult>(cb => me.Client.StartSearch(cb));
        Assert.Equal(BattleSearchResultType.ENCOUNTER_MONSTER, met.searchResultType);
        Assert.Equal(1, met.monsterClass);

        ActionResult fight = null;
        // Punches up to five times until an answer carries dropped items. Single then requires
        // exactly one.
        for (int i = 0; i < 5 && (fight == null || fight.items == null); i++)
            fight = me.Ask<ActionResult>(cb => me.Client.AttackMonster(WeaponType.PUNCH, Specialty.NONE, 1, cb));
        FieldItem left = fight.items.Single();
        // Taking the dropped item by its field code puts an inventory entry with that code and the
        // same item into the player's state.
        Assert.Equal(left.item, me.Ask<ActionResult>(cb => me.Client.TakeMonsterItem(left.fieldItemCode, cb)).me.inventory.FieldItems.Single(i => i.fieldItemCode == left.fieldItemCode).item);
        // A further attack on the killed monster is refused with DEAD_ENEMY_MONSTER.
        Assert.Equal((int)BattleActionErrorType.DEAD_ENEMY_MONSTER, me.Refused<ActionResult>(cb => me.Client.AttackMonster(WeaponType.PUNCH, Specialty.NONE, 1, cb)));

        // No monster lives in area 15.
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.MoveMap(15, cb)));
        Assert.Equal((int)BattleActionErrorType.NO_MONSTER_EXISTS, me.Refused<ActionResult>(cb => me.Client.AttackMonster(WeaponType.PUNCH, Specialty.NONE, 1, cb)));
    }

    [Fact]
    public void LaptopFoundInTheLabHacksItAndUnlocksTheMap()
    {
        Player me = StartAiRoom(1, out MyInfoData start);
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.MoveMap(11, cb)));
        // Searching area 11 for the item asked for returns it as one found field item, which is
        // then taken by its field code.
        SearchResult found = me.Ask<SearchResult>(cb => me.Client.StartItemSearch(new FieldItem { item = 53009 }, cb));
        Assert.Equal(BattleSearchResultType.FIND_FIELD_ITEM, found.searchResultType);
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.TakeFindItem(found.itemList.Single().fieldItemCode, cb)));

        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.CheckHackStatus(cb)));
        // Using that same item from the inventory reports a successful hack.
        Assert.Equal(HackResult.SUCCESS, me.Ask<UseInventoryItemResult>(cb => me.Client.UseMyItem(53009, cb)).hackResult);
        Assert.NotNull(me.Ask<ActionResult>(cb => me.Client.UnlockMap(cb)));
        // Read under the store's lock: after the unlock, the room's Warned list is empty.
        lock (server.Store.Lock) Assert.Empty(BattleRoom.Of(server.Store, server.Store.ByNum(me.UserNum)).Room.Warned);
    }

    [Fact]
    public void BodyOfAPlayerWhoDiedIsFoundOnceAndMuteFollowsItsType()
    {
        // Two users in one private room with an AI: the second joins by the first one's room key.
        SignInNewGuest();
        Player first = new Player(Lobby<MatchMakingApi.MatchMakingResult>(MatchMakingApi.matchMaking(new List<string>(), (int)PlayMode.HIDDEN)).battleToken);
        string key = first.Join((int)PlayMode.HIDDEN).roomKey;
        Assert.NotNull(first.Ask<object>(cb => first.Client.JoinAI(cb)));
        // A new data folder means no saved guest, so the next sign-in creates a different guest.
        EngineHost.DataFolder = Directory.CreateDirectory(Path.Combine(folder, "second")).FullName; // another device: another guest
        SignInNewGuest();
        // With the first room's key set, the second user's match-making lands in that room and not
        // a new one.
        GlobalData.secretRoomKey = key;
        Player second = new Player(Lobby<MatchMakingApi.MatchMakingResult>(MatchMakingApi.matchMaking(new List<string>(), (int)PlayMode.HIDDEN)).battleToken);
        // Three characters: the first user, its AI and the second user.
        Assert.Equal(3, second.Join((int)PlayMode.HIDDEN).characters.Count);
        Assert.NotNull(first.Ask<object>(cb => first.Client.StartHiddenRoom(key, cb)));
        // The second user's nickname, from its own startGame, is the name the first mutes and
        // searches for.
        string nick = second.Heard<MyInfoData>("startGame").fieldCharacter.userNickname;

        // Every other player is in the enemy list; muting sets its flag, a second mute keeps it, unmuting clears it.
        ActionResult muted = first.Ask<ActionResult>(cb => first.Client.MuteChat(nick, 1, cb));
        // Both other players, the AI and the second user, are in the enemy list keyed by nickname.
        Assert.Equal(2, muted.me.enemyInformations.Count);
        Assert.True(muted.me.enemyInformations[nick].mute);
        Assert.True(first.Ask<ActionResult>(cb => first.Client.MuteChat(nick, 1, cb)).me.enemyInformations[nick].mute);
        Assert.NotNull(second.Ask<object>(cb => second.Client.SendChatMessage("muted", ChatType.SHOUT, 0, cb)));
        // Type 2 clears the mute flag that type 1 set.
        Assert.False(first.Ask<ActionResult>(cb => first.Client.MuteChat(nick, 2, cb)).me.enemyInformations[nick].mute);
        Assert.NotNull(second.Ask<object>(cb => second.Client.SendChatMessage("heard", ChatType.SHOUT, 0, cb)));
        // Heard returns the first userChat notification, so getting "heard" shows that the message
        // sent while muted never reached the first user.
        Assert.Equal("heard", first.Heard<ChatModel>("userChat").message);

        // The second gives up in area 15; the first's search there finds the body, the next does not.
        Assert.NotNull(second.Ask<ActionResult>(cb => second.Client.MoveMap(15, cb)));
        // The second user leaves the match in area 15, which leaves a body there.
        Assert.NotNull(second.Ask<object>(cb => second.Client.GameExit(cb)));
        Assert.NotNull(first.Ask<ActionResult>(cb => first.Client.MoveMap(15, cb)));
        SearchResult body = first.Ask<SearchResult>(cb => first.Client.StartSearch(cb));
        Assert.Equal(BattleSearchResultType.FIND_DEAD_ENEMY, body.searchResultType);
        Assert.Equal(nick, body.deadNickname);
        // The found body carries a skin type that is not 0.
        Assert.NotEqual(0, body.enemySkinType);
        // A second search of the same area no longer finds the body: it is found only once.
        Assert.NotEqual(BattleSearchResultType.FIND_DEAD_ENEMY, first.Ask<SearchResult>(cb => first.Client.StartSearch(cb)).searchResultType);
    }
}
