/*
 * Warns when a storyline slide advances on its own. Only IStorylineSlideBase nodes yield an issue.
 */
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.ProjectVisitor;
using ElbeLia.Slides;

namespace ElbeLia.Accessibility.Checkers;

internal sealed class SlideAdvancesAutomaticallyChecker : IAccessibilityChecker
{
    public string ShortName => "slide-advances-automatically";
    public IPotentialIssue? CreateIssue(IProjectNode item)
    {
        if (item is not IStorylineSlideBase baseSlide)
        {
            return null;
        }

        return new AccessibilityIssue(
            ShortName,
            IssueSeverity.Warning,
            Zaldaren.Design.Properties.Resources.A11yIssueSlideAdvancesAutomaticallyDescription,
            Zaldaren.Design.Properties.Resources.A11yIssueSlideAdvancesAutomaticallyExplanation,
            IssueCode.A11yIssueSlideAdvancesAutomatically,
            (uint)baseSlide.AdvanceMode != 0,
            item);
    }
}
