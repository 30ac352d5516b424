/*
 * Fades a mini map panel toward alpha "a" over ms milliseconds, and Update finishes when that time
 * has passed. The panel prefab is created once into static fields and added to the scenario
 * manager's managed list. Its map-line texture comes from ModelEncoder.GetMapBackGround. Release
 * starts a 0.1-second fade to 0 and destroys the prefab.
 */
using UnityEngine;
using ScenarioUI;
namespace Scenario.ScenarioMethods.Intro
{
	class MiniMap : ScenarioMethod
	{
		static GameObject prefab;
		static UIPanel miniMapUI;
		
		float duration;
		float endTime;

		public MiniMap ()
		{
			if(prefab == null) {
				prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Intro/MiniMap")) as GameObject;
				prefab.transform.parent = ScenarioManager.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.name = "MiniMap";
				// The panel is bound by name, so this relies on the rename just above.
				miniMapUI = GameUtil.Bind<UIPanel>(ScenarioManager.Instance.transform, "MiniMap");
				GameUtil.Bind<UITexture>(miniMapUI.transform, "Spr_MapLine").mainTexture = ModelEncoder.GetMapBackGround();
				// The prefab is also recorded in the manager's managed list.
				MonoBehaviourInstance<ScenarioManager>.inst.@managed.Add (prefab);
			}			
		}
		
		public override string GetID()
		{
			return "miniMap";
		}
		
		protected override bool IsBlockMethod ()
		{
			return false;
		}
		
		public override void Start (JobContext context)
		{
			duration = context.GetValue<float> ("ms") * 0.001f;
			EffectControl.Play_Alpha(miniMapUI.gameObject, duration, context.GetValue<float>("a"), UITweener.Style.Once);
			endTime = Time.time + duration;
		}
		
		public override bool Update (JobContext context)
		{
			if(endTime <= Time.time)
				return true;
			return false;
		}
		
		public override void Release ()
		{
			EffectControl.Play_Alpha(miniMapUI.gameObject, 0.1f, 0, UITweener.Style.Once);
			Object.Destroy (prefab);
		}
	}
}
