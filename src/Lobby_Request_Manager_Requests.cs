/*
 * The rest of Lobby_Request_Manager: entering the lobby and buying a selected character's product
 * by type alone.
 */
using System;
using System.Collections;
using Valvador.Http;
using BlackSurvival.Model;

public partial class Lobby_Request_Manager
{
    #region EnterChar
    /// <summary>
    /// Loads the lobby summary (with whether the user is being placed in a league), then the character list, which fixes the entering and the selected
    /// character; action runs only when both succeeded.
    /// </summary>
    IEnumerator RequestEnterChar(Action action)
    {
        using (HttpRequest req = LobbyApi.lobby())
        {
            yield return StartCoroutine(req);

            LobbyApi.LobbyInitResult result = ApiRequestHandler.Process<LobbyApi.LobbyInitResult>(req);
            if (result == null)
            {
                LoadingOff();
                yield break;
            }

            LobbyResult.initData = result;
            LobbyResult.carnivorousTenPlay = result.carnivorousTenPlay;
            // As a match's result sets it: a carnivore league user with fewer than ten such matches is being placed.
            LobbyResult.isAssigningLeague = (int)LobbyResult.user.league > 25 && result.carnivorousTenPlay >= 0 && result.carnivorousTenPlay < 10;
            LobbyResult.goldReward = result.rewardGold;
            LobbyResult.boxReward = result.rewardBox;
        }

        using (HttpRequest req2 = CharacterApi.characters())
        {
            yield return StartCoroutine(req2);

            CharacterApi.CharactersResult result2 = ApiRequestHandler.Process<CharacterApi.CharactersResult>(req2);
            LoadingOff();
            if (result2 != null)
            {
                LobbyResult.charList = result2.characters;
                LobbyResult.UpdateCharacterRecoveringTimes();
                LobbyResult.SetEnterCharacterByNumber(LobbyResult.user.activeCharacterNum);
                LobbyResult.SetSelctedCharacter(LobbyResult.enterChar);

                action();
            }
        }
    }
    #endregion

    #region ShopProduct
    /// <summary>
    /// Buys the gold-priced product of this type; a free revival goes through the same product.
    /// </summary>
    public void ReqeustSelectedCharProductListAndShowPanelAfterBuy(ProductType _productType)
    {
        ReqeustSelectedCharProductListAndShowPanelAfterBuy(_productType, PurchaseMethod.GOLD);
    }
    #endregion
}
