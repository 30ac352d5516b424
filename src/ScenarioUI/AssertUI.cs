/*
 * Shows a health warning sprite that callers turn on with SetHealthAssert, and that Update turns
 * off once health is at least 30 and stamina at least 20.
 */
using UnityEngine;

namespace ScenarioUI
{
	public class AssertUI : MonoBehaviour 
	{
		private UISprite healthAssert;

		private void Awake()
		{
			healthAssert = GameUtil.Bind<UISprite>(transform, "Health");
		}

		private void Update()
		{
			if(Ingame.inst.player.ability.health >= 30 && Ingame.inst.player.ability.stamina >= 20)
			{
				SetHealthAssert(false);
			}
		}
		
		public void SetHealthAssert(bool enable)
		{
			if(healthAssert.gameObject.active != enable)
			{
				healthAssert.gameObject.SetActive(enable);
			}
		}
		
		public void Hide()
		{
			healthAssert.alpha = 0;
		}
	}
}
