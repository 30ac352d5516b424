/*
 * Tests the reference tables at two levels. A per-test loopback server hands out small JSON tables
 * so the full GameDBLoader path can be checked: fetch, encrypted cache, re-download when a table's
 * version rises, and the retry popup after a failure. The same JSON is also deserialized straight
 * into each DB's Model for lookup tests that need no server. The server handler reads the shared
 * versions and failOnce collections under locks. Serve must run before Load, and Dispose removes
 * the server, engine state and temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BlackSurvival.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The reference tables: GameDBLoader fetches /metaData/version/ and then each table from
// /metaData/{key}/ (the {cod, msg, eac, rst} envelope), keeps an encrypted copy with its version,
// and fills GameDB; the lobby and match screens then look rows up. The tables here are small.
public class GameDBTests : IDisposable
{
    /// <summary>
    /// Keyed by table name; both the server handler and Table&lt;T&gt; read this map. The JSON uses
    /// single quotes, which Newtonsoft accepts. The league rows cover 0–99, 100–199, 200–299 and
    /// 300–399, so 150 falls in leg 2, which the asserts pair with MOUSE4.
    /// </summary>
    static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
    {
        ["item"] = @"{'items':[
            {'cod':101,'ity':8,'wtp':1,'grd':1,'off':5},
            {'cod':102,'ity':13,'grd':1},
            {'cod':103,'ity':8,'wtp':1,'grd':2,'off':12},
            {'cod':104,'ity':8,'wtp':5,'grd':1,'off':9},
            {'cod':201,'ity':3,'grd':1,'def':3}],
          'combinations':[{'cod':1,'agd':101,'add':102,'rst':103}]}",
        ["battle"] = "{'battleData':{'sts':[{'sst':1,'ofr':1.0},{'sst':2,'ofr':1.2}]}}",
        ["character"] = @"{'characters':[
            {'cod':1,'dsc':101,'spc':[1],'abl':[{'grd':1,'off':10,'bld':30,'pch':10},{'grd':2,'off':12,'gun':5,'bld':35,'rnd':2}]},
            {'cod':2,'dsc':201,'spc':[2],'abl':[{'grd':1,'off':8,'gun':40}]}],
          'helps':[{'cod':1,'ito':101}],
          'pivots':[{'csc':101,'xpt':5,'ypt':-7}]}",
        ["monster"] = "{'monsters':[{'cod':1,'mcs':1,'afd':[1,2]},{'cod':2,'mcs':1,'afd':[2]}],'monsterClasses':[{'mcs':1,'atk':10,'def':5,'hea':100,'wpn':1}]}",
        ["field"] = "{'fields':[{'cod':1,'mcd':'Alley','nit':true,'fit':{'101':2,'102':1}},{'cod':2,'mcd':'Temple','nit':false,'fit':{'102':4}}]}",
        ["league"] = "{'leagues':[{'leg':1,'rpl':0,'rpu':99},{'leg':2,'rpl':100,'rpu':199},{'leg':25,'rpl':200,'rpu':299},{'leg':26,'rpl':300,'rpu':399}]}",
    };

    /// <summary>
    /// Skips the loader and server entirely and feeds the same text into a DB's Model type for the
    /// lookup tests.
    /// </summary>
    static T Table<T>(string key) { return JsonConvert.DeserializeObject<T>(Tables[key]); }

    /// <summary>
    /// A fresh folder per test instance keeps one test's cache files from being read by another.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "gamedb-tests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Every table starts at version 1; the version endpoint returns this dictionary, so raising
    /// one entry makes the next Load download only that table again.
    /// </summary>
    readonly Dictionary<string, int> versions = Tables.Keys.ToDictionary(x => x, x => 1);
    /// <summary>
    /// Table keys whose next request fails with a 500; the handler removes the key as it fails, so
    /// each failure happens once.
    /// </summary>
    readonly HashSet<string> failOnce = new HashSet<string>();
    LoopbackServer server;

    public GameDBTests()
    {
        // Clears engine state left by earlier tests, then points the data folder here, where the
        // loader writes files such as saved_data_item.
        EngineHost.Reset();
        EngineHost.DataFolder = folder;
    }

    public void Dispose()
    {
        // Null when the test never called Serve.
        if (server != null) server.Dispose();
        EngineHost.Reset();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    // The title scene's popup, the scenario texts that ScenarioDB reads from its bundle, and the server.
    void Serve()
    {
        TitlePopup.Create();
        string bundles = Path.Combine(folder, "assetbundles");
        Directory.CreateDirectory(bundles);
        // The scenario bundle is a zip holding the four scenario XML files; it is registered below
        // as ScenarioText version 1, and the first test expects GameDB.scenario to be non-null.
        using (ZipArchive zip = ZipFile.Open(Path.Combine(bundles, "ScenarioText_Android_1.unity3d"), ZipArchiveMode.Create))
        {
            foreach (string name in new[] { "Intro", "Intro_Skip", "Tutorial_1", "Education" })
            {
                using (var writer = new StreamWriter(zip.CreateEntry(name + ".xml").Open(), Encoding.UTF8))
                    writer.Write("<scenario><scene id='1' name='" + name + "'/><summary goal='g' desc='d'/><contents/></scenario>");
            }
        }
        AssetBundleManager.Instance.InputLatestAssetBundle(new BlackSurvival.Model.AssetBundle { name = "ScenarioText", version = 1 });

        server = new LoopbackServer(req =>
        {
            if (req.Path == "/metaData/version/")
                lock (versions) return LoopbackServer.Reply.Api(versions);
            // For "/metaData/league/" the split gives "", "metaData", "league", "", so index 2 is
            // the table key.
            string key = req.Path.Split('/')[2];
            lock (failOnce) if (failOnce.Remove(key)) return LoopbackServer.Reply.Text("down", 500);
            return LoopbackServer.Reply.Api(JToken.Parse(Tables[key]));
        });
        // Points the game's API calls at the loopback server.
        ApiConstants.SetServerUrl(server.Url);
    }

    static void Load()
    {
        // Nulling every table first means a check after Load cannot pass on data left from the
        // previous load.
        GameDB.item = null; GameDB.battle = null; GameDB.character = null; GameDB.monster = null; GameDB.fieldType = null; GameDB.league = null;
        GameDBLoader.Instance.Load();
        // Steps the engine until the loader reports initialized, or fails with the message.
        Assert.True(LoopbackServer.StepUntil(() => GameDBLoader.Instance.isInitialized), "load did not finish");
    }

    int TableRequests(string key) { return server.Requests.Count(x => x.Path == "/metaData/" + key + "/"); }

    [Fact]
    public void LoadsEveryTableFromTheServerThenFromTheEncryptedCache()
    {
        Serve();
        Load();
        // First load: each table is fetched once, checked through one lookup per DB.
        Assert.Equal(103, GameDB.item.Combine(101, 102).code);
        Assert.Equal(1.2f, GameDB.battle.GetStanceData(2).offenceRate);
        Assert.Equal(201, GameDB.character.GetDefaultSkinType(2));
        Assert.Equal(2, GameDB.monster.Find(1).Count);
        Assert.Equal("Temple", GameDB.fieldType.GetMapCode(2));
        Assert.Equal(League.MOUSE4, GameDB.league.GetLeagueByPoint(150));
        Assert.NotNull(GameDB.specialty);
        Assert.NotNull(GameDB.scenario);
        Assert.NotNull(GameDB.itemSkill);
        Assert.All(Tables.Keys, key => Assert.Equal(1, TableRequests(key)));
        string cache = File.ReadAllText(Path.Combine(folder, "saved_data_item"));
        // The cache file does not contain a field name such as "cod", so it is not stored as plain
        // JSON.
        Assert.DoesNotContain("cod", cache);

        // Same versions: every table comes from the cache, only the version list is asked for.
        Load();
        // Two loads mean two version requests, but the table counts stay at one each.
        Assert.Equal(2, server.Requests.Count(x => x.Path == "/metaData/version/"));
        Assert.All(Tables.Keys, key => Assert.Equal(1, TableRequests(key)));
        Assert.Equal(103, GameDB.item.Combine(102, 101).code);
        Assert.Equal(101, GameDB.character.Find(1).helpData.item1);
        Assert.Equal(League.ELEPHANT1, GameDB.league.GetLeagueByPoint(299));

        // A newer version of one table: that one is downloaded again.
        versions["league"] = 2;
        Load();
        // Only league was bumped, so it reaches two requests while item stays at one.
        Assert.Equal(2, TableRequests("league"));
        Assert.Equal(1, TableRequests("item"));
        Assert.Equal(League.FOX5, GameDB.league.GetLeagueByPoint(300));
    }

    [Fact]
    public void AFailedTableShowsTheRetryPopupWhoseButtonLoadsAgain()
    {
        Serve();
        failOnce.Add("league");
        GameDBLoader.Instance.Load();
        string message = LocalizationDB.Dynamic("데이터를 불러오지 못했습니다.\\n네트워크 상태를 확인해주세요.");
        Assert.True(LoopbackServer.StepUntil(() => TitlePopup.IsOpen && TitlePopup.Message.Contains(message)), "no retry popup");
        // One more second of engine time shows the loader stays unfinished while the popup waits.
        EngineHost.Run(1f);
        Assert.False(GameDBLoader.Instance.isInitialized);

        // The popup's button starts a new load; failOnce is already empty, so league now loads on
        // its second request.
        TitlePopup.Tap(1);
        Assert.True(LoopbackServer.StepUntil(() => GameDBLoader.Instance.isInitialized), "retry did not load");
        Assert.Equal(2, TableRequests("league"));
        Assert.Equal(League.MOUSE5, GameDB.league.GetLeagueByPoint(0));
    }

    [Fact]
    public void ItemLookups()
    {
        // Adds a localization row for item 101's name; item 999 has no row and its name comes back
        // as "", not null.
        LocalizationDB.Merge("Concept/Item_Name/101,Knife,Knife,Knife");
        var db = new ItemDB(Table<ItemDB.Model>("item"));

        Assert.Equal(ItemType.HEAD_PROTECTOR, db.Find(201).itemType);
        Assert.Null(db.Find(999));
        Assert.Equal("Knife", db.GetItemName(101));
        Assert.Equal("", db.GetItemName(999));
        // Weapons are the rows with ity 8, in table order; 102 (ity 13) and 201 (ity 3) are left
        // out.
        Assert.Equal(new[] { 101, 103, 104 }, db.FindItemsByItemType(ItemType.WEAPON).Select(x => x.code));
        // With ItemType.NONE only the weapon type narrows the list, and 104 is the only row with
        // wtp 5.
        Assert.Equal(new[] { 104 }, db.FindItemsByTypes(ItemType.NONE, WeaponType.GUN).Select(x => x.code));
        Assert.Equal(new[] { 101, 103 }, db.FindItemsByTypes(ItemType.WEAPON, WeaponType.BLADE).Select(x => x.code));

        // The recipe 101 + 102 = 103, in either order; the result knows its materials and they it.
        Assert.Equal(103, db.Combine(101, 102).code);
        Assert.Equal(103, db.Combine(102, 101).code);
        // No recipe pairs 101 with 104, so Combine returns null.
        Assert.Null(db.Combine(101, 104));
        ItemData made = db.Find(103);
        Assert.Equal(new[] { 101, 102 }, new[] { made.GetMaterial1(), made.GetMaterial2() });
        Assert.False(db.Find(101).IsExsitMaterial());
        Assert.Equal(new[] { made }, db.Find(102).GetSynthesizableItems());
        Assert.True(made.CheckMaterialInFieldItems(new List<FieldItem> { new FieldItem { item = 102, quantity = 1 }, new FieldItem { item = 101, quantity = 1 } }));
        // Two of item 101 do not stand in for the missing 102.
        Assert.False(made.CheckMaterialInFieldItems(new List<FieldItem> { new FieldItem { item = 101, quantity = 2 } }));
    }

    [Fact]
    public void CharacterLookups()
    {
        var db = new CharacterDB(Table<CharacterDB.Model>("character"));

        Assert.Equal(101, db.Find(1).defaultSkinCode);
        Assert.Null(db.Find(9));
        Assert.Equal(201, db.GetDefaultSkinType(2));
        Assert.True(db.IsDefaultSkin(101));
        Assert.False(db.IsDefaultSkin(102));   // another skin of class 1
        Assert.False(db.IsDefaultSkin(901));   // no such class
        // Skin 102 resolves to class 1 even though 101 is that class's default skin.
        Assert.Equal(1, db.FindClassDataBySkinType(102).characterNum);
        Assert.Equal(101, db.Find(1).helpData.item1);
        // Class 2 has no helps row, so its helpData is null.
        Assert.Null(db.Find(2).helpData);
        Assert.Equal(-7, db.FindPivotData(101).recordPivotY);
        Assert.Equal("CharProfile_00101", db.GetProfileSprite(101));

        // Masteries above 0, highest first, then the random-weapon mastery.
        CharacterStat second = db.Find(1).GetSelectLevelAbilityData(2);
        // The grade-2 row has bld 35, gun 5 and rnd 2, so BLADE comes before GUN and the
        // random-weapon entry comes last.
        Assert.Equal(12f, second.offence);
        Assert.Equal(new[] { WeaponType.BLADE, WeaponType.GUN, WeaponType.RANDOM }, second.FindMainFamiliarities().Keys);
        // No abl row has grade 5, so the lookup returns null.
        Assert.Null(db.Find(1).GetSelectLevelAbilityData(5));
    }

    [Fact]
    public void FieldAndLeagueLookups()
    {
        var fields = new FieldTypeDB(Table<FieldTypeDB.Model>("field"));
        Assert.True(fields.Find(1).IsHavingNight);
        Assert.Equal("Alley", fields.GetMapCode(1));
        Assert.Null(fields.GetMapCode(99));
        PlacedItemData stone = fields.FindPlacedItemData(102);
        // Field 2 places 4 of item 102 and field 1 places 1.
        Assert.Equal(new[] { 2, 1 }, stone.entries.Select(x => x.fieldTypeCode));   // most units first
        Assert.Equal(1, stone.AtIndexExclude(0, new List<int> { 2 }).fieldTypeCode);
        // Only two entries exist, so index 2 returns null.
        Assert.Null(stone.AtIndex(2));
        // An item placed nowhere gives an empty result, not null.
        Assert.Equal(0, fields.FindPlacedItemData(555).Count);

        // Each league covers its points up to and including its upper limit; past the last, the top league.
        var leagues = new LeagueDB(Table<LeagueDB.Model>("league"));
        Assert.Equal(League.MOUSE5, leagues.GetLeagueByPoint(0));
        Assert.Equal(League.MOUSE5, leagues.GetLeagueByPoint(99));
        Assert.Equal(League.MOUSE4, leagues.GetLeagueByPoint(100));
        Assert.Equal(League.ELEPHANT1, leagues.GetLeagueByPoint(299));
        Assert.Equal(League.FOX5, leagues.GetLeagueByPoint(300));
        // 400 is past the last upper limit of 399.
        Assert.Equal(LeagueExtension.TopLeague, leagues.GetLeagueByPoint(400));
        // With true the server value is converted (350 becomes 51); with false it passes through
        // unchanged.
        Assert.Equal(51, leagues.GetPointFromServer(true, 350));
        Assert.Equal(350, leagues.GetPointFromServer(false, 350));
        Assert.Equal("Common_League_Level_4", leagues.GetLevelMarkSprite(League.MOUSE4));
    }
}
