/*
 * Shows a timed advice bubble that waits for a game condition tied to its AdviceTrigger, then
 * stays until that condition clears or its duration runs out. SetAdviceUI lays out the text and
 * arrow, hides the bubble and arms the watcher. While startedTime is zero, Update only polls
 * player state; after the trigger fires it also runs the base visibility logic. Finish hides the
 * bubble, sets Finished and disables the component.
 */
using UnityEngine;

namespace ScenarioUI
{
	public class AdviceUI : ExplainUI 
	{
		public enum AdviceTrigger
		{
			None			    = 0,
			LowHP 			    = 1,
			LowStamina		    = 2,
			BrokenWeapon	    = 3,
			WarningField	    = 4,
			Wound			    = 5,
			FullInven		    = 6,
			AbandonItem		    = 7,
		}

		private AdviceTrigger 	adviceTrigger;
		private AdviceTrigger 	trigger;
		private float 		    duration;
		/// <summary>
		/// Time.time at which the trigger fired; 0 means still waiting, so it doubles as Update's
		/// mode switch.
		/// </summary>
		private float 		    startedTime;
		private bool		    finished;

		public bool Finished 	{ get { return finished; } }

		public void SetAdviceUI (string text, Vector2 pos, float duration, UIWidget.Pivot pivot, AdviceTrigger trigger, float arrowOffset)
		{
			SetText(text, pos);
			// SetText has just called Show, so this keeps the bubble hidden until base.Update
			// shows it under the Basic state.
			InternalHide();

			this.arrowOffset	= arrowOffset;
			this.duration		= duration;
			this.trigger		= trigger;

			SetPivot(pivot);
			SetUIState(UIState.Basic);

			startedTime		= 0.0f;
			finished		= false;
		}

		public new void Update()
		{
			if (Ingame.inst == null) return;

			if (startedTime == 0.0f) {
				switch (trigger) {
				// Entry tests: health under 30, stamina under 20, an almost broken weapon, being
				// in the warning field with the timer under 20, any wound, field items at or over
				// capacity, or exactly one remembered item.
				case AdviceTrigger.LowHP 		: if(Ingame.inst.player.ability.health < 30)							 	 { startedTime = Time.time; } break;
				case AdviceTrigger.LowStamina	: if(Ingame.inst.player.ability.stamina < 20)							 	 { startedTime = Time.time; } break;
				case AdviceTrigger.BrokenWeapon	: if(Ingame.inst.player.equipments != null 
														&& Ingame.inst.player.equipments.GetEquipItem(BlackSurvival.Model.ItemType.WEAPON) != null
														&& Ingame.inst.player.equipments.GetEquipItem(BlackSurvival.Model.ItemType.WEAPON).weaponAlmostBroken) {startedTime = Time.time;} break;
				case AdviceTrigger.WarningField	: if(Ingame.inst.player.IsInWarningField() 
														&& Ingame_Panel<Ingame_Basic>.inst != null 
														&& Ingame_Panel<Ingame_Basic>.inst.GetTimer() < 20)					 	 { startedTime = Time.time; } break;
				case AdviceTrigger.Wound		: if(Ingame.inst.player.woundTypes.Count > 0)							 	 { startedTime = Time.time; } break;
				case AdviceTrigger.FullInven	: if(Ingame.inst.player.inventory.FieldItems.Count >= Ingame.inst.player.inventory.capacity)				 { startedTime = Time.time; } break;
				case AdviceTrigger.AbandonItem	: if(Ingame_Panel<Ingame_RememberBox>.inst != null && Ingame_Panel<Ingame_RememberBox>.inst.GetRememberCount() == 1) { startedTime = Time.time; } break;
				}
			} else {
				base.Update();

				switch (trigger) {
				// Each exit test negates its entry test, except WarningField, which ends on
				// leaving the field whatever the timer shows.
				case AdviceTrigger.LowHP 		: if(Ingame.inst.player.ability.health >= 30)							 { Finish(); } break;
				case AdviceTrigger.LowStamina	: if(Ingame.inst.player.ability.stamina >= 20)							 { Finish(); } break;
				case AdviceTrigger.BrokenWeapon	: if(Ingame.inst.player.equipments == null
														|| Ingame.inst.player.equipments.GetEquipItem(BlackSurvival.Model.ItemType.WEAPON) == null
														|| !Ingame.inst.player.equipments.GetEquipItem(BlackSurvival.Model.ItemType.WEAPON).weaponAlmostBroken) { Finish(); } break;
				case AdviceTrigger.WarningField	: if(!Ingame.inst.player.IsInWarningField())							 { Finish(); } break;
				case AdviceTrigger.Wound		: if(Ingame.inst.player.woundTypes.Count == 0)							 { Finish(); } break;
				case AdviceTrigger.FullInven	: if(Ingame.inst.player.inventory.FieldItems.Count < Ingame.inst.player.inventory.capacity)			 { Finish(); } break;
				case AdviceTrigger.AbandonItem	: if(Ingame_Panel<Ingame_RememberBox>.inst != null && Ingame_Panel<Ingame_RememberBox>.inst.GetRememberCount() != 1) { Finish(); } break;
				}

				// Timeout example: with duration 5 and a trigger at Time.time 12, the advice
				// finishes on the first frame after 17.
				if (startedTime + duration < Time.time) { Finish(); }
			}
		}

		private void Finish ()
		{
			Hide();

			startedTime		= 0.0f;
			finished		= true;

			// Disabling stops Update, so the advice does not re-arm even though startedTime is
			// back to 0.
			enabled			= false;
		}
	}
}
