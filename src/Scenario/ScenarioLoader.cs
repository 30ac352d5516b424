// 시나리오 정보
using System.Collections.Generic;
using BlackSurvival.Model;

namespace Scenario
{
    public class ScenarioLoader
    {

	private static ScenarioLoader instance;
	// 보유한 시나리오 정보
	private List<ScenarioInfo> scenarioData = new List<ScenarioInfo>();

	/// <summary>
	/// Created on first access and kept from then on.
	/// </summary>
	public static ScenarioLoader Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new ScenarioLoader();
			}
			return instance;
		}
	}

	// 시나리오 추가
	public void AddScenario(ScenarioInfo info)
	{
		// Entries are unique by id. Adding an id that is already present is ignored, and the first
		// entry is kept.
		if (scenarioData.FindIndex(x => x.id == info.id) < 0)
		    scenarioData.Add(info);
	}
	// 데이터 삽입
	public void AddScenario(int id)
	{
		ScenarioInfo info = GameDB.scenario.GetScenario(id);
		if (scenarioData.FindIndex(x => x.id == info.id) < 0)
		    scenarioData.Add(info);
    }

	// 추가 후 재생한 시나리오 정보는 제거
	public void SubScenario(ScenarioInfo info)
	{
			int index = scenarioData.FindIndex(x => x.id == info.id);
			if (index >= 0)
				scenarioData.RemoveAt(index);
	}
	// 스테이지 시나리오 정보 초기화
	public void Clear()
	{
		scenarioData.Clear();
	}

	public List<ScenarioInfo> GetScenarioData()
	{
		// Returns a new list, so adding to or removing from the result leaves the stored list
		// unchanged.
		return new List<ScenarioInfo>(scenarioData);
	}

	public int GetScenarioCount()
	{
		return scenarioData.Count;
	}
	
    }
}
