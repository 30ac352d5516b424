using System;
using System.IO;
using UnityEngine;
using Xunit;

// LocalizationDB: the text table the title loads at start (Init, from the LocalizationData resource),
// the downloaded L10n CSV merged over it (GameInitializeEntry_InitApp.MergeL10n), and the lookups
// the screens make with a key or with the Korean source text.
public class LocalizationTests : IDisposable
{
    const string Shipped = "key,Korean,Japanese,English\n"
        + "Concept/Map_Name/2,병원,病院,Hospital\n"
        + "Concept/Skin_Name/101,기본 나딘,,Nadine\n";

    readonly string root = Path.Combine(Path.GetTempPath(), "loc-tests-" + Guid.NewGuid().ToString("N"));
    readonly string content = EngineHost.ContentFolder, data = EngineHost.DataFolder;

    // A fresh data folder (no saved language) and a content folder holding the shipped table.
    public LocalizationTests()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = Path.Combine(root, "data");
        EngineHost.ContentFolder = Path.Combine(root, "content");
        Directory.CreateDirectory(Path.Combine(EngineHost.ContentFolder, "Resources"));
        File.WriteAllText(Path.Combine(EngineHost.ContentFolder, "Resources", "LocalizationData.csv"), Shipped);
        LocalizationDB.Init();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.ContentFolder = content;
        EngineHost.DataFolder = data;
        Directory.Delete(root, true);
    }

    [Fact]
    public void InitLoadsTheShippedTableAndKeepsTheChosenLanguage()
    {
        // No saved choice: the device's language (the stand-in's is English).
        Assert.Equal(SupportLanguage.English, LocalizationDB.language);
        Assert.Equal("Hospital", LocalizationDB.FieldName(2));

        LocalizationDB.SetLanguage(SupportLanguage.Japanese);
        Assert.Equal("病院", LocalizationDB.FieldName(2));
        Assert.Equal("기본 나딘", LocalizationDB.CharacterSkinName(101)); // no Japanese text: the Korean one

        // The next start takes the saved language over the device's.
        EngineHost.Reset();
        LocalizationDB.Init();
        Assert.Equal(SupportLanguage.Japanese, LocalizationDB.language);
        Assert.Equal("病院", LocalizationDB.FieldName(2));
    }

    [Fact]
    public void MergedRowsAreFoundByKeyOrKoreanTextAndMissingKeysComeBack()
    {
        LocalizationDB.Merge("key,Korean,Japanese,English\r\n"
            + "Concept/Item_Name/8321,가죽 장갑,革の手袋,Leather Glove\r\n"
            + "Lobby/Notice,\"첫 줄, 쉼표\n둘째 줄\",,\"He said \"\"hi\"\", twice\"\r\n"
            + ",키 없는 줄,,skipped\r\n"
            + "Concept/Map_Name/2,병원,,Clinic\r\n");
        Assert.False(LocalizationDB.isMerging);

        Assert.Equal("Leather Glove", LocalizationDB.ItemName(8321));
        Assert.Equal("Leather Glove", LocalizationDB.Dynamic("가죽 장갑"));
        Assert.Equal("He said \"hi\", twice", LocalizationDB.Dynamic("Lobby/Notice"));
        Assert.Equal("Clinic", LocalizationDB.FieldName(2)); // the download replaces the shipped row
        Assert.Equal("Nadine", LocalizationDB.CharacterSkinName(101)); // and keeps the others

        // No entry: Dynamic gives the key itself, the log lookups give nothing.
        Assert.Equal("키 없는 줄", LocalizationDB.Dynamic("키 없는 줄"));
        Assert.Equal("통신 상태를 확인해주세요.", LocalizationDB.Dynamic("통신 상태를 확인해주세요."));
        Assert.Equal("Concept/Item_Name/9999", LocalizationDB.ItemName(9999));
        Assert.Equal(string.Empty, LocalizationDB.ActionLogger("NoSuchLog"));
        Assert.Equal(string.Empty, LocalizationDB.DeadReason("Hunger", "NoSuchKey"));

        LocalizationDB.SetLanguage(SupportLanguage.Korean);
        Assert.Equal("첫 줄, 쉼표\n둘째 줄", LocalizationDB.Dynamic("Lobby/Notice"));
        Assert.Equal("가죽 장갑", LocalizationDB.Dynamic("가죽 장갑"));
    }

    [Fact]
    public void StringFormatAndNumberedListsReadTheTable()
    {
        LocalizationDB.Merge("{0}님이 방에서 나갔습니다.,{0}님이 방에서 나갔습니다.,,{0} left the room.\n"
            + "Lobby_Scenario/Intro/Select/0,처음,,First\n"
            + "Lobby_Scenario/Intro/Select/1,다음,,Next\n"
            + "Lobby_Scenario/Intro/Select/3,건너뜀,,Skipped\n");

        Assert.Equal("철수 left the room.", LocalizationDB.StringFormat("{0}님이 방에서 나갔습니다.", "철수"));
        // An untranslated format is used as it is.
        Assert.Equal("100점_을 얻었습니다.", LocalizationDB.StringFormat("{0}점_을 얻었습니다.", 100));
        // A list runs from 0 to the first missing index.
        Assert.Equal(new[] { "First", "Next" }, LocalizationDB.GetScenerioSelect("Intro"));
        // A skin with no slot name shows its name.
        Assert.Equal("Nadine", LocalizationDB.CharacterSkinSlotName(101));
    }
}
