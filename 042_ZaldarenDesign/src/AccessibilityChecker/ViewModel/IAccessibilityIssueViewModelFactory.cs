/*
 * Builds issue view models under a parent list view model, either from a concrete potential issue
 * or generically from an issue code alone.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.ViewModel;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

public interface IAccessibilityIssueViewModelFactory
{
    AccessibilityIssueViewModel Create(IPotentialIssue issue, AccessibilityIssueListViewModel parentViewModel);

    AccessibilityIssueViewModel CreateGeneric(IssueCode issueCode, AccessibilityIssueListViewModel parentViewModel);
}
