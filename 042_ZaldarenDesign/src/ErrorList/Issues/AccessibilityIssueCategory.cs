/*
 * Issue category: Accessibility (0) or Layout.
 */
namespace Zaldaren.Design.ErrorList.Issues
{
    public enum AccessibilityIssueCategory
    {
        Accessibility,
        Layout
    }
}
