/*
 * Warns when an interactive shape is smaller than MinSize in width or height. Shapes must pass the
 * shared filter and be either marker shapes or carry enabled click or hover triggers.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;
using Serilog;
using System;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class TargetSizeChecker : IAccessibilityChecker
{
    private const float MinSize = 24f;
    private readonly ILogger logger;

    public string ShortName => "target-size";

    public TargetSizeChecker(ILogger logger)
    {
        this.logger = logger;
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // Marker shapes skip the trigger test; every other shape is checked only if it has an
        // enabled interactive trigger.
        if (item is not IShape shape || !ShapeCheckerHelpers.ShouldCreateIssueForIShape(shape, logger) || 
            shape is not IMarkerShape && !ShapeCheckerHelpers.HasInteractiveTriggers(shape))
        {
            return null;
        }

        // Absolute values measure negative dimensions by magnitude; for example, a 30 by -20 shape
        // fails because 20 is below 24.
        bool passed = Math.Abs(shape.Width) >= MinSize && Math.Abs(shape.Height) >= MinSize;
        logger.Verbose("Target size of {shape} passed? {passed}", shape, passed);
        
        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueTargetSizeDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueTargetSizeExplanation,
            IssueCode.A11yIssueTargetSize,
            passed,
            item);
    }
}
