/*
 * Adds a rocking rotation on top of the inherited motion path. The overridden rotation tween tilts
 * by SpinDegrees and back, and an extra tween tilts by the same angle the other way and back. The
 * base alpha tween is replaced by null.
 */
namespace Zaldaren.Animations.Internal
{

	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Model.Animations;

	[SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass", Justification = "Same Name and Functionality")]
	internal sealed class WaveAnimator : MotionPathAnimator
	{
		/// <summary>
		/// Tilt angle in degrees for both swings. The second swing uses its negative.
		/// </summary>
		private const int SpinDegrees = 30;

		protected override bwTweenRotation AddTweenRotation( IAnimatable animatable )
		{
			// Two relative segments: from 0 to +30 degrees, then from +30 back to 0.
			return new bwTweenRotation( AdjustedDurationMilliseconds, eEasingType.circular, eEasingDirection.easeinout )
			{
				Segments = { 
					CreateRelativeBwRotationSegment( 0, SpinDegrees ), CreateRelativeBwRotationSegment( SpinDegrees, 0 )
				}
			};
		}

		protected override bwTweenAlpha AddTweenAlpha()
		{
			return null;
		}

		/// <summary>
		/// The base list is kept and the opposite swing is appended after it.
		/// </summary>
		protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
		{
			var list = base.CreateAnimationTweens(animatable);
			var extraTween = CreateExtraTween();
			if(extraTween != null) list.Add( extraTween );
			return list;
		}

		private bwAnimationTween CreateExtraTween()
		{
			// Begins at an offset equal to AdjustedDurationMilliseconds and lasts the same time.
			// Example: with a 500 ms adjusted duration it covers 500 to 1000 ms.
			return new bwAnimationTween( AdjustedDurationMilliseconds, AdjustedDurationMilliseconds ) { TweenRotation = AddExtraTweenRotation() };
		}

		private bwTweenRotation AddExtraTweenRotation()
		{
			return new bwTweenRotation( AdjustedDurationMilliseconds, eEasingType.circular, eEasingDirection.easeinout )
			{
				Segments =
				{
					CreateRelativeBwRotationSegment( 0, -SpinDegrees ),
					CreateRelativeBwRotationSegment( -SpinDegrees, 0 )
				}
			};
		}

		public WaveAnimator(IMotionPathAnimation animation) : base(animation)
		{
		}
	}
}
