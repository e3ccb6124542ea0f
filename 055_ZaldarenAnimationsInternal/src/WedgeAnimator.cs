/*
 * Reveals an object through a wedge-shaped mask, or hides it when exiting, over the full Duration
 * with cubic ease-in-out. The mask gets one direction setting with the value Eight, and the alpha
 * tween is replaced by null.
 */
namespace Zaldaren.Animations.Internal
{
   
	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Model.Animations;

	internal sealed class WedgeAnimator : Animator
	{
		/// <summary>
		/// Each property shares its name with its enum type. The namespace-qualified name on the
		/// right reaches the enum member rather than the property.
		/// </summary>
		private eMaskType eMaskType => Bridgewater.Player.Animations.eMaskType.wedge;

		private eMaskSettingName eMaskSettingName => Bridgewater.Player.Animations.eMaskSettingName.direction;

		private eMaskSettingValue eMaskSettingValue => Bridgewater.Player.Animations.eMaskSettingValue.Eight;



		protected override bwTweenMask AddTweenMask(IAnimatable animatable)
		{
			// Animation.Exit switches the mask effect from Add to Remove. The mask type and easing
			// stay the same.
			return new bwTweenMask( Duration, eEasingType.cubic, eEasingDirection.easeinout, eMaskType, Animation.Exit ? eMaskEffectType.Remove : eMaskEffectType.Add ) {
					Settings = { 
						new bwMaskSetting( eMaskSettingName, eMaskSettingValue )
					}
				};
		}

		protected override bwTweenAlpha AddTweenAlpha()
		{
			return null;
		}

		public WedgeAnimator(IAnimation animation) : base(animation)
		{
		}
	}
}
