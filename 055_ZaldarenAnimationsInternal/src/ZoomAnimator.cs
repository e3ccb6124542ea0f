/*
 * Builds zoom entrances and exits whose scale, and for most directions position, depend on
 * ZoomAnimation.Direction. AddTweenPosition moves between a start point from DirectionAnimator and
 * the object's run-time position. AddTweenScale remaps the direction on exit and then picks scale
 * values per direction. AddTweenAlpha adds the base fade only when Fade is set, and on exit
 * CreateAnimationTweens appends a one-millisecond fade to zero at the very end. WarpOutAnimator
 * derives from this class and replaces only the scale tween.
 */
namespace Zaldaren.Animations.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using Zaldaren.Animations;
	using Zaldaren.Bridgewater.Player.Animations;
	using Zaldaren.Bridgewater.Player.Objects;
	using Zaldaren.Enums;
	using Zaldaren.Model.Animations;


	[SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass", Justification = "Same Name and Functionality")  ]
	internal class ZoomAnimator : Animator
	{
		/// <summary>
		/// Multiplies the larger side of the bounding box when the FromBottom start point is placed
		/// below the stage.
		/// </summary>
		private const int OutFromBottomZoomFactor = 5;

		/// <summary>
		/// Yields null when Animation is not an IZoomAnimation. The constructor accepts only
		/// IZoomAnimation.
		/// </summary>
		public IZoomAnimation ZoomAnimation { get { return Animation as IZoomAnimation; } }

		protected override bwTweenPosition AddTweenPosition(IAnimatable animatable )
		{
			// None and the three centre directions get no position tween, so only scale produces
			// the zoom.
			if(ZoomAnimation.Direction == Direction.None || 
				ZoomAnimation.Direction == Direction.Center || 
				ZoomAnimation.Direction == Direction.CenterSlide)
			{
				return null;
			}

			// The end point is used only at the end of the method, to drop a tween whose start
			// equals its end.
			var startPointF = DirectionAnimator.GetStartPointF( animatable, this.ZoomAnimation.Direction, Animation.Exit );
			var endPointF = DirectionAnimator.GetEndPointF( animatable );

			// Defaults are ease-in with both absolute-text flags off. The cases below override
			// them per direction.
			var easingDirection = eEasingDirection.easein;
			var absoluteTextStart = false;
			var absoluteTextEnd = false;

			switch(ZoomAnimation.Direction)
			{
				case Direction.FromRight:
			 	case Direction.ToCenter:
			 	case Direction.CenterObject :
					easingDirection = eEasingDirection.easeout;
					break;
				// ToCenterSlide eases out and sets AbsoluteTextEnd. FromTop keeps ease-in and sets
				// only AbsoluteTextStart.
				case Direction.ToCenterSlide:
				{
					absoluteTextEnd = true;
					easingDirection = eEasingDirection.easeout;
				}
				break;
				case Direction.FromTop:
				{
					absoluteTextStart = true;
				}
				break;
			case Direction.FromBottom:
				{
					// FromBottom replaces the DirectionAnimator start. x centres the box on the
					// stage width, and y lies below the stage by half of five times the box's
					// larger side. Example: a stage of 800x600 with a box of 200x100 gives x = 300
					// and y = 600 + 200*5/2 = 1100, before local conversion.
					var xOffset = (animatable.StageSize.Width - animatable.StageGeometry.BoundingBox.Width) / 2.0F;
					startPointF = animatable.TransformStagePointToLocalPoint( xOffset, animatable.StageSize.Height + Math.Max( animatable.StageGeometry.BoundingBox.Height, animatable.StageGeometry.BoundingBox.Width ) * OutFromBottomZoomFactor / 2.0f );
				}
				break;
			}


			var bwTweenPosition = new bwTweenPosition( Duration, eEasingType.cubic, easingDirection) { AbsoluteTextStart = absoluteTextStart, AbsoluteTextEnd = absoluteTextEnd };

			if( Animation.Exit )
			{
				bwTweenPosition.AbsoluteTextEnd = absoluteTextEnd;
				// The exit runs from the run-time variables RawXPos and RawYPos to the start
				// point. The other four values are passed as literal strings.
				bwTweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( "RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str, "0", eValueType.str, "1", eValueType.str, "1", eValueType.str ), new bwVarPoint( startPointF.X, startPointF.Y, 0, 0, 1, 1 ), eSegmentType.line ) );
			}
			else
			{
				// The entrance is the same segment reversed, from the start point to RawXPos and
				// RawYPos.
				bwTweenPosition.Segments.Add( new bwPositionSegment( new bwVarPoint( startPointF.X, startPointF.Y, 0, 0, 1, 1 ), new bwVarPoint( "RawXPos", eValueType.var, "RawYPos", eValueType.var, "0", eValueType.str, "0", eValueType.str, "1", eValueType.str, "1", eValueType.str ), eSegmentType.line  ) );
			}

			// If the start point equals DirectionAnimator's end point, the built tween is
			// discarded and null is returned.
			if(!startPointF.Equals(endPointF))
			{
				return bwTweenPosition;
			}
			return null;
		}

		protected override bwTweenScale AddTweenScale( IAnimatable animatable )
		{
			var bwTweenScale = new bwTweenScale( Duration, eEasingType.cubic, Animation.Exit ? eEasingDirection.easeout : eEasingDirection.easein );
			Direction direction = ZoomAnimation.Direction;

			// On exit, the directions are swapped in pairs (Center and FromRight, ToCenter and
			// FromBottom, CenterSlide and CenterObject, FromTop and ToCenterSlide) before the
			// scale is chosen. Example: exiting FromRight takes the Center branch, which gives 100
			// to 10, or 100 to 400 when full masks are allowed.
			if(Animation.Exit)
			{
				switch(direction)
				{
					case Direction.Center:
						direction = Direction.FromRight;
						break;
					case Direction.ToCenter:
						direction = Direction.FromBottom;
						break;
					case Direction.CenterSlide:
						direction = Direction.CenterObject;
						break;
					case Direction.FromTop:
						direction = Direction.ToCenterSlide;
						break;
					case Direction.CenterObject:
						direction = Direction.CenterSlide;
						break;
					case Direction.FromRight:
						direction = Direction.Center;
						break;
					case Direction.ToCenterSlide:
						direction = Direction.FromTop;
						break;
					case Direction.FromBottom:
						direction = Direction.ToCenter;
						break;
				}
			}

			switch(direction)
			{
				case Direction.Center:
					// AllowFullMaskUsage selects CreateRelativeBwScaleSegment. Without it, fixed
					// bwScaleSegment values are used, and the exit target differs: 10 instead of
					// 400.
					if(!animatable.AllowFullMaskUsage)
					{
						bwTweenScale.Segments.Add( Animation.Exit ? new bwScaleSegment( 100, 100, 0, 0, 10, 10, 0, 0, false ,false) : new bwScaleSegment( 10, 10, 0, 0, 100, 100, 0, 0, false ,false ) );
					}
					else
					{
						bwTweenScale.Segments.Add( Animation.Exit ? CreateRelativeBwScaleSegment( 100, 100, 400, 400, false ,true ) : CreateRelativeBwScaleSegment( 10, 10, 100, 100, false ,true ) );
					}
					break;
				case Direction.ToCenter:
					// ToCenter and FromBottom ignore Exit in this switch. Exiting ToCenter
					// therefore maps to FromBottom and scales from 500 to 100, while exiting
					// FromBottom maps to ToCenter and scales from 100 to 600.
					bwTweenScale.Segments.Add( CreateRelativeBwScaleSegment( 100, 100, 600, 600, false ,true ) );
					break;
				case Direction.CenterSlide:
					bwTweenScale.Segments.Add( Animation.Exit ? CreateRelativeBwScaleSegment( 100, 100, 150, 150, false ,true ) : CreateRelativeBwScaleSegment( 75, 75, 100, 100, false ,true ) );
					break;
				case Direction.CenterObject:
					bwTweenScale.Segments.Add( CreateRelativeBwScaleSegment( 130, 130, 100, 100, false ,true ) );
					break;
				case Direction.FromRight:
					bwTweenScale.Segments.Add( Animation.Exit ? CreateRelativeBwScaleSegment( 100, 100, 0, 0, false ,true ) : CreateRelativeBwScaleSegment( 400, 400, 100, 100, false ,true ) );
					break;
				case Direction.None:
				case Direction.ToCenterSlide:
					if(!animatable.AllowFullMaskUsage)
					{
						bwTweenScale.Segments.Add( Animation.Exit ? new bwScaleSegment( 100, 100, 0, 0, 0, 0, 0, 0, false, false ) : new bwScaleSegment( 0, 0, 0, 0, 100, 100, 0, 0, false, false ) );
					}
					else
					{
						bwTweenScale.Segments.Add( Animation.Exit ? CreateRelativeBwScaleSegment( 100, 100, 0, 0, false , true) : CreateRelativeBwScaleSegment( 0, 0, 100, 100, false , true) );
					}
					break;
				case Direction.FromBottom:
					 bwTweenScale.Segments.Add(CreateRelativeBwScaleSegment( 500, 500, 100, 100, false , true ));
					break;
				// Directions without a case here grow from 0 to 100 even on exit. Examples are
				// FromTop on entry and ToCenterSlide, which maps to FromTop on exit.
				default:
					bwTweenScale.Segments.Add( CreateRelativeBwScaleSegment( 0, 0, 100, 100, false , true) );
					break;
			}

			return bwTweenScale;
		}

		protected override bwTweenAlpha AddTweenAlpha()
		{
			if(!ZoomAnimation.Fade)
			{
				return null;
			}
			return base.AddTweenAlpha();
		}

		protected override IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
		{
			var tweens = base.CreateAnimationTweens(animatable);
			// The exit always gets the final fade, even when Fade is false and no other alpha
			// tween exists.
			if(Animation.Exit) tweens.Add( CreateExitFadeAnimation() );
			return tweens;
		}

		private bwAnimationTween CreateExitFadeAnimation()
		{
			// Starts 1 ms before Duration ends and takes alpha from 100 to 0. Example: with a 2 s
			// Duration it runs from 1.999 s to 2 s.
			return new bwAnimationTween( Duration - TimeSpan.FromMilliseconds(1), TimeSpan.FromMilliseconds(1) ) { TweenAlpha = CreateTweenAlpha(TimeSpan.FromMilliseconds(1), 100, 0) };
		}

		public ZoomAnimator(IZoomAnimation animation) : base(animation)
		{
		}
	}
}
