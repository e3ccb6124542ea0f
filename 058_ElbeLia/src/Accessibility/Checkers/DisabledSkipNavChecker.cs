/*
 * Reports a message-level accessibility issue for a project node, marked passed when skip
 * navigation is turned on in the accessibility settings of its player data.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for a project with the skip navigation turned off.
/// </summary>
internal sealed class DisabledSkipNavChecker : IAccessibilityChecker
{
    public string ShortName => "disabled-skip-nav";

    /// <summary>
    /// Only IProject nodes are checked, and every other node gets null. For a project the issue is
    /// always built, and SkipNavigation being false is the only thing that marks it failed.
    /// </summary>
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IProject project)
        {
            return null;
        }

        return new AccessibilityIssue(
            shortName: ShortName,
            severity: IssueSeverity.Message,
            description: Zaldaren.Design.Properties.Resources.A11yIssueDisabledSkipNavDescription,
            details: Zaldaren.Design.Properties.Resources.A11yIssueDisabledSkipNavExplanation,
            code: IssueCode.A11yIssueDisabledSkipNav,
            passed: project.PlayerData.AccessibilitySettings.SkipNavigation,
            item);
    }
}
