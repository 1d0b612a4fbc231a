using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which a tween is played.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward have opposite signs, -1 and +1; Toggle is 0, the default when unset.
		/// </summary>
		Reverse = -1,
		/// <summary>
		/// A sign test alone cannot separate Toggle from the two directions; compare it explicitly.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do if the target object is disabled when the tween is played.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so an unset condition never enables the target.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What to do with the target object after the tween has finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Values mirror Direction: -1 pairs with Reverse and 1 with Forward, so the two compare as
		/// ints.
		/// </summary>
		DisableAfterReverse = -1,
		/// <summary>
		/// DoNotDisable is 0, matching Toggle, and is the default when unset.
		/// </summary>
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What triggers a tween.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Single-click event trigger.
		/// </summary>

		OnClick,

		/// <summary>
		/// Hover in + Hover out trigger.
		/// </summary>

		OnHover,

		/// <summary>
		/// Press down + Press up trigger.
		/// </summary>

		OnPress,

		/// <summary>
		/// Play when the hover state changes to 'true'.
		/// </summary>

		OnHoverTrue,

		/// <summary>
		/// Play when the hover state changes to 'false'.
		/// </summary>

		OnHoverFalse,

		/// <summary>
		/// Play when the 'pressed' value changes to 'true'.
		/// </summary>

		OnPressTrue,

		/// <summary>
		/// Play when the 'pressed' value changes to 'false'.
		/// </summary>

		OnPressFalse,

		/// <summary>
		/// Sent when the value changes to 'true', and back with 'false' when released.
		/// </summary>

		OnActivate,

		/// <summary>
		/// Play when the Activate event changes to 'true'.
		/// </summary>

		OnActivateTrue,

		/// <summary>
		/// Play when the Activate event changes to 'false'.
		/// </summary>

		OnActivateFalse,

		/// <summary>
		/// Double-click event trigger.
		/// </summary>

		OnDoubleClick,

		/// <summary>
		/// Sent when the value changes to 'true', and back with 'false' when deselected.
		/// </summary>

		OnSelect,

		/// <summary>
		/// Play when the Select event changes to 'true'.
		/// </summary>

		OnSelectTrue,

		/// <summary>
		/// Play when the Select event changes to 'false'.
		/// </summary>

		OnSelectFalse,
	}
}
