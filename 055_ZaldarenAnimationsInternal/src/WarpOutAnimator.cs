/*
 * Inherits all of ZoomAnimator except the scale tween, which becomes one fixed segment from 400
 * down to 100 on both axes.
 */
namespace Zaldaren.Animations.Internal
{

	using System.Diagnostics.CodeAnalysis;

	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Model.Animations;

	[SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass", Justification = "Same Name and Functionality")]
	internal sealed class WarpOutAnimator : ZoomAnimator
	{
		protected override bwTweenScale AddTweenScale( IAnimatable animatable )
		{
		   // Exit only switches the easing to ease-out. The segment shrinks from 400 to 100 on
		   // entry and on exit alike.
		   return new bwTweenScale( Duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein ) 
			   {
					Segments = { 
						new bwScaleSegment( 400.0f, 400.0f, 0, 0, 100f, 100f, 0, 0, false, false )
					} 
			   };
		}

		public WarpOutAnimator(IZoomAnimation animation) : base(animation)
		{ }
	}
}
