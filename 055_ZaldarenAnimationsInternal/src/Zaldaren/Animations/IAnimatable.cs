/*
 * Exposes what an animator reads from and writes to an animated object: its identifiers and after
 * and dim effect identifiers, stage and local geometry, and sinks for animations and action
 * groups.
 */
using System.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects;

namespace Zaldaren.Animations;

public interface IAnimatable
{
    bool AnimateShapeWithText { get; }
    string Id { get; }
    string AfterEffectId { get; }
    string DimEffectId { get; }
    int AnimationsCount { get; }
    bool AllowFullMaskUsage { get; }
    bool CreateAfterActionGroup { get; }
    bool CanAnimateText { get; }

    Size StageSize { get; }
    Geometry StageGeometry { get; }
    Geometry LocalGeometry { get; }

    void AddActionGroup(bwActionGroup actionGroup);
    void AddAnimation(bwAnimation animation);

    /// <summary>
    /// Converts between stage and local coordinates; the stage point may be given as two floats or
    /// as a PointF.
    /// </summary>
    PointF TransformStagePointToLocalPoint(float stageX, float stageY);
    PointF TransformStagePointToLocalPoint(PointF stagePoint);
    PointF TransformLocalPointToStagePoint(PointF localPoint);
}
