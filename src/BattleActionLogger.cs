using System.Collections.Generic;
using System.Text;
using BlackSurvival.Model;

/// <summary>
/// Collects the action-log lines of one exchange in a fight and writes them to the match log as
/// one entry on FlushAll, in FlushActionLogSequence order. Lines are read from the text table as
/// Game_Log/{sequence}/{key}; a missing line is left out:
///   Encounter/{BattleType}_{blow}  the opening blow ({0} the other side, {1} the damage),
///   Counter/{my|enemy}_{blow}      the answering blow, by me or by the other side,
///   Status/wound, Status/weapon_destroyed, Status/kill, Status/dead,
///   UsePassive/{itemSpecialty}     an item skill that fired ({0} its name),
/// where blow is hit, critical, miss or kill.
/// </summary>
public class BattleActionLogger
{
	public enum BattleType
	{
		MyAttack,
		EnemyAttack,
		MySurpriseAttack,
		EnemySurpriseAttack,
	}

	SortedDictionary<FlushActionLogSequence, List<string>> actionLogs;

	public BattleActionLogger()
	{
		actionLogs = new SortedDictionary<FlushActionLogSequence, List<string>>();
	}

	void AddLog(FlushActionLogSequence seq, string key, params object[] param)
	{
		string content = LocalizationDB.BattleActionLogger(seq, key);
		if (content == string.Empty)
		{
			return;
		}
		if (!actionLogs.ContainsKey(seq))
		{
			actionLogs[seq] = new List<string>();
		}
		actionLogs[seq].Add(ActionLog.MakeLogColor(ColorType.Normal, string.Format(content, param)));
	}

	// How a blow went, read from the result of the side that took it; null when there was no blow.
	static string GetBlow(FightResult target)
	{
		switch (target.fightResultType)
		{
			case FightResultType.DEAD:			return "kill";
			case FightResultType.DAMAGED:		return target.criticalAttacked ? "critical" : "hit";
			case FightResultType.NOT_DAMAGED:	return "miss";
			default:							return null;
		}
	}

	/// <summary>
	/// My blow is told by enemyResult and the other side's by myResult; whoever struck first opens.
	/// </summary>
	public void BattleLog(FightResult myResult, FightResult enemyResult, BattleType type, string enemyName)
	{
		if (myResult == null || enemyResult == null)
		{
			return;
		}

		bool isMyFirst = myResult.firstAttack;
		string myBlow = GetBlow(enemyResult);
		string enemyBlow = GetBlow(myResult);
		string openBlow = isMyFirst ? myBlow : enemyBlow;
		string answerBlow = isMyFirst ? enemyBlow : myBlow;
		FightResult openTarget = isMyFirst ? enemyResult : myResult;
		FightResult answerTarget = isMyFirst ? myResult : enemyResult;

		if (openBlow != null)
		{
			AddLog(FlushActionLogSequence.Encounter, string.Format("{0}_{1}", type, openBlow), enemyName, openTarget.damagedAmount);
		}
		if (answerBlow != null)
		{
			AddLog(FlushActionLogSequence.Counter, string.Format("{0}_{1}", isMyFirst ? "enemy" : "my", answerBlow), enemyName, answerTarget.damagedAmount);
		}

		if (myResult.woundedType != null && myResult.woundedType.Value != WoundType.NONE)
		{
			AddLog(FlushActionLogSequence.Status, "wound", myResult.woundedType.Value.GetName());
		}
		if (myResult.weaponDestroyed)
		{
			AddLog(FlushActionLogSequence.Status, "weapon_destroyed");
		}
		if (enemyResult.IsDead())
		{
			AddLog(FlushActionLogSequence.Status, "kill", enemyName);
		}
		if (myResult.IsDead())
		{
			AddLog(FlushActionLogSequence.Status, "dead", enemyName);
		}
	}

	public void addPassiveItemSkillLog(int itemSpecialty)
	{
		ItemSkillData data = GameDB.itemSkill.Find((ItemSpecialty)itemSpecialty);
		if (data == null)
		{
			return;
		}
		AddLog(FlushActionLogSequence.UsePassive, itemSpecialty.ToString(), ActionLog.MakeLogColor(ColorType.ItemSkillName, data.GetName()));
	}

	public void FlushAll()
	{
		if (actionLogs.Count == 0)
		{
			return;
		}

		StringBuilder builder = new StringBuilder();
		foreach (List<string> logs in actionLogs.Values)
		{
			foreach (string log in logs)
			{
				if (builder.Length > 0)
				{
					builder.Append("\n");
				}
				builder.Append(log);
			}
		}
		actionLogs.Clear();

		Ingame_Panel<Ingame_Basic>.inst.MakeActionLog(AllLogType.LOG, builder.ToString(), string.Empty);
	}
}
