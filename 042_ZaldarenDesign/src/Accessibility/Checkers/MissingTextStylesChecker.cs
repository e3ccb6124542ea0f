/*
 * Decides for each slide whether to report the missing-text-styles accessibility issue.
 * CreateIssue keeps only slides flagged for checks, counts accessible text boxes that hold text,
 * and builds an AccessibilityIssue; IsIssue then drops placeholders and asks Predicate whether any
 * remaining box passes.
 */
namespace Zaldaren.Design.Accessibility.Checkers;
using System;
using Model.Text.TextStyles;
using ProjectVisitor;
using Shapes;
using Serilog;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class MissingTextStylesChecker : IAccessibilityChecker
{
    private readonly ILogger logger;

    public string ShortName => "missing-text-styles";

    public MissingTextStylesChecker(ILogger logger)
    {
        this.logger = logger;
    }
    
    public ErrorList.Issues.IPotentialIssue CreateIssue(IProjectNode item)
    {
        // Non-slides and slides excluded from checks yield null, so no issue object is made.
        if (item is not ISlide slide || !slide.ShouldIncludeInAccessibilityChecks) return null;

        var textBoxSet = slide.GetShapes().OfType<ITextBoxBase>().ToList();

        var withContent =
            textBoxSet.Count(tb => !string.IsNullOrEmpty(tb.PlainText) && tb.IsAccessible);
        
        // With no accessible text, the slide's suppression for this issue code is lifted before
        // returning null.
        if (withContent == 0)
        {
            slide.IssueData.UnsuppressIssue(ErrorList.Issues.IssueCode.A11yIssueMissingTextStyles);
            return null;
        }

        // An issue object is built even when IsIssue is false; its second-to-last argument is the
        // negated result, so a slide whose only text is in a placeholder passes true.
        return new AccessibilityIssue(
                ShortName,
                ErrorList.Issues.IssueSeverity.Error, 
                Properties.Resources.A11yIssueMissingTextStylesDescription,
                Properties.Resources.A11yIssueMissingTextStylesExplanation,
                ErrorList.Issues.IssueCode.A11yIssueMissingTextStyles, 
                !IsIssue(slide, textBoxSet), item);
    }

    /// <summary>
    /// Layouts, and slides with no accessible non-placeholder text, return false.
    /// </summary>
    private bool IsIssue(ISlide slide, List<ITextBoxBase> textBoxSet)
    {
        // Layouts are exempt from this check.
        if (slide is IBaseLayout) return false;

        // Get text boxes that are:
        // - Not placeholders
        // - Accessible
        // - Have text content
        var slideTextBoxSet = textBoxSet
            .Where(s => s is not IPlaceholder)
            .Where(tb => !string.IsNullOrEmpty(tb.PlainText))
            .Where(tb => tb.IsAccessible)
            .ToList();
        
        // No accessible text boxes with content = no text to check
        if (slideTextBoxSet.Count == 0) return false;
        
        // It is an issue when no text box passes the style check
        var noneHaveValidStyles = !slideTextBoxSet.Any(tb => Predicate(tb, slide));
        
        return noneHaveValidStyles;
    }
}
