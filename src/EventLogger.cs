/*
 * Sends game events to several analytics back ends: ArchFabric custom, login, purchase and level
 * logs, a GoogleAnalyticsV4 tracker, and Facebook app events. Google Analytics calls are skipped
 * while analytics is null, and Facebook calls are skipped while FB is not initialized. ArchFabric
 * calls have no such check, except in LogGameResult, which returns early without analytics.
 * Several methods read shared state such as LobbyResult.user, Ingame.inst and
 * GlobalData.IsNewUser.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BlackSurvival.Model;
using Unibill;

public class EventLogger : Singleton<EventLogger> {
	public enum ItemActionType
	{
		NONE = 0,
		GOT,
		NO_GOT,
		MADE,
		DUMPED,
	}

	public enum NewUserEventType
	{
		TutorialBegin = 0,
		TutorialEnd = 1,
		GoogleLoginSuccess = 2,
		GoogleLoginFailed = 3,
		BattleJoin = 4,
		BattleStart = 5,
		BattleEnd = 6,
	}

	GoogleAnalyticsV4 analytics;

	/// <summary>
	/// Reports only whether the Google Analytics tracker is set; the other back ends are checked
	/// separately.
	/// </summary>
	public bool IsInitialized()
	{
		return analytics != null;
	}

	#region MyLogger
	/// <summary>
	/// As in the other methods of this region, a failure adds a Cause key holding failReason, while
	/// a success sends only Success "true". failReason is therefore ignored on success.
	/// </summary>
	public void LogInit(bool isSuccess, string failReason=""){
		if(isSuccess){
			Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.InitApp,
				"Success", "true");
		}else{
			Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.InitApp,
				"Success", "false",
				"Cause", failReason);
		}
	}

	public void LogLogin(string authProvider, bool isSuccess, string failReason=""){
		if(isSuccess){
			Singleton<ArchFabric>.inst.logLogin(authProvider, isSuccess);
		}else{
			Singleton<ArchFabric>.inst.logLogin(authProvider, isSuccess,
				"Cause", failReason);
		}
	}

	public void LogSignUp(string authProvider, bool isSuccess, string failReason=""){
		if(isSuccess){
			Singleton<ArchFabric>.inst.logSignUp(authProvider, isSuccess);
		}else{
			Singleton<ArchFabric>.inst.logSignUp(authProvider, isSuccess,
				"Cause", failReason);
		}
	}

	/// <summary>
	/// The location becomes the attribute key and selectedName its value, rather than using fixed
	/// key names.
	/// </summary>
	public void LogSelectCDN(string selectedName, string location)
	{
		Singleton<ArchFabric>.inst.logCustom(
			ArchFabric.CustomLog.SelectCDN,
			location, selectedName);
	}

	public void LogInviteAI(bool isSuccess, string failReadson="")
	{
		if (isSuccess) {
			Singleton<ArchFabric>.inst.logCustom(
				ArchFabric.CustomLog.InviteAI,
				"Success", "true");
		} else {
			Singleton<ArchFabric>.inst.logCustom(
				ArchFabric.CustomLog.InviteAI,
				"Success", "false",
				"Cause", failReadson);
		}
	}

	public void LogErrorGameDB(string method, string failReason)
	{
		Singleton<ArchFabric>.inst.logCustom(
			"GameDBError",
			"Method", method,
			"Cause", failReason);
	}

	/// <summary>
	/// count is sent only on failure.
	/// </summary>
	public void LogAssetBundleDownload(bool isSuccess, int count, string failReason="")
	{
		if (isSuccess) {
			Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.AssetBundleDownload,
				"Success", "true");
		} else {
			Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.AssetBundleDownload,
				"Success", "false",
				"Count", count,
				"Cause", failReason);
		}
	}

	public void LogAbuse(string processName, string location)
	{
		Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.AbuseProcessDetected,
			"processName", processName,
			"location", location);
	}

	public void LogBattleResume(bool isSuccess, string failReason="")
	{
		if (isSuccess) {
			Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.BattleResumeTitle,
				"Success", "true");
		} else {
			Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.BattleResumeTitle,
				"Success", "false",
				"Cause", failReason);
		}
	}
	#endregion MyLogger

	public void LogScreen(string _Title) 
	{
		if (analytics != null) {
			analytics.LogScreen(_Title);
		}
	}

	public void LogPurchaseMakeToken(PurchasableItem _Item, string _Token)
	{
		if(analytics != null)
		{
			// The label joins the nickname, item id and token with underscores, for example
			// "player1_gem100_abc".
			analytics.LogEvent("Purchase", "MakeTokenSuccess", string.Format("{0}_{1}_{2}", LobbyResult.user.nickname, _Item.Id, _Token), 1);
		}
	}

	public void LogPurchaseMakeTokenFailed(PurchasableItem _Item)
	{
		if(analytics != null)
		{
			analytics.LogEvent("Purchase", "MakeTokenFailed", _Item.Id, 1);
		}
	}

	public void LogPurchaseOnPurchased(InAppReceipt _Receipt)
	{
		if(analytics != null)
		{
			// The action carries the product id. The label puts the nickname, order id, signature
			// and signed data on separate lines.
			analytics.LogEvent("Purchase", string.Format("OnPurchased_{0}", _Receipt.productId), 
				string.Format("{0}\n{1}\n{2}\n{3}", LobbyResult.user.nickname, _Receipt.orderId, _Receipt.signature, _Receipt.signedData), 1);
		}
	}

	public void LogPurchaseOnDeferred(PurchasableItem _Item)
	{
		if(analytics != null)
		{
			analytics.LogEvent("Purchase", "OnDeferred", _Item.LocalId, 1);
		}
	}

	/// <summary>
	/// Reports to ArchFabric whether or not analytics is set, with the Unibill failure reason as an
	/// extra attribute. Google Analytics also gets the nickname, title, reason and message.
	/// </summary>
	public void LogPurchaseOnFailed(PurchaseFailedEvent _Item)
	{
		var item = _Item.PurchasedItem;

		Singleton<ArchFabric>.inst.logPurchase(
			item.priceInLocalCurrency,
			item.isoCurrencySymbol,
			false,
			item.localizedTitle,
			item.PurchaseType.ToString(),
			item.Id,
			"FailureReason", _Item.Reason.ToString()
		);

		if(analytics != null)
		{	
			analytics.LogEvent("Purchase", "OnFailed", 
				string.Format("{0}_{1}_{2}_{3}", LobbyResult.user.nickname, _Item.PurchasedItem.localizedTitle, _Item.Reason, _Item.Message), 1);
		}
	}

	/// <summary>
	/// One purchase goes to three back ends: Google Analytics as a transaction item with quantity
	/// 1, ArchFabric as a successful purchase, and Facebook with id, name and type parameters. The
	/// first and last are each skipped when their back end isn't ready.
	/// </summary>
	public void LogPurchase(PurchasableItem _Item, string transactionId)
	{
		if(analytics != null)
		{
			analytics.LogItem(transactionId, _Item.localizedTitle, _Item.Id, _Item.PurchaseType.ToString(), (double)_Item.localizedPrice, 1);
		}

		Singleton<ArchFabric>.inst.logPurchase(
			_Item.priceInLocalCurrency,
			_Item.isoCurrencySymbol,
			true,
			_Item.localizedTitle,
			_Item.PurchaseType.ToString(),
			_Item.Id
		);

		if (Facebook.Unity.FB.IsInitialized) {
			var p = new Dictionary<string,object>();
			p["id"] = _Item.Id;
			p["name"] = _Item.localizedTitle;
			p["type"] = _Item.PurchaseType.ToString();
			Facebook.Unity.FB.LogPurchase((float)_Item.priceInLocalCurrency, _Item.isoCurrencySymbol, p);
		}
	}

	/// <summary>
	/// Returns silently unless analytics, a running battle and class data for the player's current
	/// skin all exist. Google Analytics gets the rank as the event value. ArchFabric gets the
	/// selected character's grade (or 0 with no selection) in its key and the class name as the
	/// value.
	/// </summary>
	public void LogGameResult(int _Skin, int Rank)
	{	
		if(analytics == null) return;

		if(Ingame.inst == null) return;

		CharacterClassData charClassData = GameDB.character.FindClassDataBySkinType(Ingame.inst.player.SkinType);
		if(charClassData == null) return;

		analytics.LogEvent("Versus", "Result", charClassData.Name, Rank);

		int grade = 0;
		if(LobbyResult.selectedChar != null)
			grade = (int)(LobbyResult.selectedChar.characterGrade);
		Singleton<ArchFabric>.inst.logCustom(
			ArchFabric.CustomLog.BattleResult,
			grade.ToString() + "위",
			charClassData.Name);
	}

	public void LogMoveEvent(int _Field, int _Skin)
	{ 
		FieldTypeData field = GameDB.fieldType.Find(_Field);
		if(analytics != null)
		{
			// The label joins the localized skin name and the field name with an underscore.
			analytics.LogEvent("Command", "Move", 
				string.Format("{0}_{1}", 
					            LocalizationDB.CharacterSkinName(_Skin),
					            field.Name), 1);			
		}
	}

	public void LogWaitingTime(long _Time, League _League, PlayMode playMode)
	{
		if(analytics != null)
		{
			// The waiting time is multiplied by 1000 before it goes to LogTiming, so 12 becomes
			// 12000.
			analytics.LogTiming("Match", _Time*1000, "대기시간", _League.ToString());
		}

		// The league is grouped for ArchFabric, and the same data is sent twice. The first goes
		// under BattleLobby with a Mode key. The second goes under a key suffixed with the play
		// mode and adds the league group as its own key, with the raw time as its value.
		string league = _League.ToLeagueGroup();
		Singleton<ArchFabric>.inst.logCustom(
			ArchFabric.CustomLog.BattleLobby,
			"WaitingTime", (int)_Time,
			"Rank", league,
			"Mode", playMode.ToString());

		Singleton<ArchFabric>.inst.logCustom(
			ArchFabric.CustomLog.BattleLobby+playMode.ToString(),
			"WaitingTime", (int)_Time,
			"Rank", league,
			league,
			_Time.ToString());
	}

	public void NewUserEvent(NewUserEventType eventType)
	{
		// Logs only while GlobalData.IsNewUser is set, and BattleEnd clears that flag, so a user's
		// new-user events stop after their first battle end.
		if(GlobalData.IsNewUser == false)
			return;

		Singleton<ArchFabric>.inst.logCustom(ArchFabric.CustomLog.NewUserEvent,
			"Event", eventType.ToString());

		if (eventType == NewUserEventType.BattleEnd) {
			GlobalData.IsNewUser = false;
		}
	}

	public void LogBattleStart(PlayMode playMode)
	{
		Singleton<ArchFabric>.inst.logLevelStart(playMode.ToString());
	}

	public void LogBattleEnd(PlayMode playMode)
	{
		Singleton<ArchFabric>.inst.logLevelEnd(playMode.ToString(), true);
	}

	// Scenario start log
	public void LogScenarioStart(ScenarioInfo scenario)
	{
		// The level key is the id and scene name joined by an underscore, so id 3 and scene
		// "Intro" give "3_Intro". Start, clear and fail all build the key the same way.
		var level = string.Format("{0}_{1}", scenario.id, scenario.sceneName);

		if(analytics != null)
		{
			analytics.LogEvent("Scenario", "Try", level, 1);
		}
		Singleton<ArchFabric>.inst.logLevelStart(level);
		if (Facebook.Unity.FB.IsInitialized) {
			var p = new Dictionary<string,object>();
			p["id"] = scenario.id;
			p["clared"] = true;
			Facebook.Unity.FB.LogAppEvent("Tutorials Begin", 1f, p);
		}
	}

	// Scenario clear log
	public void LogScenarioClear(ScenarioInfo scenario)
	{
		var level = string.Format("{0}_{1}", scenario.id, scenario.sceneName); 

		if(analytics != null)
		{		
			analytics.LogEvent("Scenario", "Clear", level, 1);
		}
		Singleton<ArchFabric>.inst.logLevelEnd(level, true);
		if (Facebook.Unity.FB.IsInitialized) {
			var p = new Dictionary<string,object>();
			p["id"] = scenario.id;
			p["clared"] = true;
			Facebook.Unity.FB.LogAppEvent("fb_mobile_tutorial_completion", 1f, p);
		}
	}

	// Scenario failed log
	public void LogScenarioFailed(ScenarioInfo scenario)
	{
		var level = string.Format("{0}_{1}", scenario.id, scenario.sceneName); 

		if(analytics != null)
		{
			analytics.LogEvent("Scenario", "Fail", level, 1);
		}
		Singleton<ArchFabric>.inst.logLevelEnd(level, false);
		if (Facebook.Unity.FB.IsInitialized) {
			var p = new Dictionary<string,object>();
			p["id"] = scenario.id;
			p["clared"] = false;
			// A failure sends the same Facebook event name as a clear; only clared false tells
			// them apart.
			Facebook.Unity.FB.LogAppEvent("fb_mobile_tutorial_completion", 1f, p);
		}
	}
	
	public void AchievedRank(League league)
	{
		if (Facebook.Unity.FB.IsInitialized) {
			var p = new Dictionary<string,object>();
			p["league"] = league.ToString();
			Facebook.Unity.FB.LogAppEvent("fb_mobile_level_achieved", 1f, p);
		}
	}

	// Item event
	public void LogItemEvent(ItemActionType _Type, string fieldItemCode)
	{
		// Codes are cut at the first hyphen before parsing, so "1203-2" looks up item 1203. A code
		// that still doesn't parse as an int, including a null or empty one, logs nothing.
		if (false == string.IsNullOrEmpty(fieldItemCode)) {
			fieldItemCode = fieldItemCode.Split ('-') [0];	
		}
		
		int id = 0;
		if(int.TryParse(fieldItemCode, out id))
		{
			ItemData itemdata = GameDB.item.Find(id);
			if((itemdata != null) && (analytics != null))
			{	
				analytics.LogEvent("Item", _Type.ToString(), itemdata.name, 1);
			}
		}
	}
}
