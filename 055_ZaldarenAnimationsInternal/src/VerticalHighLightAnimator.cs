/*
 * Builds a highlight that rises and then falls back. The overridden AddTweenColor and
 * AddTweenScale(animatable) describe the rising half. The private Extra methods describe the
 * falling half, which CreateExtraTween places from PercentageOfDuration(66) for
 * PercentageOfDuration(33). The two halves mirror each other: the color segment's values go 0 to
 * 100 and then 100 to 0, and the scale arguments go 100,100,100,140 and then 100,140,100,100.
 */
namespace Zaldaren.Animations.Internal
{

	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Bridgewater.Player.Objects;
	using Zaldaren.Model.Animations;

	[SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass", Justification = "Same Name and Functionality")]
	internal sealed class VerticalHighLightAnimator : EmphasisAnimator
	{
		protected override bwTweenColor AddTweenColor()
		{
			// The flags for border, fill and text color come straight from the emphasis settings,
			// so only the parts the user selected change color.
			return new bwTweenColor( PercentageOfDuration(33), eEasingType.cubic, eEasingDirection.easeinout, EmphasisAnimation.ChangeBorderColor, EmphasisAnimation.ChangeFillColor, EmphasisAnimation.ChangeTextColor )
			{
				Segments = { new bwColorSegment( EmphasisAnimation.Color, 0, 100, 0, 0, 0, 0 ) },
			};
		}

		/// <summary>
		/// Mirrors AddTweenColor with the 0 and 100 swapped, returning the emphasis color back
		/// toward the original.
		/// </summary>
		private bwTweenColor AddExtraTweenColor()
		{
			return new bwTweenColor( PercentageOfDuration(33), eEasingType.cubic, eEasingDirection.easeinout, EmphasisAnimation.ChangeBorderColor, EmphasisAnimation.ChangeFillColor, EmphasisAnimation.ChangeTextColor )
			{
				Segments = { new bwColorSegment( EmphasisAnimation.Color, 100, 0, 0, 0, 0, 0 ) },
			};
		}

		protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
		{
			// The list from the base class is extended in place, so the extra tween comes after
			// the base tweens.
			var list = base.CreateAnimationTweens(animatable);
			var extraTween = CreateExtraTween();
			if(extraTween != null) list.Add( extraTween );
			return list;
		}

		private bwAnimationTween CreateExtraTween()
		{
			// Starts at PercentageOfDuration(66) and runs for PercentageOfDuration(33). The
			// reversing scale tween and the reversing color tween share this window.
			var animationTween = new bwAnimationTween( PercentageOfDuration(66), PercentageOfDuration(33) ) { TweenScale = AddTweenScale() };
			animationTween.AddColorTween( AddExtraTweenColor() );
			return animationTween;
		}

		/// <summary>
		/// This overload without a parameter only feeds the extra tween. It undoes the stretch made
		/// by AddTweenScale(animatable).
		/// </summary>
		private bwTweenScale AddTweenScale()
		{
			return new bwTweenScale( PercentageOfDuration(33), eEasingType.circular, eEasingDirection.easein )
			{
				Segments = { CreateRelativeBwScaleSegment( 100, 140, 100, 100, false, true ) },
			};
		}

		protected override bwTweenScale AddTweenScale(IAnimatable animatable)
		{
			return new bwTweenScale( PercentageOfDuration(33), eEasingType.circular, eEasingDirection.easein )
						 {
							 Segments = { CreateRelativeBwScaleSegment( 100, 100, 100, 140, false, true ) },
						 };
		}

		public VerticalHighLightAnimator(IEmphasisAnimation animation) : base(animation)
		{
		}
	}

}
