/*
 * Turns an error reply from the socket into an exception that keeps the reply's numeric code and
 * that code cast to a battle action error type.
 */
using System;

public class IngameException : Exception
{
	public int Code { get; private set; }
	public BlackSurvival.Model.BattleActionErrorType ErrorType { get; private set; }
	public IngameException(WebSocketMessage msg) : base(msg.msg) {
		Code = msg.code;
		ErrorType = (BlackSurvival.Model.BattleActionErrorType)Code;
		ArchLogger.Error ("[ERROR] " + Code + " || " + ErrorType);
	}
}
