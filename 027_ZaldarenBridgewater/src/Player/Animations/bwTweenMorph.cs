namespace Zaldaren.Bridgewater.Player.Animations
{
	using System;

	/// <summary>
	/// Morph animation step
	/// </summary>
	public sealed class bwTweenMorph : bwTweenBase
	{
	#region XML Node names
		/// <summary>XML node type</summary>
		public const string XML_NODE_NAME = "morph";

	#endregion

	#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public bwTweenMorph()
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="duration">Duration</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenMorph(TimeSpan duration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: this((int)duration.TotalMilliseconds, eEasingType, eEasingDir)
		{ }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="nDuration">Duration in ms</param>
		/// <param name="eEasingType">Animation easing type</param>
		/// <param name="eEasingDir">Animation easing direction</param>
		public bwTweenMorph(int nDuration, eEasingType eEasingType, eEasingDirection eEasingDir)
			: base(nDuration, eEasingType, eEasingDir)
		{ }
	#endregion

	}
}
