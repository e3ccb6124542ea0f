/*
 * Creates a thumbnail session for an issue, together with the strategy that builds its request.
 */
using Zaldaren.Design.ErrorList.Issues;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

internal interface IAccessibilityIssueThumbnailSessionFactory
{
    IAccessibilityIssueThumbnailSession Create(IPotentialIssue issue, IAccessibilityIssueThumbnailStrategy strategy);
}
