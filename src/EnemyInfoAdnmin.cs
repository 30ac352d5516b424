/*
 * Holds enemy information keyed by string, plus two int-to-int monster maps.
 */
using System.Collections.Generic;
using BlackSurvival.Model;

public class EnemyInfoAdnmin
{
	public Dictionary<string, EnemyInfomation> enemyInformations;
	public Dictionary<int, int> monsterMap;
	public Dictionary<int, int> deadMonsterMap;
}
