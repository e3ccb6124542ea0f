/*
 * Reveals or hides the object through a wheel mask whose spoke count and turn direction come from
 * the IWheelAnimation settings. The mask tween carries two settings: SpokeCount mapped to a Type
 * value, and Direction mapped to clockwise or counterclockwise. Animation.Exit switches the effect
 * from Add to Remove, and the alpha tween is replaced by null.
 */
namespace Zaldaren.Animations.Internal
{
   
	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Enums;
	using Zaldaren.Model.Animations;

	internal sealed class WheelAnimator : Animator
	{
		private eMaskType eMaskType => Bridgewater.Player.Animations.eMaskType.wheel;

		private eMaskSettingName eMaskSettingName => Bridgewater.Player.Animations.eMaskSettingName.Type;

		private eMaskSettingValue eMaskSettingValue
		{
			get
			{
				// Counts 1 to 4 map to their named values. Any other count, such as 0, 6 or 8,
				// falls through to Eight.
				switch(WheelAnimation.SpokeCount)
				{
						case 1:
						return Bridgewater.Player.Animations.eMaskSettingValue.One;
						case 2:
						return Bridgewater.Player.Animations.eMaskSettingValue.Two;
						case 3:
						  return Bridgewater.Player.Animations.eMaskSettingValue.Three;
						case 4:
						  return Bridgewater.Player.Animations.eMaskSettingValue.Four;
				}
				return Bridgewater.Player.Animations.eMaskSettingValue.Eight;
			}
		}

		/// <summary>
		/// A hard cast throws InvalidCastException if Animation is of another type. The constructor
		/// takes an IWheelAnimation.
		/// </summary>
		private IWheelAnimation WheelAnimation => (IWheelAnimation) Animation;

		private eMaskSettingValue MaskDirection
		{
			get
			{
				// Only Counterclockwise gives CounterClockwise. Every other Direction value gives
				// Clockwise.
				return WheelAnimation.Direction == Direction.Counterclockwise
				  ? Bridgewater.Player.Animations.eMaskSettingValue.CounterClockwise
				  : Bridgewater.Player.Animations.eMaskSettingValue.Clockwise;
			}
		}

		protected override bwTweenMask AddTweenMask(IAnimatable animatable)
		{
			return new bwTweenMask( Duration, eEasingType.cubic, eEasingDirection.easeinout, eMaskType, Animation.Exit ? eMaskEffectType.Remove : eMaskEffectType.Add ) {
					Settings = { 
						new bwMaskSetting( eMaskSettingName, eMaskSettingValue ),
						new bwMaskSetting( eMaskSettingName.direction, MaskDirection )
					}
				};
		}

		protected override bwTweenAlpha AddTweenAlpha()
		{
		   return null;
		}

		public WheelAnimator(IWheelAnimation animation) : base(animation)
		{}
	}
}
