/*
 * Decides whether a potential issue counts toward an issue total.
 */
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.Accessibility
{
    public static class AccessibilityIssueExtensions
    {
        public static bool IncludeInCount(this IPotentialIssue issue)
        {
            // Only checks that failed and are not suppressed are counted. A passed check is never
            // counted, even if it is suppressed.
            return !issue.Passed && !issue.Suppress;
        }
    }
}
