/*
 * Turns an element animation or a slide-transition model into a new animator object by switching
 * on the model's type enum. Many enum members share one animator class, and several cases narrow
 * the model with an explicit interface cast first. The model's runtime type must therefore
 * implement the interface its case expects, or the cast throws InvalidCastException. Both
 * overloads return null for members they do not handle, and the transition overload also returns
 * null for some listed members, so callers must check the result. The class keeps no state, and
 * each call builds a fresh animator.
 */
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using SlideAnimation = Zaldaren.Model.Transitions.ISlideTransitionAnimation;

namespace Zaldaren.Animations
{
    using Zaldaren.Animations.Internal;
    using Zaldaren.Animations.Internal.Entrance;

    /// <summary>
    /// Static and holds no fields: nothing is cached, so two calls with the same model produce two
    /// separate animator instances.
    /// </summary>
    public static class AnimatorFactory
    {
        /// <summary>
        /// Chooses the animator from animation.AnimationType alone and passes the whole model on to
        /// its constructor. A null animation throws NullReferenceException when the type is read.
        /// Any AnimationType member without a case here falls to the default branch and yields null
        /// rather than an exception.
        /// </summary>
        public static IAnimator CreateAnimator(IAnimation animation)
        {
            switch (animation.AnimationType)
            {
                // Cases that pass the model as plain IAnimation have no cast, so they cannot fail
                // here because of the model's type; only the cast cases depend on extra
                // interfaces.
                case AnimationType.Appear: return new AppearAnimator(animation);
                case AnimationType.Ascend: return new AscendAnimator(animation);
                case AnimationType.Descend: return new DescendAnimator(animation);
                case AnimationType.Fade: return new FadeAnimator(animation);
                // The cast is direct rather than via as or is, so a model whose AnimationType is
                // Fly but which lacks IFlyAnimation throws InvalidCastException here instead of
                // giving null.
                case AnimationType.Fly: return new FlyAnimator((IFlyAnimation)animation);
                case AnimationType.GrowAndTurn: return new GrowAndTurnAnimator(animation);
                // Zoom and Swish fall through to one ZoomAnimator, and both need IZoomAnimation.
                // The transition overload also builds ZoomAnimator, so a change to that class
                // affects both paths.
                case AnimationType.Zoom:
                case AnimationType.Swish: return new ZoomAnimator((IZoomAnimation)animation);
                // Swivel and Swirl share SwivelAnimator, and both models must implement
                // ISwivelAnimation.
                case AnimationType.Swivel:
                case AnimationType.Swirl: return new SwivelAnimator((ISwivelAnimation)animation);
                case AnimationType.Expand: return new ExpandAnimator(animation);
                case AnimationType.RiseUp: return new RiseUpAnimator(animation);
                // ScaleDown is served by SpinnerAnimator through an IDirectionAnimation cast; the
                // Glitter transition below uses the same class.
                case AnimationType.ScaleDown: return new SpinnerAnimator((IDirectionAnimation)animation);
                case AnimationType.CenterRevolve: return new CenterRevolveAnimator(animation);
                case AnimationType.Credits: return new CreditsAnimator(animation);
                case AnimationType.ArcUp: return new ArcUpAnimator(animation);
                case AnimationType.Float: return new FloatAnimator(animation);
                case AnimationType.Pulse: return new PulseAnimator(animation);
                case AnimationType.Transparency: return new TransparencyAnimator((ITransparencyAnimation)animation);
                case AnimationType.PinWheel: return new PinWheelAnimator(animation);
                case AnimationType.FlashOnce: return new FlashOnceAnimator(animation);
                case AnimationType.Blink: return new BlinkAnimator(animation);
                case AnimationType.Crawl: return new CrawlAnimator((IDirectionAnimation)animation);
                case AnimationType.Compress: return new CompressAnimator(animation);
                case AnimationType.Stretch: return new StretchAnimator((IDirectionAnimation)animation);
                case AnimationType.Fold: return new FoldAnimator(animation);
                case AnimationType.UnFold: return new UnFoldAnimator(animation);
                case AnimationType.Glide: return new GlideAnimator(animation);
                case AnimationType.Teeter: return new TeeterAnimator(animation);
                // ContractPreset is built by MagnifyAnimator; the class name differs from the enum
                // name, so search by class when tracing this effect.
                case AnimationType.ContractPreset: return new MagnifyAnimator(animation);
                case AnimationType.Sling: return new SlingAnimator(animation);
                // DeprecatedSpin shares the Spin case, so models carrying either member get the
                // same SpinAnimator through ISpinAnimation.
                case AnimationType.Spin:
                case AnimationType.DeprecatedSpin: return new SpinAnimator((ISpinAnimation)animation);
                // GrowShrink and GrowShrinkEmphasis cast to the same IGrowShrinkAnimation but get
                // different animator classes.
                case AnimationType.GrowShrink: return new GrowShrinkAnimator((IGrowShrinkAnimation)animation);
                case AnimationType.GrowShrinkEmphasis: return new GrowShrinkEmphasisAnimator((IGrowShrinkAnimation)animation);
                case AnimationType.Spiral: return new SpiralAnimator(animation);
                case AnimationType.Boomerang: return new BoomerangAnimator(animation);
                // These ten wipe-style members share MaskAnimator through IMaskAnimation, and the
                // transition overload sends its own wipe list to the same class. WheelWipe and
                // IrisWipe are not in this group and get their own animators below.
                case AnimationType.CircleWipe:
                case AnimationType.CornerWipe:
                case AnimationType.DiagonalWipe:
                case AnimationType.DiamondWipe:
                case AnimationType.VerticalWipe:
                case AnimationType.PlusWipe:
                case AnimationType.HorizontalWipe:
                case AnimationType.WedgeWipe:
                case AnimationType.BarnDoor:
                case AnimationType.Strips:
                    return new MaskAnimator((IMaskAnimation)animation);
                // IWheelAnimation is the same interface required of the WheelReverse and Wheel8
                // transitions, which reach this class too.
                case AnimationType.WheelWipe: return new WheelAnimator((IWheelAnimation)animation);
                // IrisWipe is built by WedgeAnimator from the uncast model; the Wedge transition
                // uses the same class.
                case AnimationType.IrisWipe: return new WedgeAnimator(animation);
                case AnimationType.CheckerBoardWipe: return new CheckerBoardAnimator((IDirectionAnimation)animation);
                // PeekAnimator with IOffsetAnimation also serves the cover, uncover, push, door
                // and split transitions.
                case AnimationType.Peek: return new PeekAnimator((IOffsetAnimation)animation);
                // Ease requires the IMaskAnimation interface but is played by EaseAnimator, not
                // MaskAnimator.
                case AnimationType.Ease: return new EaseAnimator((IMaskAnimation)animation);
                case AnimationType.LightSpeed: return new LightSpeedAnimator(animation);
                // The pairing goes by class, not by name: Swing is built by ThreadAnimator and
                // Thread by WhipAnimator.
                case AnimationType.Swing: return new ThreadAnimator(animation);
                case AnimationType.Thread: return new WhipAnimator(animation);
                case AnimationType.Flip: return new FlipAnimator(animation);
                // These five emphasis members share one EmphasisAnimator. BrushOnColor,
                // GrowWithColor, ColorWave and VerticalHighLight cast to the same
                // IEmphasisAnimation but each gets its own class.
                case AnimationType.ContrastingColor:
                case AnimationType.Grow:
                case AnimationType.WaveColor:
                case AnimationType.Shrink:
                case AnimationType.ProcessColor:
                    return new EmphasisAnimator((IEmphasisAnimation)animation);
                case AnimationType.BrushOnColor:
                    return new BrushOnColorAnimator((IEmphasisAnimation)animation);
                case AnimationType.GrowWithColor:
                    return new GrowWithColorAnimator((IEmphasisAnimation)animation);
                // Complementary, Analogous and Monochromatic share ComplementaryAnimator through
                // IFillColorAnimation; ColorPulse needs the same interface but gets its own class.
                case AnimationType.Complementary:
                case AnimationType.Analogous:
                case AnimationType.Monochromatic:
                    return new ComplementaryAnimator((IFillColorAnimation)animation);
                case AnimationType.ColorWave:
                    return new ColorWaveAnimator((IEmphasisAnimation)animation);
                case AnimationType.VerticalHighLight:
                    return new VerticalHighLightAnimator((IEmphasisAnimation)animation);
                // Darken, Lighten and Desaturate take the plain model with no cast.
                case AnimationType.Darken: return new DarkenAnimator(animation);
                case AnimationType.Lighten: return new LightenAnimator(animation);
                case AnimationType.Desaturate: return new DesaturateAnimator(animation);
                case AnimationType.ColorPulse:
                    return new ColorPulseAnimator((IFillColorAnimation)animation);
                case AnimationType.Bounce: return new BounceAnimator(animation);
                // DropInOut is built by DropAnimator.
                case AnimationType.DropInOut: return new DropAnimator(animation);
                case AnimationType.Blast: return new BlastAnimator((IBlastAnimation) animation);
                // HorizontalPinwheel and the 64 members Swoosh0 through Swoosh63 all go to
                // MotionPathAnimator with an IMotionPathAnimation cast. The factory does not tell
                // them apart, and only the model object is passed on.
                case AnimationType.HorizontalPinwheel:
                case AnimationType.Swoosh0:
                case AnimationType.Swoosh1:
                case AnimationType.Swoosh2:
                case AnimationType.Swoosh3:
                case AnimationType.Swoosh4:
                case AnimationType.Swoosh5:
                case AnimationType.Swoosh6:
                case AnimationType.Swoosh7:
                case AnimationType.Swoosh8:
                case AnimationType.Swoosh9:
                case AnimationType.Swoosh10:
                case AnimationType.Swoosh11:
                case AnimationType.Swoosh12:
                case AnimationType.Swoosh13:
                case AnimationType.Swoosh14:
                case AnimationType.Swoosh15:
                case AnimationType.Swoosh16:
                case AnimationType.Swoosh17:
                case AnimationType.Swoosh18:
                case AnimationType.Swoosh19:
                case AnimationType.Swoosh20:
                case AnimationType.Swoosh21:
                case AnimationType.Swoosh22:
                case AnimationType.Swoosh23:
                case AnimationType.Swoosh24:
                case AnimationType.Swoosh25:
                case AnimationType.Swoosh26:
                case AnimationType.Swoosh27:
                case AnimationType.Swoosh28:
                case AnimationType.Swoosh29:
                case AnimationType.Swoosh30:
                case AnimationType.Swoosh31:
                case AnimationType.Swoosh32:
                case AnimationType.Swoosh33:
                case AnimationType.Swoosh34:
                case AnimationType.Swoosh35:
                case AnimationType.Swoosh36:
                case AnimationType.Swoosh37:
                case AnimationType.Swoosh38:
                case AnimationType.Swoosh39:
                case AnimationType.Swoosh40:
                case AnimationType.Swoosh41:
                case AnimationType.Swoosh42:
                case AnimationType.Swoosh43:
                case AnimationType.Swoosh44:
                case AnimationType.Swoosh45:
                case AnimationType.Swoosh46:
                case AnimationType.Swoosh47:
                case AnimationType.Swoosh48:
                case AnimationType.Swoosh49:
                case AnimationType.Swoosh50:
                case AnimationType.Swoosh51:
                case AnimationType.Swoosh52:
                case AnimationType.Swoosh53:
                case AnimationType.Swoosh54:
                case AnimationType.Swoosh55:
                case AnimationType.Swoosh56:
                case AnimationType.Swoosh57:
                case AnimationType.Swoosh58:
                case AnimationType.Swoosh59:
                case AnimationType.Swoosh60:
                case AnimationType.Swoosh61:
                case AnimationType.Swoosh62:
                case AnimationType.Swoosh63:
                    return new MotionPathAnimator((IMotionPathAnimation)animation);
                // Wave2D needs the same IMotionPathAnimation as the group above but is played by
                // WaveAnimator.
                case AnimationType.Wave2D:
                    return new WaveAnimator((IMotionPathAnimation)animation);
                case AnimationType.Shimmer:
                    return new ShimmerAnimator(animation);
                // These ten members have no animator of their own and fall back to AppearAnimator.
                // Such models therefore still yield a non-null animator instead of reaching the
                // default branch.
                case AnimationType.File:
                case AnimationType.BlueGuy:
                case AnimationType.MaleStickFigure:
                case AnimationType.FemaleStickFigure:
                case AnimationType.DeprecatedSweep:
                case AnimationType.SplitWipe:
                case AnimationType.DeprecatedWedge:
                case AnimationType.DepaePac1:
                case AnimationType.DepaePac2:
                case AnimationType.DepaePac3:
                    return new AppearAnimator(animation);
                // Only reached for members with no case above; the null result must be handled by
                // the caller.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Overload for slide transitions, chosen at compile time when the argument's static type
        /// is ISlideTransitionAnimation, aliased as SlideAnimation. It switches on TransitionType
        /// and casts to the same per-effect interfaces as element animations. For example, a
        /// transition object must implement IMaskAnimation to reach MaskAnimator. Besides the
        /// default branch, several listed members also return null here.
        /// </summary>
        public static IAnimator CreateAnimator(SlideAnimation slideAnimation)
        {
            switch (slideAnimation.TransitionType)
            {
                // These 24 members, including the plain Wheel transition, share MaskAnimator. The
                // WheelReverse variants and Wheel8 go to WheelAnimator instead, so moving Wheel
                // between groups changes which interface its model must implement.
                case TransitionType.TestTube:
                case TransitionType.Memory:
                case TransitionType.Blind:
                case TransitionType.Sprocket:
                case TransitionType.Vortex:
                case TransitionType.Strips:
                case TransitionType.BarnDoor:
                case TransitionType.PinWheel:
                case TransitionType.CrissCross:
                case TransitionType.WipeDown:
                case TransitionType.WipeLeft:
                case TransitionType.WipeRight:
                case TransitionType.WipeUp:
                case TransitionType.ClockWipeLeft:
                case TransitionType.ClockWipeRight:
                case TransitionType.ClockWipeTop:
                case TransitionType.ClockWipeBottom:
                case TransitionType.PageWipeMiddle:
                case TransitionType.PageWipeLeft:
                case TransitionType.PageWipeRight:
                case TransitionType.PageWipeUp:
                case TransitionType.PageWipeDown:
                case TransitionType.IrisSquare:
                case TransitionType.Wheel:
                    return new MaskAnimator((IMaskAnimation)slideAnimation);
                // Checkered and GlitterUpLeft use CheckerBoardAnimator through
                // IDirectionAnimation, while plain Glitter goes to SpinnerAnimator below.
                case TransitionType.Checkered:
                case TransitionType.GlitterUpLeft:
                    return new CheckerBoardAnimator((IDirectionAnimation)slideAnimation);
                // Cover, uncover, push, conveyor, cube and door transitions all use PeekAnimator
                // with IOffsetAnimation. OpenDoor, DoubleDiamond and the two split members reach
                // the same constructor from a separate case group further down.
                case TransitionType.Conveyor:
                case TransitionType.Cube:
                case TransitionType.DoorsHorizontal:
                case TransitionType.DoorsVertical:
                case TransitionType.UncoverLeft:
                case TransitionType.UncoverRight:
                case TransitionType.UncoverUp:
                case TransitionType.UncoverDown:
                case TransitionType.CoverLeft:
                case TransitionType.CoverRight:
                case TransitionType.CoverUp:
                case TransitionType.CoverDown:
                case TransitionType.UncoverLeftRight:
                case TransitionType.UncoverRightLeft:
                case TransitionType.UncoverUpDown:
                case TransitionType.UncoverDownUp:
                case TransitionType.PushDown:
                case TransitionType.PushLeft:
                case TransitionType.PushRight:
                case TransitionType.PushUp:
                    return new PeekAnimator((IOffsetAnimation)slideAnimation);
                // FadeThroughBlack and Dissolve share ThroughBlackAnimator; FlashBulb needs the
                // same IThroughColorAnimation but uses FlashBulbAnimator.
                case TransitionType.FadeThroughBlack:
                case TransitionType.Dissolve:
                    return new ThroughBlackAnimator((IThroughColorAnimation)slideAnimation);
                // Curtains and Window are listed but return null, the same result as the default
                // branch.
                case TransitionType.Curtains:
                case TransitionType.Window:
                    return null;
                // The slide model is passed with no cast to FadeAnimator, which the element
                // overload also builds from an IAnimation.
                case TransitionType.Fade:
                    return new FadeAnimator(slideAnimation);
                case TransitionType.Glitter:
                    return new SpinnerAnimator((IDirectionAnimation)slideAnimation);
                case TransitionType.Wedge:
                    return new WedgeAnimator(slideAnimation);
                case TransitionType.WheelReverse1:
                case TransitionType.WheelReverse2:
                case TransitionType.WheelReverse3:
                case TransitionType.WheelReverse4:
                case TransitionType.WheelReverse8:
                case TransitionType.Wheel8:
                    return new WheelAnimator((IWheelAnimation)slideAnimation);
                // FadeSmoothly, WarpOut and SwitchZoom share ZoomAnimator. WarpIn, by contrast, is
                // built by WarpOutAnimator, so the pairing goes by class, not name.
                case TransitionType.FadeSmoothly:
                case TransitionType.WarpOut:
                case TransitionType.SwitchZoom:
                    return new ZoomAnimator((IZoomAnimation)slideAnimation);
                case TransitionType.WarpIn:
                    return new WarpOutAnimator((IZoomAnimation)slideAnimation);
                case TransitionType.FlashBulb:
                    return new FlashBulbAnimator((IThroughColorAnimation)slideAnimation);
                case TransitionType.OpenDoor:
                case TransitionType.DoubleDiamond:
                case TransitionType.SplitHorizontal:
                case TransitionType.SplitVertical:
                    return new PeekAnimator((IOffsetAnimation)slideAnimation);
                // MorphTransition takes the uncast slide model.
                case TransitionType.MorphTransition: return new MorphAnimator(slideAnimation);
                // All 78 members T_0001 through T_0078 return null, as if unhandled.
                case TransitionType.T_0001:
                case TransitionType.T_0002:
                case TransitionType.T_0003:
                case TransitionType.T_0004:
                case TransitionType.T_0005:
                case TransitionType.T_0006:
                case TransitionType.T_0007:
                case TransitionType.T_0008:
                case TransitionType.T_0009:
                case TransitionType.T_0010:
                case TransitionType.T_0011:
                case TransitionType.T_0012:
                case TransitionType.T_0013:
                case TransitionType.T_0014:
                case TransitionType.T_0015:
                case TransitionType.T_0016:
                case TransitionType.T_0017:
                case TransitionType.T_0018:
                case TransitionType.T_0019:
                case TransitionType.T_0020:
                case TransitionType.T_0021:
                case TransitionType.T_0022:
                case TransitionType.T_0023:
                case TransitionType.T_0024:
                case TransitionType.T_0025:
                case TransitionType.T_0026:
                case TransitionType.T_0027:
                case TransitionType.T_0028:
                case TransitionType.T_0029:
                case TransitionType.T_0030:
                case TransitionType.T_0031:
                case TransitionType.T_0032:
                case TransitionType.T_0033:
                case TransitionType.T_0034:
                case TransitionType.T_0035:
                case TransitionType.T_0036:
                case TransitionType.T_0037:
                case TransitionType.T_0038:
                case TransitionType.T_0039:
                case TransitionType.T_0040:
                case TransitionType.T_0041:
                case TransitionType.T_0042:
                case TransitionType.T_0043:
                case TransitionType.T_0044:
                case TransitionType.T_0045:
                case TransitionType.T_0046:
                case TransitionType.T_0047:
                case TransitionType.T_0048:
                case TransitionType.T_0049:
                case TransitionType.T_0050:
                case TransitionType.T_0051:
                case TransitionType.T_0052:
                case TransitionType.T_0053:
                case TransitionType.T_0054:
                case TransitionType.T_0055:
                case TransitionType.T_0056:
                case TransitionType.T_0057:
                case TransitionType.T_0058:
                case TransitionType.T_0059:
                case TransitionType.T_0060:
                case TransitionType.T_0061:
                case TransitionType.T_0062:
                case TransitionType.T_0063:
                case TransitionType.T_0064:
                case TransitionType.T_0065:
                case TransitionType.T_0066:
                case TransitionType.T_0067:
                case TransitionType.T_0068:
                case TransitionType.T_0069:
                case TransitionType.T_0070:
                case TransitionType.T_0071:
                case TransitionType.T_0072:
                case TransitionType.T_0073:
                case TransitionType.T_0074:
                case TransitionType.T_0075:
                case TransitionType.T_0076:
                case TransitionType.T_0077:
                case TransitionType.T_0078:
                    return null;
                // Any other TransitionType also yields null, which callers must check.
                default:
                    return null;
            }
        }
    }
}
