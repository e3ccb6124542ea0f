/*
 * Reports a message-level issue for marker shapes, marked passed only when the marker animation is
 * None or Fade.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.ProjectVisitor;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class MarkerAnimationsChecker(ILogger logger) : IAccessibilityChecker
{
    public string ShortName => "marker-animations";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IMarkerShape marker)
        {
            return null;
        }

        // ShouldCreateIssueForIShape is called with false as its second argument, and a false
        // result yields no issue.
        if (!marker.ShouldCreateIssueForIShape(logger, false))
        {
            return null;
        }

        // Example: a marker with MarkerAnimation.Fade passes, and any value other than None or
        // Fade fails.
        return new AccessibilityIssue(
            shortName: ShortName,
            severity: IssueSeverity.Message,
            description: Zaldaren.Design.Properties.Resources.A11yIssueMarkerAnimationsDescription,
            details: Zaldaren.Design.Properties.Resources.A11yIssueMarkerAnimationsExplanation,
            code: IssueCode.A11yIssueMarkerAnimations,
            marker.MarkerAnimation is MarkerAnimation.None or MarkerAnimation.Fade,
            item);
    }
}
