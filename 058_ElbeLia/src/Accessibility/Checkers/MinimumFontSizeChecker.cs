using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;
using Serilog;

namespace ElbeLia.Accessibility.Checkers;

/// <summary>
/// Reports text boxes whose text is set in a font smaller than the suggested minimum; the size test
/// is the design part's (Zaldaren.Design.Accessibility.Checkers.AccessibilityCheckers.ShapeCheckers.MinimumFontSize).
/// </summary>
internal sealed class MinimumFontSizeChecker : IAccessibilityChecker
{
    private readonly ILogger logger;

    public string ShortName => Zaldaren.Design.Accessibility.Checkers.AccessibilityCheckers.ShortNames.MinimumFontSize;

    public MinimumFontSizeChecker(ILogger logger)
    {
        this.logger = logger;
    }

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not TextBoxBase textBox || !ShapeCheckerHelpers.ShouldCreateIssueForIShape(textBox, logger))
        {
            return null;
        }

        bool passed = Zaldaren.Design.Accessibility.Checkers.AccessibilityCheckers.ShapeCheckers.MinimumFontSize.GetCheckedMetadata(textBox).Passed;
        logger.Verbose("Minimum font size of {shape} passed? {passed}", textBox, passed);

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueMinimumFontSizeDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueMinimumFontSizeExplanation,
            IssueCode.A11yIssueMinimumFontSize,
            passed,
            item);
    }
}
