/*
 * Adapts a slide and its transition to the IAnimatable contract so that transition animations can
 * be attached to the slide. The constructor picks a starting offset from the transition type, then
 * builds one Geometry at that offset that serves as both the stage geometry and the local
 * geometry. AddAnimation hands the animation to the slide, marks the slide as tweened, and sets
 * wipe or push-direction flags according to the transition type. Point transforms are identity, so
 * stage and local coordinates coincide. Action groups are rejected, and the effect ids are empty
 * strings.
 */
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;

namespace Zaldaren.Animations;

public sealed class AnimatableSlide : IAnimatable
{
    private readonly IAnimatableSlide slide;
    private readonly ISlideTransitionAnimation transition;
    private readonly Geometry stageGeometry;
    private readonly Geometry localGeometry;
    /// <summary>
    /// Top-left offset of the slide where the transition starts. Only CalculatePosition sets it,
    /// and it must do so before the geometry is built.
    /// </summary>
    private Point position;

    /// <summary>
    /// These members return fixed values: no text animation, empty after and dim effect ids, an
    /// animation count of zero, no full mask usage and no after-action group.
    /// </summary>
    public bool CanAnimateText => false;

    public bool AnimateShapeWithText => false;

    public string Id => slide.Id;

    public string AfterEffectId => string.Empty;

    public string DimEffectId => string.Empty;

    public int AnimationsCount => 0;

    public bool AllowFullMaskUsage => false;

    public bool CreateAfterActionGroup => false;

    public Size StageSize => new(slide.Width, slide.Height);

    public Geometry StageGeometry => this.stageGeometry;

    public Geometry LocalGeometry => this.localGeometry;

    public AnimatableSlide(IAnimatableSlide slide, ISlideTransitionAnimation transition)
    {
        this.slide = slide;
        this.transition = transition;
        // This call has to come before the Geometry is built, because both rectangles read
        // position. For example, a 1024x768 slide with Uncover From Left gets the rectangle
        // (-1024, 0, 1024, 768).
        CalculatePosition();

        // Both fields hold the same Geometry instance, made from two identical rectangles that
        // have the slide's size and are placed at the start offset.
        this.stageGeometry = this.localGeometry = new Geometry(
            new RectangleF((float)this.position.X, (float)this.position.Y, (float)this.slide.Width, (float)this.slide.Height),
            new RectangleF((float)this.position.X, (float)this.position.Y, (float)this.slide.Width, (float)this.slide.Height),
            0f, this.position);
    }

    public void AddActionGroup(bwActionGroup actionGroup)
    {
        // Every call throws NotSupportedException, because a slide takes no action groups.
        throw new NotSupportedException();
    }

    public void AddAnimation(bwAnimation animation)
    {
        // The slide records the id of the animation just added, so each later call overwrites
        // AnimationId with the newest animation's id.
        slide.AddAnimation(animation);
        slide.AnimationId = animation.Id;
        slide.TransitionType = eTransType.tween;

        // Chooses WipeTrans or PushDirection by transition type. The PS2010 types that
        // CalculatePosition moves off-stage are all in the first group, which forces a wipe.
        switch (this.transition.TransitionType)
        {
            case TransitionType.PS2010_Uncover__From_Left_:
            case TransitionType.PS2010_Uncover__From_Top_:
            case TransitionType.PS2010_Uncover__From_Right_:
            case TransitionType.PS2010_Uncover__From_Bottom_:
            case TransitionType.PS2010_Uncover__From_Top_Left_:
            case TransitionType.PS2010_Uncover__From_Top_Right_:
            case TransitionType.PS2010_Uncover__From_Bottom_Left_:
            case TransitionType.PS2010_Uncover__From_Bottom_Right_:
            case TransitionType.PS2010_Reveal:
            case TransitionType.PS2010_Vortex:
            case TransitionType.PS2010_Wisp:
            case TransitionType.PS2010_Wheel__4_Spoke:
            case TransitionType.PS2010_Curtain__in_from_Left_:
            case TransitionType.PS2010_Airplane:
            case TransitionType.PS2010_Curtain__in_from_Right_:
            case TransitionType.PS2010_Curtain__in_from_Top_:
            case TransitionType.PS2010_Warp_Out:
            case TransitionType.PS2010_Warp_In:
            case TransitionType.PS2010_Ferris:
            case TransitionType.PS2010_Flip:
            case TransitionType.PS2010_Ringer:
            case TransitionType.PS2010_FlipFlop:
            case TransitionType.PS2010_Conveyor:
            case TransitionType.PS2010_FallOver:
            case TransitionType.PS2010_TV_and_Tunnel:
            case TransitionType.PS2010_Retro:
                animation.WipeTrans = true;
                break;
            // Random Bars is the only case that explicitly clears WipeTrans.
            case TransitionType.PS2010_Random_Bars:
                animation.WipeTrans = false;
                break;
            case TransitionType.PS2010_Slide:
            case TransitionType.PS2010_Newsflash:
            case TransitionType.PowerPoint2010_Blinds:
            case TransitionType.PowerPoint2010_Strip:
                // For through-color transitions, only a slide that is not the first wipes, and the
                // first slide leaves WipeTrans unchanged. Transitions of these four types that are
                // not through-color always wipe.
                if (transition is IThroughColorAnimation tcAnimation)
                {
                    if (!tcAnimation.FirstSlide)
                    {
                        animation.WipeTrans = true;
                    }
                }
                else
                {
                    animation.WipeTrans = true;
                }
                break;
            case TransitionType.PowerPoint2010_Peel_Off:
            case TransitionType.PowerPoint2010_Glitter:
            case TransitionType.PowerPoint2010_Vortex:
            case TransitionType.PowerPoint2010_Shred:
            case TransitionType.PowerPoint2010_Switch:
            case TransitionType.PowerPoint2010_Flip:
            case TransitionType.PowerPoint2010_Ferris_Wheel:
            case TransitionType.PowerPoint2010_Gallery:
                // The PowerPoint2010 groups set only PushDirection and leave both WipeTrans and
                // slide.WipeTransition as they were.
                animation.PushDirection = ePushTransitionDirection.down;
                break;
            case TransitionType.PowerPoint2010_Drape:
            case TransitionType.PowerPoint2010_Dissolve:
            case TransitionType.PowerPoint2010_Comb:
            case TransitionType.PowerPoint2010_Random_Bars:
            case TransitionType.PowerPoint2010_Window:
            case TransitionType.PowerPoint2010_Pan:
            case TransitionType.PowerPoint2010_Orbit:
            case TransitionType.PowerPoint2010_Curtains:
                animation.PushDirection = ePushTransitionDirection.up;
                break;
            case TransitionType.PowerPoint2010_Fracture:
            case TransitionType.PowerPoint2010_Prestige:
            case TransitionType.PowerPoint2010_Reveal:
            case TransitionType.PowerPoint2010_Push:
            case TransitionType.PowerPoint2010_Page_Curl:
            case TransitionType.PowerPoint2010_Curtain:
            case TransitionType.PowerPoint2010_Wheel:
            case TransitionType.PowerPoint2010_Spin:
                animation.PushDirection = ePushTransitionDirection.right;
                break;
            case TransitionType.PowerPoint2010_Crush:
            case TransitionType.PowerPoint2010_Honeycomb:
            case TransitionType.PowerPoint2010_Wind:
            case TransitionType.PowerPoint2010_Split:
            case TransitionType.PowerPoint2010_Ripple:
            case TransitionType.PowerPoint2010_Cube:
                animation.PushDirection = ePushTransitionDirection.left;
                break;
            default:
                // Only unlisted transition types copy the animation's current WipeTrans onto the
                // slide. None of the listed cases touch slide.WipeTransition.
                slide.WipeTransition = animation.WipeTrans;
                break;
        }
    }

    /// <summary>
    /// A slide's stage and local coordinates are identical, so all three transforms return the
    /// point unchanged.
    /// </summary>
    public PointF TransformStagePointToLocalPoint(float stageX, float stageY)
    {
        return new PointF(stageX, stageY);
    }

    public PointF TransformStagePointToLocalPoint(PointF stagePoint)
    {
        return stagePoint;
    }

    public PointF TransformLocalPointToStagePoint(PointF localPoint)
    {
        return localPoint;
    }

    /// <summary>
    /// Places the slide one full width and/or height off-stage on the side the transition starts
    /// from. For an 800x600 slide, Uncover From Bottom Right gives (800, 600) and Uncover From Top
    /// gives (0, -600).
    /// </summary>
    private void CalculatePosition()
    {
        switch (this.transition.TransitionType)
        {
            case TransitionType.PS2010_Uncover__From_Bottom_:
                this.position.X = 0;
                this.position.Y = this.slide.Height;
                break;
            case TransitionType.PS2010_Uncover__From_Left_:
            case TransitionType.PS2010_Curtain__in_from_Left_:
            case TransitionType.PS2010_Airplane:
            case TransitionType.PS2010_Ringer:
                this.position.X = -this.slide.Width;
                this.position.Y = 0;
                break;
            case TransitionType.PS2010_Uncover__From_Right_:
            case TransitionType.PS2010_Curtain__in_from_Right_:
            case TransitionType.PS2010_FlipFlop:
                this.position.X = this.slide.Width;
                this.position.Y = 0;
                break;
            case TransitionType.PS2010_Uncover__From_Top_:
            case TransitionType.PS2010_Curtain__in_from_Top_:
                this.position.X = 0;
                this.position.Y = -this.slide.Height;
                break;
            case TransitionType.PS2010_Uncover__From_Bottom_Left_:
                this.position.X = -this.slide.Width;
                this.position.Y = this.slide.Height;
                break;
            case TransitionType.PS2010_Uncover__From_Top_Left_:
            case TransitionType.PS2010_Ferris:
            case TransitionType.PS2010_Conveyor:
            case TransitionType.PS2010_TV_and_Tunnel:
                this.position.X = -this.slide.Width;
                this.position.Y = -this.slide.Height;
                break;
            case TransitionType.PS2010_Uncover__From_Bottom_Right_:
                this.position.X = this.slide.Width;
                this.position.Y = this.slide.Height;
                break;
            case TransitionType.PS2010_Uncover__From_Top_Right_:
            case TransitionType.PS2010_Flip:
            case TransitionType.PS2010_FallOver:
            case TransitionType.PS2010_Retro:
                this.position.X = this.slide.Width;
                this.position.Y = -this.slide.Height;
                break;
            // Every other transition starts with the slide on-stage at the origin.
            default:
                this.position.X = 0;
                this.position.Y = 0;
                break;
        }
    }
}
