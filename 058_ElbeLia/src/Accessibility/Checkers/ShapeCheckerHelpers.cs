/*
 * Provides the shared shape filters that checkers call before building an issue.
 * ShouldCreateIssueForIShape first rejects the listed shape kinds and, when enforceShapeState is
 * set, default shapes on a default shape state. It then defers to
 * SecondaryCheckForShouldCreateIssueForIShape, which rejects ownerless shapes, shapes whose root
 * slide is excluded from accessibility checks, and hidden shapes. HasInteractiveTriggers is an
 * independent test used by TargetSizeChecker.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using ElbeLia.Shapes;
using ElbeLia.SubFrame;
using Serilog;
using IMarkerMediaAsset = Zaldaren.Design.Shapes.IMarkerMediaAsset;
using System.Linq;

namespace ElbeLia.Accessibility.Checkers;

public static class ShapeCheckerHelpers
{
    /// <summary>
    /// True when at least one enabled trigger fires on click, double click, right click or mouse
    /// hover; disabled triggers do not count.
    /// </summary>
    public static bool HasInteractiveTriggers(IShape shape) =>
        shape.Triggers.GetTriggersByEventType(
                "OnClick",
                "OnDoubleClick",
                "OnRightClick",
                "OnMouseHover")
            .Any(t => t.Data.Enabled);
    
    public static bool ShouldCreateIssueForIShape(this IShape shape, ILogger logger, bool enforceShapeState = true)
    {
        // Placeholders skip this whole block, even when they are of a listed type or in a default
        // state, and go straight to the secondary check.
        if (shape is not IPlaceholder && 
            ((enforceShapeState && 
              shape.Slide is IShapeState { IsDefault: true } && shape.IsDefaultShape) ||
             shape is LikertScale or MatchingDragDropItem or Sound or LikertScaleLabel or MotionPath or ThreeSixtyDegreeMediaMarker or IInteractionBaseShape or ActionSubFrame or WordBankDropSpot))
        {
            logger.Verbose("Skipping shape {shape} in first block because it is {type} or potentially shapestate reasons {WasShapeStateReasons}", 
                shape, shape.GetType(), shape.Slide is IShapeState { IsDefault: true } && shape.IsDefaultShape);
            
            return false;
        }

        return SecondaryCheckForShouldCreateIssueForIShape(shape, logger);
    }
    
    public static bool SecondaryCheckForShouldCreateIssueForIShape(this IShape shape, ILogger logger)
    {
        // && binds tighter than ||, so the first test is "no owner and not a marker media asset",
        // which lets ownerless marker media assets through. A null Slide makes the second test
        // true, because null != true, so shapes without a slide are skipped.
        if (shape.Owner == null && shape is not IMarkerMediaAsset ||
            shape.Slide?.RootSlide.ShouldIncludeInAccessibilityChecks != true ||
            shape.Slide is IShapeState { Shape.Hidden: true } || shape.Hidden)
        {
            // Rejection here clears every suppression on the shape before returning false, whereas
            // the first block returns without touching issue data.
            shape.IssueData.UnsuppressAll();
            logger.Verbose("Skipping shape {shape} in second block because something. First line {first}; second line {second}; third line {third}",
                shape, shape.Owner == null && shape is not IMarkerMediaAsset, shape.Slide?.RootSlide.ShouldIncludeInAccessibilityChecks != true,
                shape.Slide is IShapeState { Shape.Hidden: true } || shape.Hidden);
            return false;
        }

        logger.Verbose("Continuing with {shape}", shape);
        
        return true;
    }
}
