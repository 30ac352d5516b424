/*
 * Shared NGUI animation enums: which input starts a tween, how it reacts to being enabled or
 * disabled, and which way it plays.
 */
using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Figures out which way the animation should play when the trigger is activated.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// Defines how the animation behaves when enabled and disabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	/// <summary>
	/// Defines how the animation behaves when enabled and disabled.
	/// </summary>

	public enum DisableCondition
	{
		DoNotDisable = 0,
		/// <summary>
		/// DisableAfterReverse and DisableAfterForward equal Direction.Reverse and
		/// Direction.Forward as numbers, so the two can be compared as ints.
		/// </summary>
		DisableAfterReverse = -1,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// How should the animation be played?
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
