/*
 * Checks every frame whether the panel timer is between 1 and 5 and the player stands in a warning
 * field, and if so shows a widget counting down seconds. The coroutine hides the widget and clears
 * its handle when done, which lets a later frame start it again.
 */
using UnityEngine;
using System.Collections;

public class RestrictionPopupControl : MonoBehaviour 
{
	private UIWidget restrictionAlter;
	private UILabel   label;

	IEnumerator coRestrictionAlter;

	void Start () 
	{
		restrictionAlter = this.GetComponent<UIWidget>();
		label = GameUtil.Bind<UILabel>(this.transform, "Label");
		restrictionAlter.alpha = 0;
		coRestrictionAlter = null;
	}
	
	void Update () 
	{
		if(Ingame_Panel<Ingame_Basic>.inst != null)
		{
			int timer = Ingame_Panel<Ingame_Basic>.inst.GetTimer();
			if(timer <=5 &&  timer > 0)
			{
				if(Ingame.inst != null)
				{	
					if(Ingame.inst.player.IsInWarningField())
					{
						if(coRestrictionAlter == null)
						{
							coRestrictionAlter = _RestrictionAlter();
							StartCoroutine(coRestrictionAlter);
						}
					}	
				}
			}
		}
	}

	IEnumerator _RestrictionAlter()
	{
		int time = Ingame_Panel<Ingame_Basic>.inst.GetTimer();
		restrictionAlter.alpha = 1;
		// Counts down from the starting timer value to zero, once per second, and stops early if
		// the timer rises above 5 or the player leaves the warning field.
		while(time >= 0)
		{
			if(Ingame_Panel<Ingame_Basic>.inst.GetTimer() > 5 ) break;

			this.label.text = LocalizationDB.StringFormat("금지구역 {0}초", time);
			time--;
			if(Ingame.inst.player.IsInWarningField() == false)
				break;
			yield return new WaitForSeconds(1.0f);
		}
		restrictionAlter.alpha = 0;
		coRestrictionAlter = null;
	}
}
