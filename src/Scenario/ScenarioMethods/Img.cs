/*
 * Shows a pooled UITexture for an "img" command. Start looks the texture up by id and picks its
 * image from the underscore-separated src value. It then places and sizes the texture and fades it
 * in from alpha 0 to "a" over ms milliseconds. Update finishes once that time has passed, and
 * Release hands back every pooled texture.
 */
using UnityEngine;

namespace Scenario.ScenarioMethods
{
	class Img : ScenarioMethod
	{
		ScreenCapture screenCapture;
		public Img()
		{
			// The capture component is bound once per instance, under the scenario manager's
			// "ImgPool" child, and reused by the "Screen" case.
			screenCapture = GameUtil.Bind<ScreenCapture>(ScenarioManager.Instance.transform, "ImgPool");
		}
		public override string GetID ()
		{
			return "img";
		}

		protected override bool IsBlockMethod ()
		{
			return false;
		}

		float endTime = 0f;
		public override void Start (JobContext context)
		{
			UITexture texture = UITexturePool.inst.GetTexture(context.GetValue("id"));

			// src is split on '_'; e.g. "CharFull_12" loads "CharFull_00012" and "MobFull_7" loads
			// "MobFull_007"; with fewer than two parts no case runs and the texture keeps its
			// current image.
			var Img_Path = context.GetValue ("src").Split ('_');
			if (Img_Path.Length >= 2) 
			{
				switch (Img_Path [0]) {
				case "CharFull":
					texture.mainTexture = AssetBundleManager.Instance.LoadFrom<Texture2D> ("Character", string.Format("CharFull_{0}", Img_Path [1].PadLeft(5, '0')));
					texture.material = null;
					break;
				case "MobFull":
					texture.mainTexture = AssetBundleManager.Instance.LoadFrom<Texture2D> ("Monster", string.Format("MobFull_{0}", Img_Path [1].PadLeft(3, '0')));
					texture.material = null;
					break;
				case "Background":
					texture.mainTexture = AssetBundleManager.Instance.LoadFrom<Texture2D> ("Background", Img_Path [1]);
					texture.material = null;
					break;
				case "Scenario":
					// This case reads the third part, so "Scenario_Cut_3" loads
					// "Scenario_Cut_0003".
					texture.mainTexture = AssetBundleManager.Instance.LoadFrom<Texture2D> ("CutScene", string.Format("Scenario_Cut_{0}", Img_Path [2].PadLeft(4, '0')));
					texture.material = null;
					break;
				case "Resource":
					texture.mainTexture = Resources.Load ("Character/Resource_" + Img_Path [1]) as Texture2D;
					texture.material = null;
					break;
				case "ResourceMat":
					// A material replaces the image here, so mainTexture is cleared; the other
					// cases clear the material instead.
					texture.material = Resources.Load ("Character/" + Img_Path [1] + "_Material") as Material;
					texture.mainTexture = null;
					break;
				case "Logo":
					texture.mainTexture = Resources.Load ("Icon/BlackSurvival_Logo_" + Img_Path [1]) as Texture2D;
					texture.material = null;
					break;
				// The capture appears at once at alpha "a" with no fade, and endTime is now, so
				// Update finishes on its first call; returning skips the sizing and fade below.
				case "Screen":
					screenCapture.Capture(texture);
					texture.alpha 			   = context.GetValue<float>("a");
					texture.depth   		   = context.GetValue<int>("z");
					texture.color              = new Color(1, 1, 1, texture.alpha);
					texture.transform.localPosition = new Vector3(context.GetValue<float>("x"), -context.GetValue<float>("y"), 0);
					endTime                    = Time.time;
					return;
				}
			}

			// y is negated so script coordinates grow downward.
			texture.transform.localPosition	= new Vector3(context.GetValue<float> ("x"), -context.GetValue<float> ("y"), 0);
			texture.depth 					= context.GetValue<int>("z");
			// With absolute "true", width and height are pixels; otherwise they are integer
			// percentages of the source image, e.g. 512x256 with width=50, height=100 gives
			// 256x256; with no mainTexture (material case) the size is left as is.
			if(context.GetValue ("absolute") == "true")
			{
				texture.SetDimensions (context.GetValue<int> ("width"), 
									   context.GetValue<int> ("height"));
			}
			else
			{
				if(texture.mainTexture != null)
				{
					texture.SetDimensions (texture.mainTexture.width  * context.GetValue<int>("width")  / 100, 
						texture.mainTexture.height * context.GetValue<int>("height") / 100);
				}
			}

			// Alpha and color are zeroed first so the fade always starts from transparent.
			texture.alpha  = 0;
			float duration = context.GetValue<float> ("ms") * 0.001f;
			texture.color = new Color(1, 1, 1, 0);
			EffectControl.Play_Alpha (texture.gameObject, duration, context.GetValue<float> ("a"), UITweener.Style.Once);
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
			UITexturePool.inst.ReleaseAllTexture ();
		}
	}
}
