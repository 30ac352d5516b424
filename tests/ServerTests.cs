using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BlackSurvival.Model;
using Newtonsoft.Json;
using UnityEngine;
using Valvador.Http;
using Xunit;
using static ClientCalls;

// The stand-in for the game's servers (stubs/server), started in-process on a free port and reached
// only through the game's own code: the title's sign-in and start-up entries, the lobby's requests
// (a coroutine and ApiRequestHandler.Process) and the match socket client.
public class ServerTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
    readonly GameServer server;
    IngameClient client;

    public ServerTests()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = folder;
        TitlePopup.Create();
        server = GameServer.Start(0);
        ApiConstants.SetServerUrl(server.Url);
    }

    public void Dispose()
    {
        server.Stop();
        EngineHost.Reset();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    // Runs a title entry to its end; a popup on the way (the guest sign-in offer, the download notice) is confirmed.
    static void RunEntry(GameInitializeEntryBase entry, double seconds = 10)
    {
        entry.Init(SingletonMonoBehaviour<GameInitializeHelper_Mono>.Instance, new InitializeProgressUIDelegate());
        entry.Start();
        Assert.True(LoopbackServer.StepUntil(() =>
        {
            if (TitlePopup.IsOpen) TitlePopup.Tap(1);
            return entry.IsDone();
        }, seconds), entry.GetType().Name + " did not finish");
    }

    static void SignIn()
    {
        LobbyResult.userLoginInfo = null;
        RunEntry(new GameInitializeEntry_Login());
    }

    static User Me() { return Lobby<UserApi.newPostResult>(UserApi.newPostArrived(LobbyResult.user.userNum)).user; }

    // A socket request sent through the client, stepped until it is answered.
    static T Ask<T>(Action<Action<IngameRequest, T>> send, out IngameRequest request) where T : class
    {
        bool done = false;
        T result = null;
        IngameRequest answered = null;
        send((req, res) => { answered = req; result = res; done = true; });
        Assert.True(LoopbackServer.StepUntil(() => done), "no answer");
        request = answered;
        return result;
    }

    static T Ask<T>(Action<Action<IngameRequest, T>> send) where T : class { return Ask(send, out IngameRequest _); }

    // Steps until a notification of this name arrives (others are passed over) and reads its parameters.
    T Heard<T>(string method) where T : class
    {
        WebSocketMessage found = null;
        Assert.True(LoopbackServer.StepUntil(() =>
        {
            while (found == null && client.TryGetNextNotification(out WebSocketMessage m)) if (m.method == method) found = m;
            return found != null;
        }), "no " + method);
        return JsonConvert.DeserializeObject<WebSocketParam<T>>(found.json).param;
    }

    // The lobby's practice against AIs: matchmaking hands out the battle token, the socket joins the room it
    // names, one AI is invited and the room started.
    MyInfoData StartPractice(out JoinRoomResult joined, out ChangeCharacter ai)
    {
        SignIn();
        BattleToken token = Lobby<MatchMakingApi.MatchMakingResult>(MatchMakingApi.matchMaking(new List<string>(), (int)PlayMode.AI)).battleToken;
        client = new GameObject("Ingame_Socket").AddComponent<IngameClient>();
        bool connected = false;
        client.Connect(token.serverUri, () => connected = true);
        Assert.True(LoopbackServer.StepUntil(() => connected) && client.State == IngameClientStates.Connected, "not connected to " + token.serverUri);
        JoinRoomResult room = joined = Ask<JoinRoomResult>(cb => client.JoinRoom(LobbyResult.user.userNum, token.token, token.dbShardNum, (int)PlayMode.AI, new List<string>(), 0, false, cb));
        Assert.Equal(token.roomKey, room.roomKey);
        Assert.NotNull(Ask<object>(cb => client.JoinAI(cb)));
        ai = Heard<ChangeCharacter>("userJoin");
        Assert.NotNull(Ask<object>(cb => client.StartHiddenRoom(room.roomKey, cb)));
        return Heard<MyInfoData>("startGame");
    }

    [Fact]
    public void GuestSignInMakesAUserAndItsSavedNumberSignsInAgain()
    {
        SignIn();
        long num = LobbyResult.user.userNum;
        Assert.True(num > 0);
        Assert.True(LobbyResult.user.gold > 0);
        Assert.Equal(num, Me().userNum);

        // The next start signs in with the encrypted number the first one saved, to the same user.
        SignIn();
        Assert.Equal(num, LobbyResult.user.userNum);
        Assert.Equal(num, Me().userNum);
    }

    [Fact]
    public void ReferenceTablesLoadFromTheServer()
    {
        // The scenario texts come from a bundle the start-up downloads first; here it is put in place.
        Directory.CreateDirectory(Path.Combine(folder, "assetbundles"));
        using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, "assetbundles", "ScenarioText_Android_1.unity3d"), ZipArchiveMode.Create))
            foreach (string name in new[] { "Intro", "Intro_Skip", "Tutorial_1", "Education" })
                using (var writer = new StreamWriter(zip.CreateEntry(name + ".xml").Open()))
                    writer.Write("<scenario><scene id='1' name='" + name + "'/><summary goal='g' desc='d'/><contents/></scenario>");
        AssetBundleManager.Instance.InputLatestAssetBundle(new BlackSurvival.Model.AssetBundle { name = "ScenarioText", version = 1 });

        GameDBLoader.Instance.Load();
        Assert.True(LoopbackServer.StepUntil(() => GameDBLoader.Instance.isInitialized), "the tables did not load");

        Assert.Equal(8411, GameDB.item.Combine(8321, 13002).code);
        Assert.Equal(6002, GameDB.item.Combine(6003, 6001).code);
        Assert.Equal("Map23", GameDB.fieldType.GetMapCode(23));
        Assert.Equal(401, GameDB.character.GetDefaultSkinType(4));
        Assert.Equal(0.8f, GameDB.battle.GetStanceData(2).deffenceRate);
        Assert.Equal(League.MOUSE4, GameDB.league.GetLeagueByPoint(150));
    }

    [Fact]
    public void MailAttachmentIsReceivedOnceAndAPurchaseNeedsTheCurrency()
    {
        SignIn();
        int gold = Me().gold, gems = Me().gem;
        Mail mail = Lobby<MailApi.MailsResult>(MailApi.mails()).mails.First(m => m.attachment != null && m.attachment.goodsType == GoodsType.GOLD);

        Assert.Equal(mail.attachment.amount, Lobby<MailApi.RecvAttachmentResult>(MailApi.recvAttachment(mail.mailNum)).attachment.amount);
        Assert.Equal(gold + mail.attachment.amount, Me().gold);
        Assert.Null(Lobby<MailApi.RecvAttachmentResult>(MailApi.recvAttachment(mail.mailNum)));
        Assert.Equal(9053, LobbyResult.resultCode);
        Assert.Equal(gold + mail.attachment.amount, Me().gold);

        // Gold for more gems than the user has: refused, nothing moves.
        Product product = Lobby<ProductApi.ProductResult>(ProductApi.product("GDGM004")).product;
        Assert.Equal(PurchaseMethod.GEM, product.purchaseMethod);
        Assert.True(product.price > gems);
        Assert.Null(Lobby<ProductApi.PurchaseResult>(ProductApi.purchase(product.productId)));
        Assert.Equal(9041, LobbyResult.resultCode);
        Assert.Equal(gems, Me().gem);
        Assert.Equal(gold + mail.attachment.amount, Me().gold);
    }

    [Fact]
    public void SocketJoinsARoomWhereAnAiJoinsAndTheMatchAnswersMoves()
    {
        MyInfoData start = StartPractice(out JoinRoomResult joined, out ChangeCharacter ai);

        Assert.Equal(LobbyResult.user.userNum, joined.characters.Single(c => c.userNickname != ai.character.userNickname).userNum);
        Assert.Equal(23, start.fieldType);
        Assert.Equal((int)PlayMode.AI, start.mode);
        Assert.Equal(ai.character.userNickname, start.allInformations.Single().userNickname);
        Assert.True(Ask<ReadyResult>(cb => client.Ready(cb)).wasStarted);

        ActionResult moved = Ask<ActionResult>(cb => client.MoveMap(3, cb));
        Assert.Equal(start.fieldCharacter.userNickname, moved.me.userNickname);
        Assert.InRange(moved.restrictRemainSec, 1, 60);

        // A search in area 3 finds one of the items the field table places there, unless it meets the AI.
        SearchResult search = Ask<SearchResult>(cb => client.StartSearch(cb));
        if (search.searchResultType == BattleSearchResultType.ENCOUNTER_ENEMY) Assert.Equal(ai.character.userNickname, search.enemyNickname);
        else Assert.Contains(search.itemList.Single().item, new[] { 3001, 4001, 5001 });

        // No such area: the request fails with the client's battle error code.
        Assert.Null(Ask<ActionResult>(cb => client.MoveMap(99, cb), out IngameRequest refused));
        Assert.Equal((int)BattleActionErrorType.NOT_ALLOWED_FIELD_TYPE, refused.Response.code);
    }

    [Fact]
    public void GivingUpLeavesTheAiTheWinAndTheResultIsRecorded()
    {
        StartPractice(out JoinRoomResult joined, out ChangeCharacter ai);
        int gold = Me().gold;

        Assert.NotNull(Ask<object>(cb => client.GameExit(cb)));
        Assert.Equal(ai.character.userNickname, Heard<GameEndNotice>("win").userNick);

        BattleResult result = Lobby<BattleApi.BattleRewardResult>(BattleApi.BattleReward()).battleResult;
        Assert.Equal(2, result.rank);
        Assert.Equal(2, result.playerCount);
        Assert.Equal(10, result.gainedGold);
        Assert.Equal(gold + 10, Me().gold);
        BattleHistory history = Lobby<UserApi.HistoriesResult>(UserApi.histories(LobbyResult.user.userNum)).battleHistories.Single();
        Assert.Equal(2, history.rank);
        Assert.Equal((int)PlayMode.AI, history.gameMode);
    }
}
