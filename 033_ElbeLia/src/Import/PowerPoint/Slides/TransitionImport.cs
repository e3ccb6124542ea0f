/*
 * Reads a slide's transition element and turns it into the design model's transition object, an
 * auto-advance delay and a duration. FromSlidelikePart locates the transition. The constructor
 * parses the timing attributes and calls StorylineTransition, which switches on the type of the
 * transition's first child and builds the matching ITransition through TransitionCreator. For some
 * kinds, direction attributes go through DirectionFromOpenXmlDirection or DirectionFromOpenXmlText
 * and then Reverse or ReverseHorizontal before they are attached. Element types without a case
 * become None.
 */
using Zaldaren.Design.Transitions;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;
using Office2010 = DocumentFormat.OpenXml.Office2010;
using System;
using Transition = DocumentFormat.OpenXml.Presentation.Transition;
using System.Linq;
using BlindsTransition = DocumentFormat.OpenXml.Presentation.BlindsTransition;
using CoverTransition = DocumentFormat.OpenXml.Presentation.CoverTransition;
using DissolveTransition = DocumentFormat.OpenXml.Presentation.DissolveTransition;
using FadeTransition = DocumentFormat.OpenXml.Presentation.FadeTransition;
using NewsflashTransition = DocumentFormat.OpenXml.Presentation.NewsflashTransition;
using PushTransition = DocumentFormat.OpenXml.Presentation.PushTransition;
using SplitTransition = DocumentFormat.OpenXml.Presentation.SplitTransition;
using ZoomTransition = DocumentFormat.OpenXml.Presentation.ZoomTransition;

namespace ElbeLia.Import.PowerPoint.Slides
{
    internal sealed class TransitionImport
    {
        /// <summary>
        /// Returns null when the part is not a slide, has no slide, or the slide has no transition.
        /// A transition inside an alternate content choice is preferred over the slide's plain
        /// transition element.
        /// </summary>
        public static TransitionImport? FromSlidelikePart(SlidelikePart? slidelikePart)
        {
            if (slidelikePart?.AsSlidePart?.Slide is not { } slide)
            {
                return null;
            }

            if ((slide.AlternateContentChoiceElements<Transition>().FirstOrDefault() ?? slide.Transition) is not { } transition)
            {
                return null;
            }

            return new TransitionImport(transition);
        }

        public TransitionImport(Transition transition)
        {
            // A missing or non-numeric advance time leaves AutoAdvanceDelay null rather than 0.
            if (uint.TryParse(transition?.AdvanceAfterTime.Nullable(), out uint autoAdvanceDelay))
            {
                AutoAdvanceDelay = autoAdvanceDelay;
            }

            // Timing parsing and type mapping are independent, so a transition of an unmapped type
            // still keeps its delay and duration.
            Transition = StorylineTransition(transition);

            // The duration attribute is divided by 1000 into seconds, so "750" becomes 0.75
            // seconds. An absent or unparsable value leaves TransitionDuration null.
            if (float.TryParse(transition?.Duration.Nullable(), out float transitionDuration))
            {
                TransitionDuration = TimeSpan.FromSeconds(transitionDuration / 1000.0f);
            }
        }

        /// <summary>
        /// Parsed as an unsigned number from the advance-after-time attribute, with no unit
        /// conversion.
        /// </summary>
        public uint? AutoAdvanceDelay { get; }

        public ITransition Transition { get; }

        public TimeSpan? TransitionDuration { get; }

        private static ITransition StorylineTransition(Transition transition)
        {
            // Only the first child is examined, so further children of the transition element do
            // not affect the result.
            OpenXmlElement? transitionType = transition.GetFirstChild<OpenXmlElement>();

            switch (transitionType)
            {
                case BlindsTransition blindsTransition:
                    {
                        // Vertical gives Vertical, and horizontal or a missing direction gives
                        // Horizontal. The checker and random-bar cases follow the same rule.
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Blinds, blindsTransition.Direction.Nullable() == DirectionValues.Vertical ?
                            Direction.Vertical : Direction.Horizontal);
                    }

                case CheckerTransition checkerTransition:
                    {
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Checkerboard, checkerTransition.Direction.Nullable() ==
                            DirectionValues.Vertical ?
                            Direction.Vertical : Direction.Horizontal);
                    }

                // All three wheel-like types become Clock, and their attributes are not read.
                case WheelTransition:
                case Office2010.PowerPoint.WheelReverseTransition:
                case WedgeTransition:
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.Clock);
                    }

                case CoverTransition coverTransition:
                    {
                        // The text code is mapped and then reversed. "l" becomes Left and then
                        // Right, and "ru" becomes UpRight and then DownLeft. A missing code
                        // becomes Left and so Right.
                        Direction direction = Reverse(DirectionFromOpenXmlText(coverTransition.Direction.Nullable()));
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Cover, direction);
                    }

                case DissolveTransition:
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.Dissolve);
                    }

                case FadeTransition fadeTransition:
                    {
                        // A missing ThroughBlack attribute gives a smooth fade.
                        bool throughBlack = fadeTransition.ThroughBlack.Nullable() ?? false;

                        // The generic overload returns the typed fade, so FadeType can be set on
                        // the result.
                        IFadeTransition fade = TransitionCreator.CreateTransition<IFadeTransition>(SlideTransition.Fade);
                        fade.FadeType = throughBlack ? FadeType.ThroughBlack : FadeType.Smoothly;

                        return fade;
                    }

                // Reveal is imported as a fade and keeps only its ThroughBlack setting.
                case Office2010.PowerPoint.RevealTransition revealTransition:
                    {
                        bool throughBlack = revealTransition.ThroughBlack.Nullable() ?? false;

                        IFadeTransition fade = TransitionCreator.CreateTransition<IFadeTransition>(SlideTransition.Fade);
                        fade.FadeType = throughBlack ? FadeType.ThroughBlack : FadeType.Smoothly;

                        return fade;
                    }

                // Flash, wipe and strips are all imported as a smooth fade, and any attributes
                // they carry are ignored.
                case Office2010.PowerPoint.FlashTransition:
                case WipeTransition:
                case StripsTransition:
                    {
                        IFadeTransition fade = TransitionCreator.CreateTransition<IFadeTransition>(SlideTransition.Fade);
                        fade.FadeType = FadeType.Smoothly;
                        return fade;
                    }

                // Morph arrives as an element the SDK has no typed class for, so it is detected by
                // searching the lowercased outer XML for the "p159:morph" tag. Unknown elements
                // without that tag fall through to None.
                case OpenXmlUnknownElement unknownElement when unknownElement.OuterXml.ToLowerInvariant().Contains("p159:morph", StringComparison.Ordinal):
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.Morph);
                    }

                case NewsflashTransition:
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.Newsflash);
                    }

                case RandomBarTransition randomBarTransition:
                    {
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.RandomBars, randomBarTransition.Direction.Nullable() == DirectionValues.Vertical ?
                            Direction.Vertical : Direction.Horizontal);
                    }

                // Circle, diamond and plus each map to their own shape transition and carry no
                // direction.
                case CircleTransition:
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.ShapeCircle);
                    }

                case DiamondTransition:
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.ShapeDiamond);
                    }

                case PlusTransition:
                    {
                        return TransitionCreator.CreateTransition(SlideTransition.ShapePlus);
                    }

                case ZoomTransition zoomTransition:
                    {
                        // The In and Out values are swapped: In gives Out, and Out or a
                        // missing value gives In.
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Zoom, zoomTransition.Direction.Nullable() == TransitionInOutDirectionValues.In ?
                            Direction.Out : Direction.In);
                    }

                case SplitTransition splitTransition:
                    {
                        // orientation is true when the Direction attribute is In, and direction is
                        // true when the Orientation attribute is Vertical. In selects the Out
                        // variant: In with Vertical gives VerticalOut, and when both attributes
                        // are missing the result is HorizontalIn.
                        bool orientation = splitTransition.Direction.Nullable() == TransitionInOutDirectionValues.In;
                        bool direction = splitTransition.Orientation.Nullable() == DirectionValues.Vertical;
                        Direction splitDirection = direction ?
                            (orientation ? Direction.VerticalOut : Direction.VerticalIn) :
                            (orientation ? Direction.HorizontalOut : Direction.HorizontalIn);

                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Split, splitDirection);
                    }

                case Office2010.PowerPoint.PanTransition panTransition:
                    {
                        // Pan is imported as a push and uses the same direction mapping as the
                        // push case below.
                        Direction direction = ReverseHorizontal(DirectionFromOpenXmlDirection(panTransition.Direction.Nullable()));
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Push, direction);
                    }

                case PullTransition pullTransition:
                    {
                        // Pull uses the same text codes as cover and is reversed the same way, but
                        // it becomes an Uncover.
                        Direction direction = Reverse(DirectionFromOpenXmlText(pullTransition.Direction.Nullable()));
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Uncover, direction);
                    }

                case PushTransition pushTransition:
                    {
                        // The enum is mapped first, which swaps Up and Down, and then mirrored
                        // horizontally, which swaps Left and Right. Example: Left stays Left and
                        // then becomes Right, and Up becomes Down and stays Down. A missing
                        // direction becomes Left and then Right.
                        Direction direction = ReverseHorizontal(DirectionFromOpenXmlDirection(pushTransition.Direction.Nullable()));
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Push, direction);
                    }

                case Office2010.PowerPoint.FlythroughTransition flythroughTransition:
                    // Flythrough becomes a zoom. Out stays Out, and In or a missing value gives
                    // In, without the swap used for the plain zoom case.
                    return TransitionCreator.CreateTransitionWithDirection(
                        SlideTransition.Zoom,
                        flythroughTransition.Direction.Nullable() == TransitionInOutDirectionValues.Out ? Direction.Out : Direction.In);

                case Office2010.PowerPoint.WarpTransition warpTransition:
                    {
                        // Warp keeps In as In, but a missing value gives Out, the opposite default
                        // from flythrough.
                        Direction direction = warpTransition.Direction.Nullable() == TransitionInOutDirectionValues.In ? Direction.In : Direction.Out;
                        return TransitionCreator.CreateTransitionWithDirection(SlideTransition.Zoom, direction);
                    }

                default:
                    // Covers a missing first child and unknown elements that are not morph.
                    return TransitionCreator.CreateTransition(SlideTransition.None);
            }
        }

        /// <summary>
        /// Left and Right pass through while Up and Down are swapped. Null or any other value gives
        /// Left.
        /// </summary>
        private static Direction DirectionFromOpenXmlDirection(TransitionSlideDirectionValues? slideDirection)
        {
            if (slideDirection is { } direction)
            {
                switch (direction)
                {
                    case TransitionSlideDirectionValues.Up:
                        return Direction.Down;

                    case TransitionSlideDirectionValues.Right:
                        return Direction.Right;

                    case TransitionSlideDirectionValues.Down:
                        return Direction.Up;

                    case TransitionSlideDirectionValues.Left:
                        return Direction.Left;
                }
            }

            return Direction.Left;
        }

        /// <summary>
        /// Single letters stand for the four sides and two-letter codes for the corners. Null or
        /// any other code gives Left.
        /// </summary>
        private static Direction DirectionFromOpenXmlText(string? text)
        {
            return text switch
            {
                "l" => Direction.Left,
                "r" => Direction.Right,
                "u" => Direction.Up,
                "d" => Direction.Down,

                "lu" => Direction.UpLeft,
                "ld" => Direction.DownLeft,
                "ru" => Direction.UpRight,
                "rd" => Direction.DownRight,

                _ => Direction.Left
            };
        }

        /// <summary>
        /// Each direction maps to its opposite: Center and Out swap with each other. Values with
        /// no opposite are returned unchanged.
        /// </summary>
        private static Direction Reverse(Direction direction)
        {
            // Used by the cover and pull cases. Values outside the listed pairs, such as Vertical
            // or In, come back unchanged.
            return direction switch
            {
                Direction.Up => Direction.Down,
                Direction.Right => Direction.Left,
                Direction.Down => Direction.Up,
                Direction.Left => Direction.Right,

                Direction.UpLeft => Direction.DownRight,
                Direction.DownLeft => Direction.UpRight,
                Direction.UpRight => Direction.DownLeft,
                Direction.DownRight => Direction.UpLeft,

                Direction.Center => Direction.Out,
                Direction.Out => Direction.Center,

                Direction.TopLeft => Direction.BottomRight,
                Direction.TopRight => Direction.BottomLeft,
                Direction.BottomRight => Direction.TopLeft,
                Direction.BottomLeft => Direction.TopRight,

                _ => direction
            };
        }

        /// <summary>
        /// Mirrors only the left-right component: UpLeft becomes UpRight, while Up, Down, Center,
        /// In, Out and other unlisted values come back unchanged. Used by the push and pan cases.
        /// </summary>
        private static Direction ReverseHorizontal(Direction direction)
        {
            return direction switch
            {
                Direction.Right => Direction.Left,
                Direction.Left => Direction.Right,

                Direction.UpLeft => Direction.UpRight,
                Direction.UpRight => Direction.UpLeft,

                Direction.DownLeft => Direction.DownRight,
                Direction.DownRight => Direction.DownLeft,

                Direction.TopLeft => Direction.TopRight,
                Direction.TopRight => Direction.TopLeft,

                Direction.BottomRight => Direction.BottomLeft,
                Direction.BottomLeft => Direction.BottomRight,

                _ => direction
            };
        }
    }
}
