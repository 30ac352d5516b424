using System;
using System.Collections;
using System.IO;
using System.Linq;
using BlackSurvival.Model;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Valvador.Http;
using Xunit;
using static ClientCalls;
using static LobbyWalk;

// The HTTP rules of the server stand-in that the lobby's jobs rely on, reached through the client's own
// request classes against a server in this process: the character list, a dead character's recovery, the
// hall of fame, a bought supply box and the waiting bonus; and, played as a new user, the Story's skip step and the journal.
public class ServerHttpTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "server-http-tests-" + Guid.NewGuid().ToString("N"));
    readonly GameServer server;

    public ServerHttpTests()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = folder;
        TitlePopup.Create();
        server = GameServer.Start(0);
        ApiConstants.SetServerUrl(server.Url);
        SignInNewGuest();
    }

    public void Dispose()
    {
        server.Stop();
        EngineHost.Reset();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    static Character Active() { return Lobby<CharacterApi.CharactersResult>(CharacterApi.characters()).characters.Single(c => c.characterNum == LobbyResult.user.activeCharacterNum); }

    [Fact]
    public void EveryClassIsListedAndAnUnownedOneCanBeBoughtIntoTheList()
    {
        new GameObject("Lobby_Data_Checker").AddComponent<Lobby_Data_Checker>();
        LobbyResult.charList = Lobby<CharacterApi.CharactersResult>(CharacterApi.characters()).characters;
        Assert.Equal(Enumerable.Range(1, 18), LobbyResult.charList.Select(c => c.characterClass));
        Assert.Equal(new[] { 1, 4 }, LobbyResult.charList.Where(Lobby_Data_Checker.Instance.IsPurchasedCharacter).Select(c => c.characterClass));
        Character unowned = LobbyResult.charList.First(c => !Lobby_Data_Checker.Instance.IsPurchasedCharacter(c));
        Assert.Equal(CharacterPurchaseType.NONE, unowned.characterPurchaseType);

        // The shop buys it with gold, and the bought character takes its class's place in the list.
        LobbyResult.UpdateCharacterRecoveringTimes();
        Product product = Lobby<CharacterApi.ProductsResult>(CharacterApi.products(unowned.characterClass)).products
            .First(p => p.productType == ProductType.CHARACTER && p.purchaseMethod == PurchaseMethod.GOLD);
        Character bought = Lobby<ProductApi.PurchaseResult>(ProductApi.purchase(product.productId)).purchaseResult.character;
        LobbyResult.SetSelctedCharacter(bought);
        Assert.True(Lobby_Data_Checker.Instance.IsPurchasedCharacter(LobbyResult.charList[unowned.characterClass - 1]));
        Assert.Equal(18, Lobby<CharacterApi.CharactersResult>(CharacterApi.characters()).characters.Count);
        Assert.Equal(3, Lobby<CharacterApi.CharactersResult>(CharacterApi.characters()).characters.Count(Lobby_Data_Checker.Instance.IsPurchasedCharacter));
    }

    [Fact]
    public void ADeadCharacterCountsDownItsRecoveryTimeThenIsNormal()
    {
        Lobby<object>(CharacterApi.deadCharacter(LobbyResult.user.userNum));
        Character dead = Active();
        Assert.Equal(CharacterStatus.DEAD, dead.characterStatus);
        Assert.InRange(dead.toNormalRemainSeconds, 30 * 60 - 5, 30 * 60);

        // Thirty-one minutes later (a one-star character recovers in thirty) it is normal again.
        Account account = server.Store.ByNum(LobbyResult.user.userNum);
        JObject stored = account.Characters.Single(c => (long)c["cnm"] == dead.characterNum);
        stored["ddm"] = (long)stored["ddm"] - 31 * 60000L;
        Character recovered = Active();
        Assert.Equal(CharacterStatus.NORMAL, recovered.characterStatus);
        Assert.Equal(0, recovered.toNormalRemainSeconds);

        // In a carnivorous league a gold revival costs what the status tab shows for the time left.
        account.User["lpt"] = 2500;
        Lobby<object>(CharacterApi.deadCharacter(LobbyResult.user.userNum));
        long left = Active().toNormalRemainSeconds;
        int gold = Lobby<UserApi.newPostResult>(UserApi.newPostArrived(LobbyResult.user.userNum)).user.gold;
        Product revival = Lobby<CharacterApi.ProductsResult>(CharacterApi.products(dead.characterClass)).products
            .Single(p => p.productType == ProductType.CHARACTER_RECOVER && p.purchaseMethod == PurchaseMethod.GOLD);
        ProductApi.PurchaseResult revived = Lobby<ProductApi.PurchaseResult>(ProductApi.purchase(revival.productId));
        Assert.Equal(CharacterStatus.NORMAL, revived.purchaseResult.character.characterStatus);
        Assert.Equal(gold - (int)((left / 3600.0 * 1.10 + 1) * 50 + 45), revived.user.gold);
    }

    [Fact]
    public void ARouletteBoxPrizeGivesTheThreeKindsAlike()
    {
        // The client shows a box prize as the three kinds, each a third of the rewards' sum.
        server.Store.ByNum(LobbyResult.user.userNum).User["bpt"] = 100000;
        for (int spin = 0; spin < 200; spin++)
        {
            Purchase purchase = Lobby<ProductApi.PurchaseResult>(ProductApi.purchase("RLBP001")).purchaseResult;
            if (purchase.rouletteRewards.Count == 1) continue;
            Assert.Equal(new[] { RouletteRewardType.OFFENSIVE_SUPPLY_BOX, RouletteRewardType.DEFFENSIVE_SUPPLY_BOX, RouletteRewardType.ICE_BOX },
                purchase.rouletteRewards.Select(r => r.rouletteRewardType));
            Assert.Single(purchase.rouletteRewards.Select(r => r.amount).Distinct());
            Assert.True(purchase.rouletteRewards[0].amount > 0);
            return;
        }
        Assert.Fail("no box prize in 200 spins");
    }

    [Fact]
    public void TheFirstWaitingBonusGivesGold()
    {
        // The client asks with the bonuses already taken (Lobby_WaitingBonus.bonusCount): 0 for the first one.
        int gold = Lobby<UserApi.newPostResult>(UserApi.newPostArrived(LobbyResult.user.userNum)).user.gold;
        UserApi.RankBonusResult bonus = Lobby<UserApi.RankBonusResult>(UserApi.rankWaitingRoom(LobbyResult.user.userNum, 0));
        Assert.True(bonus.mount > 0);
        Assert.Equal(gold + bonus.mount, bonus.user.gold);
    }

    [Fact]
    public void ABoughtSupplyBoxCountsOnceInItsTotal()
    {
        // The client adds one to the box and one to its total (Lobby_Request_Manager.RequestBuyShopItem).
        User before = Lobby<UserApi.newPostResult>(UserApi.newPostArrived(LobbyResult.user.userNum)).user;
        User after = Lobby<ProductApi.PurchaseResult>(ProductApi.purchase("SBGM001")).user;
        Assert.Equal(before.offensiveSupplyBox + 1, after.offensiveSupplyBox);
        Assert.Equal(before.totalOffensiveSupplyBox + 1, after.totalOffensiveSupplyBox);
    }

    [Fact]
    public void HallOfFameAnswersAnEvenCountBestFirst()
    {
        foreach (int points in new[] { 300, 200, 100 })
        {
            Account other = server.Store.SignIn(0, "other" + points, 0);
            other.User["nnm"] = "Other" + points;
            other.User["lpt"] = points;
        }
        // Three named users: the list is shown two a row, so the last one is left off.
        Assert.Equal(new[] { "Other300", "Other200" }, Lobby<UserApi.HonorResult>(UserApi.honorInLastSeason(1)).honor.Select(h => h.nickname));

        Assert.NotNull(Lobby<object>(UserApi.modifyShopNickName("Me")));
        Assert.Equal(new[] { "Other300", "Other200", "Other100", "Me" }, Lobby<UserApi.HonorResult>(UserApi.honorInLastSeason(1)).honor.Select(h => h.nickname));
    }
}

// The Story's script offers the skip while the new user picks a nickname; taking it plays the intro without the
// tutorial, which leads to the Lobby instead of the tutorial match.
public class StorySkipTests
{
    [Fact]
    public void TheStoryOffersASkipThatLeadsPastTheTutorialToTheLobby()
    {
        string data = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        using (GameServer server = GameServer.Start(0))
        {
            PlayerSession session = ToStory(server, data);

            session.Execute("back");
            Until(session, "show UI Root/Camera/PopUp", "Skip the tutorial?");
            session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
            Until(session, "show UI Root/Camera/PopUp", "PopupInput");
            session.Execute("type UI Root/Camera/PopUp/PopupInput Tester");
            session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
            Until(session, "show UI Root/Camera/PopUp", "Tester");
            session.Execute("tap UI Root/Camera/PopUp/ButtonPivot/Btn_1");
            Until(session, "show UI Root/Camera/Panel_Main/Obj_Main_User_NickName_Record", "label \"Tester\"");
            Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
        EngineHost.Reset();
        GlobalData.ModeStatus = default(GameMode);
        Directory.Delete(data, true);
    }
}

// The experiment journal from a first start by taps: the record lists every class and opens a second owned
// character's record; a guide lists its entries and pages through them.
public class JournalTests
{
    const string Journal = "tap UI Root/Camera/Panel_Experiment_Scenario/";
    const string Show = "show UI Root/Camera/Panel_Experiment_Scenario/";

    [Fact]
    public void TheJournalListsEveryCharacterAndTheGuidesPageThroughTheirEntries()
    {
        LobbyWalk.InLobby((session, server, log) =>
        {
            foreach (string touch in new[] { "MiddleButton", "Profile", "SmallButon" })
            {
                LobbyWalk.Until(session, "show Lobby_Tutorial_Manager", touch);
                session.Execute("tap Lobby_Tutorial_Manager/touchCollider/" + touch);
            }
            LobbyWalk.Until(session, "show UI Root/Camera/Panel_PopUp", "Btn_1");
            session.Execute("tap UI Root/Camera/Panel_PopUp/ButtonPivot/Btn_1");
            lock (log) log.Clear();
            session.Execute("tap UI Root/Camera/Panel_Main/Obj_Main_Experiment");
            session.Execute(Journal + "Main_Menu/Record");
            LobbyWalk.Until(session, Show + "Character_Index", "Common_Icon_Nodata");
            session.Execute(Journal + "Common/Buttons/Button_Next");
            session.Execute(Journal + "Common/Buttons/Button_Next");
            LobbyWalk.Until(session, Show + "Character_Index/Character_Grid/18", "label \"Magnus\"");
            session.Execute(Journal + "Common/Buttons/Button_Prev");
            session.Execute(Journal + "Common/Buttons/Button_Prev");
            session.Execute(Journal + "Character_Index/Character_Grid/4");
            LobbyWalk.Until(session, Show + "Select/Buttons_Grid/0", "HYUNWOO: Profile");
            session.Execute(Journal + "Select/Buttons_Grid/0");
            LobbyWalk.Until(session, Show + "Pages", "Profile of character 4: page 2");
            session.Execute(Journal + "Common/Buttons/Button_Back");
            session.Execute(Journal + "Common/Buttons/Button_Back");
            session.Execute(Journal + "Common/Buttons/Button_Back");

            session.Execute(Journal + "Main_Menu/Beginner");
            LobbyWalk.Until(session, Show + "Select/Buttons_Grid", "Beginner guide 3");
            session.Execute(Journal + "Select/Buttons_Grid/0");
            LobbyWalk.Until(session, Show + "Pages", "Beginner guide 1: page 2");
            session.Execute(Journal + "Common/Buttons/Button_Next");
            LobbyWalk.Until(session, Show + "Pages", "Beginner guide 1: page 3");
            lock (log) Assert.DoesNotContain(log, line => line.Contains("Exception"));
        });
    }
}
