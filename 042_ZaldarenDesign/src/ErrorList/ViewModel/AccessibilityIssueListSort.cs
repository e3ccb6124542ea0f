/*
 * Keys the accessibility issue list can sort by, with Status as the zero default.
 */
namespace Zaldaren.Design.ErrorList.ViewModel;

public enum AccessibilityIssueListSort
{
    Status,
    Level,
    Issues,
    Instances
}
