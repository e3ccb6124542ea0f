/*
 * Flags a slide as an accessibility error when its name is still the default or blank and it has a
 * table of contents entry. Other nodes and excluded slides yield no issue.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.ProjectVisitor;
using JetBrains.Annotations;

namespace Zaldaren.Design.Accessibility.Checkers;

using Resources = Zaldaren.Design.Properties.Resources;
[UsedImplicitly]
internal sealed class DefaultSlideTitleChecker : IAccessibilityChecker
{
    public string ShortName => "default-slide-title";

    public IPotentialIssue? CreateIssue(IProjectNode item)
    {

        // Non-slide nodes and slides opted out of accessibility checks get null, not an issue
        // object.
        if (item is not ISlide slide || !slide.ShouldIncludeInAccessibilityChecks)
        {
            return null;
        }

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Error,
            Resources.A11yIssueDefaultSlideTitleDescription,
            Resources.A11yIssueDefaultSlideTitleExplanation,
            IssueCode.A11yIssueDefaultSlideTitle,
            !IsIssue((ISlide)item),
            item);
    }

    private static bool IsIssue(ISlide slide)
    {
        // A default or blank name only counts when the slide is listed in the table of contents; a
        // missing project or table of contents gives false.
        if (slide.NameIsDefault || string.IsNullOrWhiteSpace(slide.Name))
        {
            return slide
                .Project?
                .TableOfContents?
                .GetEntry(slide) is not null;
        }

        return false;
    }
}
