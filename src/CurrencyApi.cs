/*
 * Keeps the cached user's currency in step with the server by reading new totals from response
 * headers after each successful API call. Each header is optional and applied independently.
 */
using System.Collections.Generic;
using Valvador.Http;

public static class CurrencyApi
{
    public const string HEADER_KEY_BEARPOINT = "X-Bs-Bearpoint";
	public const string HEADER_KEY_GOLD      = "X-Bs-Gold";
	public const string HEADER_KEY_GEM       = "X-Bs-Gem";

    public static void CheckChangeCurrency(Dictionary<string,string> _responseHeaders)
    {
        // Scenario mode and a missing cached user both skip all updates.
        if (GlobalData.IsScenarioMode)
            return;

        if (LobbyResult.user == null)
            return;

        if (_responseHeaders.ContainsKey(HEADER_KEY_BEARPOINT))
        {
            // Each present header is parsed with Convert.ToInt32, so a non-numeric value throws a
            // FormatException out of the update.
            ArchLogger.Log("[Currency] BearPoint |" + LobbyResult.user.bearPoint + "| => |" + System.Convert.ToInt32(_responseHeaders[HEADER_KEY_BEARPOINT]) + "|");
            LobbyResult.user.bearPoint = System.Convert.ToInt32(_responseHeaders[HEADER_KEY_BEARPOINT]);
        }

        if (_responseHeaders.ContainsKey(HEADER_KEY_GOLD))
        {
            ArchLogger.Log("[Currency] Gold |" + LobbyResult.user.gold + "| => |" + System.Convert.ToInt32(_responseHeaders[HEADER_KEY_GOLD]) + "|");
            LobbyResult.user.gold = System.Convert.ToInt32(_responseHeaders[HEADER_KEY_GOLD]);
        }

        if (_responseHeaders.ContainsKey(HEADER_KEY_GEM))
        {
            ArchLogger.Log("[Currency] Gem |" + LobbyResult.user.gem + "| => |" + System.Convert.ToInt32(_responseHeaders[HEADER_KEY_GEM]) + "|");
            LobbyResult.user.gem = System.Convert.ToInt32(_responseHeaders[HEADER_KEY_GEM]);
        }
    }
}
