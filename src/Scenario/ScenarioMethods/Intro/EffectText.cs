/*
 * Shows a text label that fades in, holds and then fades out, while a shadow copy of the text
 * grows and fades. Start fills both labels and fades the main label in. It registers FadeOutText,
 * which fades the label back to 0 after the delay. Update animates the shadow and finishes after
 * twice the duration plus the delay. The prefab is static and shared, and Release destroys it.
 */
using UnityEngine;
using ScenarioUI;
namespace Scenario.ScenarioMethods.Intro
{
	class EffectText : ScenarioMethod
	{
		string text;
		float delay;
		float duration;
		float endTime;
		
		static GameObject prefab;
		static UILabel effectLabel;
		static UILabel shadowLabel;
		
		/// <summary>
		/// The shadow starts at alpha 200 and loses 4 per frame, so it lasts about 50 frames while
		/// its scale climbs 0.02 per frame to nearly 2; the speed is per frame, not per second.
		/// </summary>
		byte bChange = 4;
		float fSize = 1.0f;
		int bAlpha = 200;
		
		float EffectStartTime;

		
		
		public EffectText()
		{
			if(prefab == null) {
				prefab = Object.Instantiate(Resources.Load("PoolPrefab/Scenario/Intro/EffectLabel")) as GameObject;
				prefab.transform.parent = ScenarioManager.Instance.transform;
				prefab.transform.localScale = Vector3.one;
				prefab.name = "EffectLabel";
				effectLabel = GameUtil.Bind<UILabel>(ScenarioManager.Instance.transform, "EffectLabel");
				shadowLabel = GameUtil.Bind<UILabel>(effectLabel.transform, "ShadowLabel");
			}			
		}
		
		public override string GetID()
		{
			return "effectText";
		}
		
		protected override bool IsBlockMethod ()
		{
			return true;
		}
		
		public override void Start (JobContext context)
		{
			duration = context.GetValue<float>("ms") * 0.001f;
			delay = context.GetValue<float>("delay") * 0.001f;
			text = context.GetValue("text");
			shadowLabel.text = text;
			effectLabel.text = text;
			TweenAlpha ta = effectLabel.GetComponent<TweenAlpha>();
			// The callback is one-shot, so it fires once, when the fade-in finishes.
			ta.AddOnFinished(new EventDelegate(FadeOutText) { oneShot = true });
			// The delay is zeroed for the fade-in; FadeOutText sets the real delay afterwards.
			ta.delay = 0;
			EffectControl.Play_Alpha (effectLabel.gameObject, duration, 1.0f, UITweener.Style.Once);
			// E.g. ms=1000 and delay=500 end the command 2.5 seconds after Start.
			endTime = Time.time + duration*2 + delay;
			EffectStartTime = Time.time;
		}
		
		public override bool Update (JobContext context)
		{
			if(endTime <= Time.time) {
				// Instance fields persist between runs, so the shadow values are reset here for
				// the next one.
				fSize = 1.0f;
				bAlpha = 200;		
				shadowLabel.transform.localScale = new Vector3(fSize, fSize, 1);
				shadowLabel.color		= new Color32(255, 255, 255, (byte)bAlpha);
				return true;
			}
			// The strict comparison skips the frame Start ran in, and the shadow stops once its
			// alpha reaches 0.
			if(EffectStartTime < Time.time && bAlpha > 0) {
				shadowLabel.color		= new Color32(255, 255, 255, (byte)bAlpha);
				shadowLabel.transform.localScale = new Vector3(fSize, fSize, 1);
				fSize += 0.02f;
				
				bAlpha -= bChange;
			}
			return false;
		}
		
		public override void Release ()
		{
			Object.Destroy (prefab);
		}
		
		void FadeOutText() {
			TweenAlpha ta = effectLabel.GetComponent<TweenAlpha>();
			ta.delay = delay;
			TweenAlpha.Begin(effectLabel.gameObject, duration, 0.0f);
		}
	}
}
