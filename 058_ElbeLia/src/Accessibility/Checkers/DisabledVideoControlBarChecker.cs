/*
 * Reports a message-level issue for video shapes whose control bar is hidden. Action subframes,
 * marker videos and videos that the shared secondary check rejects produce no issue.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.ProjectVisitor;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for a video control with the control bar disabled.
/// </summary>
internal sealed class DisabledVideoControlBarChecker(ILogger logger) : IAccessibilityChecker
{
    public string ShortName => "disabled-video-control-bar";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // These two types are excluded before the Video type test, so they are skipped whatever
        // other types they match.
        if (item is SubFrame.ActionSubFrame or MarkerVideo)
        {
            return null;
        }

        if (item is not Video video)
        {
            return null;
        }

        // A false result from the shared secondary check means no issue at all, not a failed one.
        if (!video.SecondaryCheckForShouldCreateIssueForIShape(logger))
        {
            return null;
        }

        // A web object always passes whatever ShowControls holds. Otherwise the issue passes only
        // when controls are shown.
        return new AccessibilityIssue(
            shortName: ShortName,
            severity: IssueSeverity.Message,
            description: Zaldaren.Design.Properties.Resources.A11yIssueDisabledVideoControlBarDescription,
            details: Zaldaren.Design.Properties.Resources.A11yIssueDisabledVideoControlBarExplanation,
            code: IssueCode.A11yIssueDisabledVideoControlBar,
            passed: video.IsWebObject || video.ShowControls,
            item);
    }
}
