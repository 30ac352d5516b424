/*
 * Builds requests for character, skin, product and diary endpoints, and declares the result
 * classes their responses parse into. Some URLs embed values read from LobbyResult, so the cached
 * user and selected character must be set before those methods are called.
 */
using System.Collections.Generic;
using Valvador.Http;
using BlackSurvival.Model;

public static class CharacterApi
{
    public class CharactersResult
    {
        public List<Character> characters;
    }

    public class ProductsResult
    {
        public List<Product> products;
    }

    public class SkinResult
    {
        public CharacterSkin skin;
    }

    public class SkinsResult
    {
        public List<CharacterSkin> skins;
    }

    /// <summary>
    /// Has no fields, so a response parsed into it conveys only whether the call succeeded.
    /// </summary>
    public class ActivateResult
    {
        
    }
    public class CharacterEditResult
    {
    }
    public class FreeUpgradeResult
    {
        public Character character;
    }

    public static HttpRequest characters()
    {
        string url = ApiConstants.Url("/characters");
        return HttpRequestFactory.Get(url);
    }

    public static HttpRequest CharacterRecords()
    {
        string url = ApiConstants.Url("/user/dairyCharacter");
        return HttpRequestFactory.Get(url);
    }
    public static HttpRequest SelectCharacterRecord(int charNum)
    {
        // Reads LobbyResult.user.userNum, so the user must already be loaded or this throws.
        string url = ApiConstants.Url("/users/{0}/selectDairyCharacter/{1}",LobbyResult.user.userNum,charNum);
        return HttpRequestFactory.Get(url);
    }
    public static HttpRequest products(int characterClass)
    {
        string url = ApiConstants.Url("/characters/{0}/products", characterClass);
        return HttpRequestFactory.Get(url);
    }
    public static HttpRequest skins(int characterClass)
    {
        string url = ApiConstants.Url("/characters/{0}/skins", characterClass);
        return HttpRequestFactory.Get(url);
    }
    public static HttpRequest skins()
    {
        string url = ApiConstants.Url("/characters/skins");
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// Here and below, the path is formatted before being passed to ApiConstants.Url, rather than
    /// passing arguments to Url.
    /// </summary>
    public static HttpRequest freeUpgrade(long userNumber)
    {
        string url = ApiConstants.Url(string.Format("/users/{0}/freeUpgradeCharacter", userNumber));
        return HttpRequestFactory.Get(url);
    }

    public static HttpRequest deadCharacter(long userNumber)
    {
        string url = ApiConstants.Url(string.Format("/users/{0}/deadCharacter", userNumber));
        return HttpRequestFactory.Get(url);
    }

    public static HttpRequest skinProduct(string productId)
    {
        // productId is appended as-is, with no escaping, so it must already be path-safe.
        string url = ApiConstants.Url("/characters/skins/product/" + productId);
        return HttpRequestFactory.Get(url);
    }

    /// <summary>
    /// Sent as a PUT with the character number and skin type in the path.
    /// </summary>
    public static HttpRequest activate(long characterNum, int characterSkinType)
    {
        string url = ApiConstants.Url("/characters/{0}/{1}", characterNum, characterSkinType);
        return HttpRequestFactory.Put(url);
    }
    public static HttpRequest CharacterEdit(int vol)
    {
        // The character class comes from LobbyResult.selectedChar, which must be set.
        string url = ApiConstants.Url(string.Format("/characters/{0}/characterEdit/{1}",LobbyResult.selectedChar.characterClass,vol));
        return HttpRequestFactory.Get(url);   
    }
}
