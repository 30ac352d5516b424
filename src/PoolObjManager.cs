/*
 * Gives spawn and despawn access to PathologicalGames pools by fixed prefab names. Each pool is
 * looked up in Start by its name (PoolEffect, PoolActionLog, PoolSearchItem, PoolMiniMap), so every
 * call needs Start to have run.
 */
using UnityEngine;
using PathologicalGames;

public class PoolObjManager : MonoBehaviourInstance<PoolObjManager>
{
	private SpawnPool ActionLogPool;
	private SpawnPool SearchItemPool;
	private SpawnPool MiniMapPool;
	private SpawnPool EffectPool;

	public PoolObjManager ()
	{

	}

	void Start () {
		EffectPool = PoolManager.Pools ["PoolEffect"];
		ActionLogPool = PoolManager.Pools ["PoolActionLog"];
		SearchItemPool = PoolManager.Pools ["PoolSearchItem"];
		MiniMapPool = PoolManager.Pools ["PoolMiniMap"];
	}

	/// <summary>
	/// Gets the effect prefab.
	/// </summary>
	/// <returns>The effect prefab.</returns>
	public Transform GetEffectPrefab()
	{
		// Returns the spawned instance's Transform. Hand it back through DespawnEffectPrefab, not
		// Destroy, so the pool can reuse it.
		return EffectPool.Spawn ("EffectObj");
	}

	public Transform GetNewSearchItem()
	{
		return SearchItemPool.Spawn ("SearchItem");
	}

	public Transform GetMiniMapPrefab()
	{
		return MiniMapPool.Spawn ("FieldMapSkillIcon");
	}

	public void DespawnActionLog(Transform _Target )
	{
		ActionLogPool.Despawn (_Target);
	}

	public void DespawnMiniMapPrefab(Transform _Target )
	{
		MiniMapPool.Despawn (_Target);
	}

	/// <summary>
	/// Despawns the effect prefab.
	/// </summary>
	/// <param name="_Target">Target.</param>
	public void DespawnEffectPrefab(Transform _Target)
	{
		EffectPool.Despawn (_Target);
	}

	public void DespawnAllSearchItem()
	{
		// DespawnAll returns every active instance of this pool at once, without needing each
		// Transform.
		SearchItemPool.DespawnAll ();
	}

	public void DespawnSearchItem( Transform _Target )
	{
		SearchItemPool.Despawn (_Target);
	}
}
