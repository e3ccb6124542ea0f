/*
 * Reports the missing-modern-text warning once per project. Only IProject nodes produce an issue,
 * and the check passes when the project's UseNewAutofitDefaults is true.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class MissingModernTextChecker : IAccessibilityChecker
{
    public string ShortName => "missing-modern-text";
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        // Every other node type, such as slides or shapes, returns null, so this checker adds
        // nothing for them.
        if (item is not IProject project)
        {
            return null;
        }

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingModernTextDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueMissingModernTextExplanation,
            IssueCode.A11yIssueMissingModernText,
            project.UseNewAutofitDefaults,
            item);
    }
}
