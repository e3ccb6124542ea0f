/*
 * Turns a potential issue into an AccessibilityIssueThumbnailRequest.
 */
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

internal interface IAccessibilityIssueThumbnailStrategy
{
    AccessibilityIssueThumbnailRequest CreateRequest(IPotentialIssue issue);
}
