/*
 * Moves a supporter panel to a named spot while fading it toward alpha "a", all over ms
 * milliseconds. During the same time it shakes the whole scenario manager vertically with a damped
 * sine wave. The panel is created once, off to the right at (1000, -50), into static fields, and
 * Release destroys it. When the time is up, Update restores the manager's position to zero.
 */
using UnityEngine;
using DG.Tweening;
namespace Scenario.ScenarioMethods.Intro
{
	class SupporterNadja : ScenarioMethod
	{
		static GameObject prefab;
		static UIPanel nadja;

		float startTime;
		float endTime;
		float fq;
		float speed;
		float level;

		public SupporterNadja ()
		{
			if(prefab == null) {
				prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Intro/SupporterNadja")) as GameObject;
				prefab.transform.parent = ScenarioManager.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.transform.localPosition = new Vector3(1000f, -50f, 0f);
				prefab.name = "SupporterNadja";
				nadja = GameUtil.Bind<UIPanel>(ScenarioManager.Instance.transform, "SupporterNadja");
			}
		}
		
		public override string GetID()
		{
			return "supporterNadja";
		}
		
		protected override bool IsBlockMethod ()
		{
			return false;
		}
		
		public override void Start (JobContext context)
		{
			string position = context.GetValue ("position");
			float duration = context.GetValue<float> ("ms") * 0.001f;
			// Positions other than "A" or "F" leave the target at (0, 0).
			int x = 0;
			int y = 0;
			startTime = Time.time;
			endTime = context.GetValue<float>("endTime");
			fq = context.GetValue<float>("fq");
			speed = context.GetValue<float>("speed");
			level = context.GetValue<int>("level");
			// The command ends ms milliseconds from now.
			endTime = Time.time + duration;
			
			switch (position) {
			case "A":
				x = 350;
				y = -50;
				break;
			case "F":
				x = 1000;
				y = -50;
				break;
			}
			nadja.transform.DOLocalMove(new Vector3(x, y, 0), duration);
			EffectControl.Play_Alpha(nadja.gameObject, duration, context.GetValue<float>("a"), UITweener.Style.Once);
		}
		
		public override bool Update (JobContext context)
		{
			if(endTime <= Time.time) {
				// The offset is cleared so the manager is not left displaced.
				MonoBehaviourInstance<ScenarioManager>.Instance.transform.localPosition = Vector3.zero;
				return true;
			}
			
			float time = Time.time - startTime;  
			
			float shakeX = 0;            
			// The offset is sin(t·fq)·0.5^(t·speed)·10·level, halving every 1/speed seconds; e.g.
			// fq=30, speed=2, level=1 at t=0.5 gives sin(15)·0.5·10 ≈ 3.25.
			float shakeY = Mathf.Sin(time * fq) * Mathf.Pow(0.5f, time * speed) * 10 * level;        
			MonoBehaviourInstance<ScenarioManager>.Instance.transform.localPosition = new Vector3(shakeX, shakeY, 0);
			return false;
		}
		
		public override void Release ()
		{
			Object.Destroy (prefab);
		}
	}
}
