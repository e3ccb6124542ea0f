/*
 * Keys the accessibility issue list sorts by: status, level, issues, instances.
 */
namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public enum AccessibilityIssueListSort
{
    Status,
    Level,
    Issues,
    Instances
}
