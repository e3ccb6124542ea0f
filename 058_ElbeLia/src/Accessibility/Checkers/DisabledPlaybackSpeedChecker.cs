/*
 * Reports a warning-level accessibility issue for a project node, marked passed when the project's
 * player data shows the playback speed control.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for a project with the playback speed control turned off.
/// </summary>
internal sealed class DisabledPlaybackSpeedChecker : IAccessibilityChecker
{
    public string ShortName => "disabled-playback-speed";

    /// <summary>
    /// Any node that is not an IProject gets null. For every project an issue object is built, and
    /// the passed flag carries the result, so a project that shows the control still gets an issue,
    /// marked passed rather than failed.
    /// </summary>
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IProject project)
        {
            return null;
        }

        return new AccessibilityIssue(
            shortName: ShortName,
            severity: IssueSeverity.Warning,
            description: Zaldaren.Design.Properties.Resources.A11yIssueDisabledPlaybackSpeedDescription,
            details: Zaldaren.Design.Properties.Resources.A11yIssueDisabledPlaybackSpeedExplanation,
            code: IssueCode.A11yIssueDisabledPlaybackSpeed,
            passed: project.PlayerData.ShowPlaybackSpeedControl,
            item);
    }
}
