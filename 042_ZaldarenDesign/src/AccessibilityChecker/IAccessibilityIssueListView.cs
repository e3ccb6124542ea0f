/*
 * View operations for the issue list: collapse notification, saving settings, selecting a group's
 * first item, scrolling.
 */
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker;

public interface IAccessibilityIssueListView
{
    void NotifyCollapsedChanged(bool collapsed);
    void SaveSettings();
    bool SelectFirstFromGroup(IssueCode code);
    void ScrollToSelectedItem();
}
