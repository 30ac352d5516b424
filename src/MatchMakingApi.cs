/*
 * Builds the battle matchmaking request, which posts the chosen product IDs to a URL that encodes
 * the play mode and, when needed, a secret room key.
 */
using System.Collections.Generic;
using BlackSurvival.Model;
using Valvador.Http;
using UnityEngine;

public static class MatchMakingApi
{
	/// <summary>
	/// 매칭시작
	/// JSON : MatchMakingResult
	/// </summary>
	public static HttpRequest matchMaking(List<string> productIds, int mode)
	{
		string url = string.Empty;
		// The room key is sent only if the mode needs one and GlobalData.secretRoomKey is
		// non-empty. Otherwise the key segment is 0, so mode 3 gives /battle/request/3/0.
		if (((PlayMode)mode).IsNecessaryRoomKey() && GlobalData.secretRoomKey.Length >= 1)
			url = ApiConstants.Url(string.Format("/battle/request/{0}/{1}", mode, GlobalData.secretRoomKey));
		else
			url = ApiConstants.Url(string.Format("/battle/request/{0}/0", mode));

		return HttpRequestFactory.Post(url, productIds);
	}

	public class MatchMakingResult
	{
		public bool isChatRestricted;
		public bool isBattleRestricted;
		public BattleToken battleToken;
	}
}
