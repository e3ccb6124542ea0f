/*
 * Reports the missing-play-pause warning for projects. Only IProject nodes yield an issue, and it
 * passes exactly when the player data's PlayPause setting is true.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class MissingPlayPauseChecker : IAccessibilityChecker
{
    public string ShortName => "missing-play-pause";
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // Non-project nodes return null, so the issue appears at most once per project node
        // visited.
        if (item is not IProject project)
        {
            return null;
        }

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingPlayPauseDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingPlayPauseExplanation,
            IssueCode.A11yIssueMissingPlayPause,
            project.PlayerData.PlayPause,
            item);
    }
}
