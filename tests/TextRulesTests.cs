using System.Linq;
using Crosstales.BadWord;
using ScenarioUI;
using UnityEngine;
using Xunit;

// The text rules the screens apply: the nickname checks of the nickname screen (line feed, letters
// and digits only, the nickname word list, 2 to 8 Korean letters / 16 bytes), the chat and speech
// checks, and the Korean particles fitted to the word before them.
public class TextRulesTests
{
    // Types a nickname into the popup's input and taps OK on the nickname screen; gives the title and
    // texts of the popup it opens, or null when the name passes (the check with the server follows).
    static string[] SubmitNickname(string nickname)
    {
        EngineHost.Reset();
        new GameObject("BadWordController").AddComponent<BadWordController>();
        CreateNicknameUI ui = new GameObject("CreateNicknameUI").AddComponent<CreateNicknameUI>();
        UILabel title = PopUpControl.inst.transform.Bind<UILabel>("Default/Label_Title");
        title.text = string.Empty;
        PopUpControl.inst.transform.Bind<UIInput>("PopupInput").value = nickname;

        ui.OnClickNickNameChange();
        if (title.text.Length == 0)
            return null;
        return new[] { title.text }.Concat(PopUpControl.inst.transform.FindChild("ContentPivot")
            .GetComponentsInChildren<UILabel>().Select(l => l.text)).ToArray();
    }

    [Fact]
    public void NicknameScreenRejectsNamesByItsRules()
    {
        LocalizationDB.Init();
        Assert.Equal(new[] { "불가능한 닉네임", "개행문자 입력은 불가능합니다." }, SubmitNickname("철수\n"));
        Assert.Equal(new[] { "불가능한 닉네임", "특수문자나 공백은 불가능합니다." }, SubmitNickname("철수!"));
        Assert.Equal(string.Empty, PopUpControl.inst.GetInputValue()); // the input is cleared
        Assert.Equal(new[] { "불가능한 닉네임", "특수문자나 공백은 불가능합니다." }, SubmitNickname("철 수"));
        Assert.Equal(new[] { "경고", "닉네임에 금지 단어가 포함되어 있습니다." }, SubmitNickname("운영자1"));
        Assert.Equal(new[] { "경고", "닉네임에 금지 단어가 포함되어 있습니다." }, SubmitNickname("SuperAdmin"));
        Assert.Equal("글자수 미만", SubmitNickname("철")[0]);
        Assert.Equal("글자수 초과", SubmitNickname("가나다라마바사아자")[0]); // 9 Korean letters, 18 bytes
        Assert.Equal("글자수 초과", SubmitNickname("abcdefghijklmnopq")[0]); // 17 bytes

        Assert.Null(SubmitNickname("가나다라마바사아"));
        Assert.Null(SubmitNickname("abcdefghijklmnop"));
        Assert.Null(SubmitNickname("나딘ab12"));
        EngineHost.Reset(); // the server check of the last name never starts
    }

    [Fact]
    public void ChatIsMaskedAndSpeechWithSymbolsIsRefused()
    {
        EngineHost.Reset();
        new GameObject("BadWordController").AddComponent<BadWordController>();
        BadWordController filter = BadWordController.Instance;

        // Chat goes through CheckAndReplace (Ingame_Socket.SendChatMessage / UserChat).
        Assert.Equal("이 **아 꺼지라고", filter.CheckAndReplace("이 병신아 꺼지라고"));
        Assert.Equal("what the ****", filter.CheckAndReplace("what the FUCK", "Korean_Chat"));
        Assert.Equal("좋은 아침입니다", filter.CheckAndReplace("좋은 아침입니다", "Korean_Chat"));
        // Staff titles are banned in nicknames only.
        Assert.False(filter.IsBadWord("운영자 어디 있어요", "Korean_Chat"));
        Assert.True(filter.IsBadWord("운영자", "Korean_NickName"));

        // Lobby_Speech refuses a last word or battle line when IsValidSpeech says it holds symbols.
        Assert.False(StringUtil.IsValidSpeech("다음엔 꼭 이긴다! (진심)"));
        Assert.True(StringUtil.IsValidSpeech("이겼다 @_@"));
        Assert.True(StringUtil.IsValidSpeech("<b>굵게</b>"));
    }

    [Fact]
    public void ParticlesFitTheLastSoundOfTheWordBeforeThem()
    {
        LocalizationDB.Init();
        System.Func<string, object, string> say = (format, word) => Korean.ReplaceJosa(LocalizationDB.StringFormat(format, word));

        // (으)로: 으로 after a final consonant other than ㄹ, else 로.
        Assert.Equal("영민으로 할까요?", say("{0}(으)로 할까요?", "영민"));
        Assert.Equal("철수로 할까요?", say("{0}(으)로 할까요?", "철수"));
        Assert.Equal("서울로 할까요?", say("{0}(으)로 할까요?", "서울"));
        // Digits read as numbers (1 일, 3 삼, 2 이), Latin letters by their names (m 엠, e 이).
        Assert.Equal("Player1로 할까요?", say("{0}(으)로 할까요?", "Player1"));
        Assert.Equal("Player3으로 할까요?", say("{0}(으)로 할까요?", "Player3"));
        Assert.Equal("Tom으로 할까요?", say("{0}(으)로 할까요?", "Tom"));
        Assert.Equal("Player1을 구매하시겠습니까?", say("{0}(을)를 구매하시겠습니까?", "Player1"));
        Assert.Equal("Player2를 구매하시겠습니까?", say("{0}(을)를 구매하시겠습니까?", "Player2"));
        Assert.Equal("Lee는 사용 가능한 닉네임입니다.", say("{0}(은)는 사용 가능한 닉네임입니다.", "Lee"));

        // One form after an underscore, with or without the pair.
        Assert.Equal("100점을 얻었습니다.", say("{0}점_을 얻었습니다.", 100));
        Assert.Equal("3개를 얻었습니다.", say("{0}개_를 얻었습니다.", 3));
        Assert.Equal("가죽 장갑을 받았습니다.", say("{0}_(을)를 받았습니다.", "가죽 장갑"));
        Assert.Equal("고양이를 받았습니다.", say("{0}_을 받았습니다.", "고양이"));

        // Several marks in one line, each after its own word; colour tags are not the word.
        Assert.Equal("[FF0000]나딘[-]이 철수를 공격했고 영희와 민준아 하고 불렀다",
            Korean.ReplaceJosa("[FF0000]나딘[-](이)가 철수(을)를 공격했고 영희(과)와 민준(아)야 하고 불렀다"));
    }
}
