/*
 * Holds battle data, either empty or taken from a model, and looks up stance entries by stance
 * type.
 */
using UnityEngine;

public class BattleDB {
	public class Model {
		public BattleData battleData;
	}

	readonly BattleData battleData;

	public BattleDB()
	{ battleData = new BattleData(); }

	public BattleDB(Model model)
	{ battleData = model.battleData; }

	/// <summary>
	/// A missing stance type is logged and answered with a new default CharacterStanceData instead
	/// of null.
	/// </summary>
	public CharacterStanceData GetStanceData(int stanceType) {
		var stanceData = battleData.stances.Find(x => x.stanceType == stanceType);
		if (stanceData == null) {
			ArchLogger.Error("[BattleDB.GetStanceData] Failed to find CharacterStanceData: {0}", stanceType);
			return new CharacterStanceData();
		}
		return stanceData;
	}
}
