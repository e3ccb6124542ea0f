/*
 * Error-list issue for a text box's color contrast. Its severity and passed flag come from a
 * ContrastEvaluation, and the evaluation is kept for later use.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using System;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Accessibility.ColorContrast;

using Resources = Zaldaren.Design.Properties.Resources;
internal sealed record ColorContrastAccessibilityIssue : AccessibilityIssue
{
    protected override Type EqualityContract => typeof(ColorContrastAccessibilityIssue);

    public ContrastEvaluation Evaluation { get; }

    /// <summary>
    /// The base call runs before the null check below, so it reads the status with null-safe
    /// access. A null evaluation gets Error severity and not-passed, then throws
    /// ArgumentNullException.
    /// </summary>
    internal ColorContrastAccessibilityIssue(string shortName, ContrastEvaluation evaluation, IProjectNode node)
        : base(shortName, CreateSeverity(evaluation),
            Resources.A11yIssueColorContrastDescription,
            Resources.A11yIssueColorContrastExplanation,
            IssueCode.A11yIssueColorContrast,
            evaluation?.Status == ContrastEvaluationStatus.Pass,
            node)
    {
        Evaluation = evaluation ?? throw new ArgumentNullException(nameof(evaluation));
    }

    /// <summary>
    /// Indeterminate maps to Warning. Pass and Fail both map to Error; a passing issue is told
    /// apart only by the passed flag given to the base.
    /// </summary>
    private static IssueSeverity CreateSeverity(ContrastEvaluation evaluation)
    {
        return evaluation?.Status == ContrastEvaluationStatus.Indeterminate
            ? IssueSeverity.Warning
            : IssueSeverity.Error;
    }
}
