/*
 * Builds a tutorial speech bubble: a label over a background sized to fit it, plus an arrow whose
 * side and bobbing follow a chosen pivot. Show and InternalHide fade over 0.1 seconds and check
 * the show flag, so repeated calls do not restart the fade. Hide always fades and also clears the
 * state, which stops Update from managing the bubble. Under a UIState, Update hides the bubble
 * while other panels or battle take the screen and shows it otherwise.
 */
using UnityEngine;
using BlackSurvival.Model;

namespace ScenarioUI
{
	public class ExplainUI : MonoBehaviour
	{
		public enum UIState
		{
			None,
			Basic,
			Item,
			Craft,
		}
		
		private UIPanel		panel;
		private Transform	position;
		private UILabel		label;
		private UISprite	bg;
		private UISprite	arrow;
		/// <summary>
		/// Selects Update's visibility rule; None leaves visibility untouched.
		/// </summary>
		private UIState 	state;
		private bool 		show;
        
        /// <summary>
        /// Distance from the bubble edge at which the arrow's bob tween starts; SetPivot reads it,
        /// so it must be set first.
        /// </summary>
        protected float 	arrowOffset;
		
		public void Awake()
		{
			panel		= this.GetComponent<UIPanel>();
			position	= GameUtil.Bind<Transform>(transform, "Position");
			label		= GameUtil.Bind<UILabel>(position, "Label_Text");
			bg			= GameUtil.Bind<UISprite>(position, "Spr_Bg");
			arrow		= GameUtil.Bind<UISprite>(position, "Spr_Bg/Spr_Arrow");
		}
		
		public void Show()
		{
			if(show == false)
			{
				EffectControl.Play_Alpha(gameObject, 0.1f, 1f);
				show = true;
			}
		}
		
		protected void InternalHide()
		{
			if(show == true)
			{
                EffectControl.Play_Alpha(gameObject, 0.1f, 0f);
				show = false;
			}
		}
		
		public void Hide()
		{
			EffectControl.Play_Alpha (this.gameObject, 0.1f, 0);
			show	= false;

			state	= UIState.None;
		}

		public void SetText(string text, Vector2 pos)
		{
			UIWidget.Pivot pos2 = bg.pivot;
			// Centering the pivot makes the background resize evenly around its position before
			// the old pivot is restored. With the 25-pixel pad, a 200x40 label gets a 225x65
			// background.
			bg.pivot = UIWidget.Pivot.Center;

			position.localPosition	= pos;
			label.text				= text;

			bg.SetDimensions((int)(label.width + 25), (int)(label.height + 25));

			bg.pivot = pos2;

			Show();
		}

		public void SetPivot(UIWidget.Pivot pivot)
		{
			bg.pivot			= pivot;
			arrow.alpha			= 1f;
			arrow.transform.rotation = Quaternion.Euler(Vector3.zero);
			// By default the bob runs 5 pixels downward from -arrowOffset; the Left and Right
			// cases replace this with a run along x.
			arrow.GetComponent<TweenPosition>().from = new Vector3(0f, -arrowOffset, 0f);
			arrow.GetComponent<TweenPosition>().to   = new Vector3(0f, -(5 + arrowOffset), 0f);
			switch(pivot)
			{
				// Top pivots flip the arrow vertically and Bottom pivots keep it upright. Left and
				// Right rotate it 90 degrees, and Left is also flipped. Center or any other pivot
				// hides the arrow.
				case UIWidget.Pivot.TopLeft		: arrow.pivot = UIWidget.Pivot.TopLeft;
					arrow.transform.localScale	 = new Vector3(1f,-1f,1f); break;
				case UIWidget.Pivot.Top			: arrow.pivot = UIWidget.Pivot.Top;
					arrow.transform.localScale	 = new Vector3(1f,-1f,1f); break;
				case UIWidget.Pivot.TopRight	: arrow.pivot = UIWidget.Pivot.TopRight;
					arrow.transform.localScale	 = new Vector3(1f,-1f,1f); break;

				case UIWidget.Pivot.Left		: arrow.pivot = UIWidget.Pivot.Top;
					arrow.transform.rotation	 = Quaternion.Euler(0f,0f,90f);
					arrow.transform.localScale	 = new Vector3(1f,-1f,1f);
					arrow.GetComponent<TweenPosition>().from = new Vector3(arrowOffset, 0f, 0f);
					arrow.GetComponent<TweenPosition>().to   = new Vector3(5 + arrowOffset, 0f, 0f);
					break;
				case UIWidget.Pivot.Right		: arrow.pivot = UIWidget.Pivot.Top;
					arrow.transform.rotation	 = Quaternion.Euler(0f,0f,90f);
					arrow.transform.localScale	 = new Vector3(1f,1f,1f);
					arrow.GetComponent<TweenPosition>().from = new Vector3(arrowOffset, 0f, 0f);
					arrow.GetComponent<TweenPosition>().to   = new Vector3(5 + arrowOffset, 0f, 0f);
					break;

				case UIWidget.Pivot.BottomLeft	: arrow.pivot = UIWidget.Pivot.TopLeft;
					arrow.transform.localScale	 = new Vector3(1f,1f,1f); break;
				case UIWidget.Pivot.Bottom		: arrow.pivot = UIWidget.Pivot.Top;
					arrow.transform.localScale	 = new Vector3(1f,1f,1f); break;
				case UIWidget.Pivot.BottomRight	: arrow.pivot = UIWidget.Pivot.TopRight;
					arrow.transform.localScale	 = new Vector3(1f,1f,1f); break;

				default							:arrow.alpha = 0f; break;
			}
		}

		public void SetUIState(UIState state)
		{
			this.state = state;
		}

		public void Update()
		{
			switch(state)
			{
			case UIState.Basic:
				// Basic bubbles give way to any of these panels or to battle. Item and Craft
				// bubbles instead show only while their own panel is open.
				if (Ingame_Panel<Ingame_ItemPopup>.inst.IsOpened() ||
					Ingame_Panel<Ingame_MakeItem>.inst.IsOpened()  ||
		            Ingame_Panel<Ingame_MiniMap>.inst.IsOpened()   ||
					Ingame_Panel<Ingame_CharInfo>.inst.IsOpened()  ||
					Ingame_Panel<Ingame_AliveList>.inst.IsOpened() ||
					Ingame.inst.game.gameStatus == GameContext.IngameStatus.Battle ||
		            Ingame_Panel<Ingame_Stance>.inst.IsOpened()    ||
					Ingame_Panel<Ingame_Rest>.inst.IsOpened()) 
				{
					InternalHide();
				}
				else
				{
					Show();
				}
				break;
			case UIState.Item:
				if(Ingame_Panel<Ingame_ItemPopup>.inst.IsOpened() == false)
				{
					InternalHide();
				}
				else
				{
					Show();
				}
				break;
			case UIState.Craft:
				if(Ingame_Panel<Ingame_MakeItem>.inst.IsOpened() == false)
				{
					InternalHide();
				}
				else
				{
					Show();
				}
				break;
			default:
				break;
			}
		}	
	}
}
