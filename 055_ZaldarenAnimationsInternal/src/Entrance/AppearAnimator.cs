/*
 * Builds one tween for an appearing object. The tween starts at time zero, lasts the whole
 * Duration, and carries only the alpha tween that the base class builds from a zero start.
 */
namespace Zaldaren.Animations.Internal.Entrance
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;

	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Model.Animations;

	[SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass", Justification = "Same Name and Functionality")]
	internal sealed class AppearAnimator : Animator
	{
		protected override TimeSpan Duration
		{
			get
			{
				// When ShowUntilEnd is set, the duration is TimeSpan.MaxValue, so the tween has no
				// finite end. Otherwise it lasts one second.
				return Animation.ShowUntilEnd ? TimeSpan.MaxValue : TimeSpan.FromSeconds(1);
			}
		}



		protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
		{
			var list = new List<bwAnimationTween>();
			var animationTween = new bwAnimationTween( TimeSpan.Zero, Duration ) {
				TweenAlpha = AddTweenAlpha( TimeSpan.Zero ) };
			list.Add(animationTween);
		  return list;
			}

		public AppearAnimator(IAnimation animation) : base(animation)
		{
		}
	}
}
