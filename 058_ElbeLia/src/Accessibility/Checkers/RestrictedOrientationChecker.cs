/*
 * Warns when a project restricts responsive player orientation. Only IProject nodes produce an
 * issue, and the browser settings are read from the project's player data.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;
using Zaldaren.Model.Player;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class RestrictedOrientationChecker : IAccessibilityChecker
{
    public string ShortName => "restricted-orientation";
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IProject project)
        {
            return null;
        }

        // Passes only when both the phone and the tablet orientation equal All; for example, phone
        // All with tablet set to any other value fails.
        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueRestrictedOrientationDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueRestrictedOrientationExplanation,
            IssueCode.A11yIssueRestrictedOrientation,
            project.PlayerData.Browsersettings.ResponsivePhoneOrientation == ResponsivePlayerOrientation.All && 
            project.PlayerData.Browsersettings.ResponsiveTabletOrientation == ResponsivePlayerOrientation.All,
            item);
    }
}
