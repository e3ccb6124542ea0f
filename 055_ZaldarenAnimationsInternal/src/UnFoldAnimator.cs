/*
 * Replaces the base position and scale tweens. The object slides horizontally by 50 stage units
 * onto its rotated origin, or off it when exiting, and is not scaled. Both end points are given in
 * stage coordinates, mapped into the object's local space, and joined by one straight segment.
 * Animation.Exit decides the easing direction and which point the segment starts from.
 */
namespace Zaldaren.Animations.Internal
{
	using System.Diagnostics.CodeAnalysis;

	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Model.Animations;
	using Zaldaren.Bridgewater.Player.Objects;


	[SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass", Justification = "Same Name and Functionality")]
	internal sealed class UnFoldAnimator : Animator
	{


		protected override bwTweenPosition AddTweenPosition(IAnimatable animatable)
		{
			bwTweenPosition tweenPosition = new bwTweenPosition( Duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein );
			// Example: a rotated origin at stage (200, 80) gives a start of stage (150, 80) and an
			// end of (200, 80), both converted to local points.
			var WaveStartPoint = animatable.TransformStagePointToLocalPoint( animatable.StageGeometry.RotatedOrigin.X - 50, animatable.StageGeometry.RotatedOrigin.Y );
			var WaveEndPoint = animatable.TransformStagePointToLocalPoint( animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y );

			if ( Animation.Exit )
			{
				tweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( WaveEndPoint.X, WaveEndPoint.Y, 0, 0, 1, 1 ), new bwVarPoint( WaveStartPoint.X, WaveStartPoint.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}
			else
			{
				tweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( WaveStartPoint.X, WaveStartPoint.Y, 0, 0, 1, 1 ), new bwVarPoint( WaveEndPoint.X, WaveEndPoint.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}
			return tweenPosition;
		}


		/// <summary>
		/// Returns null in place of a scale tween, so this class does not animate the object's
		/// size.
		/// </summary>
		protected override bwTweenScale AddTweenScale( IAnimatable animatable )
		{
			return null;
		}

		internal UnFoldAnimator(IAnimation animation) : base(animation)
		{
		}

	}
}
