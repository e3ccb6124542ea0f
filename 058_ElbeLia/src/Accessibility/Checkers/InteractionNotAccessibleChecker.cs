/*
 * Reports a message-level issue for interaction nodes whose IsInteractionAccessible flag is false.
 * Every other node, and every accessible interaction, gets null.
 */
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using ElbeLia.Quiz;
using ElbeLia.Shapes;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Checks for interactions that are not accessible to keyboard-only or screen reader users.
/// </summary>
internal sealed class InteractionNotAccessibleChecker : IAccessibilityChecker
{
    public string ShortName => "interaction-not-accessible";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not InteractionBase interaction)
        {
            return null;
        }

        // An accessible interaction returns null rather than a passed issue, so only failing
        // interactions produce an issue object.
        if (interaction.IsInteractionAccessible)
        {
            return null;
        }

        // The passed argument is fixed at false because only inaccessible interactions reach this
        // point.
        return new AccessibilityIssue(
            shortName: ShortName,
            severity: IssueSeverity.Message,
            description: Zaldaren.Design.Properties.Resources.A11yIssueInteractionNotAccessibleDescription,
            details: Zaldaren.Design.Properties.Resources.A11yIssueInteractionNotAccessibleExplanation,
            code: IssueCode.A11yIssueInteractionNotAccessible,
            false,
            item);
    }
}
