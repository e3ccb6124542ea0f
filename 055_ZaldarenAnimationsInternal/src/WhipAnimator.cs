/*
 * Builds a two-stage whip in which each stage lasts half the duration. On entry the object fades
 * in, scales from 0 to 105, and slides Offset units right of its origin, then settles to 100 and
 * slides back. On exit it first slides out to Offset, then fades to 0, shrinks from 100 to 0 and
 * returns to the origin. It overrides CreateAnimation and adds its own tweens to the object from
 * CreateBwAnimation, passing the half duration to every helper.
 */
namespace Zaldaren.Animations.Internal
{
	using System;


	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Model.Animations;
	using Zaldaren.Bridgewater.Player.Objects;

	internal sealed class WhipAnimator : Animator
	{
		/// <summary>
		/// Horizontal distance in stage units between the rest point and the far point of the whip,
		/// before conversion to local coordinates.
		/// </summary>
		private const int Offset = 60;


		protected override bwAnimation CreateAnimation(IAnimatable animatable)
		{
			bwAnimation bwAnimation = CreateBwAnimation( animatable );

			// Both tweens last this long and the second starts at it, so they run back to back
			// with no gap. Example: a 2 s duration gives 0 to 1 s and 1 to 2 s.
			TimeSpan midDuratioin = PercentageOfDuration( 50 );

			if(Animation.Exit)
			{
				// On exit the first half only moves from the origin out to Offset, with no fade or
				// scale.
				bwAnimationTween animationTween1 = new bwAnimationTween( TimeSpan.Zero, midDuratioin ) { TweenPosition = AddTweenPositionB( midDuratioin, animatable ) };
				bwAnimation.Tweens.Add( animationTween1 );

				
				// The second half fades out, shrinks from 100 to 0, and moves from Offset back to
				// the origin.
				bwAnimationTween animationTween2 = new bwAnimationTween(midDuratioin, midDuratioin ) { TweenAlpha = AddTweenAlphaA( midDuratioin ), TweenScale = AddTweenScaleA( midDuratioin ), TweenPosition = AddTweenPositionA( midDuratioin, animatable ) };
				bwAnimation.Tweens.Add( animationTween2 );
			}
			else
			{
				// The entrance does all three changes in the first half, ending at scale 105 and
				// Offset units to the right.
				bwAnimationTween animationTween1 = new bwAnimationTween( TimeSpan.Zero, midDuratioin ) { TweenAlpha = AddTweenAlphaA( midDuratioin ), TweenPosition = AddTweenPositionA( midDuratioin, animatable ), TweenScale = AddTweenScaleA( midDuratioin ) };
				bwAnimation.Tweens.Add( animationTween1 );

				// The second half of the entrance settles the overshoot to 100 and returns the
				// object to its origin point.
				bwAnimationTween animationTween2 = new bwAnimationTween( midDuratioin, midDuratioin ) { TweenScale = AddTweenScaleB( midDuratioin ), TweenPosition = AddTweenPositionB( midDuratioin, animatable ) };
				bwAnimation.Tweens.Add( animationTween2 );

			}
			return bwAnimation;
		}


		/// <summary>
		/// For a given Exit value, A and B build the same two points in opposite order, so one
		/// undoes the other's movement.
		/// </summary>
		private bwTweenPosition AddTweenPositionA(TimeSpan duration, IAnimatable animatable )
		{
			bwTweenPosition bwTweenPosition = new bwTweenPosition( duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein );

			var startPoint = animatable.TransformStagePointToLocalPoint( animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y );
			// Example: an origin at stage (300, 120) gives stage points (300, 120) and (360, 120),
			// each then mapped to local space.
			var endPoint = animatable.TransformStagePointToLocalPoint( animatable.StageGeometry.RotatedOrigin.X + Offset, animatable.StageGeometry.RotatedOrigin.Y );
			if(Animation.Exit)
			{
				bwTweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( endPoint.X, endPoint.Y, 0, 0, 1, 1 ), new bwVarPoint( startPoint.X, startPoint.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}
			else
			{
				bwTweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( startPoint.X, startPoint.Y, 0, 0, 1, 1 ), new bwVarPoint( endPoint.X, endPoint.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}

			return bwTweenPosition;
		}

		private bwTweenPosition AddTweenPositionB(TimeSpan duration, IAnimatable animatable )
		{
			bwTweenPosition bwTweenPosition = new bwTweenPosition( duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein );

			var startPoint = animatable.TransformStagePointToLocalPoint( animatable.StageGeometry.RotatedOrigin.X, animatable.StageGeometry.RotatedOrigin.Y );
			var endPoint = animatable.TransformStagePointToLocalPoint( animatable.StageGeometry.RotatedOrigin.X + Offset, animatable.StageGeometry.RotatedOrigin.Y );
			if(Animation.Exit)
			{
				bwTweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( startPoint.X, startPoint.Y, 0, 0, 1, 1 ), new bwVarPoint( endPoint.X, endPoint.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}
			else
			{
				bwTweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( endPoint.X, endPoint.Y, 0, 0, 1, 1 ), new bwVarPoint( startPoint.X, startPoint.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}

			return bwTweenPosition;
		}


		private bwTweenAlpha AddTweenAlphaA(TimeSpan duration )
		{
			// Alpha always eases in and out, unlike the position and scale helpers, whose easing
			// depends on Exit.
			bwTweenAlpha bwTweenAlpha = new bwTweenAlpha( duration, eEasingType.cubic, eEasingDirection.easeinout) {
				Segments = { 
					Animation.Exit ? new bwAlphaSegment( 100.0f, 0.0f, 0, 0 ) : new bwAlphaSegment( 0, 100.0f, 0, 0 )
				}
			};
			return bwTweenAlpha;
		}

		private bwTweenScale AddTweenScaleA(TimeSpan duration )
		{
		   bwTweenScale bwTweenScale = new bwTweenScale( duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein ) {
					Segments = { 
						Animation.Exit ? CreateRelativeBwScaleSegment( 100, 100, 0, 0, false ,true ) : CreateRelativeBwScaleSegment( 0, 0, 105, 105, false ,true )
					}
				};
			return bwTweenScale;
		}


		/// <summary>
		/// Called only in the entrance branch. It goes from 105 back to 100 regardless of Exit,
		/// apart from the easing.
		/// </summary>
		private bwTweenScale AddTweenScaleB(TimeSpan duration )
		{
		   bwTweenScale bwTweenScale = new bwTweenScale( duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein ) {
					Segments = { 
						CreateRelativeBwScaleSegment( 105, 105, 100, 100, false ,true )
					}
				};
			return bwTweenScale;
		}


		public WhipAnimator(IAnimation animation) : base(animation)
		{
		}

	}
}
