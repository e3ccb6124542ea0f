/*
 * Turns an IAnimation model into player objects: a bwAnimation holding one tween, and optionally
 * an action group that hides or dims the object after it plays. Animate is the entry point. It
 * calls CreateAnimation, which builds the shell in CreateBwAnimation and fills it from
 * CreateAnimationTweens. That method reads each AddTween* hook; the hooks return null here and
 * subclasses override them to supply motion, fade, rotation and so on. When the animatable asks
 * for it, CreateAfterActionGroup then adds the after-effect group. The public Create* helpers
 * build single-segment tweens, and the "relative" variants switch to variable-based segments when
 * AllowFullMaskUsage is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Enums;
using Zaldaren.Model.Animations;

namespace Zaldaren.Animations.Internal;

internal abstract class Animator : IAnimator
{
    /// <summary>
    /// Names of shape variables that are passed with eValueType.var. Shape_ScaleX, Shape_ScaleY and
    /// Shape_Rotation are read by the relative segment builders below.
    /// </summary>
    public const string Shape_ScaleX = "ScaleX";
    public const string Shape_ScaleY = "ScaleY";
    public const string Shape_RotateXPos = "RotateXPos";
    public const string Shape_RotateYPos = "RotateYPos";
    public const string Shape_Rotation = "Rotation";
    private readonly IAnimation animation;

    /// <summary>
    /// Used as the animation id and the action group id, and as the suffix of the after-effect and
    /// dim ids, so those ids stay tied to this animation.
    /// </summary>
    protected virtual string Id => Animation.Id;

    protected virtual bool ShouldFade => true;

    /// <summary>
    /// Text hiding applies only to entrance and exit effects: exits hide text at the end and
    /// entrances hide it at the start, while emphasis and motion paths never hide it.
    /// </summary>
    private bool ShouldHideText => !Animation.IsMotionPath && !Animation.IsEmphasis;

    protected virtual bool HideTextAtEnd => ShouldHideText && Animation.Exit;

    public virtual bool HideTextAtStart => ShouldHideText && !Animation.Exit;

    protected virtual bool ReturnTextAtEnd => true;

    protected virtual TimeSpan Duration => Animation.Duration;

    /// <summary>
    /// Mixed is treated as by-character. Any other unmapped value throws, but CreateBwAnimation
    /// reads this only when the animatable can animate text.
    /// </summary>
    protected eAnimateByType AnimateByType => Animation.AnimationTextUnitEffect switch
    {
        AnimationTextUnitEffect.Mixed or AnimationTextUnitEffect.ByCharacter => eAnimateByType.letter,
        AnimationTextUnitEffect.ByWord => eAnimateByType.word,
        AnimationTextUnitEffect.ByParagraph => eAnimateByType.paragraph,
        _ => throw new ArgumentOutOfRangeException()
    };

    protected IAnimation Animation => animation;

    protected Animator(IAnimation animation)
    {
        this.animation = animation;
    }

    /// <summary>
    /// A null animation from an overriding CreateAnimation is skipped rather than added. The
    /// after-effect group is built only when the animatable's CreateAfterActionGroup flag is set.
    /// </summary>
    public void Animate(IAnimatable animatable)
    {
        bwAnimation bwAnimation = CreateAnimation(animatable);
        if (bwAnimation != null)
        {
            animatable.AddAnimation(bwAnimation);
        }

        if (!animatable.CreateAfterActionGroup)
        {
            return;
        }
        
        bwActionGroup actionGroup = CreateAfterActionGroup(animatable);
        if (actionGroup != null)
        {
            animatable.AddActionGroup(actionGroup);
        }
    }

    /// <summary>
    /// Only HideAfterAnimation adds anything here: the dim animations from CreateDimAnimation,
    /// registered on the animatable. CreateAfterActionGroup performs the same registration for that
    /// case.
    /// </summary>
    protected virtual void CreateAfterEffectAnimation(IAnimatable animatable)
    {
        switch (Animation.AnimationAfterEffect)
        {
            case AnimationAfterEffect.None:
            case AnimationAfterEffect.Hide:
            case AnimationAfterEffect.HideTextOnNextMouseClick:
            case AnimationAfterEffect.HideOnNextMouseClick:
                break;
            case AnimationAfterEffect.HideAfterAnimation:
                IList<bwAnimation> bwAnimationList = CreateDimAnimation(animatable);
                if (bwAnimationList != null && bwAnimationList.Count > 0)
                {
                    foreach (bwAnimation bwAnimation in (IEnumerable<bwAnimation>) bwAnimationList)
                    {
                        animatable.AddAnimation(bwAnimation);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Every tween returned by CreateAnimationTweens is appended in order to the shell created by
    /// CreateBwAnimation.
    /// </summary>
    protected virtual bwAnimation CreateAnimation(IAnimatable animatable)
    {
        bwAnimation bwAnimation = CreateBwAnimation(animatable);
        foreach (var bwAnimationTween in CreateAnimationTweens(animatable))
        {
            bwAnimation.Tweens.Add(bwAnimationTween);
        }
        return bwAnimation;
    }
        
    protected bwAnimation CreateBwAnimation(IAnimatable animatable)
    {
        // When the animatable cannot animate text, the unit falls back to letter, so AnimateByType
        // and its exception path are not touched.
        return new bwAnimation(Id, Duration, animatable.CanAnimateText ? AnimateByType : eAnimateByType.letter)
        {
            HideTextAtStart = HideTextAtStart,
            HideTextAtEnd = HideTextAtEnd,
            ReturnTextAtEnd = ReturnTextAtEnd,
            AnimateShapeWithText = animatable.AnimateShapeWithText
        };
    }
        
    protected virtual IList<bwAnimationTween> CreateAnimationTweens(IAnimatable animatable)
    {
        List<bwAnimationTween> animationTweenList = new ();

        // The tween starts at time zero and lasts the full Duration. Each property stays null
        // unless a subclass hook returns one, except alpha, which fades by default while
        // ShouldFade is true.
        bwAnimationTween bwAnimationTween = new (default, Duration)
        {
            TweenPosition = AddTweenPosition(animatable),
            TweenAlpha = AddTweenAlpha(),
            TweenRotation = AddTweenRotation(animatable),
            TweenScale = AddTweenScale(animatable),
            TweenMask = AddTweenMask(animatable),
            TweenSkew = AddTweenSkew(animatable),
            TweenMatrix = AddTweenMatrix(animatable),
            TweenMorph = AddTweenMorph(animatable),
        };

        // Colour tweens are attached through AddColorTween rather than as a property. A null list
        // means no colour change.
        List<bwTweenColor> tweenColors = AddTweenColors();
        if (tweenColors != null)
        {
            foreach (bwTweenColor tweenColor in tweenColors)
            {
                bwAnimationTween.AddColorTween(tweenColor);
            }
        }
        animationTweenList.Add(bwAnimationTween);
        return animationTweenList;
    }

    /// <summary>
    /// Chooses how a trigger starts this animation. An exit gets a hide action. For entrances, the
    /// animatable's Id selects the action: "Text" runs the animation and "Formatting" shows the
    /// object. Other ids run the animation for emphasis or motion paths, or when the object has
    /// other than one animation. Otherwise they show the object. For example, a fade-in on a shape
    /// with AnimationsCount 1 produces a bwActShow carrying this AnimationId.
    /// </summary>
    protected bwActionGroup CreateActionGroup(IAnimatable animatable)
    {
        string id = Id;
        bwActionGroup bwActionGroup = new (id);
        
        if (Animation.Exit)
        {
            bwActionGroup.AddAction(new bwActHide("_this", eValueType.str)
            {
                AnimationId = id,
                Reverse = false
            });
        }
        else
        {
            switch (animatable.Id)
            {
                case "Text":
                    bwActionGroup.AddAction(new bwActExeAnimation(id));
                    break;
                case "Formatting":
                    bwActionGroup.AddAction(new bwActShow("_this", eValueType.str)
                    {
                        AnimationId = id,
                        Reverse = false
                    });
                    break;
                default:
                    if (Animation.IsEmphasis || Animation.IsMotionPath || animatable.AnimationsCount != 1)
                    {
                        bwActionGroup.AddAction(new bwActExeAnimation(id));
                    }
                    else
                    {
                        bwActionGroup.AddAction(new bwActShow("_this", eValueType.str)
                        {
                            AnimationId = id,
                            Reverse = false
                        });
                    }
                    break;
            }
        }

        return bwActionGroup;
    }

    /// <summary>
    /// The group id is AfterEffectId plus Id. A None effect still returns an empty group, which
    /// Animate adds. HideTextOnNextMouseClick returns null, so Animate adds nothing for it.
    /// </summary>
    private bwActionGroup CreateAfterActionGroup(IAnimatable animatable)
    {
        bwActionGroup bwActionGroup = new (animatable.AfterEffectId + Id);
        switch (Animation.AnimationAfterEffect)
        {
            case AnimationAfterEffect.None:
                break;
            case AnimationAfterEffect.HideAfterAnimation:
                // Registers the dim animations on the animatable as a side effect, so the action
                // below has an animation with a matching id to run.
                IList<bwAnimation> bwAnimationList = CreateDimAnimation(animatable);
                if (bwAnimationList != null && bwAnimationList.Count > 0)
                {
                    foreach (bwAnimation bwAnimation in (IEnumerable<bwAnimation>) bwAnimationList)
                    {
                        animatable.AddAnimation(bwAnimation);
                    }
                }
                // Runs the animation whose id is DimEffectId plus Id, the same id
                // CreateDimAnimation gives it.
                bwActionGroup.AddAction(new bwActExeAnimation(animatable.DimEffectId + Id));
                break;
            case AnimationAfterEffect.HideTextOnNextMouseClick:
                return (bwActionGroup) null;
            case AnimationAfterEffect.Hide:
            case AnimationAfterEffect.HideOnNextMouseClick:
                // Unlike the exit hide in CreateActionGroup, this hide carries no AnimationId.
                bwActionGroup.AddAction(new bwActHide("_this", eValueType.str));
                break;
        }
        return bwActionGroup;
    }

    /// <summary>
    /// The dim effect is a one-unit animation. Its alpha stays at 100 while a colour tween tints
    /// border, fill and text with Animation.DimColor at 100 percent from start to end. The tween is
    /// reset beforehand because AddDimTweenColor is called with true.
    /// </summary>
    protected virtual IList<bwAnimation> CreateDimAnimation(IAnimatable animatable)
    {
        bwAnimation bwAnimation = new (animatable.DimEffectId + Id, 1, animatable.CanAnimateText ? AnimateByType : eAnimateByType.letter);
        bwAnimation.Tweens.Add(new bwAnimationTween(0, 1)
        {
            TweenAlpha = AddDimTweenAlpha()
        });
        // Tweens[0] is the tween added just above, so the colour tween joins the same tween as the
        // alpha.
        bwAnimation.Tweens[0].AddColorTween(AddDimTweenColor(true));
        return new List<bwAnimation>
        {
            bwAnimation
        };
    }

    /// <summary>
    /// Hooks like this one return null, meaning the tween has no such property; subclasses override
    /// them to add motion.
    /// </summary>
    protected virtual bwTweenScale AddTweenScale(IAnimatable animatable)
    {
        return null;
    }

    protected virtual bwTweenRotation AddTweenRotation(IAnimatable animatable)
    {
        return (bwTweenRotation) null;
    }

    protected virtual bwTweenPosition AddTweenPosition(IAnimatable animatable)
    {
        return (bwTweenPosition) null;
    }
    
    protected virtual bwTweenMatrix AddTweenMatrix(IAnimatable animatable)
    {
        return (bwTweenMatrix) null;
    }

    protected virtual bwTweenSkew AddTweenSkew(IAnimatable animatable)
    {
        return (bwTweenSkew) null;
    }

    protected virtual bwTweenMask AddTweenMask(IAnimatable animatable)
    {
        return (bwTweenMask) null;
    }

    protected virtual bwTweenMorph AddTweenMorph(IAnimatable animatable)
    {
        return (bwTweenMorph) null;
    }

    /// <summary>
    /// Wraps a single AddTweenColor result in a one-element list, or returns null when there is no
    /// colour tween, which CreateAnimationTweens skips.
    /// </summary>
    protected virtual List<bwTweenColor> AddTweenColors()
    {
        bwTweenColor bwTweenColor = AddTweenColor();
        return bwTweenColor == null ? (List<bwTweenColor>) null : new List<bwTweenColor>()
        {
            bwTweenColor
        };
    }

    protected virtual bwTweenColor AddTweenColor()
    {
        return (bwTweenColor) null;
    }

    /// <summary>
    /// Scales Duration by a whole percentage; for example, a 2 s duration at 25 gives 2000 × 25 /
    /// 100 = 500 ms.
    /// </summary>
    public TimeSpan PercentageOfDuration(int percentage)
    {
        return TimeSpan.FromMilliseconds(Duration.TotalMilliseconds * (double) percentage / 100.0);
    }

    public bwTweenAlpha CreateTweenAlpha(
        TimeSpan duration,
        int startAlpha,
        int endAlpha,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenAlpha(duration, easingType, easingDirection)
        {
            Segments = {
          new bwAlphaSegment(startAlpha, endAlpha, 0, 0)
        }
        };
    }

    public bwTweenScale CreateTweenScale(
        TimeSpan duration,
        int startWidthPercentage,
        int startHeightPercentage,
        int endWidthPercentage,
        int endHeightPercentage,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout,
        float rotationDegrees = 0.0f)
    {
        // Uses global axes. The segment comes from CreateRelativeBwScaleSegment, so under
        // AllowFullMaskUsage it becomes variable-based despite this method's name.
        return new bwTweenScale(duration, easingType, easingDirection)
        {
            UseGlobalAxes = true,
            Segments = {CreateRelativeBwScaleSegment(startWidthPercentage, startHeightPercentage, endWidthPercentage, endHeightPercentage, false)}
        };
    }
    
    public bwScaleSegment CreateBwScaleSegment(int startWidth, int startHeight, int endWidth, int endHeight)
    {
        // Shares the relative builder too, so its result likewise depends on AllowFullMaskUsage.
        return CreateRelativeBwScaleSegment(startWidth, startHeight, endWidth, endHeight, false);
    }

    public bwTweenPosition CreateTweenPosition(
        TimeSpan duration,
        float startX,
        float startY,
        float endX,
        float endY,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenPosition(duration, easingType, easingDirection)
        {
            Segments = {CreateBwPositionSegment(startX, startY, endX, endY) }
        };
    }

    public bwTweenPosition CreateRelativeTweenPosition(
        TimeSpan duration,
        float startX,
        float startY,
        float endX,
        float endY,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenPosition(duration, easingType, easingDirection)
        {
            Segments = {
          CreateRelativeBwPositionSegment(startX, startY, endX, endY)
        }
        };
    }
    
    /// <summary>
    /// Both points reference the RawXPos and RawYPos variables, with the offsets passed as strings
    /// and scale fields as "1". Invariant culture keeps 12.5 as "12.5" whatever the current
    /// locale's decimal separator.
    /// </summary>
    public bwPositionSegment CreateRelativeBwPositionSegment(
        float startX,
        float startY,
        float endX,
        float endY)
    {
        return new bwPositionSegment(new bwVarPoint("RawXPos", eValueType.var, "RawYPos", eValueType.var,
          startX.ToString(CultureInfo.InvariantCulture), eValueType.str, startY.ToString(CultureInfo.InvariantCulture), eValueType.str,
          "1", eValueType.str, "1", eValueType.str), new bwVarPoint("RawXPos", eValueType.var,
          "RawYPos", eValueType.var, endX.ToString(CultureInfo.InvariantCulture), eValueType.str,
          endY.ToString(CultureInfo.InvariantCulture), eValueType.str, "1", eValueType.str,
          "1", eValueType.str));
    }
    
    /// <summary>
    /// Plain numeric points with zero registration and unit scale, unlike the variable-based
    /// relative form above.
    /// </summary>
    public bwPositionSegment CreateBwPositionSegment(float startX, float startY, float endX, float endY)
    {
        return new bwPositionSegment(new bwVarPoint(startX, startY, 0.0f, 0.0f, 1f, 1f),
          new bwVarPoint(endX, endY, 0.0f, 0.0f, 1f, 1f));
    }

    public bwTweenRotation CreateTweenRotation(
        TimeSpan duration,
        int startRotation,
        int endRotation,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenRotation(duration, easingType, easingDirection)
        {
            Segments = {
          new bwRotationSegment(startRotation, endRotation, 0, 0)
        }
        };
    }

    public bwTweenSkew CreateTweenSkew(
        TimeSpan duration,
        float startX,
        float startY,
        float endX,
        float endY,
        float regX,
        float regY,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        // The registration point (regX, regY) is passed to the tween, and the segment carries the
        // start and end skew values.
        return new bwTweenSkew(duration, easingType, easingDirection, new bwVarPoint(regX, regY, 0.0f, 0.0f, 1f, 1f))
        {
            Segments = {
          new bwSkewSegment(startX, startY, 0, 0, endX, endY, 0, 0, 100, 100, 100, 100)
        }
        };
    }

    /// <summary>
    /// Returns null when ShouldFade is false. Otherwise exits fade alpha from 100 to 0 and
    /// entrances from 0 to 100 over the full Duration.
    /// </summary>
    protected virtual bwTweenAlpha AddTweenAlpha()
    {
        return !ShouldFade ? null : new bwTweenAlpha(Duration, eEasingType.sine, eEasingDirection.easeinout)
        {
            Segments = {
            Animation.Exit ? new bwAlphaSegment(100f, 0.0f, 0.0f, 0.0f) : new bwAlphaSegment(0.0f, 100f, 0.0f, 0.0f)
          }
        };
    }

    /// <summary>
    /// Same fade, but over a caller-given duration, for tweens shorter or longer than the
    /// animation.
    /// </summary>
    protected virtual bwTweenAlpha AddTweenAlpha(TimeSpan duration)
    {
        return !ShouldFade ? null : new bwTweenAlpha(duration, eEasingType.sine, eEasingDirection.easeinout)
        {
            Segments = {
            Animation.Exit ? new bwAlphaSegment(100f, 0.0f, 0.0f, 0.0f) : new bwAlphaSegment(0.0f, 100f, 0.0f, 0.0f)
          }
        };
    }

    /// <summary>
    /// Holds alpha at 100 from start to end, so dimming changes only colour and never transparency.
    /// </summary>
    private bwTweenAlpha AddDimTweenAlpha()
    {
        return new bwTweenAlpha(1, eEasingType.sine, eEasingDirection.easeinout) 
        { 
            Segments = { new bwAlphaSegment(100, 100, 0, 0)} 
        };
    }

    protected virtual bwTweenColor AddDimTweenColor(bool reset)
    {
        return new bwTweenColor(1, eEasingType.sine, eEasingDirection.easeinout, true, true, true)
        {
            ResetBefore = reset,
            Segments = { new bwColorSegment(Animation.DimColor, 100, 100, 0, 0, 0, 0)}
        };
    }

    public bwTweenColor CreateTweenColor(
        TimeSpan duration,
        Color tintColor,
        bool border,
        bool fill,
        bool text,
        int startTintPercent,
        int endTintPercent,
        int startBrightness,
        int endBrightness,
        int startSaturation,
        int endSaturation,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenColor(duration, easingType, easingDirection, border, fill, text)
        {
            Segments = {
          new bwColorSegment(tintColor, startTintPercent, endTintPercent, startBrightness, endBrightness,
            startSaturation, endSaturation)
        }
        };
    }
    
    /// <summary>
    /// Maps model easing to player easing; any value without a match throws
    /// NotImplementedException.
    /// </summary>
    protected eEasingType GetEasingType(EasingType easingType)
    {
        return easingType switch
        {
            EasingType.Back => eEasingType.back,
            EasingType.Elastic => eEasingType.elastic,
            EasingType.Bounce => eEasingType.bounce,
            EasingType.Circular => eEasingType.circular,
            EasingType.Cubic => eEasingType.cubic,
            EasingType.Exponential => eEasingType.exponential,
            EasingType.Quadratic => eEasingType.quadratic,
            EasingType.Quartic => eEasingType.quartic,
            EasingType.Sine => eEasingType.sine,
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// None is treated the same as Out, giving easeout.
    /// </summary>
    protected eEasingDirection GetEasingDirection(EasingDirection easingDirection) =>
        easingDirection switch
        {
            EasingDirection.None or EasingDirection.Out => eEasingDirection.easeout,
            EasingDirection.In => eEasingDirection.easein,
            EasingDirection.InOut => eEasingDirection.easeinout,
            _ => throw new NotImplementedException()
        };

    protected bwTweenRotation CreateRelativeTweenRotation(
        TimeSpan duration,
        int startRotation,
        int endRotation,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenRotation(duration, easingType, easingDirection)
        {
            Segments = {
          CreateRelativeBwRotationSegment(startRotation, endRotation)
        }
        };
    }

    protected bwRotationSegment CreateRelativeBwRotationSegment(int startRotation, int endRotation)
    {
        // Without AllowFullMaskUsage this is a plain numeric segment. With it, the start and end
        // become invariant-culture strings around the Shape_Rotation variable.
        return !animation.AllowFullMaskUsage ? new bwRotationSegment(startRotation, endRotation) : new bwRotationSegment(
            startRotation.ToString(CultureInfo.InvariantCulture), eValueType.str, Shape_Rotation,
            eValueType.var, Shape_Rotation, eValueType.var,
            endRotation.ToString(CultureInfo.InvariantCulture), eValueType.str);
    }

    protected bwTweenScale CreateRelativeTweenScale(
        TimeSpan duration,
        int startScaleX,
        int startScaleY,
        int endScaleX,
        int endScaleY,
        eEasingType easingType = eEasingType.sine,
        eEasingDirection easingDirection = eEasingDirection.easeinout)
    {
        return new bwTweenScale(duration, easingType, easingDirection)
        {
            Segments = {
          CreateRelativeBwScaleSegment(startScaleX, startScaleY, endScaleX, endScaleY, false)
        }
        };
    }

    protected bwScaleSegment CreateRelativeBwScaleSegment(
      int startScaleX,
      int startScaleY,
      int endScaleX,
      int endScaleY,
      bool startRelative = false,
      bool endRelative = true)
    {
        // Without AllowFullMaskUsage the segment is plain numbers and both relative flags are
        // ignored (passed as false). With it, the segment reads the Shape_ScaleX and Shape_ScaleY
        // variables. The start is written as an offset from 100 and the end as the plain value,
        // with the caller's relative flags. For example, startScaleX 80 and endScaleX 120 give
        // "-20" and "120".
        return !animation.AllowFullMaskUsage ? new bwScaleSegment(startScaleX, startScaleY, 0, 0,
            endScaleX, endScaleY, 0, 0, false, false) : new bwScaleSegment(Shape_ScaleX, eValueType.var, Shape_ScaleY, eValueType.var, (startScaleX - 100).ToString(CultureInfo.InvariantCulture),
            eValueType.str, (startScaleY - 100).ToString(CultureInfo.InvariantCulture), eValueType.str, ScaleToPercentageString(endScaleX), eValueType.str,
            ScaleToPercentageString(endScaleY), eValueType.str, "0", eValueType.str,
            "0", eValueType.str,
            startRelative,
            endRelative);
    }

    protected string ScaleToPercentageString(int scale)
    {
        // Invariant-culture integer text with no percent sign: 150 becomes "150".
        return scale.ToString(CultureInfo.InvariantCulture);
    }
}
