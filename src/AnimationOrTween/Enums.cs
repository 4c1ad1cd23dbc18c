using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the tween will take.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1, so the sign gives the play direction and zero means
		/// toggle.
		/// </summary>
		Reverse	= -1,
		Toggle	= 0,
		Forward	= 1,
	};

	/// <summary>
	/// Condition under which the tween gets disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Each disable value matches the sign of the Direction it follows, with zero never
		/// disabling.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	};

	/// <summary>
	/// Condition under which the tween gets enabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero leaves the target as it is; only EnableThenPlay activates before playing.
		/// </summary>
		DoNothing		= 0,
		EnableThenPlay	= 1,
	};
}
