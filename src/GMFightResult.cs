/*
 * Carries one observed fight or trap event: both sides' FightResult data, the field type, trap
 * details and health results. Attacker and Defender look up each side's EnemyInfomation from the
 * running game by user name.
 */
using BlackSurvival.Model;

public class GMFightResult
{
	public float enemyHealthResult;
	public FightResult myFightResult;
	public FightResult enemyFightResult;
	
	public int fieldType;
	public int observerFightType;

	public string enemyNickname;
	public float myHealthResult;

	public string trapInstaller;
	public int trap;
	public float damage;
	public bool isDead;

	public string GetfieldName()
	{
		return GameDB.fieldType.Find(fieldType).Name;
	}

    /// <summary>
    /// Resolves the attacker from myFightResult's user name, and returns null when the result or
    /// name is missing or no Ingame instance exists, so callers must null-check it.
    /// </summary>
    public EnemyInfomation Attacker
    {
        get
        {
			if (myFightResult == null || myFightResult.userName == string.Empty)
				return null;

			if (string.IsNullOrEmpty(myFightResult.userName))
				return null;

            if (Ingame.inst == null)
                return null;

            return Ingame.inst.game.GetEnemyInfomation(myFightResult.userName);
        }
    }

    /// <summary>
    /// Same lookup as Attacker, but by enemyFightResult's user name.
    /// </summary>
    public EnemyInfomation Defender
    {
        get
        {
			if (enemyFightResult == null || enemyFightResult.userName == string.Empty)
				return null;

			 if (string.IsNullOrEmpty(enemyFightResult.userName))
				return null;

            if (Ingame.inst == null)
                return null;

            return Ingame.inst.game.GetEnemyInfomation(enemyFightResult.userName);
        }
    }
}
