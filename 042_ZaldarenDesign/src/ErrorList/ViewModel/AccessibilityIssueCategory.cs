/*
 * Two categories an accessibility issue can fall into; Accessibility is the zero default.
 */
namespace Zaldaren.Design.ErrorList.ViewModel;

public enum AccessibilityIssueCategory
{
    Accessibility,
    Layout
}
