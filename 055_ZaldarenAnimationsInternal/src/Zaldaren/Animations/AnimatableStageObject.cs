/*
 * Wraps a stage object as an IAnimatable. The constructor precomputes stage-to-local and
 * local-to-stage matrices and the stage and local geometry from the object's state at that time.
 * AddAnimation merges an incoming animation into an existing one with the same id, or adds it when
 * there is none. Action groups pass straight to the object. Point conversions apply the matrices
 * cached at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Animations;

public sealed class AnimatableStageObject : IAnimatable
{
    /// <summary>
    /// These ids are the same for every instance. Only the after-effect base id is exposed
    /// publicly.
    /// </summary>
    private const string DimEffectBaseId = "Dim";

    public const string AfterEffectBaseId = "After";

    private readonly bwStageObject stageObject;
    private readonly Size stageSize;
    private readonly Matrix stageToLocalTransform;
    private readonly Matrix localToStageTransform;
    private readonly Geometry stageGeometry;
    private readonly Geometry localGeometry;
    private readonly bool animateShapeWithText;
    private readonly bool canAnimateText;

    public string Id => this.stageObject.Id;

    public string AfterEffectId => AfterEffectBaseId;

    public string DimEffectId => DimEffectBaseId;

    /// <summary>
    /// A null Animations collection counts as zero animations.
    /// </summary>
    public int AnimationsCount => this.stageObject.Animations == null ? 0 : this.stageObject.Animations.Count;

    public bool AllowFullMaskUsage => true;

    public bool CreateAfterActionGroup => true;

    public Size StageSize => this.stageSize;

    public Geometry StageGeometry => this.stageGeometry;

    public Geometry LocalGeometry => this.localGeometry;

    public bool AnimateShapeWithText => this.animateShapeWithText;

    public bool CanAnimateText => this.canAnimateText;

    public AnimatableStageObject(
        bwStageObject stageObject,
        Size stageSize,
        bool animateShapeWithText = false,
        bool canAnimateText = false)
    {
        this.stageObject = stageObject;
        this.stageSize = stageSize;
        this.animateShapeWithText = animateShapeWithText;
        this.canAnimateText = canAnimateText;
        // Both matrices are built once here and reused by every point conversion afterwards.
        this.stageToLocalTransform = Transform.CreateStageToLocalTransformMatrix(stageObject);
        this.localToStageTransform = Transform.CreateLocalToStageTransformMatrix(stageObject);
        this.localGeometry = Geometry.CreateLocalGeometry(stageObject);
        this.stageGeometry = Geometry.CreateStageGeometry(stageObject);
    }

    public void AddActionGroup(bwActionGroup actionGroup)
    {
        this.stageObject.AddActionGroup(actionGroup);
    }

    public void AddAnimation(bwAnimation animation)
    {
        var existingAnimation = this.stageObject.FindAnimation(animation.Id);

        // Merging by id keeps a single animation per id on the object. For example, an existing
        // 2-second animation merged with an incoming 3-second one ends up lasting 3 seconds.
        if (existingAnimation != null)
        {
            // Update animation duration
            existingAnimation.Duration = Math.Max(existingAnimation.Duration, animation.Duration);

            // Add tweens from animation
            foreach (var tween in animation.Tweens)
            {
                existingAnimation.AddTween(tween);
            }

            // Remove conflicting tweens
            existingAnimation.RemoveConflictingTweens();
        }
        else
        {
            // Add animation to stage object
            this.stageObject.AddAnimation(animation);
        }
    }

    public PointF TransformStagePointToLocalPoint(float stageX, float stageY)
    {
        return this.TransformStagePointToLocalPoint(new PointF(stageX, stageY));
    }

    public PointF TransformStagePointToLocalPoint(PointF stagePoint)
    {
        // Matrix.TransformPoints works in place on an array, so the point is wrapped in a
        // one-element array and then read back.
        var points = new PointF[] { stagePoint };
        this.stageToLocalTransform.TransformPoints(points);
        return points[0];
    }

    public PointF TransformLocalPointToStagePoint(PointF localPoint)
    {
        var points = new PointF[] { localPoint };
        this.localToStageTransform.TransformPoints(points);
        return points[0];
    }
}
